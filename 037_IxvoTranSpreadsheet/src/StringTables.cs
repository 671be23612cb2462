namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Reader of a hidden (encoded) string table looked up by number; the table is not part of the
	/// sources. Written from its caller: it decodes nothing and hands back the id as text.
	/// </summary>
	internal static class StringTables
	{
		internal static readonly Table Shared = new Table();

		internal sealed class Table
		{
			/// <summary>
			/// Returns the id as text (the encoded table is absent).
			/// </summary>
			public string this[int id]
			{
				get { return id.ToString(System.Globalization.CultureInfo.InvariantCulture); }
			}
		}
	}
}
