using System.IO;

namespace A
{
	/// <summary>
	/// The reader that <see cref="StringTable"/> and <see cref="ResourceResolver"/> decode their
	/// embedded resources with. The decoder is not part of the sources, so it decodes nothing: it
	/// hands back the bytes of the stream it is given (null for no stream).
	/// </summary>
	internal static class IRL
	{
		internal static byte[] YY(long key, Stream stream)
		{
			if (stream == null)
				return null;

			using (MemoryStream copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}
	}
}
