namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Where the single month view shows week numbers.
	/// </summary>
	public enum MonthWeekHeaderStyle
	{
		Unspecified = -1,
		None,
		Left,
		Right
	}
}
