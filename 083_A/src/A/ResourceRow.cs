/*
 * Lays out one resource's row over a fixed start-to-end range. Arrange splits that range into
 * CellInfo children with hidden headers, each spanning the bottom timeline's UnitCount units as
 * advanced by LB, and OB builds a fixed number of such cells instead. ContentElement creates the
 * ResourceRowCellPresenter that most other members read. GetSelectedElements, FillList,
 * CellGridChildren, ItemCollection and MaxLane (when expanded) use it without a null check, so
 * ContentElement must run before them. Expanded keeps the presenter's two expanders in step and
 * raises PropertyChanged.
 */
namespace A {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Collections.Generic;
	using System.ComponentModel;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Wpf;
	using System.Collections;

class ResourceRow  : CalendarViewBase, INotifyPropertyChanged {
		/// <summary>
		/// Rows start expanded with an empty child list, which Arrange or OB fills later.
		/// </summary>
		public ResourceRow(Calendar calendar, ICalendarLayout parent, DateTime startTime, DateTime endTime, Resource resource, int lane) :
      base(calendar, parent)
    	{
        	_startTime = startTime;
        	_endTime = endTime;
        	_resource = resource;
        	_lane = lane;
        	_expanded = true;
        	_children = new List<ICalendarLayout>();
    	}
		/// <summary>
		/// Nothing happens until ContentElement has made a presenter; after that, the presenter
		/// handles the change first and then each cell presenter's cell is notified in turn.
		/// </summary>
		public override void NotifyChanged(LayoutChangeKind  filter, object feature)
    	{
        	if (_presenter != null)
        	{
            	_presenter.GJ(filter, feature);

            	// The loop casts each child element to CellPresenter, so ChildrenElements must
            	// hold only those.
            	foreach (CellPresenter cellPresenter in _presenter.ChildrenElements)
            	{
                	cellPresenter.Cell.NotifyChanged(filter, feature);
            	}
        	}
    	}

