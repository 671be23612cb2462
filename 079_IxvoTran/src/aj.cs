using System.IO;

/// <summary>
/// The stream filter that <see cref="Strings"/> reads its packed string table through. The
/// filter is not part of the sources, so it decodes nothing: it hands back the stream it is given.
/// </summary>
internal static class aj
{
	internal static Stream vo(Stream stream)
	{
		return stream;
	}
}
