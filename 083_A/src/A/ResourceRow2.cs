/*
 * Arrange derives one time range from Calendar.Date and Calendar.EndDate and builds a ResourceRow
 * over it, on lane 0, for each item in the collection from Calendar.GV. ContentElement creates the
 * ResourceViewCellPresenter, and NotifyChanged, GetSelectedElements, AA and CanPlaceItem go
 * through it. Item, header and FillList requests fan out to every row in order. Date queries are
 * answered from the first row or its presenter, and fall back to MinValue or MaxValue when there
 * are no rows. IsWorkingDay and CanPlaceItem change presenter or scroll state and return true in
 * every case.
 */
namespace A {
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Wpf;

	/// <summary>
	/// Resource-view cell holding one ResourceRow row per resource, all sharing the same start and end
	/// times.
	/// </summary>
	class ResourceRow2 : CalendarViewBase
	{
    	public ResourceRow2(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent)
        	: base(calendar, parent)
    	{
        	_children = new System.Collections.Generic.List<ICalendarLayout>();
    	}

		/// <summary>
		/// Has an event-handler signature and does nothing until ContentElement has created the
		/// presenter.
		/// </summary>
		internal void IA(object sender, LayoutChangeEventArgs e)
    	{
        	if (_presenter != null)
            	_presenter.O();
    	}
		public override void NotifyChanged(LayoutChangeKind  filter, object feature)
    	{
        	if (_presenter != null)
        	{
            	_presenter.FJ(filter, feature);

            	// Each child element is cast to ResourceRowCellPresenter, so the presenter must
            	// hold only those; every row's cell then receives the same change.
            	foreach (FrameworkElement resourcePresenter in _presenter.ChildrenElements)
            	{
               	 	((ResourceRowCellPresenter)resourcePresenter).Cell.NotifyChanged(filter, feature);
            	}
        	}
    	}
		public override FrameworkElement ContentElement()
    	{
        	_presenter = new ResourceViewCellPresenter(Calendar, this);
        	return _presenter;
    	}
		/// <summary>
		/// Forwards the date, bounds, three button states and click count unchanged to Calendar.FD;
		/// the two handlers below do the same with BD and AD.
		/// </summary>
		private void OnDateClick(object sender, DateEventArgs args)
    	{
        	Calendar.FD(args.Date, args.Bounds, args.LeftButton, args.MiddleButton, args.RightButton, args.Clicks);
    	}		
		private void OnDateDoubleClick(object sender, DateEventArgs args)
    	{
        	Calendar.BD(args.Date, args.Bounds, args.LeftButton, args.MiddleButton, args.RightButton, args.Clicks);
    	}
		private void OnDateAction(object sender, DateEventArgs args)
    	{
        	Calendar.AD(args.Date, args.Bounds, args.LeftButton, args.MiddleButton, args.RightButton, args.Clicks);
    	}
		/// <summary>
		/// The start is aligned to the timeline unit; if alignment moved it past Calendar.Date,
		/// TimelineScaling.K is applied so the range still covers that date. The end is aligned the same way.
		/// </summary>
		public override void Arrange()
    	{
        	TimelineSettings timelineSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;

        	_startTime = Calendar.Date;
        	_startTime = TimelineScaling.W(_startTime, timelineSettings.Unit, timelineSettings.UnitCount);
        	// The test is against the unaligned Calendar.Date, so K runs at most once, and only
        	// when W produced a later time.
        	if (_startTime > Calendar.Date)
            	_startTime = TimelineScaling.K(_startTime, timelineSettings.Unit, timelineSettings.UnitCount);

        	_endTime = Calendar.EndDate;
        	// The end goes through W only, with no K step.
        	_endTime = TimelineScaling.W(_endTime, timelineSettings.Unit, timelineSettings.UnitCount);

        	System.Collections.ICollection resources = Calendar.GV();
        	// Rows are rebuilt on every call. When the collection is null no rows remain, and the
        	// date queries below fall back to their MinValue or MaxValue defaults.
        	_children.Clear();

        	if (resources != null)
        	{
            	foreach (Resource res in resources)
            	{
                	_children.Add(new ResourceRow(Calendar, this, _startTime, _endTime, res, 0));
            	}
        	}
    	}
		public override System.Collections.Generic.List<FrameworkElement> GetSelectedElements()
    	{
        	return new System.Collections.Generic.List<FrameworkElement>() { _presenter.ChildrenGrid };
    	}
		/// <summary>
		/// Returns the presenter's child elements, so it throws before ContentElement has run.
		/// </summary>
		public System.Collections.Generic.List<FrameworkElement> AA()
    	{
        	return _presenter.ChildrenElements;
    	}
		/// <summary>
		/// Concatenates each row's matches in row order; the result is empty when there are no
		/// rows.
		/// </summary>
		public override System.Collections.Generic.List<FrameworkElement> GetItemElements(Item item)
    	{
        	System.Collections.Generic.List<FrameworkElement> elements = new System.Collections.Generic.List<FrameworkElement>();
        	for (int i = 0; i < _children.Count; i++)
        	{
            	foreach (FrameworkElement element in _children[i].GetItemElements(item))
                	elements.Add(element);
        	}
        	return elements;
    	}
		public override System.Collections.Generic.List<FrameworkElement> GetHeaderElements()
    	{
    	    System.Collections.Generic.List<FrameworkElement> elements = 
				new System.Collections.Generic.List<FrameworkElement>();
        	for (int i = 0; i < _children.Count; i++)
        	{
            	foreach (FrameworkElement element in _children[i].GetHeaderElements())
                	elements.Add(element);
        	}
        	return elements;
    	}
		public override void FillList(System.Collections.ICollection items)
    	{
        	foreach (ICalendarLayout child in Children)
           		child.FillList(items);
    	}
		/// <summary>
		/// Every row shares one range, so the first row stands for all of them; an empty layout
		/// spans MinValue to MaxValue.
		/// </summary>
		public override DateTime FirstVisibleDate()
    	{
        	if (_children == null || _children.Count == 0)
            	return DateTime.MinValue;
     	   return (_children[0] as ResourceRow).FirstVisibleDate();
    	}
		public override DateTime LastVisibleDate()
    	{
        	if (_children == null || _children.Count == 0)
            	return DateTime.MaxValue;

        	return (_children[0] as ResourceRow).LastVisibleDate();
    	}
		public override DateTime TodayDate()
    	{
        	if (_children == null || _children.Count == 0)
            	return DateTime.MinValue;

        	// Returns the first visible date of the first cell in the first row's presenter. That
        	// row therefore needs a presenter with at least one child whose Tag is a
        	// CalendarViewBase.
        	CalendarViewBase timelineCell = (_children[0] as ResourceRow).Presenter.ChildrenElements[0].Tag as CalendarViewBase;
        	return timelineCell.FirstVisibleDate();
    	}
		public override DateTime SelectedDate()
    	{
        	if (_children == null || _children.Count == 0)
            	return DateTime.MaxValue;

        	// Mirrors TodayDate from the other end: it returns the last visible date of the last
        	// cell in the first row's presenter.
        	System.Collections.Generic.List<FrameworkElement> children = (_children[0] as ResourceRow).Presenter.ChildrenElements;
        	CalendarViewBase timelineCell = children[children.Count - 1].Tag as CalendarViewBase;
        	return timelineCell.LastVisibleDate();
    	}

