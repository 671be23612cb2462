using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace Converters
{
	/// <summary>
	/// A column of the timetable: a date, in a grouped view with one of the group's resources,
	/// its time range and the all-day (header) and timed items placed in it.
	/// </summary>
	internal sealed class DayColumn
	{
		internal DateTime Date { get; set; }

		internal Resource Resource { get; set; }

		internal DateTime StartTime { get; set; }

		internal DateTime EndTime { get; set; }

		internal List<HeaderItem> HeaderItems { get; set; }

		internal List<HeaderItem> Items { get; set; }
	}
}
