namespace IxvoTran.Scheduling.Silverlight
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Linq;
    
    /// <summary>
    /// Represents yearly view cell.
    /// </summary>
    internal class YearCell : Cell
    {
        /// <summary>
        /// First date of the view range.
        /// </summary>
        DateTime _date;

        /// <summary>
        /// Number of the rows that are visible
        /// </summary>	
        int _visibleRows;

        /// <summary>
        /// Number of the columns that are visible
        /// </summary>	
        int _visibleColumns;

        /// <summary>
        /// List of the month cells in the year range.
        /// </summary>
        List<ICell> _months;

        /// <summary>
        /// Year cell presenter
        /// </summary>
        YearCellPresenter presenter;

        /// <summary>
        /// Initializes a new instance of the <see cref="YearCell"/> class.
        /// </summary>
        /// <param name="calendar">The corresponding <see cref="Calendar"/> element.</param>
        /// <param name="parent">Parent of the cell.</param>
        /// <param name="date">First date of the cell's date range.</param>
        public YearCell(Calendar calendar, ICell parent, DateTime date)
            : base(calendar, parent)
        {
            // Only the calendar day is kept, so the time of day in the passed date never shifts
            // the month grid.
            _date = date.Date;
            // -1 marks "no override": VisibleRowCount then falls back to
            // MonthRangeSettings.VisibleRows.
            _visibleRows = -1;
            // -1 marks "no override": VisibleColumnCount then falls back to ColumnCount.
            _visibleColumns = -1;
            _months = new List<ICell>();
        }

        /// <summary>
        /// Before Render has created the presenter there is nothing to refresh, so the notification
        /// is dropped.
        /// </summary>
        internal void MonthRangeSettings_Changed(object sender, SettingsChangedEventArgs e)
        {
            if (presenter != null)
                presenter.OnMonthRangeSettingsChanged();
        }

        /// <summary>
        /// Changes cell's start date.
        /// </summary>
        /// <param name="date">The new start date.</param>
        internal void ChangeDate(DateTime date)
        {
            _date = date.Date;
        }

        /// <summary>
        /// Updates the cell
        /// </summary>
        /// <param name="type">Update type</param>
        /// <param name="parameter">Additional information</param>
        public override void Update(UpdateType type, object parameter)
        {
            // Before Render there is no presenter, so neither this cell nor its month cells are
            // updated.
            if (presenter != null)
            {
                presenter.Update(type, parameter);

                // Month cells are reached through the presenter's child elements rather than
                // through _months, so only months that have a presenter get updated.
                foreach (MonthCellPresenter mcp in presenter.ChildrenElements)
                {
                    if (mcp.Cell != null)
                    {
                        mcp.Cell.Update(type, parameter);
                    }
                }
            }
        }

        /// <summary>
        /// Gets all items in the cell.
        /// </summary>
        /// <param name="item">Item to be returned.</param>
        /// <returns>List of the <see cref="System.Windows.FrameworkElement"/> controls that represent item in the owner cell.</returns>
        public override List<FrameworkElement> GetAllItemElements(Item item)
        {
            List<FrameworkElement> result = new List<FrameworkElement>();
            for (int i = 0; i < Children.Count; i++)
            {
                List<FrameworkElement> items = this.Children[i].GetAllItemElements(item);
                foreach (FrameworkElement fe in items)
                    result.Add(fe);
            }
            return result;
        }

        /// <summary>
        /// Gets all items in the root presenter.
        /// </summary>
        /// <returns>List of the <see cref="System.Windows.FrameworkElement"/> controls that represent right side of the items in all cells.</returns>
        public override List<FrameworkElement> GetAllItemElementsInRoot()
        {
            List<FrameworkElement> result = new List<FrameworkElement>();
            for (int i = 0; i < Children.Count; i++)
            {
                List<FrameworkElement> items = this.Children[i].GetAllItemElementsInRoot();
                foreach (FrameworkElement fe in items)
                    result.Add(fe);
            }
            return result;
        }

        /// <summary>
        /// Gets all time grids that fall inside the view range.
        /// </summary>
        /// <returns>A list of <see cref="FrameworkElement"/>s representing the day/hour grids.</returns>
        public override List<FrameworkElement> GetAllGridElements()
        {
            List<FrameworkElement> result = new List<FrameworkElement>();

            // The presenter is dereferenced without a check, so this must only run after Render.
            result.Add(this.presenter.ChildrenGrid);
            DateTime firstDate = GetFirstVisibleDate();
            DateTime lastDate = GetLastVisibleDate();
            for (int i = 0; i < this.Children.Count; i++)
            {
                // A month is included only when its whole range lies inside the visible range; a
                // month that is partly scrolled out contributes no grids.
                if ((Children[i].GetFirstDate() >= firstDate) && (Children[i].GetLastDate() <= lastDate))
                {
                    List<FrameworkElement> items = this.Children[i].GetAllGridElements();
                    foreach (FrameworkElement fe in items)
                        result.Add(fe);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the orientation of the cell elements.
        /// </summary>
        public override Orientation Orientation
        {
            get { return Orientation.Horizontal; }
        }

        /// <summary>
        /// Gets the orientation of the items.
        /// </summary>
        public override Orientation ItemOrientation
        {
            get { return Orientation.Horizontal; }
        }

        /// <summary>
        /// Checks if any of the cell children is presenting the item and deletes it.
        /// </summary>
        /// <param name="items">Items to be deleted</param>
        public override void DeleteItems(System.Collections.ICollection items)
        {
            foreach (ICell cell in Children)
            {
                cell.DeleteItems(items);
            }
        }

        /// <summary>
        /// Creates and formats the specific cell element.
        /// </summary>
        /// <returns>The created element.</returns>
        public override FrameworkElement Render()
        {
            presenter = new YearCellPresenter(this.Calendar, this);
            return presenter;
        }

        /// <summary>
        /// Builds children of the cell.
        /// </summary>
        public override void BuildChildren()
        {
            MonthRangeSettings settings = this.Calendar.MonthRangeSettings;

            // The list is replaced, not cleared, so anything still holding the old Children list
            // keeps the old months.
            _months = new List<ICell>();
            // The start date is always taken from Calendar.Date; the date given to the constructor
            // is overwritten here.
            ChangeDate(this.Calendar.Date);

            int year = _date.Year;
            int month = _date.Month;
            // Months always start on day 1 whatever the day of Calendar.Date, e.g. 17 March gives
            // 1 March.
            DateTime date = new DateTime(year, month, 1);
            for (int i = 0; i < settings.NumberOfMonths; i++)
            {
                bool leftPadding = false;
                bool rightPadding = false;
                bool visibile = true;

                if (Calendar.MonthSettings.ShowPaddingDays)
                {
                    if (settings.ShowInnerPaddingDays)
                    {
                        leftPadding = true;
                        rightPadding = true;
                    }
                    else
                    {
                        // Without inner padding only the outer edges are padded: the first month
                        // on the left and the last month on the right.
                        if (i == 0)
                            leftPadding = true;
                        if (i == settings.NumberOfMonths - 1)
                            rightPadding = true;
                    }
                }
                if (Calendar.MonthSettings.CellLayout == MonthCellLayout.Linear)
                {
                    if (i != 0)
                        visibile = true;
                }
                MonthCell newMonth = new MonthCell(Calendar, this, date, leftPadding, rightPadding, visibile);
                _months.Add(newMonth);

                // At the last month DateTime can hold, building stops instead of throwing, so
                // fewer than NumberOfMonths cells can result.
                if (date != new DateTime(DateTime.MaxValue.Year, DateTime.MaxValue.Month, 1))
                {
                    // The year rollover asks the calendar for its month count, so calendars with
                    // other than 12 months wrap at the right point.
                    if (month == this.Calendar.GetMonthsInYear(year))
                    {
                        // Both year and month are advanced here so that the next pass compares
                        // against the new month.
                        date = new DateTime(++year, month = 1, 1);
                    }
                    else
                    {
                        date = new DateTime(year, ++(month), 1);
                    }
                }
                else break;
            }
        }

        /// <value>Gets cell's Subcells</value>
        public override List<ICell> Children
        {
            get { return _months; }

        }

        /// <summary>
        /// Gets cell's first date.
        /// </summary>
        /// <returns>Cell's first date.</returns>
        public override DateTime GetFirstDate()
        {
            // With no months built this throws; callers must run BuildChildren first.
            return _months[0].GetFirstDate();
        }

        /// <summary>
        /// Gets cell's last date.
        /// </summary>
        /// <returns>Cell's last date.</returns>
        public override DateTime GetLastDate()
        {
            return _months[_months.Count - 1].GetLastDate();
        }

        /// <summary>
        /// Gets first visible date.
        /// </summary>
        /// <returns>The date of the first visible cell.</returns>
        public override DateTime GetFirstVisibleDate()
        {
            // With no months there is no cell to ask, so the current time is returned as a
            // fallback.
            if (Children.Count <= 0)
                return DateTime.Now;

            int val = (int)Calendar.GetHScrollBar.Value;
            int val1 = (int)Calendar.GetVScrollBar.Value;

            // Maps the scroll position to a row-major index, e.g. horizontal 1, vertical 2, 4
            // columns gives 1 + 2*4 = 9.
            int index = val + val1 * ColumnCount;
            // Clamped because the last row can be partly filled, e.g. 10 months in rows of 4.
            if (index >= this.Children.Count)
                index = this.Children.Count - 1;

            return Children[index].GetFirstVisibleDate();
        }

        /// <summary>
        /// Gets last visible date.
        /// </summary>
        /// <returns>The date of the last visible cell.</returns>
        public override DateTime GetLastVisibleDate()
        {
            if (Children.Count <= 0)
                return DateTime.Now;

            int val = (int)Calendar.GetHScrollBar.Value;
            int val1 = (int)Calendar.GetVScrollBar.Value;

            // Index of the bottom-right visible month, e.g. scroll (0,1), 3 visible columns, 2
            // visible rows, 4 columns gives 0+3-1 + (1+2-1)*4 = 10.
            int index = val + VisibleColumnCount - 1 + (val1 + VisibleRowCount - 1) * ColumnCount;
            if (index >= this.Children.Count)
                index = this.Children.Count - 1;

            return Children[index].GetLastVisibleDate();
        }

        /// <summary>
        /// Gets the row count for the view.
        /// </summary>
        public override int RowCount
        {
            get {
                MonthRangeSettings settings = this.Calendar.MonthRangeSettings;
                // Rounds up so a partial last row still counts, e.g. 14 months at 4 per row gives
                // ceil(3.5) = 4 rows. MonthsPerRow is kept within 1..1000, which rules out
                // division by zero.
                return (int)Math.Ceiling(settings.NumberOfMonths / (float)CalendarSettings.ValidateValue(settings.MonthsPerRow, 1, 1000));
            }
        }

        /// <summary>
        /// Gets the column count for the view.
        /// </summary>
        public override int ColumnCount
        {
            get { return CalendarSettings.ValidateValue(Calendar.MonthRangeSettings.MonthsPerRow, 1 ,1000); }
        }

        /// <summary>
        /// Gets the visible row count for the view.
        /// </summary>
        public override int VisibleRowCount
        {
            get { if (_visibleRows != -1) return _visibleRows; else return CalendarSettings.ValidateValue(Calendar.MonthRangeSettings.VisibleRows, 1, 1000); }
        }

        /// <summary>
        /// Gets the visible column count for the view.
        /// </summary>
        public override int VisibleColumnCount
        {
            get { if (_visibleColumns != -1) return _visibleColumns; else return ColumnCount; }
        }

        /// <summary>
        /// Accepts visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICellVisitor visitor)
        {
            visitor.VisitYearCell(this);
        }

        /// <summary>
        /// Returns the month cell that directly contains c, or null if none does; break exits only
        /// the inner loop, so scanning carries on through the rest of the months.
        /// </summary>
        internal Cell GetClickedMonthCell(Cell c)
        {
            Cell result = null;
            for (int i = 0; i < this.Children.Count; i++)
            {
                for (int j = 0; j < this.Children[i].Children.Count; j++)
                {
                    if (this.Children[i].Children[j] == c)
                    {
                        result = this.Children[i] as Cell;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Ensures date visiblity.
        /// </summary>
        /// <param name="date">The date to be displayed.</param>
        /// <param name="param">The Resource.</param>
        /// <param name="item">The Item.</param>
        /// <returns>True if scrolling is performed, false otherwise.</returns>
        public override bool EnsureVisible(DateTime date, Resource param, Item item)
        {
            MonthRangeSettings settings = Calendar.MonthRangeSettings;
            // Without an item, scanning starts from the first rendered month, which requires
            // Render to have run. With an item, it starts from the item's end time.
            DateTime tempFirstDate = item == null ? (this.presenter.ChildrenElements[0].Tag as Cell).GetFirstDate() : item.EndTime;

            int _columns = Math.Min(Math.Max(settings.MonthsPerRow, 1), Children.Count);
            // Integer division ignores a partial last row, e.g. 14 months at 4 per row gives at
            // most 3 rows. With fewer months than one row this is 0.
            int _rows = Math.Min(Math.Max(settings.VisibleRows, 1), Children.Count / Math.Max(settings.MonthsPerRow, 1));

            int count = 0;
            // Moves forward one row at a time until the date falls inside the visible window of
            // columns*rows months. When _rows is 0 the right side never moves, so the loop does
            // not end once the condition holds.
            while (date >= tempFirstDate.AddMonths(_columns * _rows))
            {
                tempFirstDate = tempFirstDate.AddMonths(_columns);
                count++;
            }
            // Only the vertical position is set; the scroll offset is counted in rows.
            this.ScrollPosition = new Point(0, count);

            // Reports true when the view has moved forward by at least one row.
            return count > 0;
        }
    }
}
