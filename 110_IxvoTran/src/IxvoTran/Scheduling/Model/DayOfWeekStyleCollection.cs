using System.Collections.ObjectModel;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents the day-of-week styles of a calendar: the styles applied to days of the week.
	/// </summary>
	public sealed class DayOfWeekStyleCollection : Collection<DayOfWeekStyle>
	{
	}
}
