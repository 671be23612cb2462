namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Day and month names that series fills continue (looked up by name).
	/// </summary>
	internal static class LocalizedStrings
	{
		internal const string Sun = "Sun";
		internal const string Mon = "Mon";
		internal const string Tue = "Tue";
		internal const string Wed = "Wed";
		internal const string Thu = "Thu";
		internal const string Fri = "Fri";
		internal const string Sat = "Sat";
		internal const string Sunday = "Sunday";
		internal const string Monday = "Monday";
		internal const string Tuesday = "Tuesday";
		internal const string Wednesday = "Wednesday";
		internal const string Thursday = "Thursday";
		internal const string Friday = "Friday";
		internal const string Saturday = "Saturday";
		internal const string JAN = "Jan";
		internal const string FEB = "Feb";
		internal const string MAR = "Mar";
		internal const string APR = "Apr";
		internal const string MAY = "May";
		internal const string JUN = "Jun";
		internal const string JUL = "Jul";
		internal const string AUG = "Aug";
		internal const string SEP = "Sep";
		internal const string OCT = "Oct";
		internal const string NOV = "Nov";
		internal const string DEC = "Dec";
		internal const string January = "January";
		internal const string February = "February";
		internal const string March = "March";
		internal const string April = "April";
		internal const string May = "May";
		internal const string June = "June";
		internal const string July = "July";
		internal const string August = "August";
		internal const string September = "September";
		internal const string October = "October";
		internal const string November = "November";
		internal const string December = "December";
	}
}
