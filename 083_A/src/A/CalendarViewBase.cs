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
    /// <summary>
    /// Base for calendar views. Most hit-tests and element lookups go to the children depth-first
    /// and return the first non-null result.
    /// </summary>
    internal abstract class CalendarViewBase : ICalendarLayout
    {
        private Calendar calendar;

        private ICalendarLayout parent;

        private Point scrollPosition;

		/// <summary>
		/// This field is static, so every instance of a subclass that does not override Children
		/// shares the same list.
		/// </summary>
		private static List<ICalendarLayout> children;

        protected CalendarViewBase(Calendar calendar, ICalendarLayout parent)
        {
            this.calendar = calendar;
            this.parent = parent;
        }

        public virtual FrameworkElement KF()
        {
            return null;
        }
        
        public virtual FrameworkElement ZF()
        {
            return null;
        }

        public virtual void CF()
        {	
			if (Children != null)
				foreach (ICalendarLayout child in Children)
					child.CF();
        }
        
        public virtual void PF()
        {
        }
        
        public virtual void VF(LayoutChangeKind type, object sender)
        {
            if (Children != null)
                foreach (CalendarViewBase child in Children)
                    child.VF(type, sender);
        }
        
        public virtual DateTime? RB(Point point)
        {
            if (Children != null)
            {
                foreach (CalendarViewBase child in Children)
                {
                    DateTime? result = child.RB(point);
                    if (result.HasValue) return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike CF and RB, DF and WF do not check Children for null, so subclasses that call them
        /// must supply a non-null list.
        /// </summary>
        public virtual List<FrameworkElement> DF(Item item)
        {
            foreach (CalendarViewBase child in Children)
            {
                List<FrameworkElement> result = child.DF(item);
                if (result != null)
                    return result;
            }
            return null;
        }

        public virtual List<FrameworkElement> WF()
        {
            foreach (CalendarViewBase child in Children)
            {
                List<FrameworkElement> result = child.WF();
                if (result != null)
                    return result;
            }
            return null;
        }

        public virtual List<FrameworkElement> MF()
        {
            return null;
        }
                
        public virtual List<ICalendarLayout> Children
        {
            get { return children; }
        }

        public abstract DateTime HF();
        
        public abstract DateTime QF();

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
        
        public virtual DateTime TF()
        {
            return HF();
        }

        public abstract DateTime LF();

        public abstract DateTime YF();
        
        public virtual DateTime OF()
        {
            return QF();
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
        /// True only when the item overlaps this view's range with strict bounds on both ends, so
        /// an item that only touches the range edge does not count.
        /// </summary>
        public virtual bool IB(ICalendarLayout item)
        {
            return  HF() < item.QF()
                &&  QF() > item.HF() ? true : false;
        }
        
        /// <summary>
        /// Compares whole dates, so any time of day on the last day still falls inside the range.
        /// </summary>
        public virtual bool JB(DateTime date)
        {
            return HF() <= date.Date 
                && date.Date <= QF();
        }
        
        public virtual void FB(int row, int column)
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
        
		protected Grid WB(Grid grid, int columns, int rows)
		{
            for (int i = 0; i < columns; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < rows; i++)
				grid.RowDefinitions.Add(new RowDefinition());

			return grid;
		}
        
        /// <summary>
        /// True when the view's start lies within the item, both ends inclusive.
        /// </summary>
        public bool MB(Item item)
        {
           if( HF() >= item.StartTime)
            if (HF() <= item.EndTime)
                return true;

            return false;
        }
        
        public virtual void XF(System.Collections.ICollection items)
        {
        }
        
        public virtual bool EF(DateTime dateTime, Resource resource, Item item)
        {
            return false;
        }
        
        public virtual bool NB(DateTime dateTime)
        {
            return false;
        }
        
        public virtual void GB(ScrollBarVisibility vertical, ScrollBarVisibility horizontal)
        {
			if (Children == null)
				return;
            
			foreach (ICalendarLayout child in Children)
                child.GB(vertical, horizontal);
        }

        /// <summary>
        /// When right is a recurrence master, any occurrence of that master counts as a match, so
        /// removing a master also removes every displayed occurrence.
        /// </summary>
        protected bool XB(Item left, Item right)
        {
            if (right.RecurrenceState == RecurrenceState.Master)
                return left.Recurrence != null && left.Recurrence.Master == right;
            return left == right; 
        }
        
        public virtual Resource BB()
        {
            return null;
        }
        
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
