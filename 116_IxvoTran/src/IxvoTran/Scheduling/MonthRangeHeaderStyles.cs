using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// The parts shown in the header of the month range view.
	/// </summary>
	[Flags]
	public enum MonthRangeHeaderStyles
	{
		Unspecified = -1,
		None = 0,
		Title = 0x01,
		Buttons = 0xF0
	}
}
