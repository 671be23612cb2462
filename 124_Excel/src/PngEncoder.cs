/*
 * Builds an in-memory PNG image from a caller-supplied pixel buffer. The output is the signature,
 * then an IHDR chunk (8-bit RGBA), a gAMA chunk, one IDAT chunk and an empty IEND chunk. The IDAT
 * chunk wraps the pixel bytes in a zlib stream made of uncompressed deflate blocks, followed by an
 * Adler-32 checksum. The static header and gamma buffers are rewritten on every call, and the CRC
 * table is built lazily on first use. The returned stream is rewound to position zero.
 */
using System.IO;

internal class PngEncoder
{
    private static byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
    private static byte[] IhdrChunkType = { 73, 72, 68, 82 };
    private static byte[] GamaChunkType = { 103, 65, 77, 65 };
    private static byte[] IdatChunkType = { 73, 68, 65, 84 };
    private static byte[] IendChunkType = { 73, 69, 78, 68 };
    private static byte[] gammaData = new byte[] { 0, 0, 0, 0 };

    /// <summary>
    /// Bytes 0-7 hold width and height and are filled in per call; 8 is bit depth, 6 is color type
    /// RGBA, and the last three select the default compression, filter and interlace methods.
    /// </summary>
    private static byte[] headerData = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 8,
                6, 0, 0, 0 };

    private const int AdlerModulus = 65521;
    private const int MaxBlockSize = 65535;
    private static uint[] crcTable = new uint[256];
    private static bool crcTableComputed = false;

    public static Stream CreatePngStream(byte[] pixels, int width, int height)
    {
        // viz. http://www.ietf.org/rfc/rfc2083.txt

        MemoryStream png = new MemoryStream();
        png.Write(PngSignature, 0, PngSignature.Length);

        // write IHDR chunk
        var bytes = System.BitConverter.GetBytes(width);
        // Copying the bytes in reverse order makes the value big-endian, as PNG requires, on a
        // little-endian host.
        headerData[0] = bytes[3];
        headerData[1] = bytes[2];
        headerData[2] = bytes[1];
        headerData[3] = bytes[0];

        bytes = System.BitConverter.GetBytes(height);
        headerData[4] = bytes[3];
        headerData[5] = bytes[2];
        headerData[6] = bytes[1];
        headerData[7] = bytes[0];

        WriteChunk(png, IhdrChunkType, headerData);

        // write gAMA chunk with gamma 1.0
        bytes = System.BitConverter.GetBytes(100000);
        gammaData[0] = bytes[3];
        gammaData[1] = bytes[2];
        gammaData[2] = bytes[1];
        gammaData[3] = bytes[0];

        WriteChunk(png, GamaChunkType, gammaData);

        // Each row takes 4 bytes per pixel plus one filter-type byte, so pixels must already
        // contain that leading byte on every row.
        uint rowLength = (uint)(width * 4 + 1);
        uint dataLength = rowLength * (uint)height;
        uint adler = Adler32(pixels); // adler32

        MemoryStream zlib = new MemoryStream();
        // This is the largest whole number of rows that fits in a stored block's 16-bit length.
        // For example, width 100 gives rowLength 401 and blockSize 163 * 401 = 65363, and height
        // 200 then gives dataLength 80200, split into 2 blocks of 65363 and 14837 bytes.
        uint blockSize = MaxBlockSize / rowLength * rowLength;
        uint blockCount, chunkLength;
        uint remaining = dataLength;
        blockCount = dataLength % blockSize == 0 ? dataLength / blockSize : dataLength / blockSize + 1;

        // 0x78 0xDA is a zlib header whose 16-bit value is divisible by 31, as the check bits
        // require.
        zlib.WriteByte(0x78);
        zlib.WriteByte(0xDA);

        for (uint block = 0; block < blockCount; block++)
        {
            chunkLength = remaining < blockSize ? remaining : blockSize;

            // Only the last block gets BFINAL set, and both values use stored block type 00.
            if (chunkLength == remaining)
                zlib.WriteByte(0x01); // no compression
            else
                zlib.WriteByte(0x00); // means continue

            // LEN and its one's complement NLEN are little-endian, which BitConverter produces on
            // a little-endian host.
            zlib.Write(System.BitConverter.GetBytes((ushort)chunkLength), 0, 2);
            zlib.Write(System.BitConverter.GetBytes((ushort)~chunkLength), 0, 2);

            zlib.Write(pixels, (int)(block * blockSize), (int)chunkLength);

            remaining -= blockSize;
        }

        // zlib ends with the Adler-32 of the uncompressed data in big-endian order.
        WriteReversed(zlib, System.BitConverter.GetBytes(adler));

        zlib.Seek(0, System.IO.SeekOrigin.Begin);

        byte[] zlibData = new byte[zlib.Length];
        zlib.Read(zlibData, 0, (int)zlib.Length);

        WriteChunk(png, IdatChunkType, zlibData);

        WriteChunk(png, IendChunkType, new byte[0]);

        png.Seek(0, SeekOrigin.Begin);
        return png;
    }

    private static void WriteReversed(Stream stream, byte[] data)
    {
        int length = data.Length;
        byte[] reversed = new byte[length];
        for (int i = 0; i < length; i++)
            reversed[i] = data[length - i - 1];

        stream.Write(reversed, 0, length);
    }

    /// <summary>
    /// Writes the data length, then the type and data, then a CRC computed over the type and data
    /// only, as the PNG chunk layout requires.
    /// </summary>
    private static void WriteChunk(Stream stream, byte[] type, byte[] data)
    {
        int i;
        int typeLength = type.Length;
        byte[] chunk = new byte[type.Length + data.Length];
        for (i = 0; i < type.Length; i++)
            chunk[i] = type[i];

        for (i = 0; i < data.Length; i++)
            chunk[i + typeLength] = data[i];

        WriteReversed(stream, System.BitConverter.GetBytes(data.Length));
        stream.Write(chunk, 0, chunk.Length);
        WriteReversed(stream, System.BitConverter.GetBytes(Crc32(chunk)));
    }

    /// <summary>
    /// Fills the 256-entry table for the reflected CRC-32 polynomial 0xEDB88320 and sets the flag
    /// so UpdateCrc builds it only once.
    /// </summary>
    private static void BuildCrcTable()
    {
        uint value;
        for (int n = 0; n < 256; n++)
        {
            value = (uint) n;

            for (int k = 0; k < 8; k++)
            {
                if ((value & 0x1) > 0)
                    value = 0xEDB88320 ^ (value >> 1);
                else
                    value >>= 1;
            }

            crcTable[n] = value;
        }

        crcTableComputed = true;
    }

    private static uint UpdateCrc(uint crc, byte[] buffer, int length)
    {
        uint c = crc;
        if (!crcTableComputed)
            BuildCrcTable();

        // Processes one byte per step by indexing the table with the low byte of the running value
        // XOR the input byte.
        for (int i = 0; i < length; i++)
            c = crcTable[(c ^ buffer[i]) & 0xFF] ^ (c >> 8);

        return c;
    }

    private static uint Crc32(byte[] buffer)
    {
        // CRC-32 starts from all ones and inverts the final value.
        return UpdateCrc(0xFFFFFFFF, buffer, buffer.Length) ^ 0xFFFFFFFF;
    }

    private static uint Adler32(byte[] data)
    {
        uint s1 = 1;
        uint s2 = 0;

        // For example, data {1, 2} gives s1 = 2, s2 = 2, then s1 = 4, s2 = 6, so the result is
        // 0x00060004.
        for (int length = data.Length, i = 0; i < length; i++)
        {
            s1 = (s1 + data[i]) % AdlerModulus;
            s2 = (s2 + s1) % AdlerModulus;
        }

        return (s2 << 16) + s1;
    }
}
