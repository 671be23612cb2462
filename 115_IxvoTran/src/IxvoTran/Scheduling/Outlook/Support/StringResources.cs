namespace IxvoTran.Scheduling.Outlook.Support {
	/// <summary>
	/// The mappers' table of hidden strings, looked up by number. Its resource isn't in the project
	/// (hidden strings), so this decodes nothing: it hands back the number it is given, as text.
	/// </summary>
	internal sealed class StringResources {
		public static string Get(int id) {
			return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
