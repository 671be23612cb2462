/*
 * Loads one embedded resource into a byte array the first time StringResources is used, then reads
 * length-prefixed UTF-16 strings from it by byte offset; StreamDecoder skips the resource's
 * leading bytes and may invert the rest according to a flag byte.
 */
using System;
using System.Reflection;
using System.Text;
using IxvoTran.Licensing;

namespace ReportLayout2
{
    internal class StringResources
    {
        static StringResources()
		{
			if (resourceBytes == null)
			{
				byte[] nameBytes = System.Convert.FromBase64String("TWluZEZ1c2lvbi5SZXBvcnRpbmcuU2lsdmVybGlnaHQk");
				string say = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				var sxr = Assembly.GetExecutingAssembly().GetManifestResourceStream(say);
				resourceBytes = StreamDecoder.DecompressResource(97, sxr);
			}
		}
		 internal static string ReadString(int index)
		{
			var length = 0;
			// Length will be encoded in 1 to 4 bytes.
			if ((resourceBytes[index] & 0x80) == 0)
			{
				length = resourceBytes[index];
				index++;
			}
			else
			{
				if ((resourceBytes[index] & 0x40) == 0)
				{
					length = (resourceBytes[index] & ~0x80) << 8;
					length += resourceBytes[index + 1];
					index += 2;
				}
				else
				{
					length = (resourceBytes[index] & ~0xC0) << 24;
					length += resourceBytes[index + 1] << 16;
					length += resourceBytes[index + 2] << 8;
					length += resourceBytes[index + 3];
					index += 4;
				}
			}

			if (length < 1) return string.Empty;

			// The length counts bytes, not characters, so 258 yields 129 UTF-16 characters.
			var result = Encoding.Unicode.GetString(resourceBytes, index, length);
			return result;
		}

		internal static byte[] resourceBytes;
	}

	internal class StreamDecoder
	{
		internal static byte[] DecompressResource(long length,
			System.IO.Stream stream)
		{
			for (int i = 1; i < 4; i++)
				stream.ReadByte();

			// The fourth byte is the flag; once complemented, a set 0x20 bit (that bit clear in
			// the stored byte) means every later byte is stored inverted.
			ushort mode = (ushort)stream.ReadByte();
			mode = (ushort)~mode;

			byte[] buffer =
				new byte[stream.Length - stream.Position];
			int bytesRead =
				stream.Read(buffer, 0, buffer.Length);

			if ((mode & 0x20) != 0)
			{
				for (int n = 0; n < buffer.Length; n++)
					buffer[n] = (byte)~buffer[n];
			}

			return buffer;
		}
	}
}
