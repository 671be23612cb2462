/*
 * Models one list-view column for a resource as a flat list of CellInfo children, one per time
 * step from Calendar.Date, and pairs it with the ListColumnCellPresenter created by
 * ContentElement. Arrange builds the children. The presenter reads them and shows the part
 * selected by the scroll bars. This class passes change notifications to the presenter and to the
 * visible child cells, and answers date and item queries from that same state. Members that go
 * through presenter without a null check need ContentElement or BindCell to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

/// <summary>
/// Represents a column cell of the list view, holding one child cell per time step.
/// </summary>
internal class ListColumnCell : CalendarViewBase
{
	private DateTime mStartDate;
	private int mScrollColumn;
	private int mScrollRow;
	private TimeUnit mUnit;
	private List<ICalendarLayout> mChildren;
	private int mIndex;
	private Resource mResource;
	internal ListColumnCellPresenter presenter;

	/// <summary>
	/// The date is cut to midnight here, but Arrange later replaces mStartDate with Calendar.Date.
	/// </summary>
	public ListColumnCell(Calendar calendar, ICalendarLayout parent, DateTime date, Resource resource, int index, TimeUnit unit)
		: base(calendar, parent)
	{
		mUnit = unit;
		mStartDate = date.Date;
		mResource = resource;
		mIndex = index;
	}

	internal LaneLayout ItemProcessor
	{
		get { return presenter.ItemProcessor; }
	}

	/// <summary>
	/// The presenter updates first, because it may rebind child presenters to other cells, and then
	/// only the cells currently shown receive the notification.
	/// </summary>
	public override void NotifyChanged(LayoutChangeKind kind, object data)
	{
		if (presenter != null)
		{
			presenter.UpdateCells(kind, data);
			foreach (FrameworkElement element in presenter.ChildrenElements)
				((CellPresenter)element).Cell.NotifyChanged(kind, data);
		}
	}

	/// <summary>
	/// Each call creates a new presenter and replaces the stored one.
	/// </summary>
	public override FrameworkElement ContentElement()
	{
		presenter = new ListColumnCellPresenter(Calendar, this);
		return presenter;
	}

	/// <summary>
	/// Matches presenters by reference equality on their Item.
	/// </summary>
	public override List<FrameworkElement> GetItemElements(Item item)
	{
		List<FrameworkElement> elements = new List<FrameworkElement>();
		if (presenter != null)
		{
			foreach (FrameworkElement element in presenter.ItemCollection)
			{
				if ((element as ItemPresenter).Item == item)
					elements.Add(element);
			}
		}
		return elements;
	}

	/// <summary>
	/// The whole children grid is returned as the single selection container.
	/// </summary>
	public override List<FrameworkElement> GetSelectedElements()
	{
		List<FrameworkElement> containers = new List<FrameworkElement>();
		if (presenter != null)
			containers.Add(presenter.ChildrenGrid);
		return containers;
	}

	/// <summary>
	/// Removes the shown presenters whose item is the given item or its recurrence master, walking
	/// backwards so removal does not skip entries; each removal also clears Calendar.Tool.
	/// </summary>
	public override void FillList(ICollection items)
	{
		if (presenter != null)
		{
			foreach (Item item in items)
			{
				for (int i = presenter.ItemCollection.Count - 1; i >= 0; i--)
				{
					ItemPresenter itemPresenter = presenter.ItemCollection[i] as ItemPresenter;
					if (IsSameOrRecurrenceMaster(itemPresenter.Item, item))
					{
						presenter.ChildrenGrid.Children.Remove(itemPresenter);
						presenter.ItemCollection.Remove(itemPresenter);
						Calendar.Tool = null;
					}
				}
			}
		}
	}

	public override void Arrange()
	{
		ListViewSettings lvs = Calendar.ListViewSettings;
		mChildren = new List<ICalendarLayout>();
		mStartDate = Calendar.Date;

		// The cell count is kept between 1 and 10000, so Arrange always creates at least one
		// child.
		int count = CalendarSettings.Clamp(lvs.NumberOfCells, 1, 10000);
		for (int i = 0; i < count; i++)
		{
			// Cell i starts i units after the start date; for example, with the Day unit, a start
			// of March 1 and i = 2 give March 3.
			DateTime date = mStartDate;
			switch (mUnit)
			{
				case TimeUnit.Second:
					date = mStartDate + TimeSpan.FromSeconds(i);
					break;
				case TimeUnit.Minute:
					date = mStartDate + TimeSpan.FromMinutes(i);
					break;
				case TimeUnit.Hour:
					date = mStartDate + TimeSpan.FromHours(i);
					break;
				case TimeUnit.Day:
					date = mStartDate + TimeSpanFactory.FromDays(i);
					break;
				case TimeUnit.Week:
					date = mStartDate + TimeSpanFactory.FromDays(i * 7);
					break;
				case TimeUnit.Month:
					// Months are stepped with AddMonths from the start date. From Jan 31, step 1
					// gives the last day of February, so each cell stays on its own calendar month.
					date = mStartDate.AddMonths(i);
					break;
				case TimeUnit.Year:
					date = mStartDate.AddYears(i);
					break;
			}

			mChildren.Add(new CellInfo(Calendar, this, date, mResource, mUnit));
		}
	}

	public override DateTime FirstVisibleDate()
	{
		return mStartDate;
	}

	public override DateTime LastVisibleDate()
	{
		// Uses the configured cell count, not the clamped count that Arrange used.
		return GetEndDate(mStartDate, Calendar.ListViewSettings.NumberOfCells);
	}

	private DateTime GetEndDate(DateTime date, int cellCount)
	{
		DateTime result = date;
		// The span is SnapUnitCount × cellCount units; for example, Hour unit, SnapUnitCount 2 and
		// 12 cells from 08:00 give 24 hours, which is 08:00 the next day.
		int units = Calendar.ListViewSettings.SnapUnitCount * cellCount;
		switch (mUnit)
		{
			case TimeUnit.Second:
				result = mStartDate + TimeSpan.FromSeconds(units);
				break;
			case TimeUnit.Minute:
				result = mStartDate + TimeSpan.FromMinutes(units);
				break;
			case TimeUnit.Hour:
				result = mStartDate + TimeSpan.FromHours(units);
				break;
			case TimeUnit.Day:
				result = mStartDate + TimeSpanFactory.FromDays(units);
				break;
			case TimeUnit.Week:
				result = mStartDate + TimeSpanFactory.FromDays(units * 7);
				break;
			case TimeUnit.Month:
				// Months are added as whole month lengths starting from the start month; for
				// example, from January 15 of a leap year, 2 units add 31 and then 29 days, which
				// gives March 15.
				int year = mStartDate.Year;
				int month = mStartDate.Month;
				result = mStartDate;
				for (int m = 0; m < units; m++)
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
			case TimeUnit.Year:
				result = mStartDate.AddYears(units);
				break;
		}
		return result;
	}

	public override DateTime TodayDate()
	{
		// Returns the start of the first visible child, whose index comes from the scroll bar
		// along the list axis.
		int index = 0;
		if (Calendar.ListViewSettings.IsVertical)
			index = (int)Calendar.GetVScrollBar.Value;
		else
			index = (int)Calendar.GetHScrollBar.Value;

		return mChildren[index].StartDate();
	}

	public override DateTime SelectedDate()
	{
		// The last visible cell is scroll + VisibleCells - 1; for example, a scroll of 5 with 7
		// visible cells gives index 11, which is lowered to the last child if it runs past the
		// end.
		int index = 0;
		if (Calendar.ListViewSettings.IsVertical)
			index = (int)(Calendar.GetVScrollBar.Value + Calendar.ListViewSettings.VisibleCells - 1d);
		else
			index = (int)(Calendar.GetHScrollBar.Value + Calendar.ListViewSettings.VisibleCells - 1d);

		if (index >= mChildren.Count)
			index = mChildren.Count - 1;

		return mChildren[index].LastVisibleDate();
	}

	public override List<ICalendarLayout> Children
	{
		get { return mChildren; }
	}

	public override void ScrollToCell(int column, int row)
	{
		base.ScrollToCell(column, row);
		// The requested column and row are stored only after the base class has handled the
		// scroll.
		mScrollColumn = column;
		mScrollRow = row;
	}

	public override void Accept(ILayoutVisitor visitor)
	{
		// The visitor handles this column through its resource-layout entry point.
		visitor.VisitResourceLayout(this);
	}

	internal List<FrameworkElement> CellGridChildren
	{
		get { return presenter.ChildrenElements; }
	}

	internal List<FrameworkElement> ItemCollection
	{
		get { return presenter.ItemCollection; }
	}

	internal ListColumnCellPresenter Presenter
	{
		get { return presenter; }
		set { presenter = value; }
	}

	public override Resource GetResource()
	{
		return mResource;
	}
}
