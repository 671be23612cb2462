namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The kind of an item presenter: a simple item laid out in a lane of its cell, or a complex
	/// (day) item that spans its cell, as the timetable's day and header items do.
	/// </summary>
	internal enum ItemType
	{
		Simple,
		Complex
	}
}
