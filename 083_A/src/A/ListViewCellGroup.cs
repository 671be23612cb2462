/*
 * Lays out a list view as one column per resource, each column being a run of time cells that
 * starts at the calendar date. On Arrange, ListViewCellGroup makes one ListColumnCell for each
 * resource from Calendar.GV(). When that returns null it makes a single column with a null
 * resource. Each ListColumnCell then builds its own CellInfo children, stepped by its time unit.
 * ContentElement creates the WPF presenters, and most queries read them through the W fields. The
 * group takes its visible dates from its first or last column, and a column takes them from the
 * calendar's scroll bar position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Scheduling.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace A
{
    /// <summary>
    /// Layout model for the whole list view; it owns one ListColumnCell per resource and the ListCellPresenter
    /// that shows them.
    /// </summary>
    internal class ListViewCellGroup : CalendarViewBase
    {
        /// <summary>
        /// Arrange replaces this with Calendar.Date, so the date passed to the constructor only
        /// holds until the first arrange.
        /// </summary>
        private DateTime startDate;
		/// <summary>
		/// These stay at -1 in this class; Arrange passes them to every new column through
		/// ScrollToCell.
		/// </summary>
		private int firstIndex, lastIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:A.ListViewCellGroup"/> class.
        /// </summary>
        /// <param name="calendar">
        /// A <see cref="T:IxvoTran.Scheduling.Wpf.Calendar"/>
        /// </param>
        /// <param name="parent">
        /// A <see cref="T:ICalendarLayout"/>
        /// </param>
        /// <param name="date">
        /// A <see cref="T:DateTime"/>
        /// </param>
        public ListViewCellGroup(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date)
          : base(calendar, parent)
        {
            startDate = date.Date;
			firstIndex = -1;
			lastIndex = -1;
		}

		/// <summary>
		/// Stays null until Arrange runs; the date queries below check for that and return a
		/// sentinel date instead.
		/// </summary>
		private List<ICalendarLayout> columns;
		/// <summary>
		/// Set by ContentElement or the Presenter setter; most methods here do nothing, or return
		/// an empty list, while it is null.
		/// </summary>
		internal IxvoTran.Scheduling.Wpf.ListCellPresenter W;

		/// <summary>
		/// Has the shape of a LayoutChangeEventArgs handler, so it can be attached to a layout
		/// change event; it does nothing before a presenter exists.
		/// </summary>
		internal void KB(object sender, LayoutChangeEventArgs e)
		{
			if (W != null)
				W.LJ();
		}

		/// <summary>
		/// The group presenter is told first, then the layout behind each column presenter; the
		/// cast assumes every child element is a ListColumnCellPresenter.
		/// </summary>
		public override void NotifyChanged(LayoutChangeKind change, object value)
		{
			if (W != null)
			{
				W.EJ(change, value);
				foreach (FrameworkElement element in W.ChildrenElements)
					((IxvoTran.Scheduling.Wpf.ListColumnCellPresenter)element).Cell.NotifyChanged(change, value);
			}
		}

		/// <summary>
		/// Matches by reference on ItemPresenter.Item across all columns, so an item shown in three
		/// resource columns yields three elements; children that are not column presenters are
		/// skipped.
		/// </summary>
		public override List<FrameworkElement> GetItemElements(IxvoTran.Scheduling.Item item)
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			if (W != null)
			{
				for (int i = 0; i < W.ChildrenElements.Count; i++)
				{
					if (W.ChildrenElements[i] is IxvoTran.Scheduling.Wpf.ListColumnCellPresenter)
					{
						IxvoTran.Scheduling.Wpf.ListColumnCellPresenter cell = W.ChildrenElements[i] as IxvoTran.Scheduling.Wpf.ListColumnCellPresenter;
						foreach (FrameworkElement element in cell.ItemCollection)
							if ((element as IxvoTran.Scheduling.Wpf.ItemPresenter).Item == item)
								retval.Add(element);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Returns every visible and hidden item presenter of every column, in column order.
		/// </summary>
		public override List<FrameworkElement> GetHeaderElements()
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			if (W != null)
			{
				for (int i = 0; i < W.ChildrenElements.Count; i++)
				{
					if (W.ChildrenElements[i] is IxvoTran.Scheduling.Wpf.ListColumnCellPresenter)
					{
						IxvoTran.Scheduling.Wpf.ListColumnCellPresenter cell = W.ChildrenElements[i] as IxvoTran.Scheduling.Wpf.ListColumnCellPresenter;
						foreach (FrameworkElement item in cell.ItemCollection)
							retval.Add(item);
						foreach (FrameworkElement item in cell.HiddenItemCollection)
							retval.Add(item);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// The first column's size across the list direction: its height for a horizontal list, its
		/// width for a vertical one. Returns 0 when there is no presenter or no column.
		/// </summary>
		public double PB()
		{
			if (W != null)
			{
				if (W.ChildrenElements.Count > 0)
				{
					if (Calendar.ListViewSettings.Orientation == Orientation.Horizontal)
						return W.ChildrenElements[0].ActualHeight;
					if (Calendar.ListViewSettings.Orientation == Orientation.Vertical)
						return W.ChildrenElements[0].ActualWidth;
				}
			}
			return 0.0;
		}


		#region  Public methods.

		public override Orientation Orientation
		{
			get
			{
				if (Calendar.ListViewSettings.Orientation == Orientation.Horizontal)
					return Orientation.Horizontal;
				return Orientation.Vertical;
			}
		}

		public override Orientation ItemOrientation
		{
			get
			{
				if (Calendar.ListViewSettings.ItemOrientation == Orientation.Horizontal)
					return Orientation.Horizontal;
				return Orientation.Vertical;
			}
		}

		public override IxvoTran.Scheduling.Wpf.TimeUnit TimeUnit
		{
			get
			{
				return Calendar.ListViewSettings.CellUnits;
			}
		}

		/// <summary>
		/// Each column removes the presenters of the given items; columns is null before Arrange,
		/// so this needs an arranged layout.
		/// </summary>
		public override void FillList(System.Collections.ICollection items)
		{
			foreach (ICalendarLayout child in Children)
				child.FillList(items);
		}

		#endregion

		/// <summary>
		/// The group grid is always first, followed by each column's grid in child order; W must
		/// already exist here.
		/// </summary>
		public override List<FrameworkElement> GetSelectedElements()
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			retval.Add(W.ChildrenGrid);
			for (int i = 0; i < W.ChildrenElements.Count; i++)
			{
				if (W.ChildrenElements[i] is IxvoTran.Scheduling.Wpf.ListColumnCellPresenter)
				{
					IxvoTran.Scheduling.Wpf.ListColumnCellPresenter cell = W.ChildrenElements[i] as IxvoTran.Scheduling.Wpf.ListColumnCellPresenter;
					retval.Add(cell.ChildrenGrid);
				}
			}
			return retval;
		}

		/// <summary>
		/// Each call makes a new presenter and replaces the one that every other method reads.
		/// </summary>
		public override FrameworkElement ContentElement()
		{
			W = new IxvoTran.Scheduling.Wpf.ListCellPresenter(Calendar, this);
			return W;
		}

		/// <summary>
		/// Passes the calendar the sender's bounds relative to the calendar, the first visible
		/// date, the button states and the click count.
		/// </summary>
		private void OnCellMouseDown(object sender, MouseButtonEventArgs e)
		{
			Rect bounds = Utilities.GetBounds(sender as FrameworkElement, Calendar);
			Calendar.TV(FirstVisibleDate(), bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.ClickCount, 0);
		}

		/// <summary>
		/// Rebuilds the column list from scratch, dropping earlier columns. Each column gets its
		/// position in the list as its row index, so three resources give columns 0, 1 and 2.
		/// </summary>
		public override void Arrange()
		{
			ListViewSettings settings = Calendar.ListViewSettings;

			columns = new List<ICalendarLayout>();
			startDate = Calendar.Date;
			ListColumnCell prev = null;
			ICollection resources = Calendar.GV();
			// With no resource collection there is still one column, with a null resource and
			// index 0.
			if (resources == null)
			{
				columns.Add(prev = new ListColumnCell(Calendar, this, startDate, null, 0, Calendar.ListViewSettings.CellUnits));
				prev.ScrollToCell(firstIndex, lastIndex);
				return;
			}
			foreach (IxvoTran.Scheduling.Resource resource in resources)
			{
				columns.Add(prev = new ListColumnCell(Calendar, this, startDate, resource, columns.Count, 
					Calendar.ListViewSettings.CellUnits));
				prev.ScrollToCell(firstIndex, lastIndex);
			}
		}

		/// <summary>
		/// All columns share startDate and the time unit, so the first column stands for the group;
		/// MinValue when nothing is arranged.
		/// </summary>
		public override DateTime FirstVisibleDate()
		{
			if (columns == null || columns.Count == 0)
				return DateTime.MinValue;
			return columns[0].FirstVisibleDate();
		}

		/// <summary>
		/// With no columns this returns MaxValue, so the empty range runs from MinValue to
		/// MaxValue.
		/// </summary>
		public override DateTime LastVisibleDate()
		{
			if (columns == null || columns.Count == 0)
				return DateTime.MaxValue;
			return columns[0].LastVisibleDate();
		}

		public override List<ICalendarLayout> Children
		{
			get
			{
				return columns;
			}
		}

		public override void Accept(ILayoutVisitor visitor)
		{
			visitor.VisitTaskLayout(this);
		}

		/// <summary>
		/// Along the list direction the count is NumberOfCells passed to YJ with the bounds 1 and
		/// 10000; across it, the count comes from Calendar.BG().
		/// </summary>
		public override int RowCount
		{
			get
			{
				ListViewSettings settings = Calendar.ListViewSettings;
				if (settings.IsVertical)
					return CalendarSettings.YJ(settings.NumberOfCells, 1, 10000);
				return Calendar.BG();
			}
		}

		public override int ColumnCount
		{
			get
			{
				ListViewSettings settings = Calendar.ListViewSettings;
				if (settings.IsHorizontal)
					return CalendarSettings.YJ(settings.NumberOfCells, 1, 10000);
				return Calendar.BG();
			}
		}

		public override DateTime TodayDate()
		{
			if (columns == null || columns.Count == 0)
				return DateTime.MinValue;
			return columns[0].TodayDate();
		}

		/// <summary>
		/// The last column is used here, while TodayDate uses the first; both read the same scroll
		/// bar.
		/// </summary>
		public override DateTime SelectedDate()
		{
			if (columns == null || columns.Count == 0)
				return DateTime.MinValue;
			return columns[columns.Count - 1].SelectedDate();
		}

		/// <summary>
		/// Hands the presenter the item's end time, or the given date when item is null, together
		/// with the resource; the answer is always true and W must be set.
		/// </summary>
		public override bool CanPlaceItem(DateTime date, IxvoTran.Scheduling.Resource resource, IxvoTran.Scheduling.Item item)
		{
			TimelineSettings timelineSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;
			
			if (item == null)
				W.IF(date, resource);
			else
				W.IF(item.EndTime, resource);

			return true;
		}

		internal IxvoTran.Scheduling.Wpf.ListCellPresenter Presenter
		{
			get
			{
				return W;
			}
			set
			{
				W = value;
			}
		}

		internal int QB()
		{
			int retval = 0;
			if (Children != null)
			{
				foreach (ListColumnCell column in (Children as List<ICalendarLayout>))
				{
					if (column.ItemProcessor.I > retval)
						retval = column.ItemProcessor.I;
				}
			}
			return retval;
		}
    }

    /// <summary>
    /// One column of time cells for a single resource, or for no resource when the calendar has
    /// none.
    /// </summary>
    internal class ListColumnCell : CalendarViewBase
    {
        private DateTime startDate;
		private int firstIndex, lastIndex;
		private IxvoTran.Scheduling.Wpf.TimeUnit timeUnit;
		/// <summary>
		/// Filled by Arrange; TodayDate and SelectedDate index it by scroll position, so they need
		/// an arranged column.
		/// </summary>
		private List<ICalendarLayout> cells;
		private int rowIndex;
		private IxvoTran.Scheduling.Resource resource;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.ListColumnCell"/> class.
		/// </summary>
		/// <param name="calendar">
		/// A <see cref="T:IxvoTran.Scheduling.Wpf.Calendar"/>
		/// </param>
		/// <param name="parent">
		/// A <see cref="T:ICalendarLayout"/>
		/// </param>
		/// <param name="date">
		/// A <see cref="T:DateTime"/>
		/// </param>
		/// <param name="resource">
		/// A <see cref="T:IxvoTran.Scheduling.Resource"/>
		/// </param>
		/// <param name="rowIndex">
		/// A <see cref="T:System.Int32"/>
		/// </param>
		/// <param name="unit">
		/// A <see cref="T:IxvoTran.Scheduling.Wpf.TimeUnit"/>
		/// </param>
		public ListColumnCell(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime date, IxvoTran.Scheduling.Resource resource, int rowIndex, IxvoTran.Scheduling.Wpf.TimeUnit unit)
          : base(calendar, parent)
        {
            timeUnit = unit;
            startDate = date.Date;
			this.resource = resource;
			this.rowIndex = rowIndex;
		}

		/// <summary>
		/// ItemProcessor, CellGridChildren and ItemCollection read this without a null check, so
		/// ContentElement must run before them.
		/// </summary>
		internal IxvoTran.Scheduling.Wpf.ListColumnCellPresenter W;
		internal LaneLayout ItemProcessor
		{
			get
			{
				return W.ItemProcessor;
			}
		}

		/// <summary>
		/// The children are cast to CellPresenter, so every child element must be one.
		/// </summary>
		public override void NotifyChanged(LayoutChangeKind change, object value)
		{
			if (W != null)
			{
				W.JJ(change, value);
				foreach (FrameworkElement element in W.ChildrenElements)
					((IxvoTran.Scheduling.Wpf.CellPresenter)element).Cell.NotifyChanged(change, value);
			}
		}

		public override FrameworkElement ContentElement()
		{
			W = new IxvoTran.Scheduling.Wpf.ListColumnCellPresenter(Calendar, this);
			return W;
		}

		public override List<FrameworkElement> GetItemElements(IxvoTran.Scheduling.Item item)
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			if (W != null)
			{
				foreach (FrameworkElement element in W.ItemCollection)
					if ((element as IxvoTran.Scheduling.Wpf.ItemPresenter).Item == item)
						retval.Add(element);
			}
			return retval;
		}

		public override List<FrameworkElement> GetSelectedElements()
		{
			List<FrameworkElement> retval = new List<FrameworkElement>();
			if (W != null)
				retval.Add(W.ChildrenGrid);
			return retval;
		}

		/// <summary>
		/// Walks backward so that removing entry i does not shift entries still to be visited. A
		/// presenter is taken out of both the grid and ItemCollection when IsSameOrRecurrenceMaster
		/// matches it with the item, and each removal clears Calendar.Tool.
		/// </summary>
		public override void FillList(ICollection items)
		{
			if (W != null)
			{
				foreach (IxvoTran.Scheduling.Item item in items)
				{
					for (int i = W.ItemCollection.Count - 1; i >= 0; i--)
					{
						IxvoTran.Scheduling.Wpf.ItemPresenter cell = W.ItemCollection[i] as IxvoTran.Scheduling.Wpf.ItemPresenter;

						if (IsSameOrRecurrenceMaster(cell.Item, item))
						{
							W.ChildrenGrid.Children.Remove(cell);
							bool res = W.ItemCollection.Remove(cell);
							Calendar.Tool = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Makes one cell per unit step from Calendar.Date, with the count taken from NumberOfCells
		/// through YJ and the bounds 1 and 10000. With the Hour unit and three cells from midnight,
		/// the cells start at 00:00, 01:00 and 02:00.
		/// </summary>
		public override void Arrange()
		{
			ListViewSettings settings = Calendar.ListViewSettings;

			cells = new System.Collections.Generic.List<ICalendarLayout>();
			startDate = Calendar.Date;
			for (int i = 0; i < CalendarSettings.YJ(settings.NumberOfCells, 1, 10000); i++)
			{
				// A unit not handled below leaves the cell at startDate.
				DateTime date = startDate;
				switch (timeUnit)
				{
					case IxvoTran.Scheduling.Wpf.TimeUnit.Second:
						date = startDate + TimeSpan.FromSeconds(i);
						break;
					case IxvoTran.Scheduling.Wpf.TimeUnit.Minute:
						date = startDate + TimeSpan.FromMinutes(i);
						break;
					case IxvoTran.Scheduling.Wpf.TimeUnit.Hour:
						date = startDate + TimeSpan.FromHours(i);
						break;
					case IxvoTran.Scheduling.Wpf.TimeUnit.Day:
						date = startDate + TimeSpanFactory.FromDays(i);
						break;
					case IxvoTran.Scheduling.Wpf.TimeUnit.Week:
						date = startDate + TimeSpanFactory.FromDays(i * 7);
						break;
					// Months are added with AddMonths, so from 31 January one step gives the last
					// day of February and two steps give 31 March.
					case IxvoTran.Scheduling.Wpf.TimeUnit.Month:
						date = startDate.AddMonths(i);
						break;
					// Adding years keeps month and day; a 29 February start gives 28 February in a
					// non-leap target year.
					case IxvoTran.Scheduling.Wpf.TimeUnit.Year:
						date = startDate.Date.AddYears(i);
						break;
				}
				cells.Add(new CellInfo(Calendar, this, date, resource, timeUnit));
			}
		}

		public override DateTime FirstVisibleDate()
		{
			return startDate;
		}

		/// <summary>
		/// Adding and subtracting startDate cancel out, so this is simply the date CellForDate
		/// gives for NumberOfCells.
		/// </summary>
		public override DateTime LastVisibleDate()
		{
			return startDate + (CellForDate(startDate, Calendar.ListViewSettings.NumberOfCells) -
				startDate);
		}

		/// <summary>
		/// Moves forward SnapUnitCount × cellCount units from startDate. With the Day unit,
		/// SnapUnitCount 1 and 7 cells, the result is startDate plus 7 days.
		/// </summary>
		private DateTime CellForDate(DateTime start, int cellCount)
		{
			DateTime result = start;
			int count = Calendar.ListViewSettings.SnapUnitCount * cellCount;
			switch (timeUnit)
			{
				case IxvoTran.Scheduling.Wpf.TimeUnit.Second:
					result = startDate + System.TimeSpan.FromSeconds(count);
					break;
				case IxvoTran.Scheduling.Wpf.TimeUnit.Minute:
					result = startDate + System.TimeSpan.FromMinutes(count);
					break;
				case IxvoTran.Scheduling.Wpf.TimeUnit.Hour:
					result = startDate + System.TimeSpan.FromHours(count);
					break;
				case IxvoTran.Scheduling.Wpf.TimeUnit.Day:
					result = startDate + TimeSpanFactory.FromDays(count);
					break;
				case IxvoTran.Scheduling.Wpf.TimeUnit.Week:
					result = startDate + TimeSpanFactory.FromDays(count * 7);
					break;
				// Adds the full length of each month in turn, starting with startDate's own month.
				// From 15 January of a non-leap year with count 2, this adds 31 + 28 = 59 days and
				// gives 15 March.
				case IxvoTran.Scheduling.Wpf.TimeUnit.Month:
				{
					int year = startDate.Year, month = startDate.Month;
					result = startDate;
					for (int i = 0; i < count; i++)
					{
						result += TimeSpanFactory.FromDays(DateTime.DaysInMonth(year, month));
						month++;
						if (month > 12)
						{
							month = 1;
							year++;
						}
					}
					break;
				}
				case IxvoTran.Scheduling.Wpf.TimeUnit.Year:
					result = startDate.Date.AddYears(count);
					break;
			}
			return result;
		}

		/// <summary>
		/// The scroll bar value, truncated, is used as the cell index, so a value of 4.7 reads cell
		/// 4.
		/// </summary>
		public override DateTime TodayDate()
		{
			int time = 0;
			
			if (Calendar.ListViewSettings.IsVertical)
				time = (int) Calendar.GetVScrollBar.Value;
			else
				time = (int) Calendar.GetHScrollBar.Value;

			return cells[time].FirstVisibleDate();
		}

		/// <summary>
		/// The last visible cell is the scroll value + VisibleCells − 1, capped at the last cell. A
		/// value of 5 with 10 visible cells gives 14; with only 12 cells it becomes 11.
		/// </summary>
		public override DateTime SelectedDate()
		{
			int time = 0;
			ListViewSettings settings = Calendar.ListViewSettings;

			if (settings.IsVertical)
				time = (int) (Calendar.GetVScrollBar.Value +
					Calendar.ListViewSettings.VisibleCells - 1);
			else
				time = (int) (Calendar.GetHScrollBar.Value +
					Calendar.ListViewSettings.VisibleCells - 1);

			if (time >= cells.Count)
				time = cells.Count - 1;

			return cells[time].LastVisibleDate();
		}

		public override List<ICalendarLayout> Children
		{
			get
			{
				return cells;
			}
		}

		/// <summary>
		/// The base call comes first, then the range is kept in this column.
		/// </summary>
		public override void ScrollToCell(int first, int last)
		{
			base.ScrollToCell(first, last);
			firstIndex = first;
			lastIndex = last;			
		}

		public override void Accept(ILayoutVisitor visitor)
		{
			visitor.VisitResourceLayout(this);
		}

		internal List<FrameworkElement> CellGridChildren
		{
			get
			{
				return W.ChildrenElements;
			}
		}

		internal List<FrameworkElement> ItemCollection
		{
			get
			{
				return W.ItemCollection;
			}
		}

		internal IxvoTran.Scheduling.Wpf.ListColumnCellPresenter Presenter
		{
			get
			{
				return W;
			}
			set
			{
				W = value;
			}
		}

		/// <summary>
		/// Null for the single column made when the calendar has no resources.
		/// </summary>
		public override IxvoTran.Scheduling.Resource GetResource()
		{
			return resource;
		}
    }
}
