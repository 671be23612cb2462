namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The unit by which a date series advances.
	/// </summary>
	public enum FillDate
	{
		/// <summary>One day per step.</summary>
		Day,
		/// <summary>One working day (Monday to Friday) per step.</summary>
		Weekday,
		/// <summary>One month per step.</summary>
		Month,
		/// <summary>One year per step.</summary>
		Year,
		/// <summary>Name used by the fill series dialog (080).</summary>
		WeekDay = Weekday
	}
}
