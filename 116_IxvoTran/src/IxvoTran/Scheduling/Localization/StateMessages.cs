namespace IxvoTran.Scheduling.Localization
{
	using System.Globalization;

	/// <summary>
	/// Formats the messages of <see cref="Strings"/> with their arguments.
	/// </summary>
	internal static class StateMessages
	{
		internal static string GetString(string message, params object[] args)
		{
			return string.Format(CultureInfo.CurrentCulture, message, args);
		}
	}
}
