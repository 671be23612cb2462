/// <summary>
/// Reader of the assembly's hidden (encoded) string table, looked up by number; the table is not
/// part of the sources. Written from its callers: it decodes nothing and hands back the id as text.
/// </summary>
internal static class ig
{
	/// <summary>
	/// Returns the id as text (the encoded table is absent).
	/// </summary>
	internal static string fkn(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