    	public override System.Collections.Generic.List<ICalendarLayout> Children
    	{
        	get { return _children; }
    	}

		/// <summary>
		/// Visitors handle this layout through VisitMonthLayout.
		/// </summary>
		public override void Accept(ILayoutVisitor visitor)
    	{
        	visitor.VisitMonthLayout(this);
    	}       
		/// <summary>
		/// Without an item, the date is passed through TimelineScaling.P with the bottom timeline
		/// settings before going to AJ. With an item, its EndTime goes to AJ and the date is not
		/// used.
		/// </summary>
		public override bool CanPlaceItem(DateTime date, Resource r, Item item)
    	{
        	if (item == null)
        	{
            	TimelineSettings timelineSettings = Calendar.ResourceViewSettings.BottomTimelineSettings;
            	DateTime unitEnd = TimelineScaling.P(date, timelineSettings.Unit, timelineSettings.UnitCount);
            	_presenter.AJ(unitEnd, r);
        	}
        	else
        	{
            	_presenter.AJ(item.EndTime, r);
        	}
        	return true;
    	}    
		/// <summary>
		/// Sets the horizontal scroll position to the column holding date and keeps Y. The tick gap
		/// from FirstVisibleDate is divided by the span from TimelineScaling.U and rounded with
		/// Math.Round's default round-half-to-even rule, so 2.5 spans give column 2 and 3.5 spans
		/// give column 4.
		/// </summary>
		public override bool IsWorkingDay(DateTime date)
    	{
        	ResourceViewSettings prof = Calendar.ResourceViewSettings;
        	DateTime startTime = FirstVisibleDate();
        	long unitTicks = TimelineScaling.U(prof.BottomTimelineSettings.Unit, prof.BottomTimelineSettings.UnitCount).Ticks;
        	float column = (float)System.Math.Round((float)(date.Ticks - startTime.Ticks) / unitTicks);

        	ScrollPosition = new Point((int)column, ScrollPosition.Y);
        	return true;
    	}        

    	/// <summary>
    	/// Returns 0 when there are no rows; otherwise the first row's visible cell count, which is
    	/// itself 0 until that row has a presenter.
    	/// </summary>
    	internal int VisibleCells
    	{
        	get 
        	{
            	if (Children != null)
            	{
                	if (Children.Count > 0)
                	{
                   	 	if (Children[0].Children != null)
                        	return (Children[0] as ResourceRow).VisibleCells;
                	}
            	}
            	return 0; 
        	}
    	}
		/// <summary>
		/// Number of chunk cells the first row built in Arrange or OB; 0 when there are no rows.
		/// </summary>
		internal int TotalCells
    	{
        	get 
        	{
            	if (Children != null)
            	{
                	if (Children.Count > 0)
                	{
                    	if (Children[0].Children != null)
                        	return (Children[0] as ResourceRow).Children.Count;
                	}
            	}
            	return 0; 
        	}
    	}

    	/// <summary>
    	/// Columns style counts no lanes. Otherwise each row adds its MaxLane plus one, so rows
    	/// with MaxLane 2 and 0 give 3 + 1 = 4. Each row's MaxLane already includes the extra lane
    	/// when there is no group row header.
    	/// </summary>
    	internal int MaxLaneCount
    	{
        	get 
        	{ 
            	ResourceViewSettings viewSettings = Calendar.ResourceViewSettings;

            	if (viewSettings.ViewStyle == ResourceViewStyle.Columns)
                	return 0;

            	int count = 0;

            	if (Children != null)
            	{
                	if (Children.Count > 0)
                	{
                    	foreach (ICalendarLayout child in Children)
                    	{
                        	ResourceRow cell = (ResourceRow)child;
                        	count += cell.MaxLane + 1;
                    	}
                	}
            	}
            	return count;
        	}
    	}
		internal ResourceViewCellPresenter Presenter
    	{
        	get { return _presenter; }
        	set { _presenter = value; }
    	}

    	private ResourceViewCellPresenter _presenter;
    	private System.Collections.Generic.List<ICalendarLayout> _children;
    	private DateTime _startTime, _endTime;    	
	}  
}
