/// <summary>
/// The hidden string table of the WPF scheduler as its callers name it: each lookup reads
/// A.StringTable at the given offset (the table's resource is not part of this source).
/// </summary>
internal static class StringLookup
{
	public static string beu(int offset)
	{
		return A.StringTable.Get(offset);
	}

	public static string GetString(int offset)
	{
		return A.StringTable.Get(offset);
	}
}
