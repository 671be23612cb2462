/*
 * Declares the contract for calendar layouts and the visitor that walks them. A layout is a node
 * in a tree, reached upward through Parent and downward through Children. Each node exposes the
 * WPF elements it renders, its visible and overall date ranges, a grid of rows and columns with
 * scrolling, and queries about items, resources and dates. ILayoutVisitor has one method per
 * concrete layout type, and Accept is where a layout is handed such a visitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf
{
    internal interface ICalendarLayout
    {
        FrameworkElement ContentElement();

        FrameworkElement BackgroundElement();

        void Invalidate();

        void Arrange();

        /// <summary>
        /// Visible dates and the StartDate/EndDate pair are returned by separate members, so
        /// callers should not assume the two ranges are equal.
        /// </summary>
        DateTime FirstVisibleDate();

        DateTime LastVisibleDate();

        DateTime StartDate();

        DateTime EndDate();

        DateTime TodayDate();

        DateTime SelectedDate();

        /*
         * Gets the parent layout containing the current layout.
         */
        ICalendarLayout Parent
        {
            get;
        }

        Point ScrollPosition
        {
            get;
            set;
        }

        /*
         * Gets the collection of layouts contained in this layout.
         */
        List<ICalendarLayout> Children
        {
            get;
        }

        void Accept(ILayoutVisitor visitor);

        /*
         * Gets the number of columns in the current layout.
         */
        int ColumnCount
        {
            get;
        }

        /*
         * Gets the number of rows in the current layout.
         */
        int RowCount
        {
            get;
        }

        bool IsAncestorOf(ICalendarLayout layout);

        bool IsVisibleDate(DateTime date);

        void ScrollToCell(int row, int column);

        /*
         * Gets the number of visible rows.
         */
        int VisibleRowCount
        {
            get;
        }

        /*
         * Gets the number of visible columns.
         */
        int VisibleColumnCount
        {
            get;
        }

        /// <summary>
        /// Orientation and ItemOrientation are separate values, so a layout may stack its items in
        /// a different direction from the layout itself.
        /// </summary>
        Orientation Orientation
        {
            get;
        }

        Orientation ItemOrientation
        {
            get;
        }

        TimeUnit TimeUnit
        {
            get;
        }

        List<FrameworkElement> GetItemElements(Item item);

        List<FrameworkElement> GetHeaderElements();

        List<FrameworkElement> GetSelectedElements();

        Resource GetResource();

        Size ContentBounds
        {
            get;
        }

        Size MainHeaderBounds
        {
            get;
        }

        void FillList(ICollection items);

        bool CanPlaceItem(DateTime start, Resource resource, Item ignored);

        bool IsWorkingDay(DateTime date);

        void SetScrollBarVisibility(ScrollBarVisibility verticalVisibility, ScrollBarVisibility horizontalVisibility);

        /// <summary>
        /// LayoutChangeKind is not a flags enum, so each call reports exactly one kind of change,
        /// along with the element it concerns.
        /// </summary>
        void NotifyChanged(LayoutChangeKind kind, object element);

        /// <summary>
        /// The result is nullable, so callers must handle a null DateTime; that is the only way
        /// this signature can report a point that matches no date.
        /// </summary>
        DateTime? GetDateAtPoint(Point point);
    }

    /// <summary>
    /// Each visit method takes one specific layout type rather than ICalendarLayout, so a new
    /// layout type needs a new method here and in every implementing visitor.
    /// </summary>
    internal interface ILayoutVisitor
    {
        void VisitCellLayout(CellInfo layout);

        void VisitRowLayout(PaddingDay layout);

        void VisitColumnLayout(MonthLayout layout);

        void VisitItemLayout(ResourceWeekRow layout);

        void VisitGroupLayout(ResourceWeekGroup layout);

        void VisitHeaderLayout(MonthRangeView layout);

        void VisitTaskLayout(ListViewCellGroup layout);

        void VisitTimetableLayout(TimetablePresenter layout);

        void VisitDayLayout(AllDayHost layout);

        void VisitMonthLayout(ResourceRow2 layout);

        void VisitWeekLayout(ResourceRow layout);

        void VisitResourceLayout(ListColumnCell layout);
    }
}
