/// <summary>
/// The part's hidden string table as the renderer names it: each lookup is read from A.PZX at
/// the given offset (its resource is not part of this source).
/// </summary>
internal static class ResourceStrings
{
	public static string GetString(int offset)
	{
		return A.PZX.I(offset);
	}
}
