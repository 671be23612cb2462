namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// The days the timetable view shows, in the order of its columns.
	/// </summary>
	public class TimetableDateCollection : StateCollection<TimetableDate>
	{
	}
}
