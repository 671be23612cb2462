/*
 * Lays out one resource's row of days. Arrange builds one CellInfo per day, from the start of the
 * week that contains Calendar.Date through Calendar.EndDate, and the visible-date queries read the
 * first and last of those cells. ContentElement creates the CalendarCellPresenter that holds the
 * row's item elements. Element lookups, change notifications, removals in FillList and
 * CanPlaceItem all go through that presenter. NotifyChanged and FillList do nothing until
 * ContentElement has run. The row keeps its own child list instead of the shared base one, and
 * Accept routes visitors to VisitItemLayout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

namespace A
{
    internal class ResourceWeekRow : CalendarViewBase
    {
        private DateTime date;

        /// <summary>
        /// This is the value RowCount returns. It starts at 0, and being internal, it can be set by
        /// other code in the assembly.
        /// </summary>
        internal int J = 0;
        /// <summary>
        /// Hides the static list in CalendarViewBase, so each row owns its cells. Each Arrange
        /// replaces it wholesale.
        /// </summary>
        private List<ICalendarLayout> children;
        
        private CalendarCellPresenter presenter;
        private Resource reference;

        public ResourceWeekRow(Calendar calendar, ICalendarLayout parent, DateTime date, Resource reference)
            : base(calendar, parent)
        {
            this.date = date;
            this.reference = reference;

            J = 0;
            children = new List<ICalendarLayout>();
        }

        internal void DB(object sender, LayoutChangeEventArgs e)
        {
            if (presenter != null)
                presenter.VJ();
        }
                
        /// <summary>
        /// Forwards the change to the presenter, then straight to each cell presenter's Cell
        /// instead of through the Children list.
        /// </summary>
        public override void NotifyChanged(LayoutChangeKind type, object sender)
        {
            if (presenter != null)
            {
                presenter.XJ(type, sender);
                foreach (CellPresenter child in presenter.ChildrenElements)
                    if (child.Cell != null)
                        child.Cell.NotifyChanged(type, sender);
            }
        }
                
        /// <summary>
        /// Matches on each ItemPresenter's Item with ==. The result is never null: it is empty when
        /// nothing matches, so the first-non-null search in CalendarViewBase stops at this row.
        /// </summary>
        public override List<FrameworkElement> GetItemElements(Item item)
        {
            var result = new List<FrameworkElement>();
            foreach (FrameworkElement element in presenter.ItemCollection)
            {
                if ((element as ItemPresenter).Item == item)
                {
                    result.Add(element);
                }
            }
                
            return result;
        }

        /// <summary>
        /// Returns the visible item elements first, followed by the hidden ones.
        /// </summary>
        public override List<FrameworkElement> GetHeaderElements()
        {
            var result = new List<FrameworkElement>();
            foreach (FrameworkElement element in presenter.ItemCollection)
                result.Add(element);

            foreach (FrameworkElement element in presenter.HiddenItemCollection)
                result.Add(element);

            return result;
        }
        
        public override List<FrameworkElement> GetSelectedElements()
        {
            return new List<FrameworkElement>() { presenter.ChildrenGrid };
        }

        public override DateTime FirstVisibleDate()
        {
            // A row with no cells reports MinValue to MaxValue, so IsVisibleDate is true for every
            // date until Arrange adds cells.
            return children.Count == 0 ? DateTime.MinValue : children[0].FirstVisibleDate();
        }

        public override DateTime LastVisibleDate()
        {
            return children.Count == 0 ? DateTime.MaxValue : children[children.Count - 1].LastVisibleDate();
        }

        public override DateTime TodayDate()
        {
            var style = Calendar.WeekRangeSettings.ViewStyle;
            // Adds 7 days per whole scroll-bar unit, truncating the scroll value. For example, a
            // first cell of 4 Mar with a scroll value of 2.6 gives 18 Mar.
            return children[0].FirstVisibleDate() + TimeSpan.FromDays((int)Calendar.GetVScrollBar.Value * 7);
        }

        public override DateTime SelectedDate()
        {
            if (Calendar.WeekRangeSettings.ViewStyle == WeekRangeViewStyle.Month)
            {
                // Takes the cell just after VisibleRows full weeks, clamped to the last cell,
                // shifts it by whole scrolled weeks, then caps the result at the last cell's date.
                // For example, with 42 cells from 4 Mar, VisibleRows 5 and scroll 1: n is 35 (8
                // Apr), plus 7 days gives 15 Apr, which is past the last cell's 14 Apr and so
                // becomes 14 Apr.
                int n = Calendar.WeekRangeSettings.VisibleRows * 7;
                if (n > children.Count - 1)
                    n = children.Count - 1;

                DateTime result = children[n].FirstVisibleDate() +
                    TimeSpan.FromDays((int)Calendar.GetVScrollBar.Value * 7);

                if (result > children[children.Count - 1].FirstVisibleDate())
                    result = children[children.Count - 1].FirstVisibleDate();

                return result;
            }

            // Other view styles add one week more than the scroll value, so scroll 0 gives the
            // first cell plus 7 days.
            return children[0].FirstVisibleDate() + TimeSpan.FromDays(
				(int)(Calendar.GetVScrollBar.Value + 1) * 7);
        }
        
        public override FrameworkElement ContentElement()
        {
            // Each call builds a new presenter and replaces the reference to the previous one, so
            // later lookups see only the newest presenter.
            presenter = new CalendarCellPresenter(Calendar, this);
            
            return presenter;
        }
        
        public override List<ICalendarLayout> Children
        {
            get { return children; }
        }
        
        public override int RowCount
        {
            get { return J; }
        }

        public override void Arrange()
        {
            children = new List<ICalendarLayout>();
            WeekRangeSettings settings = Calendar.WeekRangeSettings;
            DateTimeFormatInfo format = Calendar.JG();

            DateTime start = Calendar.Date;
            // Steps back at most six days to the first day of the week in the format from
            // Calendar.JG(). For example, Wednesday 6 Mar with Monday as the first day gives
            // Monday 4 Mar.
            while (start.DayOfWeek != format.FirstDayOfWeek)
                start -= TimeSpanFactory.OneDay;

            // When the week starts on SecondWeekendDay and weekends are grouped, the row begins
            // one day earlier.
            if (format.FirstDayOfWeek == Calendar.SecondWeekendDay && settings.GroupWeekends)
                start -= TimeSpanFactory.OneDay;

            // TotalDays is truncated and the loop bound is inclusive, so the last cell is
            // Calendar.EndDate's day. For example, 4 Mar to 31 Mar 12:00 gives 27, which produces
            // 28 cells.
            int days = (int)(Calendar.EndDate - start).TotalDays;
            for (int i = 0; i <= days; i++)
                children.Add(new CellInfo(Calendar, this, start + TimeSpanFactory.FromDays(i), reference, TimeUnit.Day));
        }
        
        public Resource Reference
        {
            get { return reference; }
        }

        public override System.Windows.Controls.Orientation Orientation
        {
            get { return System.Windows.Controls.Orientation.Horizontal; }
        }
        
        public override System.Windows.Controls.Orientation ItemOrientation
        {
            get { return System.Windows.Controls.Orientation.Horizontal; }
        }

        public override void FillList(System.Collections.ICollection items)
        {
            if (presenter == null)
                return;
			
			foreach (Item item in items)
            {                
                // Walks backwards so a removal does not shift the indexes still to be visited. A
                // recurrence master passed in removes every element whose item belongs to its
                // series.
                for (int i = presenter.ItemCollection.Count - 1; i >= 0; i--)
				{
                    if (IsSameOrRecurrenceMaster((presenter.ItemCollection[i] as ItemPresenter).Item, item))
				    {
					    presenter.ChildrenGrid.Children.Remove(presenter.ItemCollection[i]);
					    bool result = presenter.ItemCollection.Remove(presenter.ItemCollection[i]);
					    
					    // Calendar.Tool is cleared on every removal, including when several
					    // elements go.
					    Calendar.Tool = null;
 				    }				
			    }
            }
        }
        
        public override void Accept(ILayoutVisitor visitor)
        {
            visitor.VisitItemLayout(this);
        }
        
        /// <summary>
        /// Passes the presenter the given time for an empty slot, or the item's end time otherwise,
        /// and always reports that the item can be placed.
        /// </summary>
        public override bool CanPlaceItem(DateTime dateTime, Resource resource, Item item)
        {
			if (item == null)
			{
                presenter.HJ(dateTime);
			}
            else
			{
                presenter.HJ(item.EndTime);
			}
            
			return true;
        }

        internal CalendarCellPresenter Presenter 
        {
            get { return presenter; }
            set { presenter = value; }
        }
    }
}
