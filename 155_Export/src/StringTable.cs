/// <summary>
/// The hidden string table that WpfDrawingConverter's error messages are looked up in by number.
/// It stands in no part and its resource isn't in the project (hidden strings), so this decodes
/// nothing: it hands back the number it is given, as text.
/// </summary>
internal sealed class StringTable
{
	public static string bn(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
