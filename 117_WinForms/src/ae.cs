using System.IO;

/// <summary>
/// Opens the packed stream of the part's hidden string table for StringResources. The packing is
/// not rebuilt: the stream is handed back as it is given.
/// </summary>
internal static class ae
{
	public static Stream kg(Stream stream)
	{
		return stream;
	}
}
