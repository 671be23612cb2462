using System.IO;

/// <summary>
/// The stream step StringResources reads its table through. It decodes nothing: the stream is
/// handed back as it is given (the table resource is not part of this source).
/// </summary>
internal static class t
{
	public static Stream dp(Stream stream)
	{
		return stream;
	}
}
