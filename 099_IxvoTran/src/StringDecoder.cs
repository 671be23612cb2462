using System.Globalization;

/// <summary>
/// Looks up the assembly's hidden string table by number. The table (an encoded embedded resource)
/// is not part of the sources, and this class decodes nothing: it hands back the number it is
/// given, as text. Written from its callers (StringDecoder.Lookup, 728 uses); 007_Wpf holds a
/// copy that decodes a resource and is not used here (see DEVELOPING.md, step 5).
/// </summary>
internal sealed class StringDecoder
{
	private StringDecoder()
	{
	}

	/// <summary>
	/// Returns the string with the specified number: here the number itself, as text.
	/// </summary>
	public static string Lookup(int id)
	{
		return id.ToString(CultureInfo.InvariantCulture);
	}
}
