/*
 * Declares the contract shared by every node of the view-element tree, and a visitor interface
 * with one visit method per concrete element type. Elements link up through Parent and Children,
 * report their date span and visible range, and create their own WPF presenter and header. Accept
 * lets an element call back the visitor method that matches its own type.
 */
using IxvoTran.Scheduling.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf.Views
{
    internal interface IViewElement
    {
        FrameworkElement CreatePresenter();
        FrameworkElement CreateHeader();
        void Clear();
        void CreateChildren();
        DateTime GetStartDate();
        DateTime GetEndDate();
        DateTime GetStartTime();
        DateTime GetEndTime();
        DateTime GetFirstVisibleDate();
        DateTime GetLastVisibleDate();

        IViewElement Parent { get; }
        Point ScrollPosition { get; set; }
        List<IViewElement> Children { get; }
        /// <summary>
        /// Implementations call the single visit method for their own type, as YearRangeElement
        /// calls VisitYearRange.
        /// </summary>
        void Accept(IViewElementVisitor visitor);
        int ColumnCount { get; }
        int RowCount { get; }
        bool IsAncestorOf(IViewElement element);
        bool ContainsDate(DateTime date);
        /// <summary>
        /// Sets how many grid cells are shown at once; VisibleRowCount and VisibleColumnCount
        /// report the result.
        /// </summary>
        void SetVisibleCellCount(int rows, int columns);
        int VisibleRowCount { get; }
        int VisibleColumnCount { get; }
        Orientation Orientation { get; }
        Orientation ItemOrientation { get; }
        TimeUnit TimeUnit { get; }
        List<FrameworkElement> GetItemElements(Item item);
        List<FrameworkElement> GetAllItemElements();
        List<FrameworkElement> GetVisibleElements();
        Resource GetResource();
        Size ContentBounds { get; }
        Size MainHeaderBounds { get; }
        void UpdateItems(System.Collections.ICollection items);
        bool BringIntoView(DateTime date, Resource resource, Item item);
        bool IsDateVisible(DateTime date);
        void SetScrollBarVisibility(ScrollBarVisibility horizontal, ScrollBarVisibility vertical);
        void ApplySetting(ViewSetting setting, object value);
        /// <summary>
        /// The nullable result lets a point that falls on no date return null.
        /// </summary>
        DateTime? GetDateAt(Point point);
    }

    /// <summary>
    /// Each concrete element type has its own method, so one visitor can handle every kind of
    /// element without type checks.
    /// </summary>
    internal interface IViewElementVisitor
    {
        void VisitTimetable(TimetableElement element);
        void VisitSingleMonth(SingleMonthElement element);
        void VisitMonth(MonthElement element);
        void VisitWeekRange(WeekRangeElement element);
        void VisitMonthRange(MonthRangeElement element);
        void VisitYearRange(YearRangeElement element);
        void VisitTimeline(TimelineElement element);
        void VisitResourceView(ResourceViewElement element);
        void VisitList(ListElement element);
        void VisitDay(DayElement element);
        void VisitResourceRow(ResourceRowElement element);
        void VisitCell(CellElement element);
    }
}
