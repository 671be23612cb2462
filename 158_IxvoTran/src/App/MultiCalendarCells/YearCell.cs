/*
 * Builds and lays out a year-style view as a grid of MonthCell children, one per month, beginning
 * at the month of the calendar's date and arranged MonthsPerRow to a row. Render creates the
 * YearCellPresenter that most other members read, so it has to run before GetAllGridElements or
 * EnsureVisible. Item lookups, deletions and updates are passed on to the month children. The
 * visible date range and scrolling are worked out from the horizontal and vertical scroll values
 * in units of whole months and rows.
 */
namespace App.MultiCalendarCells
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Silverlight;

	// Encapsulates a year.
	internal class YearCell : ScheduleViewBase
	{
		/// <summary>
		/// Holds only the date part; BuildChildren overwrites it with the calendar's date.
		/// </summary>
		private DateTime innerDate;
		private int visibleRows;
		private int visibleColumns;
		private List<IViewElement> children;
		private YearCellPresenter presenter;

		public YearCell(Calendar calendar, IViewElement parent, DateTime date)
			: base(calendar, parent)
		{
			innerDate = date.Date;
			// -1 means no override, so the visible counts fall back to the calendar settings.
			visibleRows = -1;
			visibleColumns = -1;
			children = new List<IViewElement>();
		}

		internal void HandlePresenterChange(System.Object sender, PresenterEventArgs e)
		{
			if (presenter != null)
				presenter.Refresh();
		}

		internal void SetDate(System.DateTime value)
		{
			innerDate = value.Date;
		}

		// Update position of the month element(s)
		public override void Update(UpdateType type, object parameter)
		{
			// Before Render there is no presenter, so the update is skipped for this cell and for
			// its months.
			if (presenter != null)
			{
				presenter.ApplyUpdate(type, parameter);

				foreach (MonthCellPresenter monthPresenter in presenter.ChildrenElements)
				{
					if (monthPresenter.Cell != null)
						monthPresenter.Cell.Update(type, parameter);
				}
			}
		}

		public override List<FrameworkElement> GetAllItemElements(Item item)
		{
			List<FrameworkElement> results = new List<FrameworkElement>();

			for (int index = 0; index < Children.Count; index++)
			{
				List<FrameworkElement> innerResults = Children[index].GetAllItemElements(item);

				foreach (FrameworkElement element in innerResults)
					results.Add(element);
			}

			return results;
		}

		public override List<FrameworkElement> GetAllItemElementsInRoot()
		{
			List<FrameworkElement> results = new List<FrameworkElement>();

			for (int index = 0; index < Children.Count; index++)
			{
				List<FrameworkElement> innerResults = Children[index].GetAllItemElementsInRoot();

				foreach (FrameworkElement element in innerResults)
					results.Add(element);
			}

			return results;
		}

		public override List<FrameworkElement> GetAllGridElements()
		{
			List<FrameworkElement> results = new List<FrameworkElement>();
			// The year's own grid comes first in the list and needs the presenter made by Render.
			results.Add(presenter.ChildrenGrid);

			DateTime first = GetFirstVisibleDate();
			DateTime last = GetLastVisibleDate();

			for (int index = 0; index < Children.Count; index++)
			{
				// Only months lying wholly within the visible date range add their grid elements.
				if (Children[index].GetFirstDate() < first)
					continue;

				if (Children[index].GetLastDate() > last)
					continue;

				List<FrameworkElement> innerResults = Children[index].GetAllGridElements();

				foreach (FrameworkElement element in innerResults)
					results.Add(element);
			}

			return results;
		}

		public override Orientation Orientation
		{
			get 
			{
				return System.Windows.Controls.Orientation.Horizontal;
			}
		}

		public override Orientation ItemOrientation
		{
			get 
			{
				return System.Windows.Controls.Orientation.Horizontal;
			}
		}

		public override void DeleteItems(System.Collections.ICollection items)
		{
			foreach (IViewElement cell in Children)
				cell.DeleteItems(items);
		}

		public override FrameworkElement Render()
		{
			presenter = new YearCellPresenter(Calendar, this);
			return presenter;
		}

		#region Children builders and accessors

		public override void BuildChildren()
		{
			MonthRangeSettings settings = Calendar.MonthRangeSettings;
			children = new List<IViewElement>();

			// The children always start from the calendar's current date, not from the date given
			// to the constructor.
			SetDate(Calendar.Date);

			int year = innerDate.Year;
			int month = innerDate.Month;
			DateTime date = new DateTime(year, month, 1);

			for (int index = 0; index < settings.NumberOfMonths; index++)
			{
				bool isFirstPadding = false;
				bool isLastPadding = false;
				Boolean calculateHeight = true;

				// With inner padding on, every month shows padding days; otherwise only the first
				// month gets leading padding and only the last gets trailing padding.
				if (Calendar.MonthSettings.ShowPaddingDays)
				{
					if (settings.ShowInnerPaddingDays)
					{
						isFirstPadding = true;
						isLastPadding = true;
					}
					else
					{
						if (index == 0)
							isFirstPadding = true;

						if (index == settings.NumberOfMonths - 1)
							isLastPadding = true;
					}
				}

				if ((Calendar.MonthSettings.CellLayout == MonthCellLayout.Scrolling)
					&& index != 0)
						calculateHeight = true;

				MonthCell child = new MonthCell(Calendar, this, date, isFirstPadding, isLastPadding, calculateHeight);
				children.Add(child);

				// Stops at the last month DateTime can represent, because moving past December of
				// year 9999 would build an invalid date.
				if (date == new DateTime(DateTime.MaxValue.Year, DateTime.MaxValue.Month, 1))
					break;

				// After December the next month starts a new year.
				if (month == 12)
				{
					year++;
					month = 1;
					date = new DateTime(year, month, 1);
				}
				else
				{
					month++;
					date = new DateTime(year, month, 1);
				}
			}
		}

		public override List<IViewElement> Children
		{
			get
			{
                return children;
			}
		}

		public override DateTime GetFirstDate()
		{
			return children[0].GetFirstDate();
		}

		public override DateTime GetLastDate()
		{
			return children[children.Count - 1].GetLastDate();
		}

		public override DateTime GetFirstVisibleDate()
		{
			// With no months built, the current time is returned as the fallback.
			if (Children.Count <= 0)
				return DateTime.Now;

			// Calculate the current index
			int xIndex = (int)Calendar.ResourceHeader.Value;
			int yIndex = (int)Calendar.yScrollBar.Value;
			// For example, with 4 columns, a horizontal value of 1 and a vertical value of 2, the
			// first visible month is index 1 + 2 × 4 = 9.
			int newIndex = xIndex + (yIndex * ColumnCount);

			// Make sure we are in range
			if (newIndex >= Children.Count)
				newIndex = Children.Count - 1;
			
			return Children[newIndex].GetFirstVisibleDate();
		}

		public override DateTime GetLastVisibleDate()
		{
			if (Children.Count <= 0)
				return DateTime.Now;

			// Calculate the current index
			int xIndex = (int)Calendar.ResourceHeader.Value;
			int yIndex = (int)Calendar.yScrollBar.Value;
			// For example, with 4 columns all visible, 2 visible rows and scroll values 0 and 2,
			// the last visible month is 0 + 3 + (2 + 1) × 4 = 15, then clamped to the last child.
			int newIndex = xIndex + (VisibleColumnCount - 1) + ((yIndex + VisibleRowCount - 1) * ColumnCount);

			// Make sure we are in range
			if (newIndex >= Children.Count)
				newIndex = Children.Count - 1;
			
			return Children[newIndex].GetLastVisibleDate();
		}

		public override int RowCount
		{
			get 
			{
				MonthRangeSettings settings = Calendar.MonthRangeSettings;
				// For example, 12 months at 5 per row need Math.Ceiling(12 / 5.0) = 3 rows.
				int rows = (int)Math.Ceiling((float)settings.NumberOfMonths / (float)CalendarSettings.EnsureInRange(settings.MonthsPerRow, 1, 1000));
				return rows;
			}
		}

		public override int ColumnCount
		{
			get 
			{
				return CalendarSettings.EnsureInRange(Calendar.MonthRangeSettings.MonthsPerRow, 1, 1000);
			}
		}

		public override int VisibleRowCount
		{
			get
			{
				// The stored override wins when set; otherwise the VisibleRows setting is passed
				// through EnsureInRange with bounds 1 and 1000.
				if (visibleRows != -1)
					return visibleRows;

				return CalendarSettings.EnsureInRange(Calendar.MonthRangeSettings.VisibleRows, 1, 1000);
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

		public override void Accept(ICellVisitor visitor)
		{
			visitor.VisitYearCell(this);
		}

		/// <summary>
		/// Retrieves the child cell that contains the given cell.
		/// </summary>
		/// <param name="child">Find the cell containing the child.</param>
		internal ScheduleViewBase FindParentCell(ScheduleViewBase child)
		{
			ScheduleViewBase result = null;

			// Each month's children are compared by reference, and the month that holds the match
			// is returned; null means no month holds the cell.
			int rows = Children.Count;
            for (int i = 0; i < rows; i++)
            {
                int columns = Children[i].Children.Count;
                for (int j = 0; j < columns; j++)
                {
                    if ((object)Children[i].Children[j] == (object)child)
                    {
                        result = Children[i] as ScheduleViewBase;
                        break;
                    }
                }
            }

			return result;
		}

		/// <summary>
		/// Ensures the YearCell displays the given date.
		/// </summary>
		/// <param name="date">Date to display.</param>
		public override bool EnsureVisible(DateTime date, Resource param, Item item)
		{
			// Start from the visible date
			MonthRangeSettings settings = Calendar.MonthRangeSettings;

			// The scan starts either at the item's end time or, without an item, at the first date
			// of the first month element in the presenter.
			DateTime endDate = (item == null) ?
							   (presenter.ChildrenElements[0].Tag as ScheduleViewBase).GetFirstDate()
							   : 
							   item.EndTime;

			int monthsPerRow = Math.Min(Math.Max(settings.MonthsPerRow, 1), Children.Count);
			// Despite its name, this is the number of visible rows, capped by how many full rows
			// of months exist.
			int numberOfMonths = Math.Min(Math.Max(settings.VisibleRows, 1), (Children.Count / Math.Max(settings.MonthsPerRow, 1)));

			// Count the rows to scroll
			int yValue = 0;
			// Moves down one row at a time while the target lies beyond the visible window: with 3
			// months per row and 2 rows, a date 7 months ahead shifts once (yValue 1), since 4
			// months ahead then fits within the 6-month window.
			while (date >= endDate.AddMonths(monthsPerRow * numberOfMonths))			
			{
				endDate = endDate.AddMonths(monthsPerRow);
				yValue++;
			}

			// The scroll position is set directly and false is returned in every case.
			ScrollPosition = new Point(0, yValue);
			return false;
		}

		#endregion
	}
}
