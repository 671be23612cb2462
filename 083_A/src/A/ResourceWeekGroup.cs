/*
 * Groups one ResourceWeekRow per resource, all starting on the same date with its time removed, or
 * a single row with a null resource when Calendar.GV gives null. Arrange runs from the constructor
 * and replaces the column list on each call. Date queries take the start side from the first
 * column and the end side from the last, falling back to MinValue, MaxValue or the base values
 * when there are no columns. The visible column count stays -1 until ScrollToCell sets it, and
 * IsAncestorOf tests a child's index against the window it defines with ScrollPosition.X.
 */
namespace A {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Wpf;

	class ResourceWeekGroup : CalendarViewBase
	{
    	public ResourceWeekGroup(IxvoTran.Scheduling.Wpf.Calendar calendar, ICalendarLayout parent, DateTime startTime)
       	 : base(calendar, parent)
    	{
        	// The -1 must be set before Arrange, which passes it to each new row's ScrollToCell.
        	_startTime = startTime.Date;
        	_visibleColumnCount = -1;
        	Arrange();
    	}
		/// <summary>
		/// Uses TodayDate and SelectedDate as the two ends. Equal ends give one formatted date;
		/// otherwise both are trimmed and joined with TitleSeparator, so format "d MMM" and
		/// separator " - " give "3 Mar - 9 Mar".
		/// </summary>
		private string GetTitle()
    	{
        	WeekRangeSettings settings = Calendar.WeekRangeSettings;
        	DateTimeFormatInfo format = Calendar.JG();

        	DateTime startTime = TodayDate();
        	DateTime endTime = SelectedDate();

        	string title = "";
        	if (startTime != endTime)
        	{
            	title = startTime.ToString(settings.TitleFormat, format).Trim() +
				settings.TitleSeparator + 
				endTime.ToString(settings.TitleFormat, format).Trim();
        	}
        	else
        	{
            	title = startTime.ToString(settings.TitleFormat, format).Trim();
        	}
        	return title;
    	}
		/// <summary>
		/// The window starts at ScrollPosition.X and covers VisibleColumnCount columns: X 2 and a
		/// count of 3 accept indices 2 to 4. A cell that is not a child gets index -1 and is
		/// rejected whenever X is zero or more.
		/// </summary>
		public override bool IsAncestorOf(ICalendarLayout cell)
    	{
        	int index = _columns.IndexOf(cell);

        	int visColumnStart = (int)ScrollPosition.X;
        	int visColumnEnd = (int)(ScrollPosition.X + VisibleColumnCount - 1);

        	if (index >= visColumnStart && index <= visColumnEnd)
            	return true;

        	return false;
    	}
		public override void Accept(ILayoutVisitor visitor)
    	{
        	visitor.VisitGroupLayout(this);
    	}
		public override FrameworkElement ContentElement()
    	{
        	return base.ContentElement();
    	}
		/// <summary>
		/// A null resource collection yields exactly one row, with a null resource. Each row's
		/// ScrollToCell gets -1 rows and the current visible column count.
		/// </summary>
		public override void Arrange()
    	{
        	WeekRangeSettings set = Calendar.WeekRangeSettings;
        	_columns = new List<ICalendarLayout>();

        	System.Collections.ICollection resources = Calendar.GV();
        	ICalendarLayout cell = null;
        	if (resources == null)
        	{
            	_columns.Add(cell = new ResourceWeekRow(Calendar, this, _startTime, null));
            	cell.ScrollToCell(-1, _visibleColumnCount);
            	return;
        	}
        	foreach (Resource res in resources)
        	{
            	_columns.Add(cell = new ResourceWeekRow(Calendar, this, _startTime, res));
            	cell.ScrollToCell(-1, _visibleColumnCount);
        	}
    	}
		public override DateTime FirstVisibleDate()
    	{
        	if (_columns == null || _columns.Count == 0)
            	return DateTime.MinValue;
        	return _columns[0].FirstVisibleDate();
    	}
		public override DateTime StartDate()
    	{
        	if (_columns == null || _columns.Count == 0)
        		return base.StartDate();
        	return _columns[0].StartDate();
    	}
		public override DateTime EndDate()
    	{
        	if (_columns == null || _columns.Count == 0)
            	return base.EndDate();

        	return _columns[_columns.Count - 1].EndDate();
    	}
		public override DateTime LastVisibleDate()
    	{
        	if (_columns == null || _columns.Count == 0)
            	return DateTime.MaxValue;
        	return _columns[_columns.Count - 1].LastVisibleDate();
    	}
		/// <summary>
		/// Only the first column decides.
		/// </summary>
		public override bool IsVisibleDate(DateTime date)
    	{
        	if (_columns == null || _columns.Count == 0)
            	return false;

        	return _columns[0].IsVisibleDate(date);
    	}
		public override DateTime TodayDate()
    	{
        	if (_columns == null || _columns.Count == 0)
            	return DateTime.MinValue;

       		return _columns[0].TodayDate();
    	}
		public override DateTime SelectedDate()
    	{
        	if (_columns == null || _columns.Count == 0)
            	return DateTime.MaxValue;

        	return _columns[_columns.Count - 1].SelectedDate();
    	}
		/// <summary>
		/// Records the column count for VisibleColumnCount and IsAncestorOf, then passes only the
		/// row count on to every column, with -1 for columns.
		/// </summary>
		public override void ScrollToCell(int rowCount, int columnCount)
    	{
        	base.ScrollToCell(rowCount, columnCount);

        	_visibleColumnCount = columnCount;
        	foreach (ICalendarLayout column in _columns)
        	{
           		column.ScrollToCell(rowCount, -1);
        	}
    	}
		public override System.Collections.Generic.List<ICalendarLayout> Children
    	{
        	get { return _columns; }
    	}
		public override int RowCount
    	{
        	get 
        	{
            	if (_columns == null || _columns.Count == 0) 
               	 return 0; 
            	return _columns[0].RowCount; 
        	}
    	}
		public override int ColumnCount
    	{
        	get 
        	{
            	if (_columns == null)
                	return 0;

            	return _columns.Count; 
        	}
    	}
		public override int VisibleRowCount
    	{
        	get 
        	{
            	if (_columns.Count > 0) 
                	return _columns[0].VisibleRowCount; 
			
            	return 0;
        	}
    	}
		/// <summary>
		/// A value of -1 means not yet set, and then Calendar.FG supplies the count on each read.
		/// </summary>
		public override int VisibleColumnCount
    	{
        	get 
        	{
            	if (_visibleColumnCount != -1)
                	return _visibleColumnCount;
            	return Calendar.FG();
        	}
    	}
		private int _visibleColumnCount;
    	private DateTime _startTime;
    	private List<ICalendarLayout> _columns = new List<ICalendarLayout>();
	}
}