    	/// <summary>
    	/// Reads the stored _expanded flag rather than Expanded, so a collapsed row reports 0 lanes
    	/// even in Columns style. Without a group row header one more lane is added: a presenter
    	/// maximum of 2 gives 3, and a collapsed row gives 1.
    	/// </summary>
    	public int MaxLane
    	{
        	get
        	{
            	int maxLane = _expanded ? _presenter.U.MaxLane : 0;
            	if (!Calendar.ResourceViewSettings.GroupRowHeader)
                	maxLane++;
            	return maxLane;
        	}
    	}
		/// <summary>
		/// Each call replaces the stored presenter, so later calls work on the newest element only.
		/// </summary>
		public override FrameworkElement ContentElement()
    	{
        	_presenter = new ResourceRowCellPresenter(Calendar, this);
        	return _presenter;
    	}
		/// <summary>
		/// Rebuilds the children on every call. The do-while adds at least one cell even when the
		/// start is not before the end, and the last chunk's end is not clamped: from 9:00 to 12:00
		/// with Hour units of 2, the cells are 9-11 and 11-13.
		/// </summary>
		public override void Arrange()
    	{
        	_children.Clear();

        	ResourceViewSettings profile = Calendar.ResourceViewSettings;
        	DateTime chunkStart = _startTime;
        	do
        	{
            	DateTime chunkEnd = LB(chunkStart, profile.BottomTimelineSettings.Unit, profile.BottomTimelineSettings.UnitCount);
            	CellInfo timeHeader = new CellInfo(Calendar, this, chunkStart, chunkEnd, _resource, profile.BottomTimelineSettings.Unit);
            	timeHeader.ShowHeader = false;
            	_children.Add(timeHeader);

            	chunkStart = chunkEnd;
        	}
        	while (chunkStart < LastVisibleDate());
    	}
    	/// <summary>
    	/// Uses the same chunking as Arrange but stops after columnsCount cells instead of at the
    	/// end date, so cells may run past _endTime. A count of 0 or less still yields one cell,
    	/// because the test follows the first add.
    	/// </summary>
    	internal void OB(int columnsCount)
    	{
        	_children.Clear();

        	ResourceViewSettings profile = Calendar.ResourceViewSettings;

        	DateTime chunkStart = _startTime;
        	int index = 0;
        	do
        	{
            	DateTime chunkEnd = LB(chunkStart, profile.BottomTimelineSettings.Unit, profile.BottomTimelineSettings.UnitCount);
            	CellInfo timeHeader = new CellInfo(Calendar, this, chunkStart, chunkEnd, _resource, profile.BottomTimelineSettings.Unit);
            	timeHeader.ShowHeader = false;
            	_children.Add(timeHeader);

            	index += 1;
            	chunkStart = chunkEnd;
        	}
        	while (index < columnsCount);
    	}
		/// <summary>
		/// Advances a date by count units. Months add calendar months, so Jan 31 + 1 month gives
		/// Feb 28 (Feb 29 in a leap year). Years clamp the day, so Feb 29 2016
		/// + 1 year gives Feb 28 2017. Unknown units return the date unchanged.
		/// </summary>
		public static DateTime LB(DateTime dtm, TimeUnit unit, int count)
    	{
        	switch (unit)
        	{
            	case TimeUnit.Second:
                	return dtm + TimeSpanFactory.FromSeconds(count);
            	case TimeUnit.Minute:
                	return dtm + TimeSpanFactory.FromMinutes(count);
            	case TimeUnit.Hour:
                	return dtm + TimeSpanFactory.FromHours(count);
            	case TimeUnit.Day:
                	return dtm + TimeSpanFactory.FromDays(count);
            	case TimeUnit.Week:
                	return dtm + TimeSpanFactory.FromDays(count * 7);
            	case TimeUnit.Month:
            	{
                	DateTime result = dtm;

                	// Only a positive count moves the date here; zero or a negative count leaves
                	// it unchanged, unlike the Year branch, which accepts negative counts.
                	if (count > 0)
                    	result = dtm.AddMonths(count);

                	return result;
            	}
            	case TimeUnit.Year:
            	{
                	// Builds the result directly so the day can be clamped to the target month.
                	// The time is kept down to the millisecond, but finer ticks are dropped and
                	// Kind becomes Unspecified.
                	int year = dtm.Year + count;
                	int month = dtm.Month;
                	int day = dtm.Day;
                	int days = DateTime.DaysInMonth(year, month);
                	if (day > days)
                    	day = days;
                	return new DateTime(year, month, day, dtm.Hour, dtm.Minute, dtm.Second, dtm.Millisecond);
            	}
        	}
        	return dtm;
    }
		/// <summary>
		/// Returns an empty list before ContentElement has run.
		/// </summary>
		public override List<FrameworkElement> GetItemElements(Item item)
    	{
        	List<FrameworkElement> elements = new List<FrameworkElement>();

        	if (_presenter != null)
        	{
            	foreach (ItemPresenter itemPresenter in _presenter.ItemCollection)
            	{
                	// The object casts force a reference comparison, so only presenters holding
                	// this exact Item instance match, even if Item overloads equality.
                	if ((object)itemPresenter.Item == (object)item)
                    	elements.Add(itemPresenter);
            	}
        	}
        	return elements;
    	}
		public override List<FrameworkElement> GetHeaderElements()
    	{
        	List<FrameworkElement> elements = new List<FrameworkElement>();

        	if (_presenter != null)
        	{
            	// Visible item presenters come first, then hidden ones; the list is empty while
            	// there is no presenter.
            	foreach (ItemPresenter itemPresenter in _presenter.ItemCollection)
                	elements.Add(itemPresenter);

            	foreach (ItemPresenter itemPresenter in _presenter.HiddenItemCollection)
                	elements.Add(itemPresenter);
        	}
        	return elements;
    	}
		public override List<FrameworkElement> GetSelectedElements()
    	{
        	return new List<FrameworkElement>() { _presenter.ChildrenGrid };
    	}
		/// <summary>
		/// For each given item, every presenter whose item passes IsSameOrRecurrenceMaster is
		/// removed from the children grid together with its projection, and from ItemCollection.
		/// Each removal also clears Calendar.Tool.
		/// </summary>
		public override void FillList(ICollection items)
    	{
        	foreach (Item item in items)
        	{
            	// Walks backwards so removing entry i leaves the indices still to visit unchanged;
            	// a forward loop would skip the entry after each removal.
            	for (int i = _presenter.ItemCollection.Count - 1; i >= 0; i--)
            	{
                	ItemPresenter itemPresenter =
						_presenter.ItemCollection[i] as ItemPresenter;
                	if (IsSameOrRecurrenceMaster(itemPresenter.Item, item))
                	{
                    	_presenter.ChildrenGrid.Children.Remove(itemPresenter.Projection);
                    	_presenter.ChildrenGrid.Children.Remove(_presenter.ItemCollection[i]);
                    	_presenter.ItemCollection.Remove(_presenter.ItemCollection[i]);
                    	Calendar.Tool = null;
                	}
            	}
        	}
    	}

