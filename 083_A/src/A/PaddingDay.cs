/*
 * Day-length CellInfo for one date whose IsPadding always returns true; the base constructor gets
 * null in the argument after the date.
 */
namespace A {
	using System;
	using System.Windows;
	using System.Windows.Controls;

	using IxvoTran.Scheduling;
	using IxvoTran.Scheduling.Wpf;

	class PaddingDay : CellInfo
	{
    	public PaddingDay(Calendar calendar, ICalendarLayout parent, DateTime dateTime)
        : base(calendar, parent, dateTime, null, TimeUnit.Day) { }

		public override bool IsPadding
    	{
        	get { return true; }
    	}
	}
}
