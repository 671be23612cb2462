namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The messages that the WPF code reads by name (Resources.GetString). The other messages of
	/// the class stand in 037's Resources.cs, built here as its WPF twin.
	/// </summary>
	internal static partial class Resources
	{
		internal const string BadMixedStyle = "A mixed style is a read-only view of other styles and cannot be changed.";

		/// <summary>
		/// Returns the message of the given name, or the name itself when there is none.
		/// </summary>
		internal static string GetString(string name)
		{
			var field = typeof(Resources).GetField(name,
				System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
			return field != null ? (string)field.GetValue(null) : name;
		}
	}
}
