/*
 * A day-unit cell for one date whose IsPadding always returns true.
 */
using System;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

internal class PaddingDay : CellInfo
{
	public PaddingDay(Calendar calendar, ICalendarLayout owner, DateTime date)
		: base(calendar, owner, date, null, TimeUnit.Day)
	{
	}

	public override bool IsPadding
	{
		get { return true; }
	}
}
