/// <summary>
/// Reader of the dialogs' hidden string table, looked up by number; the table is not part of the
/// sources. Written from its callers: it decodes nothing and hands back the id as text.
/// </summary>
internal static class zi
{
	internal static string afb(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
