/// <summary>
/// The lookup of the hidden string table that UniversalGraphics reads its messages from. The
/// table is not here (hidden strings): the lookup hands back the id it is given.
/// </summary>
internal static class ResourceLookup
{
	internal static string sa(int id)
	{
		return id.ToString();
	}
}
