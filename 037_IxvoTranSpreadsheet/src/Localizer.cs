namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Messages of the row and column outlines (looked up by name).
	/// </summary>
	internal static class Localizer
	{
		/// <summary>
		/// The outline messages.
		/// </summary>
		internal static class Localization
		{
			internal const string InvalidOutlineLevel = "The outline level must be between 0 and {0}.";
		}
	}
}
