using System.Collections.ObjectModel;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents the date styles of a calendar: the styles applied to ranges of dates.
	/// </summary>
	public sealed class DateStyleCollection : Collection<DateStyle>
	{
	}
}
