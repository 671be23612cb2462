/*
 * Gives schedule view elements a shared base that stores the calendar, parent and scroll position,
 * with default behavior that subclasses override where they differ. Most defaults recurse through
 * Children depth first for update, disposal, date hit testing, item lookup and scrollbar
 * visibility, so a call at the root reaches every nested element. The date range methods are
 * abstract, and IsVisible, Contains and ContainsItem build on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Silverlight;

namespace App.MultiCalendarCells
{
	internal abstract class ScheduleViewBase : IViewElement
	{
		private Calendar calendar;
		private IViewElement parent;
		/// <summary>
		/// ScheduleColumn multiplies this by the cell length, so it counts cells.
		/// </summary>
		private Point scrollPosition;
		private static List<IViewElement> children;

		public abstract DateTime GetFirstDate();
		public abstract DateTime GetLastDate();
		public abstract DateTime GetFirstVisibleDate();
		public abstract DateTime GetLastVisibleDate();
		public abstract void Accept(ICellVisitor visitor);

		protected ScheduleViewBase(Calendar calendar, IViewElement parent)
		{
			this.calendar = calendar;
			this.parent = parent;
		}

		public virtual FrameworkElement Render()
		{
			return null;
		}

		public virtual FrameworkElement GetScrollableContent()
		{
			return null;
		}

		public virtual void TryDispose()
		{
			if (Children != null)
			{
				foreach (IViewElement child in Children)
					child.TryDispose();
			}
		}

		public virtual void BuildChildren()
		{
		}

		/// <summary>
		/// The foreach casts every child to ScheduleViewBase, so a child of any other IViewElement
		/// type throws InvalidCastException.
		/// </summary>
		public virtual void Update(UpdateType type, object parameter)
		{
			if (Children != null)
			{
				foreach (ScheduleViewBase child in Children)
					child.Update(type, parameter);
			}
		}

		/// <summary>
		/// Returns the first date any child reports, searching depth first in child order, or null
		/// when no child claims the point.
		/// </summary>
		public virtual DateTime? GetDateAt(Point point)
		{
			if (Children != null)
			{
				foreach (ScheduleViewBase child in Children)
				{
					DateTime? date = child.GetDateAt(point);
					if (date.HasValue)
						return date;
				}
			}
			return null;
		}

		public virtual List<FrameworkElement> GetAllItemElements(Item item)
		{
			// Stops at the first list that holds elements; an empty list is returned only when no
			// child has any, and null only when every child returns null.
			List<FrameworkElement> empty = null;
			foreach (ScheduleViewBase child in Children)
			{
				List<FrameworkElement> elements = child.GetAllItemElements(item);
				if (elements != null && elements.Count > 0)
					return elements;
				// Keeps the first non-null empty list, so a later null result cannot replace it.
				empty = empty ?? elements;
			}
			return empty;
		}

		/// <summary>
		/// Any non-null list ends the search, even an empty one, unlike GetAllItemElements.
		/// </summary>
		public virtual List<FrameworkElement> GetAllItemElementsInRoot()
		{
			foreach (ScheduleViewBase child in Children)
			{
				List<FrameworkElement> elements = child.GetAllItemElementsInRoot();
				if (elements != null)
					return elements;
			}
			return null;
		}

		public virtual List<FrameworkElement> GetAllGridElements()
		{
			return null;
		}

		public virtual List<IViewElement> Children
		{
			get { return children; }
		}

		public virtual IViewElement Parent
		{
			get { return parent; }
		}

		public virtual Point ScrollPosition
		{
			get { return scrollPosition; }
			set { scrollPosition = value; }
		}

		public virtual int RowCount
		{
			get { return 1; }
		}

		/// <summary>
		/// By default the first end date and the last start date equal the first and last dates,
		/// and subclasses may narrow them.
		/// </summary>
		public virtual DateTime GetFirstEndDate()
		{
			return GetFirstDate();
		}

		public virtual DateTime GetLastStartDate()
		{
			return GetLastDate();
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
		/// Treats the child as visible when its range overlaps the visible range, with shared
		/// endpoints not counting: for a visible 09:00 to 12:00, a child from 08:00 to 09:00 is
		/// hidden and one from 08:30 to 09:30 is shown.
		/// </summary>
		public virtual bool IsVisible(IViewElement child)
		{
			DateTime visibleStart = GetFirstVisibleDate();
			DateTime visibleEnd = GetLastVisibleDate();
			if (child.GetLastDate() <= visibleStart)
				return false;
			if (child.GetFirstDate() >= visibleEnd)
				return false;
			return true;
		}

		/// <summary>
		/// Compares the date's midnight, not its time of day, against both bounds.
		/// </summary>
		public virtual bool Contains(DateTime date)
		{
			return GetFirstDate() <= date.Date && date.Date <= GetLastDate();
		}

		public virtual void OverrideVisibleRange(int rows, int columns)
		{
		}

		public virtual int VisibleRowCount
		{
			get { return 1; }
		}

		public virtual int VisibleColumnCount
		{
			get { return 1; }
		}

		public virtual Orientation Orientation
		{
			get { return Orientation.Vertical; }
		}

		public virtual Orientation ItemOrientation
		{
			get { return Orientation.Vertical; }
		}

		public virtual TimeUnit TimeUnit
		{
			get { return TimeUnit.Day; }
		}

		/// <summary>
		/// Appends to whatever definitions the grid already has. New definitions take the default
		/// star size, so the cells share space evenly, and the same grid is returned so calls can
		/// be chained.
		/// </summary>
		protected Grid RenderGrid(Grid grid, int columns, int rows)
		{
			for (int i = 0; i < columns; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());
			for (int i = 0; i < rows; i++)
				grid.RowDefinitions.Add(new RowDefinition());
			return grid;
		}

		/// <summary>
		/// True when this element's first date lies within the item's start and end, both
		/// inclusive.
		/// </summary>
		public bool ContainsItem(Item item)
		{
			return GetFirstDate() >= item.StartTime && GetFirstDate() <= item.EndTime;
		}

		public virtual void DeleteItems(ICollection items)
		{
		}

		public virtual bool EnsureVisible(DateTime date, Resource param, Item item)
		{
			return false;
		}

		public virtual void SetScrollbarVisibility(ScrollBarVisibility horizontalScrollBarVisibility, ScrollBarVisibility verticalScrollBarVisibility)
		{
			if (Children == null)
				return;

			foreach (IViewElement child in Children)
				child.SetScrollbarVisibility(horizontalScrollBarVisibility, verticalScrollBarVisibility);
		}

		/// <summary>
		/// For a recurrence master, matches any occurrence whose Master is that same reference;
		/// otherwise it compares by reference.
		/// </summary>
		protected bool Match(Item item, Item to)
		{
			// This reads item.Recurrence, which plain items do not have.
			if (to.RecurrenceState == RecurrenceState.Master)
				return item.Recurrence != null && item.Recurrence.Master == to;
			return item == to;
		}

		public virtual Resource GetResource()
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
	}
}
