/*
 * Represents one day column of the timetable, optionally tied to a resource. It holds time-slot
 * child cells and a presenter that shows the column's items. Until Render creates that presenter,
 * Update does nothing, GetAllItemElements and GetAllItemElementsInRoot return empty lists and the
 * collection properties return null, while DeleteItems and GetAllGridElements use the presenter
 * directly. BuildChildren splits the timetable's start-to-end range into CellTime-long UnitCells.
 * The first, last and visible date methods read the same timetable settings together with the
 * scroll position, so their results shift when those change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Silverlight
{
	internal class ScheduleColumnCell : Cell
	{
		/// <summary>
		/// Only the date part of the constructor's date is kept; times of day come from the
		/// timetable settings.
		/// </summary>
		private DateTime _date;
		private List<ICell> children;
		private Resource _reference;
		private enum DrawCellType
		{
			Normal,
			Working,
			Selected,
			CustomDraw,
			SelectionFrame
		}
		
		private int _wholeDaysCount;
		private bool _firstVisible;
		private int _index;
		private ScheduleColumnPresenter presenter;
		
		public ScheduleColumnCell(Calendar calendar, ICell parent, DateTime date, Resource reference, int index) : base(calendar, parent)
		{
			_date = date.Date;
			_reference = reference;
			_index = index;
			_firstVisible = false;
			children = new List<ICell>();
		}
		
		/// <summary>
		/// Refreshes this column's presenter, then passes the same update to the cell behind each
		/// child presenter.
		/// </summary>
		public override void Update(UpdateType type, object parameter)
		{  
			if (presenter != null)
			{
				presenter.Update(type, parameter);
				foreach (CellPresenter cp in presenter.ChildrenElements)
					cp.Cell.Update(type, parameter);
			}
		}
		
		public override void DeleteItems(System.Collections.ICollection items)
		{
			foreach (Item item in items)
			{
				// Walks backwards so that removing an element does not shift the indices still to
				// be visited. Every presenter matching the item is removed, together with its
				// projection.
				for (int i = presenter.ItemCollection.Count - 1; i >= 0; i--)
				{
					ItemPresenter ip = presenter.ItemCollection[i] as ItemPresenter;
					if (Match(ip.Item, item))
					{
						presenter.ChildrenGrid.Children.Remove(ip.Projection);
						presenter.ChildrenGrid.Children.Remove(presenter.ItemCollection[i]);
						presenter.ItemCollection.Remove(presenter.ItemCollection[i]);
						Calendar.Tool = null;
					}
				}
			}
		}

		/// <summary>
		/// Matches by reference on each presenter's item. It searches the regular and all-day
		/// collections, not the hidden one that GetAllItemElementsInRoot includes.
		/// </summary>
		public override List<FrameworkElement> GetAllItemElements(Item item)
		{
			List<FrameworkElement> result = new List<FrameworkElement>();
			if (presenter != null)
			{
				ItemPresenter ip;
				foreach (FrameworkElement fe in presenter.ItemCollection)
				{
					ip = (ItemPresenter)fe;
					if (ip.Item == item)
						result.Add(ip);
				}
				foreach (FrameworkElement fe in presenter.AllDayItemCollection)
				{
					ip = (ItemPresenter)fe;
					if (ip.Item == item)
						result.Add(ip);
				}
			}
			return result;
		}

		public override List<FrameworkElement> GetAllItemElementsInRoot()
		{
			List<FrameworkElement> result = new List<FrameworkElement>();
			if (presenter != null)
			{
				ItemPresenter ip;
				foreach (FrameworkElement fe in presenter.ItemCollection)
				{
					ip = (ItemPresenter)fe;
					result.Add(ip);
				}
				foreach (FrameworkElement fe in presenter.HiddenItemCollection)
				{
					ip = (ItemPresenter)fe;
					result.Add(ip);
				}
				foreach (FrameworkElement fe in presenter.AllDayItemCollection)
				{
					ip = (ItemPresenter)fe;
					result.Add(ip);
				}
			}
			return result;
		}

		public override List<FrameworkElement> GetAllGridElements()
		{
			return new List<FrameworkElement>() { presenter.ChildrenGrid };
		}

		public override System.Windows.FrameworkElement Render()
		{
			// Each call replaces the presenter, so later updates and lookups go to the newest one.
			presenter = new ScheduleColumnPresenter(this.Calendar, this);
			return presenter;
		}

		public override void BuildChildren()
		{
			// Example: StartTime 480 and RealEndTime 1080 minutes with a 30-minute CellTime give
			// 600 / 30 = 20 cells, the first at 8:00 and the last at 17:30. Integer division drops
			// any partial slot.
			children = new List<ICell>();
			TimetableSettings settings = Calendar.TimetableSettings;
			int count = (int)((TimeSpan.FromMinutes(settings.RealEndTime) - TimeSpan.FromMinutes(settings.StartTime)).Ticks / settings.CellTime.Ticks);
			for (int i = 0; i < count; i++)
			{
				// The unit passed is Second, but in timetable view UnitCell truncates the start to
				// a whole second and makes non-day cells last one CellTime.
				UnitCell cell = new UnitCell(Calendar, this, _date + new TimeSpan(settings.CellTime.Ticks * i) + TimeSpan.FromMinutes(settings.StartTime), _reference, TimeUnit.Second);
				cell.ShowHeader = false;
				children.Add(cell);
			}
		}

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitScheduleColumnCell(this);
		}

		public override List<ICell> Children
		{
			get
			{
				return children;
			}
		}

		/// <summary>
		/// The column spans from the timetable's start minute to its end minute on this column's
		/// date.
		/// </summary>
		public override DateTime GetFirstDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			return _date + TimeSpans.FromMinutes(settings.StartTime);
		}

		internal DateTime GetCellDate()
		{
			return _date;
		}

		public override DateTime GetLastDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			return _date + TimeSpans.FromMinutes(settings.RealEndTime);
		}

		public override Resource GetResource()
		{
			return _reference;
		}

		private int RealVisibleColumnCount
		{
			get
			{
				return 1;
			}	
		}
		
		public Resource Reference
		{
			get
			{
				return _reference;
			}
		}
		
		public bool FirstVisible
		{
			get
			{
				return _firstVisible;
			}
			set
			{	
				_firstVisible = value;
			}
		}
		
		public int WholeDaysCount
		{
			get
			{
				return _wholeDaysCount;
			}
			set
			{
				this._wholeDaysCount = value;
			}	
		}
		
		/// <summary>
		/// A day counts as a work day when it matches neither of the calendar's two weekend days.
		/// </summary>
		private bool IsWorkDay
		{
			get
			{
				DayOfWeek day = _date.DayOfWeek;
				return day != Calendar.FirstWeekendDay && day != Calendar.SecondWeekendDay;
			}
		}

		/// <summary>
		/// The scroll position counts cells. With a 30-minute CellTime, a scroll position of 4 puts
		/// the first visible time two hours after the start. Vertical timetables read Y and
		/// horizontal ones read X.
		/// </summary>
		public override DateTime GetFirstVisibleDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			TimeSpan span = TimeSpan.Zero;
			if (settings.IsVertical)
				span = new TimeSpan((long)(settings.CellTime.Ticks * ScrollPosition.Y));
			else
				span = new TimeSpan((long)(settings.CellTime.Ticks * ScrollPosition.X));
			return _date + TimeSpans.FromMinutes(settings.StartTime) + span;
		}

		/// <summary>
		/// Adds fullyVisibleCount cells to the scroll offset; with that count at zero, the result
		/// equals GetFirstVisibleDate.
		/// </summary>
		public override DateTime GetLastVisibleDate()
		{
			TimetableSettings settings = Calendar.TimetableSettings;
			int fullyVisibleCount = 0;
			TimeSpan span = TimeSpan.Zero;
			if (settings.IsVertical)
				span = new TimeSpan((long)(settings.CellTime.Ticks * (ScrollPosition.Y + fullyVisibleCount)));
			else
				span = new TimeSpan((long)(settings.CellTime.Ticks * (ScrollPosition.X + fullyVisibleCount)));
			return _date + TimeSpans.FromMinutes(settings.StartTime) + span;
		}

		/// <summary>
		/// Null until Render has created a presenter.
		/// </summary>
		internal List<FrameworkElement> CellGridChildren
		{
			get
			{
				if (presenter != null)
					return presenter.ChildrenElements;
				return null;
			}
		}

		internal List<FrameworkElement> ItemCollection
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

		internal int Index
		{
			get { return _index; }
		}
	}
}
