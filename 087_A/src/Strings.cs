/// <summary>
/// The hidden string table as the style and drawing writers name it: each lookup is read from
/// A.StringTable at the given offset (its resource is not part of this source).
/// </summary>
internal static class Strings
{
	public static string GetString(int offset)
	{
		return A.StringTable.Get(offset);
	}
}
