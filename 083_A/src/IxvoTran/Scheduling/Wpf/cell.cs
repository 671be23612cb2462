using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;


namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Base class for all cell implementations that make up Calendar elements
	/// such as day and month tiles.
	/// </summary>
	internal abstract class Cell : ICell
	{
		protected Cell(Calendar calendar, ICell parent)
		{
			_calendar = calendar;
			_parent = parent;
		}

		virtual public FrameworkElement Render()
		{
			return null;
		}

		virtual public void BuildChildren() {}

		virtual public void Update(UpdateType type, object parameter)
		{
			// Forwards the update to every child in order, so each child's own override decides
			// how to react to the same type and parameter.
			foreach (Cell cell in Children)
				cell.Update(type, parameter);
		}

		/// <summary>
		/// Depth-first search: the first child that resolves the point wins, and later children are
		/// not asked. Returns null when no child claims the point.
		/// </summary>
		virtual public DateTime? GetDateAt(Point point)
		{
			foreach (Cell cell in Children)
			{
				DateTime? date = cell.GetDateAt(point);
				if (date != null)
					return date;
			}

			return null;
		}


		/// <summary>
		/// Returns the first non-null list found among the children, so elements of an item
		/// spanning several children come only from the earliest child that reports any.
		/// </summary>
		virtual public List<FrameworkElement> GetAllItemElements(Item item)
		{
			foreach (Cell cell in Children)
			{
				List<FrameworkElement> list = cell.GetAllItemElements(item);
				if (list != null) return list;
			}

			return null;
		}

		virtual public List<FrameworkElement> GetAllGridElements()
		{
			return null;
		}

		/// <summary>
		/// Gets a collection of all child cells of this cell.
		/// </summary>
		virtual public List<ICell> Children
		{
			get { return children; }
		}

		virtual public ICell Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Gets the amount of pixels this cell is scrolled with 
		/// in vertical and horizontal directions.
		/// </summary>
		virtual public Point ScrollPosition
		{
			get { return _scroll; }
			set { _scroll = value; }
		}

		/// <summary>
		/// Gets the number of rows in the cell. Default value is 1.
		/// </summary>
		virtual public int RowCount
		{
			get { return 1; }
		}

		/// <summary>
		///  Gets the first date of the cell. Default implementation returns GetFirstDate.
		/// </summary>
		virtual public DateTime GetFirstEndDate()
		{
			return GetFirstDate();
		}

		/// <summary>
		/// Gets the last date of the cell. Default implementation returns GetLastDate.
		/// </summary>
		virtual public DateTime GetLastStartDate()
		{
			return GetLastDate();
		}

		protected Calendar Calendar
		{
			get { return _calendar; }
		}

		/// <summary>
		/// Gets the number of columns in the cell. Default value is 1.
		/// </summary>
		virtual public int ColumnCount
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets a bool value indicating whether a specified child cell is visible from its parent cell.
		/// </summary>
		virtual public bool IsVisible(ICell child)
		{
			// Both bounds are exclusive: a child ending exactly on the first visible date, or
			// starting exactly on the last one, counts as hidden.
			DateTime firstVisibleDate = GetFirstVisibleDate();
			DateTime lastVisibleDate = GetLastVisibleDate();
			if (child.GetLastDate() <= firstVisibleDate)
				return false;

			if (child.GetFirstDate() >= lastVisibleDate)
				return false;

			return true;
		}

		/// <summary>
		/// Gets a bool value indicating whether the date range of the cell
		/// includes the specified date.
		/// </summary>
		virtual public bool Contains(DateTime date)
		{
			// Only the date part of the argument is compared, so any time on the last day, such as
			// 23:59 of that day, is still contained.
			return (GetFirstDate() <= date.Date && date.Date <= GetLastDate());
		}

		public abstract DateTime GetFirstDate();
		
		public abstract DateTime GetLastDate();

		public abstract DateTime GetFirstVisibleDate();

		public abstract DateTime GetLastVisibleDate();

		public abstract void Accept(ICellVisitor visitor);

		virtual public void OverrideVisibleRange(int rows, int columns) {}

		virtual public int VisibleRowCount
		{
			get { return 1; }
		}

		virtual public int VisibleColumnCount
		{
			get { return 1; }
		}

		virtual public Orientation Orientation
		{
			get { return Orientation.Horizontal; }
		}

		virtual public Orientation ItemOrientation
		{
			get { return Orientation.Horizontal; }
		}

		virtual public TimeUnit TimeUnit
		{
			get { return TimeUnit.Day; }
		}
		
		/// <summary>
		/// Appends equally sized star columns and rows to the grid passed in; definitions already
		/// present are kept, so calling this twice doubles the layout.
		/// </summary>
		protected Grid RenderGrid(Grid grid, int columns, int rows)
		{
			for (int i = 0; i < columns; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());

			for (int j = 0; j < rows; j++)
				grid.RowDefinitions.Add(new RowDefinition());

			return grid;
		}

		public bool ContainsItem(Item item)
		{
			// True only when the cell's first date falls within the item's start and end, both
			// ends inclusive; an item starting after that first date is not matched.
			if (GetFirstDate() >= item.StartTime && GetFirstDate() <= item.EndTime)
				return true;

			return false;
		}

		virtual public void DeleteItems(ICollection items)
		{}


		virtual public bool EnsureVisible(DateTime date, Resource param, Item item)
		{
			return false;
		}

		virtual public void SetScrollbarVisibility(ScrollBarVisibility horizontalScrollBarVisibility, ScrollBarVisibility verticalScrollBarVisibility)
		{
			foreach (ICell child in Children)
				child.SetScrollbarVisibility(horizontalScrollBarVisibility, verticalScrollBarVisibility);
		}

		protected bool Match(Item item, Item to)
		{
			// For a recurrence master, any occurrence whose Master is that item matches; otherwise
			// only the same instance matches.
			if (to.RecurrenceState == RecurrenceState.Master)
				return (item.Recurrence != null && item.Recurrence.Master == to);
			else
				return (item == to);
		}


		virtual public Resource GetResource()
		{
			return null;
		}

		virtual public Size ContentBounds
		{
			get { return new Size(0, 0); }
		}

		virtual public Size MainHeaderBounds
		{
			get { return new Size(0, 0); }
		}

		private List<ICell> children = new List<ICell>();

		private Calendar _calendar;
		private ICell _parent;
		private Point _scroll;
	}
}
