namespace IxvoTran.Swf.Tools;

using System.IO;
using System.IO.Compression;

/// <summary>
///    Packs data in the zlib format (RFC 1950) that the SWF alpha data uses.
/// </summary>
internal static class ZLib
{
	public static byte[] CompressBytes(byte[] data)
	{
		using (MemoryStream output = new MemoryStream())
		{
			// Header: deflate with a 32K window, default level; 0x789C is a multiple of 31.
			output.WriteByte(0x78);
			output.WriteByte(0x9C);
			using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
			{
				deflate.Write(data, 0, data.Length);
			}

			// The Adler-32 checksum of the plain data, high byte first.
			uint a = 1, b = 0;
			foreach (byte d in data)
			{
				a = (a + d) % 65521;
				b = (b + a) % 65521;
			}
			uint adler = (b << 16) | a;
			output.WriteByte((byte)(adler >> 24));
			output.WriteByte((byte)(adler >> 16));
			output.WriteByte((byte)(adler >> 8));
			output.WriteByte((byte)adler);

			return output.ToArray();
		}
	}
}
