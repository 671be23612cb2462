/// <summary>
/// The hidden string table that LocationTypeConverter and RichTextParser look up by number. It
/// stands in no part and its resource isn't in the project (hidden strings), so this decodes
/// nothing: it hands back the number it is given, as text.
/// </summary>
internal sealed class StringLookup
{
	public static string rx(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
