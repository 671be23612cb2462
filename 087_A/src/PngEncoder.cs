using System;
using System.IO;

class PngEncoder
{
	private static byte[] PngSignature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
	private static byte[] IhdrType = new byte[] { 0x49, 0x48, 0x44, 0x52 };
	private static byte[] GamaType = new byte[] { 0x67, 0x41, 0x4D, 0x41 };
	private static byte[] IdatType = new byte[] { 0x49, 0x44, 0x41, 0x54 };
	private static byte[] IendType = new byte[] { 0x49, 0x45, 0x4E, 0x44 };
	private static byte[] gamaData = new byte[4];
	/// <summary>
	/// Bytes 8 and 9 set bit depth 8 and colour type 6 (RGBA); the first eight bytes are
	/// overwritten with the size on each call.
	/// </summary>
	private static byte[] ihdrData = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };

	private const int MaxBlockSize = 65535;

	/**
	 * http://tools.ietf.org/html/rfc2083
	 *
	 * Static conversion function for a byte array
	 * representing 32bit RGBA pixel data.
	 *
	 * @param data The pixel data as byte[].
	 * @param width The width of the image.
	 * @param height The height of the image.
	 * @returns A generated Stream containing a PNG Image.
	 */
	public static Stream Encode(byte[] bytes, int w, int h)
	{
		/**
		 * PNGStream has format
		 * [Header, IHDR, gAMA, IDAT, IEND]
		 */
		MemoryStream png = new MemoryStream();

		/* Write the PNG Header */
		png.Write(PngSignature, 0, PngSignature.Length);

		/* Insert the width and height into the IHDR */
		byte[] sizeBytes = BitConverter.GetBytes(w);
		// IHDR holds width and height big-endian, so the little-endian bytes from BitConverter are
		// copied in reverse.
		ihdrData[0] = sizeBytes[3];
		ihdrData[1] = sizeBytes[2];
		ihdrData[2] = sizeBytes[1];
		ihdrData[3] = sizeBytes[0];
		sizeBytes = BitConverter.GetBytes(h);
		ihdrData[4] = sizeBytes[3];
		ihdrData[5] = sizeBytes[2];
		ihdrData[6] = sizeBytes[1];
		ihdrData[7] = sizeBytes[0];

		WriteChunk(png, IhdrType, ihdrData);

		/* Set the gAMA Chunk to be Image Gamma divided by 100,000 */
		sizeBytes = BitConverter.GetBytes(100000);
		// A stored gamma of 100000 means an image gamma of 1.0.
		gamaData[0] = sizeBytes[3];
		gamaData[1] = sizeBytes[2];
		gamaData[2] = sizeBytes[1];
		gamaData[3] = sizeBytes[0];

		WriteChunk(png, GamaType, gamaData);

		/**
		 * Having no compression for this PNG, the bytesPerRow
		 * and bytesTotal are equal to w*4+1 and (w*4+1)*h respectively
		 */
		uint bytesPerRow = (uint)w * 4 + 1;
		uint bytesTotal = bytesPerRow * (uint)h;

		/* Adler32 check value */
		uint adlerCheck = ComputeAdler32((bytes));

		///// IDAT
		MemoryStream idatchunk = new MemoryStream();

		/* Start size of this IDAT chunk - Maximum 65535 */
		uint maximum = MaxBlockSize / bytesPerRow * bytesPerRow;

		uint numChunks;

		/* Calculate how many IDAT chunks we need */
		uint pkgBoth = bytesTotal;
		// Example: w=100 gives bytesPerRow 401, maximum 65363; h=200 gives 80200 bytes, so two
		// blocks of 65363 and 14837.
		if (bytesTotal % maximum == 0)
			numChunks = bytesTotal / maximum;
		else
			numChunks = (bytesTotal / maximum + 1);

		// Zlib stream header for the IDAT payload; the stored blocks after it need no compression,
		// but a decoder still expects this header and the trailing Adler-32.
		idatchunk.WriteByte(0x78);
		idatchunk.WriteByte(0xDA);

		/* Write  IDAT */
		for (uint i = 0; i < numChunks; i++)
		{
			/* For the last chunk, pkg is the remainder */
			ushort pkg = (ushort)(pkgBoth > maximum ? maximum : pkgBoth);
			// Only the block that takes all remaining bytes gets the final-block flag 0x01.
			if (pkg == pkgBoth)
				idatchunk.WriteByte(0x01);
			else
				idatchunk.WriteByte(0x00);

			/* Write the package length (chunk size) */
			idatchunk.Write(BitConverter.GetBytes(pkg), 0, 2);

			/* Len's one's complement */
			idatchunk.Write(BitConverter.GetBytes((ushort)~pkg), 0, 2);

			// Block i starts at i * maximum in the input, so bytes must already hold every row
			// with its filter byte, (w*4+1)*h bytes in total.
			idatchunk.Write(bytes, (int)(i * maximum), pkg);

			// Wraps past zero after the last block, which is harmless because the loop ends there.
			pkgBoth -= maximum;
		}

		/* Write the Adler32 checksum in big-endian order */
		writeBigEndian(idatchunk, BitConverter.GetBytes(adlerCheck));

		// Rewinds before copying the finished zlib data into a single IDAT chunk.
		idatchunk.Seek(0, System.IO.SeekOrigin.Begin);
		Byte[] buffer = new Byte[idatchunk.Length];
		idatchunk.Read(buffer, 0, (int)idatchunk.Length);

		WriteChunk(png, IdatType, buffer);

		/* Write the IEND - just a trailer.. no data */
		WriteChunk(png, IendType, new Byte[0]);  // empty

		// Rewinds so the caller reads the PNG from its first byte.
		png.Seek(0, System.IO.SeekOrigin.Begin);

		return png;
	}

	/**
	 * Writes the bytes to the stream in reversed order, turning
	 * little-endian values into big-endian ones.
	 *
	 * @param png The stream.
	 * @param b The bytes to write.
	 */
	private static void writeBigEndian(Stream png, byte[] b)
	{
		int len = b.Length;
		byte[] reversed = new byte[len];

		for (int i = 0; i < len; i++)
		{
			reversed[i] = b[len - i - 1];
		}

		/* Write it */
		png.Write(reversed, 0, len);
	}

	private static void WriteChunk(Stream png, byte[] chunkType, byte[] data)
	{
		int i;

		int dLen = chunkType.Length;

		byte[] both = new byte[chunkType.Length + data.Length];
		for (i = 0; i < chunkType.Length; i++)
			both[i] = chunkType[i];

		for (i = 0; i < data.Length; i++)
		{
			both[i + dLen] = data[i];
		}

		/** 
		 * data length, chunk type and data, 
		 * CRC of type and data. byte[] both = Chunk DATA
		 */
		writeBigEndian(png, BitConverter.GetBytes(data.Length));
		png.Write(both, 0, both.Length);
		// The CRC covers chunk type and data but not the length field.
		writeBigEndian(png, BitConverter.GetBytes(Crc32(both)));
	}


	private static uint[] crcTable = new uint[256];
	private static bool crcTableComputed = false;

	private static void Crc32Generator()
	{
		uint c;
		for (int n = 0; n < 256; n++)
		{
			c = (uint)n;
			for (int k = 0; k < 8; k++)
			{
				if ((c & 1) > 0)
				{
					c = 0xedb88320 ^ (c >> 1);
				}
				else
				{
					c = c >> 1;
				}
			}

			crcTable[n] = c;
		}

		crcTableComputed = true;
	}

	private static uint Crc32Update(uint crc, byte[] buffer, int length)
	{
		uint c = crc;

		// The table is built lazily on first use and reused afterwards.
		if (!crcTableComputed)
		{
			Crc32Generator();
		}

		for (int n = 0; n < length; n++)
		{
			c = (uint)(crcTable[(int)(c ^ buffer[n]) & 0xff] ^ (c >> 8));
		}

		return c;
	}

	private static uint Crc32(byte[] buffer)
	{
		return Crc32Update(0xffffffff, buffer, buffer.Length) ^ 0xffffffff;
	}

	/**
	 * http://tools.ietf.org/html/rfc1950
	 *
	 * Adler-32 checksum of the uncompressed data.
	 */
	private static uint ComputeAdler32(byte[] buf)
	{
		uint s1 = 1;
		uint s2 = 0;

		int n = buf.Length;
		for (int i = 0; i < n; i++)
		{
			s1 = (s1 + buf[i]) % AdlerModulus;
			s2 = (s2 + s1) % AdlerModulus;
		}

		// Example: for one byte 0x01, s1=2 and s2=2, giving 0x00020002.
		return (s2 << 16) + s1;
	}

	private const int AdlerModulus = 65521;
}
