/// <summary>
/// The lookup the mapping dialog reads its texts through. The table it reads is not part of this
/// source, so it decodes nothing: it hands back the number it is given.
/// </summary>
internal static class Strings
{
	public static string eb(int id)
	{
		return id.ToString();
	}
}
