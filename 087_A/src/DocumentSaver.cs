/*
 * Writes an XML document into the caller's stream, flushing but not closing it.
 */
using System.IO;
using System.Xml.Linq;

internal static class DocumentSaver
{
	public static void Save(XDocument a, Stream b )
	{
		StreamWriter streamWriter = new StreamWriter(b);
		a.Save(streamWriter);
		streamWriter.Flush();
	}
}
