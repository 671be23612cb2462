/// <summary>
/// The hidden string table as the calendar and its themes name it (another name of
/// StringLookup): each lookup reads A.StringTable at the given offset (the table's resource is not
/// part of this source).
/// </summary>
internal static class LocalizedStrings
{
	public static string GetString(int offset)
	{
		return A.StringTable.Get(offset);
	}

	public static string beu(int offset)
	{
		return A.StringTable.Get(offset);
	}
}
