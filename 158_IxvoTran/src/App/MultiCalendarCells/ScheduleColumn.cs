/*
 * Models one day of a timetable for one resource, dividing the calendar's start-to-end window into
 * fixed-length unit cells and owning the presenter that draws them and the items. Render creates
 * that presenter, and the item and grid queries read its collections, so they need Render to have
 * run first. Update sends a refresh to the presenter and then to each cell it shows. The
 * visible-date methods turn the scroll position, counted in cells, into times measured from the
 * column's midnight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Silverlight;

namespace App.MultiCalendarCells
{
	internal class ScheduleColumn : ScheduleViewBase
	{
		private DateTime date;
		private List<IViewElement> children;
		private Resource resource;
		private int wholeDaysCount;
		private bool firstVisible;
		private int index;
		private ScheduleColumnPresenter presenter;

		public ScheduleColumn(Calendar calendar, IViewElement parent, DateTime date, Resource reference, int index)
			: base(calendar, parent)
		{
			// Keeps only midnight, so every time below is this date plus a minute offset taken
			// from the timetable settings.
			this.date = date.Date;
			resource = reference;
			this.index = index;
			firstVisible = false;
			children = new List<IViewElement>();
		}

		public override void Update(UpdateType type, object parameter)
		{
			if (presenter != null)
			{
				presenter.Refresh(type, parameter);
				foreach (CellPresenter cellPresenter in presenter.ChildrenElements)
					cellPresenter.Cell.Update(type, parameter);
			}
		}

		/// <summary>
		/// Expects Render to have set the presenter. Deleting a recurrence master also removes
		/// every shown occurrence, because Match compares against the master. Only ItemCollection
		/// is searched, not the all-day or hidden items.
		/// </summary>
		public override void DeleteItems(ICollection items)
		{
			foreach (Item item in items)
			{
				// Walks backward so that removing index i does not shift the entries still to be
				// visited.
				for (int i = presenter.ItemCollection.Count - 1; i >= 0; i--)
				{
					ItemPresenter itemPresenter = presenter.ItemCollection[i] as ItemPresenter;
					if (Match(itemPresenter.Item, item))
					{
						// Takes the item's projection and the item out of the grid before dropping
						// it from the collection, then clears the calendar's cached presenter so
						// it cannot point at a removed element.
						presenter.ChildrenGrid.Children.Remove(itemPresenter.Projection);
						presenter.ChildrenGrid.Children.Remove(presenter.ItemCollection[i]);
						presenter.ItemCollection.Remove(presenter.ItemCollection[i]);
						Calendar.CachedItemPresenter = null;
					}
				}
			}
		}

		/// <summary>
		/// Only timed and all-day items are searched, and items are compared by reference; the
		/// result is never null, and an empty one lets the base search go on to the next column.
		/// </summary>
		public override List<FrameworkElement> GetAllItemElements(Item item)
		{
			List<FrameworkElement> result = new List<FrameworkElement>();
			if (presenter != null)
			{
				foreach (ItemPresenter itemPresenter in presenter.ItemCollection)
				{
					if (itemPresenter.Item == item)
						result.Add(itemPresenter);
				}
				foreach (ItemPresenter itemPresenter in presenter.AllDayItemCollection)
				{
					if (itemPresenter.Item == item)
						result.Add(itemPresenter);
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike GetAllItemElements, this also includes hidden items and does not filter by item.
		/// </summary>
		public override List<FrameworkElement> GetAllItemElementsInRoot()
		{
			List<FrameworkElement> result = new List<FrameworkElement>();
			if (presenter != null)
			{
				foreach (ItemPresenter itemPresenter in presenter.ItemCollection)
					result.Add(itemPresenter);
				foreach (ItemPresenter itemPresenter in presenter.HiddenItemCollection)
					result.Add(itemPresenter);
				foreach (ItemPresenter itemPresenter in presenter.AllDayItemCollection)
					result.Add(itemPresenter);
			}
			return result;
		}

		/// <summary>
		/// Returns only the presenter's grid, so Render must have run first.
		/// </summary>
		public override List<FrameworkElement> GetAllGridElements()
		{
			List<FrameworkElement> result = new List<FrameworkElement>();
			result.Add(presenter.ChildrenGrid);
			return result;
		}

		public override FrameworkElement Render()
		{
			presenter = new ScheduleColumnPresenter(Calendar, this);
			return presenter;
		}

		public override void BuildChildren()
		{
			children = new List<IViewElement>();
			TimetableSettings settings = Calendar.TimetableSettings;
			// The settings give StartTime and EndTime in minutes; with 480 and 1080 the span is
			// ten hours.
			TimeSpan span = TimeSpan.FromMinutes(settings.EndTime) - TimeSpan.FromMinutes(settings.StartTime);

			// Integer division drops a partial last cell: 600 minutes with a 45-minute CellTime
			// gives 13 cells covering 585 minutes, while a 30-minute CellTime gives 20.
			int count = (int)(span.Ticks / settings.CellTime.Ticks);
			for (int i = 0; i < count; i++)
			{
				// Cell i starts at midnight plus StartTime plus i cells, so with 30-minute cells
				// and a StartTime of 480, cell 3 starts at 09:30.
				UnitCell cell = new UnitCell(Calendar, this,
					date + new TimeSpan(settings.CellTime.Ticks * i) + TimeSpan.FromMinutes(settings.StartTime),
					resource, TimeUnit.Second);
				cell.ShowHeader = false;
				children.Add(cell);
			}
		}

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitScheduleColumnCell(this);
		}

		public override List<IViewElement> Children
		{
			get { return children; }
		}

		public override DateTime GetFirstDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			return date + TimeSpanHelpers.FromMinutes(settings.StartTime);
		}

		/// <summary>
		/// Unlike GetFirstDate, this is the bare midnight date without StartTime.
		/// </summary>
		internal DateTime GetStartDate()
		{
			return date;
		}

		public override DateTime GetLastDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			return date + TimeSpanHelpers.FromMinutes(settings.EndTime);
		}

		public override Resource GetResource()
		{
			return resource;
		}

		public Resource Reference
		{
			get { return resource; }
		}

		public bool FirstVisible
		{
			get { return firstVisible; }
			set { firstVisible = value; }
		}

		public int WholeDaysCount
		{
			get { return wholeDaysCount; }
			set { wholeDaysCount = value; }
		}

		/// <summary>
		/// The scroll position is read in cells and may be fractional: a Y of 4.5 with 30-minute
		/// cells in a vertical layout adds 2 hours 15 minutes after StartTime, and horizontal
		/// layouts use X instead.
		/// </summary>
		public override DateTime GetFirstVisibleDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			TimeSpan offset = TimeSpan.Zero;
			if (settings.IsVerticalLayout)
				offset = new TimeSpan((long)(settings.CellTime.Ticks * ScrollPosition.Y));
			else
				offset = new TimeSpan((long)(settings.CellTime.Ticks * ScrollPosition.X));
			return date + TimeSpanHelpers.FromMinutes(settings.StartTime) + offset;
		}

		public override DateTime GetLastVisibleDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			int visibleCells = 0;
			TimeSpan offset = TimeSpan.Zero;
			if (settings.IsVerticalLayout)
				offset = new TimeSpan((long)(settings.CellTime.Ticks * (ScrollPosition.Y + visibleCells)));
			else
				offset = new TimeSpan((long)(settings.CellTime.Ticks * (ScrollPosition.X + visibleCells)));
			return date + TimeSpanHelpers.FromMinutes(settings.StartTime) + offset;
		}

		/// <summary>
		/// Null until Render has created the presenter.
		/// </summary>
		internal List<FrameworkElement> ChildElements
		{
			get
			{
				if (presenter != null)
					return presenter.ChildrenElements;
				return null;
			}
		}

		internal List<FrameworkElement> Items
		{
			get
			{
				if (presenter != null)
					return presenter.ItemCollection;
				return null;
			}
		}

		internal ScheduleColumnPresenter Presenter
		{
			get { return presenter; }
			set { presenter = value; }
		}

		internal int ColumnIndex
		{
			get { return index; }
		}
	}
}