    	/// <summary>
    	/// In expandable mode a collapsed row is always one row. Otherwise the count is _rowCount,
    	/// plus one when the group row header is not in use, giving 1 + 1 = 2. These checks use the
    	/// Real settings, unlike MaxLane, which reads GroupRowHeader.
    	/// </summary>
    	public override int RowCount
    	{
        	get 
        	{
            	ResourceViewSettings set = Calendar.ResourceViewSettings;
            	if (set.RealExpandableRows)
            	{
                	if (!Expanded)
						return 1;
            	}

            	if (set.RealGroupRowHeader)
                	return _rowCount;

            	return _rowCount + 1;
        	}
    	}
		public override DateTime FirstVisibleDate()
    	{
        	return _startTime;
    	}
		public override DateTime LastVisibleDate()
    	{
        	return _endTime;
    	}
		public override DateTime TodayDate()
    	{
        	return Parent.TodayDate();
    	}
		public override DateTime SelectedDate()
    	{
        	return Parent.SelectedDate();
    	}

    	/// <summary>
    	/// Columns view style always reports expanded, whatever is stored; RealExpanded exposes the
    	/// stored flag.
    	/// </summary>
    	public bool Expanded
    	{
        	get
        	{
            	if (Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Columns)
                	return true;
				
            	return _expanded;
        	}
        	set
        	{
            	// Setting the stored value again returns early, so no event fires. Otherwise both
            	// expanders are updated when a presenter exists, and then PropertyChanged is
            	// raised with "Expanded".
            	if (_expanded == value)
                	return;

            	_expanded = value;          
            	if (_presenter != null)
            	{
					_presenter.HorizontalExpander.IsExpanded = _expanded;
                	_presenter.VerticalExpander.IsExpanded = _expanded;
            	}

            	if (PropertyChanged != null)
                	PropertyChanged(this, new PropertyChangedEventArgs("Expanded"));
        	}
    	}    
    	internal bool RealExpanded
    	{
        	get { return _expanded; }
    	}

    	internal int VisibleCells
    	{
        	get 
        	{ 
            	if (_presenter != null)
                	return _presenter.VisibleCells;

            	return 0; 
        	}
    	}
		public override List<ICalendarLayout> Children
    	{
        	get { return _children; }
    	}

		public Resource Reference
    	{
        	get { return _resource; }
    	}
    	public override Resource GetResource()
    	{
        	return _resource;
    	}
		public bool FirstVisible
    	{
        	get { return _firstVisible; }
        	set { _firstVisible = value; }
    	}      	
		/// <summary>
		/// Visitors handle a resource row through VisitWeekLayout.
		/// </summary>
		public override void Accept(ILayoutVisitor visitor)
    	{
        	visitor.VisitWeekLayout(this);
    	}

    	/// <summary>
    	/// This and ItemCollection both read through the presenter, so they throw
    	/// NullReferenceException before ContentElement has run.
    	/// </summary>
    	internal List<FrameworkElement> CellGridChildren
    	{
        	get { return _presenter.ChildrenElements; }
    	}
    	internal List<FrameworkElement> ItemCollection
    	{
        	get { return _presenter.ItemCollection; }
    	}
    	internal ResourceRowCellPresenter Presenter
    	{
        	get { return _presenter; }
        	set { _presenter = value; }
    	}

		public event PropertyChangedEventHandler PropertyChanged;
		private List<ICalendarLayout> _children;
    	private Resource _resource;
    	private bool _expanded, _firstVisible;
    	private int _lane;
    	private DateTime _startTime, _endTime;
    	private ResourceRowCellPresenter _presenter;
    	/// <summary>
    	/// Base row count used by RowCount; starts at 1.
    	/// </summary>
    	private int _rowCount = 1;
	}
}
