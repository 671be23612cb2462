using IO = System.IO;

/// <summary>
/// Opens the packed stream of the part's hidden string table for StringResources. The packing is
/// not rebuilt: the stream is handed back as it is given.
/// </summary>
internal static class StreamUnwrapper
{
	public static IO.Stream Unwrap(IO.Stream stream)
	{
		return stream;
	}
}
