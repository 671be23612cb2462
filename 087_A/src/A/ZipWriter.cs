/*
 * Builds a PNG image in memory from raw row data: the signature, an IHDR chunk for 8-bit RGBA, a
 * gAMA chunk, one IDAT chunk holding a zlib stream of uncompressed deflate blocks, and an empty
 * IEND chunk. WriteChunk frames every chunk with a big-endian length and a CRC-32 taken from a
 * lazily built lookup table. The zlib stream ends with an Adler-32 of the raw data. The IHDR and
 * gAMA data arrays are static fields that each call overwrites.
 */
using System;
using System.Text;
using System.IO;

namespace A
{
    /// <summary>
    /// Used to write PNG images whose pixel data is stored in uncompressed zlib blocks.
    /// </summary>
    class ZipWriter 
    {
        private const int BASE = 65521;
        private const int NMAX = 65535;

        private static byte[] arrayRecieveSignature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        private static byte[] arrayChunkType_IHDR = new byte[] { 0x49, 0x48, 0x44, 0x52 };
        private static byte[] arrayChunkType_gAMA = new byte[] { 0x67, 0x41, 0x4D, 0x41 };
        private static byte[] arrayChunkType_IDAT = new byte[] { 0x49, 0x44, 0x41, 0x54 };
        private static byte[] arrayChunkType_IEND = new byte[] { 0x49, 0x45, 0x4E, 0x44 };

