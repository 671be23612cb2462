/// <summary>
/// Reader of the part's hidden string table, looked up by number. The table's resource is not
/// part of the sources, so this reader decodes nothing: every lookup gives an empty string.
/// </summary>
internal static class ResourceStrings
{
	public static string GetString(int id)
	{
		return string.Empty;
	}

	public static string ahd(int id)
	{
		return string.Empty;
	}
}
