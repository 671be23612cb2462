/*
 * Shows a run of consecutive months as child MonthElements laid out in a grid, MonthsPerRow
 * columns wide. CreateChildren builds the months starting at the calendar's current month, and
 * GetStartDate and GetEndDate read the first and last of them, so they need children to exist.
 * CreatePresenter stores the presenter used by OnRefresh, ApplySetting, GetVisibleElements and
 * BringIntoView. The scroll bar values are mapped to child indexes to find the first and last
 * visible dates, and item queries are forwarded to every child.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.ComponentModel;

using IxvoTran.Scheduling.Wpf;

namespace IxvoTran.Scheduling.Wpf.Views
{
    /// <summary>
    /// Implements year range view.
    /// </summary>
    internal class YearRangeElement : ViewElement
    {
        /// <summary>
        /// Always kept at midnight; CreateChildren overwrites it with Calendar.Date.
        /// </summary>
        private DateTime date;
        /// <summary>
        /// -1 means unset, and VisibleRowCount then falls back to the clamped
        /// MonthRangeSettings.VisibleRows.
        /// </summary>
        private int visibleRows;
        /// <summary>
        /// -1 means unset, and VisibleColumnCount then falls back to ColumnCount.
        /// </summary>
        private int visibleColumns;
        private List<IViewElement> children = null;
        /// <summary>
        /// Stays null until CreatePresenter runs; the methods that use it guard against that or
        /// expect it to be set.
        /// </summary>
        private YearCellPresenter presenter = null;

        public YearRangeElement(Calendar calendar, IViewElement parent, DateTime date)
            : base(calendar, parent)
        {
            this.date = date.Date;
            visibleRows = -1;
            visibleColumns = -1;
            children = new List<IViewElement>();
        }

        /// <summary>
        /// Does nothing until a presenter has been created.
        /// </summary>
        internal void OnRefresh(object sender, RefreshEventArgs e)
        {
            if (presenter != null)
                presenter.Refresh();
        }

        internal void SetDate(DateTime date)
        {
            this.date = date.Date;
        }

        /// <summary>
        /// Applies the setting first to the year presenter and then to the cell of each month
        /// presenter; without a presenter, nothing happens.
        /// </summary>
        public override void ApplySetting(ViewSetting setting, object value)
        {
            if (presenter != null)
            {
                presenter.ApplySetting(setting, value);

                foreach (MonthCellPresenter cellPresenter in presenter.ChildrenElements)
                {
                    if (cellPresenter.Cell != null)
                        cellPresenter.Cell.ApplySetting(setting, value);
                }
            }
        }

        /// <summary>
        /// Collects the matching elements from every month, in child order.
        /// </summary>
        public override List<FrameworkElement> GetItemElements(Item item)
        {
            List<FrameworkElement> elements = new List<FrameworkElement>();

            for (int index = 0; index < Children.Count; index++)
            {
                foreach (FrameworkElement element in Children[index].GetItemElements(item))
                    elements.Add(element);
            }

            return elements;
        }

        public override List<FrameworkElement> GetAllItemElements()
        {
            List<FrameworkElement> elements = new List<FrameworkElement>();

            for (int index = 0; index < Children.Count; index++)
            {
                foreach (FrameworkElement element in Children[index].GetAllItemElements())
                    elements.Add(element);
            }

            return elements;
        }

        /// <summary>
        /// Requires CreatePresenter to have run, because the presenter's grid is always the first
        /// entry.
        /// </summary>
        public override List<FrameworkElement> GetVisibleElements()
        {
            List<FrameworkElement> elements = new List<FrameworkElement>();

            elements.Add(presenter.ChildrenGrid);

            DateTime start = GetFirstVisibleDate();
            DateTime end = GetLastVisibleDate();

            for (int index = 0; index < Children.Count; index++)
            {
                // A month adds its elements only if it lies wholly inside the visible range; a
                // month that only partly overlaps is skipped.
                if (Children[index].GetStartDate()
                    >= start)
                    if (Children[index].GetEndDate()
                        <= end)
                        foreach (FrameworkElement element in Children[index].GetVisibleElements())
                            elements.Add(element);
            }

            return elements;
        }

        public override Orientation Orientation
        {
            get { return Orientation.Horizontal; }
        }

        public override Orientation ItemOrientation
        {
            get { return Orientation.Horizontal; }
        }

        public override void UpdateItems(System.Collections.ICollection items)
        {
            foreach (IViewElement child in Children)
                child.UpdateItems(items);
        }

        public override FrameworkElement CreatePresenter()
        {
            presenter = new YearCellPresenter(Calendar, this);
            return presenter;
        }

        /// <summary>
        /// Rebuilds the list from the calendar's date, creating NumberOfMonths months one after
        /// another.
        /// </summary>
        public override void CreateChildren()
        {
            MonthRangeSettings settings = Calendar.MonthRangeSettings;
            children = new List<IViewElement>();
            SetDate(Calendar.Date);
            int year = date.Year;
            int month = date.Month;
            DateTime monthStart = new DateTime(year, month, 1);
            for (int index = 0; index < settings.NumberOfMonths; index++)
            {
                bool showLeadingDays = false;
                bool showTrailingDays = false;
                bool showHeader = true;

                // With padding days off, no month shows them; with inner padding on, every month
                // shows both; otherwise only the first month gets leading days and only the last
                // gets trailing days. For 3 months, month 0 is leading, month 2 is trailing and
                // month 1 has neither; a single month gets both.
                if (Calendar.MonthSettings.ShowPaddingDays)
                {
                    if (settings.ShowInnerPaddingDays)
                    {
                        showLeadingDays = true;
                        showTrailingDays = true;
                    }
                    else
                    {
                        if (index == 0)
                            showLeadingDays = true;

                        if (index == settings.NumberOfMonths - 1)
                            showTrailingDays = true;
                    }
                }

                // In horizontal cell layout only the first month draws a header.
                if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Horizontal
                    && index != 0)
                {
                    showHeader = false;
                }

                IViewElement monthElement = new MonthElement(Calendar, this, monthStart, showLeadingDays, showTrailingDays, showHeader);
                children.Add(monthElement);

                // Stops at the month of DateTime.MaxValue, because the next month would fall past
                // year 9999 and the DateTime constructor would throw.
                DateTime maxDate = DateTime.MaxValue;
                if (monthStart == new DateTime(maxDate.Year, maxDate.Month, 1))
                    break;
                else
                {
                    // Wraps to month 1 of the next year, for example month 12 of 2024 with 12
                    // months in the year gives 2025-01-01; the assignment inside the call also
                    // resets month.
                    if (month == Calendar.GetMonthsInYear(year))
                        monthStart = new DateTime(++year, month = 1, 1);
                    else
                        monthStart = new DateTime(year, ++month, 1);
                }
            }
        }

        public override List<IViewElement> Children
        {
            get { return children; }
        }

        /// <summary>
        /// List indexing throws if CreateChildren has not added any month.
        /// </summary>
        public override DateTime GetStartDate()
        {
            return children[0].GetStartDate();
        }

        public override DateTime GetEndDate()
        {
            return children[children.Count - 1].GetEndDate();
        }

        /// <summary>
        /// Maps the scroll bars to a child index as column + row * ColumnCount; for example,
        /// horizontal 1, vertical 2 and 3 columns give index 7, which is capped at the last month.
        /// </summary>
        public override DateTime GetFirstVisibleDate()
        {
            if (Children.Count <= 0)
                return DateTime.Now;

            int column = (int)Calendar.GetHScrollBar.Value;
            int row = (int)Calendar.GetVScrollBar.Value;

            int index = column + (row * ColumnCount);

            if (index >= Children.Count)
                index = Children.Count - 1;

            return Children[index].GetFirstVisibleDate();
        }

        public override DateTime GetLastVisibleDate()
        {
            if (Children.Count <= 0)
                return DateTime.Now;

            int column = (int)Calendar.GetHScrollBar.Value;
            int row = (int)Calendar.GetVScrollBar.Value;

            // Picks the bottom-right visible cell; with column 0, row 1, 3 visible columns, 2
            // visible rows and 3 columns this gives 0 + 2 + 2 * 3 = 8.
            int index = column + VisibleColumnCount - 1 + ((row + VisibleRowCount - 1) * ColumnCount);

            if (index >= Children.Count)
                index = Children.Count - 1;

            return Children[index].GetLastVisibleDate();
        }

        public override int RowCount
        {
            get
            {
                MonthRangeSettings settings = Calendar.MonthRangeSettings;
                // Rounds up so that a partial last row still counts: 14 months at 4 per row give
                // 3.5, which becomes 4.
                return (int)Math.Ceiling((float)settings.NumberOfMonths / (float)CalendarSettings.Clamp(settings.MonthsPerRow, 1, 1000));
            }
        }

        public override int ColumnCount
        {
            get { return CalendarSettings.Clamp(Calendar.MonthRangeSettings.MonthsPerRow, 1, 1000); }
        }

        public override int VisibleRowCount
        {
            get
            {
                if (visibleRows != -1)
                    return visibleRows;
                return CalendarSettings.Clamp(Calendar.MonthRangeSettings.VisibleRows, 1, 1000);
            }
        }

        public override int VisibleColumnCount
        {
            get
            {
                if (visibleColumns != -1)
                    return visibleColumns;
                return ColumnCount;
            }
        }

        public override void Accept(IViewElementVisitor visitor)
        {
            visitor.VisitYearRange(this);
        }

        /// <summary>
        /// Returns the month that holds the given element as a direct child, or null. The break
        /// leaves only the inner loop, so if several months hold it, the last one found wins.
        /// </summary>
        internal ViewElement FindParent(ViewElement element)
        {
            ViewElement parent = null;
            for (int index = 0; index < Children.Count; index++)
            {
                for (int childIndex = 0; childIndex < Children[index].Children.Count; childIndex++)
                {
                    if (Children[index].Children[childIndex] == element)
                    {
                        parent = Children[index] as ViewElement;
                        break;
                    }
                }
            }
            return parent;
        }

        public override bool BringIntoView(DateTime date, IxvoTran.Scheduling.Resource resource, Item item)
        {
            MonthRangeSettings settings = Calendar.MonthRangeSettings;
            // Without an item, counting starts at the first month shown by the presenter; with an
            // item, it starts at the item's end time.
            DateTime start = item == null ? (presenter.ChildrenElements[0].Tag as ViewElement).GetStartDate() : item.EndTime;

            int columns = Math.Min(Math.Max(settings.MonthsPerRow, 1), Children.Count);
            // Integer division, so for example 14 months at 4 per row allow at most 3 rows.
            int rows = Math.Min(Math.Max(settings.VisibleRows, 1), Children.Count / Math.Max(settings.MonthsPerRow, 1));
            int row = 0;
            // Moves forward one row of months at a time until the date falls within the columns *
            // rows window. For 3 columns, 2 rows, a January 1 start and a date of August 10, one
            // step moves the start to April 1 and gives row 1.
            while (date >= start.AddMonths(columns * rows))
            {
                start = start.AddMonths(columns);
                row++;
            }
            ScrollPosition = new Point(0, row);
            return false;
        }
    }
}
