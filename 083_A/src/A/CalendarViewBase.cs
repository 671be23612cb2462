/*
 * Supplies the shared behaviour of calendar layout nodes. A node holds its Calendar and its
 * parent, and forwards most queries and notifications down its Children list, depth first,
 * stopping at the first non-null answer. Concrete layouts implement the four abstract date methods
 * and Accept. They override Children, ContentElement, Arrange and whichever size and count
 * properties they need. IsVisibleDate and IsAncestorOf are built on FirstVisibleDate and
 * LastVisibleDate, so those two methods define the range a node claims.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

namespace A
{
    internal abstract class CalendarViewBase : ICalendarLayout
    {
        private Calendar calendar;

        private ICalendarLayout parent;

        private Point scrollPosition;

		/// <summary>
		/// This list is static, so every instance that relies on the base Children property sees
		/// the same list. The null checks below skip traversal while it is unset.
		/// </summary>
		private static List<ICalendarLayout> children;

        protected CalendarViewBase(Calendar calendar, ICalendarLayout parent)
        {
            this.calendar = calendar;
            this.parent = parent;
        }

        public virtual FrameworkElement ContentElement()
        {
            return null;
        }
        
        public virtual FrameworkElement BackgroundElement()
        {
            return null;
        }

        /// <summary>
        /// Each child invalidates its own subtree through its own override.
        /// </summary>
        public virtual void Invalidate()
        {	
			if (Children != null)
				foreach (ICalendarLayout child in Children)
					child.Invalidate();
        }
        
        public virtual void Arrange()
        {
        }
        
        /// <summary>
        /// The foreach casts each child to CalendarViewBase, so every child reached here must
        /// derive from it.
        /// </summary>
        public virtual void NotifyChanged(LayoutChangeKind type, object sender)
        {
            if (Children != null)
                foreach (CalendarViewBase child in Children)
                    child.NotifyChanged(type, sender);
        }
        
        /// <summary>
        /// Children are asked in list order, and the first date with a value is returned, so where
        /// children overlap the earlier child wins. Null means no child covers the point.
        /// </summary>
        public virtual DateTime? GetDateAtPoint(Point point)
        {
            if (Children != null)
            {
                foreach (CalendarViewBase child in Children)
                {
                    DateTime? result = child.GetDateAtPoint(point);
                    if (result.HasValue) return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Stops at the first non-null list, even an empty one. A child that returns an empty list,
        /// as ResourceWeekRow does, therefore ends the search.
        /// </summary>
        public virtual List<FrameworkElement> GetItemElements(Item item)
        {
            foreach (CalendarViewBase child in Children)
            {
                List<FrameworkElement> result = child.GetItemElements(item);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Uses the same first-non-null rule as GetItemElements.
        /// </summary>
        public virtual List<FrameworkElement> GetHeaderElements()
        {
            foreach (CalendarViewBase child in Children)
            {
                List<FrameworkElement> result = child.GetHeaderElements();
                if (result != null)
                    return result;
            }
            return null;
        }

        public virtual List<FrameworkElement> GetSelectedElements()
        {
            return null;
        }
                
        public virtual List<ICalendarLayout> Children
        {
            get { return children; }
        }

        public abstract DateTime FirstVisibleDate();
        
        public abstract DateTime LastVisibleDate();

        public virtual ICalendarLayout Parent
        {
            get { return parent; }
        }

        public virtual Point ScrollPosition
        {
            get {
                return scrollPosition; 
            }
            set { 
                scrollPosition = value;
            }
        }
        
        /// <summary>
        /// StartDate and EndDate default to the visible range. Override them where the logical
        /// range differs from what is on screen.
        /// </summary>
        public virtual DateTime StartDate()
        {
            return FirstVisibleDate();
        }

        public abstract DateTime TodayDate();

        public abstract DateTime SelectedDate();
        
        public virtual DateTime EndDate()
        {
            return LastVisibleDate();
        }
        
        public virtual int RowCount 
        {
            get { return 1; }
        }
        
        protected Calendar Calendar 
        {
            get { return calendar; }
        }
        
        public virtual int ColumnCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Tests for strict overlap of the two visible ranges. For example, ranges 1–7 and 7–14
        /// touch only on day 7: 1 &lt; 14 holds but 7 &gt; 7 fails, so the result is false.
        /// </summary>
        public virtual bool IsAncestorOf(ICalendarLayout item)
        {
            return  FirstVisibleDate() < item.LastVisibleDate()
                &&  LastVisibleDate() > item.FirstVisibleDate() ? true : false;
        }
        
        /// <summary>
        /// Only the date part of date is compared, so any time on the last visible day still
        /// counts. The two bounds are compared exactly as FirstVisibleDate and LastVisibleDate
        /// return them.
        /// </summary>
        public virtual bool IsVisibleDate(DateTime date)
        {
            return FirstVisibleDate() <= date.Date 
                && date.Date <= LastVisibleDate();
        }
        
        public virtual void ScrollToCell(int row, int column)
        {
        }
        
		public virtual int VisibleRowCount
		{
			get {	return 1; }
		}
        
		public virtual int VisibleColumnCount
		{
			get {	return 1; }
		}
                
        public virtual System.Windows.Controls.Orientation Orientation
        {
            get { return System.Windows.Controls.Orientation.Horizontal; }
        }
        
        public virtual System.Windows.Controls.Orientation ItemOrientation
        {
            get { return System.Windows.Controls.Orientation.Horizontal; }
        }

        public virtual TimeUnit TimeUnit
        {
            get { return TimeUnit.Day; }
        }
        
		/// <summary>
		/// Appends definitions rather than replacing them, so a grid that already has some gains
		/// more. New definitions use the default star sizing and share space equally. Returns the
		/// same grid so calls can be chained.
		/// </summary>
		protected Grid AddGridDefinitions(Grid grid, int columns, int rows)
		{
            for (int i = 0; i < columns; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < rows; i++)
				grid.RowDefinitions.Add(new RowDefinition());

			return grid;
		}
        
        /// <summary>
        /// True only when FirstVisibleDate lies within the item's span, inclusive at both ends. For
        /// example, an item from 10:00 to 12:00 on a day whose FirstVisibleDate is midnight gives
        /// false, because midnight is before 10:00.
        /// </summary>
        public bool ContainsItemOnDate(Item item)
        {
           if( FirstVisibleDate() >= item.StartTime)
            if (FirstVisibleDate() <= item.EndTime)
                return true;

            return false;
        }
        
        public virtual void FillList(System.Collections.ICollection items)
        {
        }
        
        public virtual bool CanPlaceItem(DateTime dateTime, Resource resource, Item item)
        {
            return false;
        }
        
        public virtual bool IsWorkingDay(DateTime dateTime)
        {
            return false;
        }
        
        /// <summary>
        /// Pushes the same settings to every descendant. A node without children ignores the call.
        /// </summary>
        public virtual void SetScrollBarVisibility(ScrollBarVisibility vertical, ScrollBarVisibility horizontal)
        {
			if (Children == null)
				return;
            
			foreach (ICalendarLayout child in Children)
                child.SetScrollBarVisibility(vertical, horizontal);
        }

        /// <summary>
        /// When right is a recurrence master, left matches if its recurrence points to that master,
        /// which covers every occurrence of the series. Otherwise the two items are compared with
        /// ==.
        /// </summary>
        protected bool IsSameOrRecurrenceMaster(Item left, Item right)
        {
            if (right.RecurrenceState == RecurrenceState.Master)
                return left.Recurrence != null && left.Recurrence.Master == right;
            return left == right; 
        }
        
        public virtual Resource GetResource()
        {
            return null;
        }
        
        /// <summary>
        /// Both sizes default to zero; layouts that measure their content override them.
        /// </summary>
        public virtual Size ContentBounds
        {
            get { return new Size(0, 0); }        
        }

        public virtual Size MainHeaderBounds
        {
            get { return new Size(0, 0); }        
        }

        public abstract void Accept(ILayoutVisitor visitor);
    }
}
