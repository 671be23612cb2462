/// <summary>
/// Reader of the WinForms assembly's hidden string table resource, which is not part of the
/// sources (ResourceStrings.StringTable). Written from its caller: it decodes nothing and hands
/// the resource stream back unchanged.
/// </summary>
internal static class ix
{
	internal static System.IO.Stream fnw(System.IO.Stream stream)
	{
		return stream;
	}
}
