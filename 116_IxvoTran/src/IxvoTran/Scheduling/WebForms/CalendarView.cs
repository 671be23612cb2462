namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Identifies the views of the <see cref="Calendar"/>.
	/// </summary>
	public enum CalendarView
	{
		MonthRange,
		SingleMonth,
		WeekRange,
		List,
		Timetable,
		ResourceView
	}
}
