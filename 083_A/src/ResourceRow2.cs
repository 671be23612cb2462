/*
 * Builds one ResourceRow per group resource and serves as the parent of those rows, with a
 * ResourceViewCellPresenter as its visual. Arrange must run to fill the rows, and ContentElement
 * must run before any member that reads the presenter. NotifyChanged refreshes the presenter
 * first, then forwards the same change to the cell behind each row presenter. The date and
 * cell-count queries read only the first row, since every row is built over the same date range.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using IxvoTran.Licensing;
using System.Collections;
using IxvoTran.Common;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

internal class ResourceRow2 : CalendarViewBase
{		
	/// <summary>
	/// Holds ResourceRow instances only; Arrange rebuilds it, and the date and count members cast
	/// its entries to ResourceRow.
	/// </summary>
	List<ICalendarLayout> children;
	DateTime minDate;
	DateTime maxDate;
	ResourceViewCellPresenter presenter;

	public ResourceRow2(Calendar calendar, ICalendarLayout parent)
		: base(calendar, parent)
	{
		children = new List<ICalendarLayout>();
	}

	/// <summary>
	/// Does nothing until ContentElement has created a presenter.
	/// </summary>
	internal void OnScrollChanged(object sender, UpdateTypeEventArgs e)
	{
		if (presenter != null)
			presenter.RefreshExpanders();
	}

	public override void NotifyChanged(LayoutChangeKind flags, object arg)
	{
		if (presenter != null)
		{
			presenter.Refresh(flags, arg);

			foreach (FrameworkElement child in presenter.ChildrenElements)
				((ResourceRowCellPresenter)child).Cell.NotifyChanged(flags, arg);
		}
	}

	public override FrameworkElement ContentElement()
	{
		// Each call replaces the stored presenter, so later refreshes and queries reach only the
		// newest one.
		presenter = new ResourceViewCellPresenter(Calendar, this);
		return presenter;
	}

	void OnTopTimelineClicked(object sender, DateEventArgs e)
	{
		Calendar.NotifyHeadCellClick(e.Date, e.Bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.Clicks);
	}

	void OnMiddleTimelineClicked(object sender, DateEventArgs e)
	{
		Calendar.NotifyMidHeadCellClick(e.Date, e.Bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.Clicks);
	}

	void OnBottomTimelineClicked(object sender, DateEventArgs e)
	{
		Calendar.NotifyBottomHeadCellClick(e.Date, e.Bounds, e.LeftButton, e.MiddleButton, e.RightButton, e.Clicks);
	}

	public override void Arrange()
	{
		TimelineSettings timeline = Calendar.ResourceViewSettings.BottomTimelineSettings;

		// The date is rounded up to a bottom-timeline boundary; if that moves past Calendar.Date,
		// one step is subtracted, so the range starts at or before the calendar date.
		minDate = Calendar.Date;
		minDate = TimelineScaling.RoundUpToUnit(minDate, timeline.Unit, timeline.UnitCount);

		if (minDate > Calendar.Date)
			minDate = TimelineScaling.SubtractUnits(minDate, timeline.Unit, timeline.UnitCount);

		// Rounded up only, so the range ends at or after EndDate.
		maxDate = Calendar.EndDate;
		maxDate = TimelineScaling.RoundUpToUnit(maxDate, timeline.Unit, timeline.UnitCount);

		ICollection resources = Calendar.GetGroupResources();

		// Clearing first means repeated calls replace the rows rather than append; a null resource
		// collection leaves no rows.
		children.Clear();

		if (resources != null)
		{
			foreach (Resource res in resources)
			{
				children.Add(new ResourceRow(Calendar, this, minDate, maxDate, res, 0));
			}
		}
	}

	/// <summary>
	/// Requires ContentElement to have run, since the presenter is dereferenced directly.
	/// </summary>
	public override List<FrameworkElement> GetSelectedElements()
	{
		return new List<FrameworkElement>
		{
			presenter.ChildrenGrid
		};
	}
	
	public List<FrameworkElement> GetChildrenElements()
	{
		return presenter.ChildrenElements;
	}

	public override List<FrameworkElement> GetItemElements(Item item)
	{
		List<FrameworkElement> hitTest =
			new List<FrameworkElement>();

		for (int i = 0; i < children.Count; i++)
		{
			List<FrameworkElement> elements =
				children[i].GetItemElements(item);
			foreach (FrameworkElement element in elements)
				hitTest.Add(element);
		}

		return hitTest;
	}

	public override List<FrameworkElement> GetHeaderElements()
	{
		List<FrameworkElement> hitTest =
			new List<FrameworkElement>();

		for (int i = 0; i < children.Count; i++)
		{
			List<FrameworkElement> elements =
				children[i].GetHeaderElements();
			foreach (FrameworkElement element in elements)
				hitTest.Add(element);
		}

		return hitTest;
	}

	public override void FillList(ICollection cells)
	{
		foreach (ICalendarLayout child in Children)
		{
			child.FillList(cells);
		}
	}

	/// <summary>
	/// An empty row list gives MinValue here and MaxValue for the last date.
	/// </summary>
	public override DateTime FirstVisibleDate()
	{
		if (children == null || children.Count == 0)
			return DateTime.MinValue;

		return (children[0] as ResourceRow).FirstVisibleDate();
	}

	public override DateTime LastVisibleDate()
	{
		if (children == null || children.Count == 0)
			return DateTime.MaxValue;

		return (children[0] as ResourceRow).LastVisibleDate();
	}

	/// <summary>
	/// Takes the first visible date of the first child cell of the first row, which needs that
	/// row's presenter to hold at least one element.
	/// </summary>
	public override DateTime TodayDate()
	{
		if (children == null || children.Count == 0)
			return DateTime.MinValue;

		List<FrameworkElement> elements =
			(children[0] as ResourceRow).Presenter.ChildrenElements;

		return (elements[0].Tag as CalendarViewBase).FirstVisibleDate();
	}

	public override DateTime SelectedDate()
	{
		if (children == null || children.Count == 0)
			return DateTime.MaxValue;

		List<FrameworkElement> elements =
			(children[0] as ResourceRow).Presenter.ChildrenElements;

		// Uses the last child cell of the first row's presenter, mirroring TodayDate.
		return (elements[elements.Count - 1].Tag as CalendarViewBase).LastVisibleDate();
	}

	/// <summary>
	/// Gets a list of children of that cell
	/// </summary>
	public override List<ICalendarLayout> Children
	{
		get { return children; }
	}

	public override void Accept(ILayoutVisitor visitor)
	{
		visitor.VisitMonthLayout(this);
	}

	/// <summary>
	/// Scrolls to the resource at the item's end time, or one timeline step after date when item is
	/// null; the result is always true.
	/// </summary>
	public override bool CanPlaceItem(DateTime date, Resource resource, Item item)
	{
		if (item == null)
		{
			TimelineSettings units = Calendar.ResourceViewSettings.BottomTimelineSettings;
			presenter.ScrollToResource(TimelineScaling.AddUnits(date, units.Unit, units.UnitCount), resource);
		}
		else
			presenter.ScrollToResource(item.EndTime, resource);

		return true;
	}

	public override bool IsWorkingDay(DateTime date)
	{
		ResourceViewSettings settings = Calendar.ResourceViewSettings;
		DateTime start = FirstVisibleDate();
		long ticks = TimelineScaling.UnitSpan(settings.BottomTimelineSettings.Unit, settings.BottomTimelineSettings.UnitCount).Ticks;
		// Counts bottom-timeline steps from the first visible date, rounded; for example, with a
		// one-hour step and a date 2.6 hours after the start, 2.6 rounds to 3, which becomes the
		// horizontal scroll position.
		float intRes = (float)Math.Round((float)(date.Ticks - start.Ticks) / (float)ticks);

		ScrollPosition = new Point((int)intRes, ScrollPosition.Y);
		return true;
	}

	/// <summary>
	/// Taken from the first row alone; 0 when there are no rows.
	/// </summary>
	internal int VisibleCells
	{
		get
		{
			if (Children != null)
				if (Children.Count > 0 && Children[0].Children != null)
					return (Children[0] as ResourceRow).VisibleCells;

			return 0;
		}
	}

	internal int TotalCells
	{
		get
		{
			if (Children != null)
				if (Children.Count > 0 && Children[0].Children != null)
					return (Children[0] as ResourceRow).Children.Count;

			return 0;
		}
	}

	/// <summary>
	/// The General style has no lanes, so it gives 0; otherwise each row adds its MaxLane plus one,
	/// so rows with MaxLane values 0 and 2 give 1 + 3 = 4.
	/// </summary>
	internal int MaxLaneCount
	{
		get
		{
			if (Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.General)
				return 0;

			int totalCount = 0;

			if (Children != null)
				if (Children.Count > 0)
					foreach (ResourceRow row in Children)
						totalCount += row.MaxLane + 1;

			return totalCount;
		}
	}

	internal ResourceViewCellPresenter Presenter
	{
		get { return presenter; }
		set { presenter = value; }
	}
}
