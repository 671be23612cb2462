/*
 * Holds what one hit test found: an item presenter, several framework elements (cell, resize,
 * header and the one exposed as Item4), a snapped date and a cell layout. Every property is a
 * plain get/set over its own private field with no checks, so members that were never set stay
 * null or DateTime.MinValue.
 */
namespace A {
	using System;
	using System.Windows;
	using IxvoTran.Scheduling.Wpf;

	class HitTestRecord
	{
    	internal ItemPresenter ItemElement 
    	{ 
        	get { return _itemElement; }
        	set { _itemElement = value; }
    	}
		internal FrameworkElement CellElement 
    	{ 
        	get { return _cellElement; }
        	set { _cellElement = value; }
    	}
		internal FrameworkElement ResizeElement
    	{
        	get { return _resizeElement; }
        	set { _resizeElement = value; }
    	}
		internal FrameworkElement HeaderElement
    	{
        	get { return _headerElement; }
        	set { _headerElement = value; }
    	}
		/// <summary>
		/// Backed by the _timelineCell field.
		/// </summary>
		internal FrameworkElement Item4
    	{
        	get { return _timelineCell; }
        	set { _timelineCell = value; }
    	}
		/// <summary>
		/// Returns the cell stored in the element's Tag, or null when the Tag is not an CalendarViewBase.
		/// </summary>
		internal CalendarViewBase O(FrameworkElement element)
    	{
        	// The element must be non-null, because its Tag is read without a check.
        	return element.Tag as CalendarViewBase;
    	}
		internal DateTime SnapDate
    	{
        	get { return _snapDate; }
        	set { _snapDate = value; }
    	}
		internal CalendarViewBase Cell
    	{
        	get { return _cell; }
        	set { _cell = value; }
    	}

		private ItemPresenter _itemElement;
		private FrameworkElement _cellElement;
		private FrameworkElement _resizeElement;
		private FrameworkElement _headerElement;
		private FrameworkElement _timelineCell;
		private DateTime _snapDate;
		private CalendarViewBase _cell;
	}
}
