namespace Converters
{
	/// <summary>
	/// The view state keys of the reminder and recurrence exception fields.
	/// </summary>
	internal static class ViewStateKeys
	{
		internal const string message = "message";
		internal const string exactTime = "exactTime";
		internal const string timeInterval = "timeInterval";
		internal const string rType = "rType";
		internal const string isDeleted = "isDeleted";
		internal const string index = "index";
		internal const string item = "item";
	}
}
