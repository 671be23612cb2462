/*
 * Builds a complete PNG file in a MemoryStream from raw pixel rows. The file holds a signature, a
 * header chunk with the width and height, a chunk built from chunkgAMA, one data chunk holding a
 * zlib stream of uncompressed deflate blocks, and an end chunk. Each chunk goes through
 * AppendChunk, which writes a big-endian length, the id and data, and a CRC, and the CRC table is
 * filled lazily on first use. The crc and pHYs buffers are static and are overwritten on every
 * call.
 */
using System;
using System.IO;
using System.Text;

namespace Silverlight.Samples
{
  // Enables saving screen content into a PNG stream.
  class PngEncoder
  {
    #region Fields...

    /// <summary>
    /// Modulus for both Adler-32 running sums.
    /// </summary>
    private const int adler32_base = 65521;
    private const int MaxBlockSize = 0xFFFF;

    private static byte[] pngSignature;
    private static byte[] chunkIHDR;
    private static byte[] chunkgAMA;
    private static byte[] chunkIDAT;
    private static byte[] chunkIEND;
    private static byte[] pHYs;
    private static byte[] crc;

    private static uint[] crcTable;

    private static bool crcTableComputed;

    #endregion

    #region Methods...

    /// <summary>
    /// iimage must already hold height rows of width*4+1 bytes each, the row size assumed below.
    /// The returned stream is rewound to position 0.
    /// </summary>
    public static Stream CreatePng(byte[] iimage, int width, int height)
    {
      MemoryStream io = new MemoryStream();
      Stream hr = io;
      hr.Write(pngSignature, 0, pngSignature.Length);

      // Width and height fill the first eight bytes of the 13-byte crc buffer in reversed byte
      // order, which is big-endian on little-endian machines. The last five bytes keep the values
      // set in the static constructor.
      byte[] wid = BitConverter.GetBytes(width);

      //IHDR
      crc[0] = wid[3];
      crc[1] = wid[2];
      crc[2] = wid[1];
      crc[3] = wid[0];
      wid = BitConverter.GetBytes(height);
      crc[4] = wid[3];
      crc[5] = wid[2];
      crc[6] = wid[1];
      crc[7] = wid[0];
      AppendChunk(io, chunkIHDR, crc);

      //gAMA
      wid = BitConverter.GetBytes(100000);
      pHYs[0] = wid[3];
      pHYs[1] = wid[2];
      pHYs[2] = wid[1];
      pHYs[3] = wid[0];
      AppendChunk(io, chunkgAMA, pHYs);

      //IDAT
      int rowsize = width * 4 + 1;
      uint datasize = ((uint)rowsize) * ((uint)height);

      uint adler = ComputeAdler32(iimage);
      MemoryStream od = new MemoryStream();
      // n is the largest multiple of rowsize that fits in a stored block of at most 65535 bytes,
      // so no row is split across blocks, and r is the block count rounded up. For width 100,
      // rowsize is 401 and n is 163*401 = 65363; with height 200, datasize is 80200, which gives r
      // = 2.
      uint n = (65535 / ((uint)rowsize)) * ((uint)rowsize);
      uint r;
      if ((datasize % n) == 0)
      {
        r = datasize / n;
      }
      else
      {
        r = (datasize / n) + 1;
      }

      Stream l = od;
      Stream oi = l;
      oi.WriteByte(0x78);
      oi.WriteByte(0xda); //zlib header
      for (uint t = 0; t < r; ++t)
      {
        // Each block takes n bytes until fewer remain, and the final flag 1 is set only when a
        // block holds all remaining bytes. In the example, the first block has 65363 bytes with
        // flag 0 and the second has 14837 bytes with flag 1. The length and its complement are
        // written in BitConverter's order, not reversed.
        ushort e = (ushort)((datasize < n) ? datasize : n);
        uint rn = (e == datasize) ? 1u : (uint)0;
        l.WriteByte((byte)rn);
        l.Write(BitConverter.GetBytes(e), 0, 2);
        l.Write(BitConverter.GetBytes((ushort)(~e)), 0, 2);
        l.Write(iimage, (int)(t * n), e);
        datasize -= n;
      }
      // The Adler-32 of the whole input closes the zlib stream, reversed into big-endian order.
      WriteByteArray(od, BitConverter.GetBytes(adler));
      od.Seek(0, SeekOrigin.Begin);
      byte[] bytes = new byte[od.Length];
      od.Read(bytes, 0, (int)od.Length);
      AppendChunk(io, chunkIDAT, bytes);

      AppendChunk(io, chunkIEND, new byte[0]);

      io.Seek(0, SeekOrigin.Begin);

      return io;
    }