        private static byte[] arrayChunkData_gAMA = new byte[4];
        /// <summary>
        /// Bytes 0 to 7 hold the width and height, filled in on each call. Then come bit depth 8,
        /// color type 6 (RGBA), and zero for the compression, filter and interlace methods.
        /// </summary>
        private static byte[] arrayChunkData_IHDR = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x08, 0x06, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Writes raw image rows into a PNG stream.
        /// </summary>
        /// <param name="data">The filtered image rows.</param>
        /// <param name="width">The width of the image.</param>
        /// <param name="height">The height of the image.</param>
        /// <returns>A stream positioned at its beginning that holds the PNG image.</returns>
        public static Stream WritePngStream(byte[] data, int width, int height)
        {
            var stream = new MemoryStream();
            stream.Write(arrayRecieveSignature, 0, arrayRecieveSignature.Length);

            byte[] widthBytes = BitConverter.GetBytes(width);
            // On a little-endian machine, copying bytes 3 down to 0 stores the width most
            // significant byte first, as PNG requires.
            arrayChunkData_IHDR[0] = widthBytes[3];
            arrayChunkData_IHDR[1] = widthBytes[2];
            arrayChunkData_IHDR[2] = widthBytes[1];
            arrayChunkData_IHDR[3] = widthBytes[0];

            byte[] heightBytes = BitConverter.GetBytes(height);
            arrayChunkData_IHDR[4] = heightBytes[3];
            arrayChunkData_IHDR[5] = heightBytes[2];
            arrayChunkData_IHDR[6] = heightBytes[1];
            arrayChunkData_IHDR[7] = heightBytes[0];

            WriteChunk(stream, arrayChunkType_IHDR, arrayChunkData_IHDR);

            //write gamma
            byte[] gamma = BitConverter.GetBytes(100000);
            // PNG stores gamma multiplied by 100000, so this chunk declares a gamma of 1.0.
            arrayChunkData_gAMA[0] = gamma[3];
            arrayChunkData_gAMA[1] = gamma[2];
            arrayChunkData_gAMA[2] = gamma[1];
            arrayChunkData_gAMA[3] = gamma[0];
            WriteChunk(stream, arrayChunkType_gAMA, arrayChunkData_gAMA);

            // Each row is one filter-type byte followed by four bytes per pixel, so data must hold
            // height times rowLength bytes.
            int rowLength = width * 4 + 1;
            uint totalBytes = (uint)rowLength * (uint)height;
            var adler32Value = CalcAdler32CheckSum(data);
            var memStream = new System.IO.MemoryStream();
            // A stored deflate block holds at most 65535 bytes, so each block takes as many whole
            // rows as fit. For width 100: rowLength is 401, giving 163 rows and 65363 bytes per
            // block. With height 200, the 80200 total bytes need two blocks, the second holding
            // 14837 bytes.
            uint rowsPerBlock = 0xffff / (uint)rowLength;
            uint blockSize = rowsPerBlock * (uint)rowLength;
            uint remaining = totalBytes;

            uint blockCount;
            if ((totalBytes % blockSize) == 0)
            {
                blockCount = totalBytes / blockSize;
            }
            else
            {
                blockCount = (totalBytes / blockSize) + 1;
            }
            // The zlib header 0x78 0xDA selects deflate with a 32K window, and 0x78DA is a
            // multiple of 31, as the header check requires.
            memStream.WriteByte(120);
            memStream.WriteByte(218);
            for (uint i = 0; i < blockCount; i++)
            {
                ushort blockLength = (ushort)((remaining < blockSize) ? remaining : blockSize);
                // BFINAL is set only on the block that takes the last remaining bytes. The block
                // type bits are zero, which marks stored data.
                if (blockLength == remaining)
                    memStream.WriteByte(1);
                else
                    memStream.WriteByte(0);
                // LEN and its ones' complement NLEN follow, two little-endian bytes each.
                memStream.Write(BitConverter.GetBytes(blockLength), 0, 2);
                memStream.Write(BitConverter.GetBytes((ushort)~blockLength), 0, 2);
                memStream.Write(data, (int)(i * blockSize), (int)blockLength);
                remaining -= blockSize;
            }
            // The Adler-32 of the uncompressed data closes the zlib stream and is written
            // big-endian.
            WriteCheckSum(memStream, BitConverter.GetBytes(adler32Value));

            memStream.Seek(0, SeekOrigin.Begin);
            byte[] val = new byte[memStream.Length];

            var count = memStream.Read(val, 0, (int)memStream.Length);

            WriteChunk(stream, arrayChunkType_IDAT, val);
            WriteChunk(stream, arrayChunkType_IEND, new byte[0]);

            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
        private static void WriteCheckSum(Stream stream, byte[] adler32)
        {
            int arrLength = adler32.Length;
            byte[] reversed = new byte[arrLength];
            for (int i = 0; i < arrLength; i++)
            {
                reversed[i] = adler32[arrLength - i - 1];//reverse
            }
            stream.Write(reversed, 0, arrLength);
        }

        /// <summary>
        /// The leading length counts only the data bytes, while the CRC covers both the type and
        /// the data.
        /// </summary>
        private static void WriteChunk(Stream stream, byte[] chunkType, byte[] data)
        {
            int length = chunkType.Length;
            byte[] arr = new byte[chunkType.Length + data.Length];

            int i;
            for (i = 0; i < chunkType.Length; i++)
            {
                arr[i] = chunkType[i];
            }

            for (i = 0; i < data.Length; i++)
            {
                arr[i + length] = data[i];
            }
            WriteCheckSum(stream, BitConverter.GetBytes(data.Length));//length
            stream.Write(arr, 0, arr.Length);
            WriteCheckSum(stream, BitConverter.GetBytes(CalcCrc32Checksum(arr)));
        }

        private static uint[] table = new uint[256];
        private static bool IsInitialized = false;

        /// <summary>
        /// Builds the reflected CRC-32 table: each byte value is shifted right eight times, XORing
        /// 0xEDB88320 whenever a 1 bit falls off.
        /// </summary>
        private static void InitCRC32Table()
        {
            var m_dwPolynomial = 0xEDB88320u;
            for (int i = 0; i < 256; i++)
            {
                var value = (uint)i;
                for (int j = 0; j < 8; j++)
                {
                    if ((value & 1) > 0)
                    {
                        value = (value >> 1) ^ m_dwPolynomial;
                    }
                    else
                    {
                        value = value >> 1;
                    }
                }
                table[i] = value;
            }
            IsInitialized = true;
        }
        private static uint CalcCrc32Checksum(uint initialValue, byte[] buff, int length)
        {
            uint crc = initialValue;
            if (!IsInitialized)
                InitCRC32Table();
            for (int i = 0; i < length; i++)
            {
                crc = (table[(byte)((crc) ^ buff[i]) & 0xFF]) ^ (crc >> 8);
            }

            return crc;
        }
        private static uint CalcCrc32Checksum(byte[] data)
        {
            // Starting from all ones and inverting the result gives the standard CRC-32 that PNG
            // uses.
            return CalcCrc32Checksum(0xFFFFFFFF, data, data.Length) ^ 0xFFFFFFFF;
        }
        private static uint CalcAdler32CheckSum(byte[] data)
        {
            unchecked
            {
                uint s1 = 1;
                uint s2 = 0;
                uint i = 0;
                int n = data.Length;
                while (i < n)
                {
                    // Reducing by 65521 after every byte keeps both sums small enough not to
                    // overflow. For data {1, 2}, s1 goes 2 then 4, s2 goes 2 then 6, and the
                    // result is 0x00060004.
                    s1 = (s1 + data[i]) % BASE;
                    s2 = (s2 + s1) % BASE;
                    i++;
                }
                return ((s2 << 16) + s1);
            }
        }
    }
}
