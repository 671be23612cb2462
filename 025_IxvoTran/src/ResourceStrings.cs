/// <summary>
/// The part's table of hidden strings, looked up by number. Its resource isn't in the project
/// (hidden strings), so this decodes nothing: it hands back the number it is given, as text.
/// </summary>
internal static class ResourceStrings
{
	public static string GetString(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}

namespace A
{
	/// <summary>
	/// The second hidden string table of the part (used by the tile map's and the obfuscated
	/// files' texts), looked up by number. It stands nowhere in the project, so like
	/// ResourceStrings it decodes nothing and hands back the number it is given, as text.
	/// </summary>
	internal static class DXA
	{
		public static string U(int id)
		{
			return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
