// Stand-in for System.Windows.Resources.StreamResourceInfo (WPF, not served on net10.0).
using System.IO;

namespace System.Windows.Resources
{
	public class StreamResourceInfo
	{
		public StreamResourceInfo(Stream stream, string contentType)
		{
			Stream = stream;
			ContentType = contentType;
		}

		public Stream Stream { get; }

		public string ContentType { get; }
	}
}
