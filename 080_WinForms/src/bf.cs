/// <summary>
/// Reader of the dialogs' hidden string table resource, which is not part of the sources
/// (ResourceStrings.StringTable). Written from its caller: it decodes nothing and hands the
/// resource stream back unchanged.
/// </summary>
internal static class bf
{
	internal static System.IO.Stream ayp(System.IO.Stream stream)
	{
		return stream;
	}
}
