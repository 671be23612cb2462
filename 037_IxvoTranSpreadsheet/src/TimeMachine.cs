/// <summary>
/// Reader of hidden (encoded) strings looked up by number; the encoded data is not part of the
/// sources. Written from its callers: it decodes nothing and hands back the id as text.
/// </summary>
internal static class TimeMachine
{
	/// <summary>
	/// Returns the id as text (the encoded data is absent).
	/// </summary>
	internal static string Parse(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