    /// <summary>
    /// Writes the bytes in reverse order, which turns BitConverter's output into big-endian on
    /// little-endian machines.
    /// </summary>
    private static void WriteByteArray(Stream stream, byte[] bytes)
    {
      int size = bytes.Length;
      byte[] resv = new byte[size];
      for (int j = 0; j < size; ++j)
        resv[j] = bytes[size - j - 1];
      stream.Write(resv, 0, size);
    }

    /// <summary>
    /// The written length counts only the data, while the CRC covers the id followed by the data,
    /// so both are copied into one buffer first.
    /// </summary>
    private static void AppendChunk(Stream png, byte[] chunkId, byte[] chunkData)
    {
      int destinationIndex = chunkId.Length;
      int dn = chunkId.Length + chunkData.Length;
      byte[] bg = new byte[dn];

      for (int en = 0; en < chunkId.Length; en++)
        bg[en] = chunkId[en];

      for (int en = 0; en < chunkData.Length; en++)
        bg[en + destinationIndex] = chunkData[en];

      WriteByteArray(png, BitConverter.GetBytes(chunkData.Length));
      png.Write(bg, 0, bg.Length);
      WriteByteArray(
          png,
          BitConverter.GetBytes(ComputeCrc(bg))
      );
    }

    private static void ComputeCrcTable()
    {
      for (int an = 0; an < 256; an++)
      {
        uint c = (uint)an;
        for (int k = 0; k < 8; k++)
        {
          if ((c & 1) != 0)
            c = 0xedb88320 ^ (c >> 1);
          else
            c = c >> 1;
        }
        crcTable[an] = c;
      }
      crcTableComputed = true;
    }

    /// <summary>
    /// Builds the table on first use, then folds each of the first len bytes into the running
    /// value.
    /// </summary>
    private static uint UpdateCrc(uint crc, byte[] buf, int len)
    {
      uint an = crc;
      if (!crcTableComputed)
        ComputeCrcTable();

      for (int res = 0; res < len; res++)
        an = crcTable[(an ^ buf[res]) & 0xff] ^ (an >> 8);

      return an;
    }

    /// <summary>
    /// Starts from all ones and inverts the final value.
    /// </summary>
    private static uint ComputeCrc(byte[] data)
    {
      return UpdateCrc(4294967295u, data, data.Length) ^ 4294967295u;
    }

    /// <summary>
    /// res starts at 1 and sum at 0. The result packs sum into the high 16 bits and res into the
    /// low 16 bits.
    /// </summary>
    private static uint ComputeAdler32(byte[] data)
    {
      uint res = 1;
      uint sum = 0;
      for (int an = 0; an < data.Length; an++)
      {
        res = (res + data[an]) % adler32_base;
        sum = (sum + res) % adler32_base;
      }
      return (sum << 16) + res;
    }

    #endregion

    #region ctor

    static PngEncoder()
    {
      byte[] npel = new byte[]
      { 137, 80, 78, 71, 13, 10, 26, 10 };
      pngSignature = npel;
      chunkIHDR = new byte[] { 73, 72, 68, 82 };
      chunkgAMA = new byte[] { 103, 65, 77, 65 };
      chunkIDAT = new byte[] { 73, 68, 65, 84 };
      chunkIEND = new byte[] { 73, 69, 78, 68 };
      // pHYs is the four-byte buffer that CreatePng fills and sends as the payload of the
      // chunkgAMA chunk.
      pHYs = new byte[4];
      crc = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
      crcTable = new uint[256];
      // Left false so that the first UpdateCrc call fills crcTable.
      crcTableComputed = false;
    }

    #endregion

  }
}
