using System.IO;

/// <summary>
/// The unpacking step StringTable reads its table resource through. The table's resource is not
/// in the project (hidden strings), so this decodes nothing: it hands back the stream it is given.
/// </summary>
internal static class ap
{
	public static Stream ti(Stream stream)
	{
		return stream;
	}
}
