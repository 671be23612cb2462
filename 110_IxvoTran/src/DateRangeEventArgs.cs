/*
 * Carries a start and end DateTime as event data, set once in the constructor and read-only
 * afterwards.
 */
using System;

internal class DateRangeEventArgs : EventArgs
{
	public DateRangeEventArgs(DateTime start, DateTime end)
	{
		this.start = start;
		this.end = end;
	}

	public DateTime Start { get { return this.start; } }

	public DateTime End { get { return this.end; } }

	private DateTime start;
	private DateTime end;
}
