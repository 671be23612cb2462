namespace IxvoTran.Spreadsheet.Expressions.Calculating
{
	/// <summary>
	/// Reader of the hidden (encoded) string table of the function registry, looked up by number;
	/// the table is not part of the sources. Written from its callers: it decodes nothing and hands
	/// back the id as text.
	/// </summary>
	internal static class StringTable
	{
		/// <summary>
		/// Returns the id as text (the encoded table is absent).
		/// </summary>
		internal static string Get(int id)
		{
			return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
