namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// The decoder of the hidden strings that ValueParser reads (<c>_("…")</c>). Its key is not part
	/// of the sources, so it decodes nothing: it hands back the text it is given.
	/// </summary>
	internal static class HiddenStrings
	{
		internal static string _(string encoded)
		{
			return encoded;
		}
	}
}
