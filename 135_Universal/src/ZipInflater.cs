/*
 * Decompresses a bit-packed stream of Huffman-coded blocks into bytes, producing output only as it
 * is requested. Inflate.Decompress repeatedly calls InflateReader.Read. Read parses a block header
 * through BitReader, then either copies stored bytes straight from the stream or decodes literal
 * and back-reference symbols with trees from InflateTables. Every byte produced is also appended
 * to Window, a circular history that back-references copy from. The current block type, the
 * remaining stored length and any unfinished copy are kept in the reader's fields, so each Read
 * resumes exactly where the previous one stopped.
 */
using System;
using System.IO;

/// <summary>
/// Growable int array: Add stores the value in the next slot, doubling the backing array when it is
/// full (16 slots become 32 on the seventeenth Add), and returns the index it used.
/// </summary>
internal class IntList
{
    private int[] items;
    private int count;
    public int Count
    {
        get { return count; }
    }

    public int this[int index]
    {
        get { return items[index]; }
    }

    public IntList()
    {
        items = new int[16];
    }

    public int Add(int value)
    {
        if (count == items.Length)
        {
            int[] temp = new int[count * 2];
            Array.Copy(items, 0, temp, 0, count);
            items = temp;
        }
        items[count] = value;
        return count++;
    }

    /// <summary>
    /// Returns a copy trimmed to Count, so later Adds don't change the returned array.
    /// </summary>
    public int[] ToArray()
    {
        int[] values = new int[count];
        Array.Copy(items, 0, values, 0, count);
        return values;
    }
}
/// <summary>
/// Node of a binary decoding tree: a 0 bit leads to Left, a 1 bit leads to Right, and a leaf holds
/// the decoded Symbol.
/// </summary>
internal sealed class HuffmanNode
{
    internal bool IsLeaf;
    internal ushort Symbol;
    internal HuffmanNode Left;
    internal HuffmanNode Right;
}
/// <summary>
/// LengthTree decodes literal bytes 0-255, the end-of-block symbol 256 and length symbols 257-285;
/// DistanceTree decodes the distance symbol that follows a length.
/// </summary>
internal sealed class HuffmanTables
{
    internal HuffmanNode LengthTree;
    internal HuffmanNode DistanceTree;
}

internal sealed class Inflate
{
    /// <summary>
    /// Copies all decompressed output to dstStream in 4096-byte chunks, stopping when Read returns
    /// 0 after the last block.
    /// </summary>
    public static void Decompress(Stream srcStream, Stream dstStream)
    {
        byte[] buffer = new byte[4096];
        InflateReader reader = new InflateReader(srcStream);
        int read;
        while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
        {
            dstStream.Write(buffer, 0, read);
        }
    }

    public sealed class InflateReader
    {
        /// <summary>
        /// Values of the 3-bit type field in each block header.
        /// </summary>
        private const int StoredBlock = 4;
        private const int FixedBlock = 5;
        private const int DynamicBlock = 1;
        private const int EndOfBlockSymbol = 256;

        private BitReader bits;
        private HuffmanTables tables;
        private bool lastBlock;
        private int storedRemaining;
        private bool finished;
        private int copyRemaining;
        private bool endOfBlock;
        /// <summary>
        /// History for back-references; a distance is accepted only up to this size and up to the
        /// number of bytes written so far.
        /// </summary>
        private Window window = new Window(32769);
        /// <summary>
        /// -1 means no block is active, so the next Read must parse a header first.
        /// </summary>
        private int blockType = -1;
        /// <summary>
        /// copyDistance and copyRemaining hold a back-reference that did not fit in the caller's
        /// buffer, so the next Read finishes it before decoding new symbols.
        /// </summary>
        private int copyDistance = -1;

        public InflateReader(Stream stream)
        {
            bits = new BitReader(stream);
        }

        /// <summary>
        /// Fills up to count bytes, moving from block to block. When ReadBlockData returns 0, the
        /// current block is spent and the next header is read. Read returns fewer than count bytes
        /// only after the last block is consumed, and 0 on every call after that.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || finished)
            {
                return 0;
            }
            int consumed = 0;
            while (consumed < count)
            {
                while (blockType < 0 && !finished)
                {
                    finished = !ReadBlockHeader();
                }
                if (finished)
                {
                    break;
                }
                int read = ReadBlockData(buffer, offset + consumed, count - consumed);
                if (read <= 0)
                {
                    blockType = -1;
                }
                else
                {
                    consumed += read;
                }
            }
            return consumed;
        }

        private bool ReadBlockHeader()
        {
            if (lastBlock)
            {
                return false;
            }
            // The first header bit marks the last block; once it ends, ReadBlockHeader returns
            // false and Read sets finished.
            lastBlock = bits.ReadBits(1) > 0;
            blockType = bits.ReadBits(3);
            if (blockType == StoredBlock)
            {
                // After aligning, ReadBits(16) consumes exactly two whole bytes and leaves the bit
                // buffer empty, so ReadBytes can read the payload straight from the stream.
                bits.AlignToByte();
                // The 16-bit field is XORed with a constant to give the stored byte count.
                storedRemaining = bits.ReadBits(16) ^ 0x94C9;
                tables = null;
                endOfBlock = true;
            }
            else if (blockType == FixedBlock)
            {
                storedRemaining = 0;
                // Fixed blocks share prebuilt trees, while dynamic blocks read their code lengths
                // and build new trees for each block.
                tables = InflateTables.FixedTables;
                endOfBlock = false;
            }
            else if (blockType == DynamicBlock)
            {
                IntPair[] literalCodes;
                IntPair[] distanceCodes;
                ReadDynamicTables(bits, out literalCodes, out distanceCodes);
                storedRemaining = 0;
                tables = InflateTables.BuildTables(literalCodes, distanceCodes);
                endOfBlock = false;
            }
            return true;
        }

        /// <summary>
        /// Returns the number of bytes written at offset; 0 tells Read the block has nothing left.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (blockType == StoredBlock)
            {
                if (storedRemaining > 0)
                {
                    int length = Math.Min(count, storedRemaining);
                    bits.ReadBytes(buffer, offset, length);
                    window.Write(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
                return offset - start;
            }

            // Set when the previous call reached symbol 256; returning 0 here makes Read move on
            // to the next header.
            if (endOfBlock)
            {
                return offset - start;
            }
            // A back-reference cut short by the previous call's buffer is finished first.
            if (copyRemaining > 0)
            {
                CopyPending(buffer, ref offset, ref count);
            }
            while (count > 0)
            {
                int symbol = DecodeSymbol(bits, tables.LengthTree);
                endOfBlock = symbol == EndOfBlockSymbol;
                if (endOfBlock)
                {
                    break;
                }
                if (symbol < 256)
                {
                    buffer[offset++] = (byte)symbol;
                    window.WriteByte((byte)symbol);
                    count--;
                }
                else if (symbol <= 285)
                {
                    int length = DecodeLength(bits, symbol);
                    copyDistance = DecodeDistance(bits, tables.DistanceTree);
                    // Rejects distances that reach past the window or before the first output
                    // byte, because GetRecent could not serve them.
                    if (copyDistance <= 0 || copyDistance > window.size || copyDistance > window.totalWritten)
                    {
                        throw new InvalidDataException("Invalid back-reference distance in compressed data.");
                    }
                    copyRemaining = length;
                    CopyPending(buffer, ref offset, ref count);
                }
            }
            return offset - start;
        }

        /// <summary>
        /// Copies min(copyRemaining, count) bytes from copyDistance back. When the distance is
        /// shorter than the length, the source overlaps the output, so the last distance bytes are
        /// repeated: with history ab, distance 2 and length 5, it emits ab, ab, then a, giving
        /// ababa. Each piece is also written to the window, so a copy resumed by a later Read sees
        /// the updated history.
        /// </summary>
        private void CopyPending(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(copyRemaining, count);
            byte[] recent = window.GetRecent(copyDistance, Math.Min(length, copyDistance));
            count -= length;
            copyRemaining -= length;
            while (length > recent.Length)
            {
                Array.Copy(recent, 0, buffer, offset, recent.Length);
                offset += recent.Length;
                length -= recent.Length;
                window.Write(recent, 0, recent.Length);
            }
            Array.Copy(recent, 0, buffer, offset, length);
            offset += length;
            window.Write(recent, 0, length);
        }

        /// <summary>
        /// Decompresses and discards count bytes; returns false if the data ends before that many
        /// bytes were skipped.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Reads and discards everything up to the end of the last block.
        /// </summary>
        public void Drain()
        {
            byte[] buffer = new byte[1024];
            while (Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks from the root one bit per level until it reaches a leaf, so a code's bit length
        /// equals its leaf's depth.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.Right : node.Left;
            }
            return node.Symbol;
        }

        /// <summary>
        /// A length symbol maps to a base length plus extra bits read raw after it; the mapping
        /// comes from InflateTables.GetLengthBase.
        /// </summary>
        private static int DecodeLength(BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            InflateTables.GetLengthBase(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        /// <summary>
        /// The distance symbol is Huffman-decoded, then used as an index into DistanceBase and
        /// DistanceExtraBits.
        /// </summary>
        private static int DecodeDistance(BitReader reader, HuffmanNode tree)
        {
            int symbol = DecodeSymbol(reader, tree);
            int baseDistance = InflateTables.DistanceBase[symbol];
            int extraBits = InflateTables.DistanceExtraBits[symbol];
            if (extraBits <= 0)
            {
                return baseDistance;
            }
            return baseDistance + reader.ReadBits(extraBits);
        }

        /// <summary>
        /// The header gives 5 bits plus 257 literal/length codes, 5 bits plus 1 distance codes, and
        /// 4 bits plus 4 three-bit lengths for the 19 code-length symbols, in CodeLengthOrder's
        /// order; symbols not listed keep length 0. Lengths for both alphabets are read as one run,
        /// so repeats can cross from the literal part into the distance part. The run is then
        /// split, and each part is handed to AssignCodes.
        /// </summary>
        private void ReadDynamicTables(BitReader reader, out IntPair[] literalCodes, out IntPair[] distanceCodes)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = InflateTables.CodeLengthOrder;
            int[] codeLengthLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengthLengths[order[i]] = reader.ReadBits(3);
            }
            HuffmanNode codeLengthTree = InflateTables.BuildTree(InflateTables.CreateCodes(codeLengthLengths));
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new IntPair[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalCodes[i].SecondValue = lengths[i];
            }
            InflateTables.AssignCodes(literalCodes);

            distanceCodes = new IntPair[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].SecondValue = lengths[i + literalCount];
            }
            InflateTables.AssignCodes(distanceCodes);
        }

        /// <summary>
        /// Symbols 0-15 are lengths, 16 repeats the previous length 3-6 times, 17 gives 3-10 zeros
        /// and 18 gives 11-138 zeros. Zero runs only advance index, since the array starts zeroed.
        /// Each branch adds one less than its run because the index++ below counts the first entry:
        /// at index 5, symbol 16 with extra bits 1 fills 5..8 and leaves index at 9.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
        {
            int[] lengths = new int[count];
            int index = 0;
            while (index < count)
            {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[index] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = reader.ReadBits(2) + 3;
                    // A repeat needs a previous length and may not run past count.
                    if (index == 0 || index + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat in compressed data.");
                    }
                    for (int i = 0; i < repeat; i++)
                    {
                        lengths[index + i] = lengths[index - 1];
                    }
                    index += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int zeros = reader.ReadBits(3) + 3;
                    if (index + zeros > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat in compressed data.");
                    }
                    index += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    if (index + zeros > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat in compressed data.");
                    }
                    index += zeros - 1;
                }
                index++;
            }
            return lengths;
        }
    }

    /// <summary>
    /// Reads bits least significant first from a byte stream; Position counts the bits consumed.
    /// </summary>
    private sealed class BitReader
    {
        private uint bitBuffer;
        private int bitIndex;
        private int bitCount;
        private Stream stream;
        internal long Position;

        internal BitReader(Stream source)
        {
            stream = source;
        }

        /// <summary>
        /// Appends whole bytes above the buffered bits until count bits are available, then masks
        /// them off starting at bitIndex. With byte 0xB2 buffered and bitIndex 0, ReadBits(3)
        /// returns 2 and leaves bitIndex at 3. At end of stream, ReadByte returns -1, and the
        /// checked conversion throws OverflowException. Fewer than 8 unread bits remain after any
        /// read.
        /// </summary>
        internal int ReadBits(int count)
        {
            Position += count;
            int needed = count - (bitCount - bitIndex);
            while (needed > 0)
            {
                bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
                needed -= 8;
            }
            int value = (int)(bitBuffer >> bitIndex) & ((1 << count) - 1);
            bitIndex += count;
            if (bitCount == bitIndex)
            {
                bitCount = bitIndex = 0;
                bitBuffer = 0;
                return value;
            }
            // Shifts out consumed bytes so bitIndex stays under 8 and the 32-bit buffer has room
            // for the next bytes.
            if (bitIndex >= 8)
            {
                bitBuffer >>= bitIndex;
                bitCount -= bitIndex;
                bitIndex = 0;
            }
            return value;
        }

        /// <summary>
        /// Drops the unread bits of a partly read byte. Because fewer than 8 bits are ever left
        /// over, no whole byte is lost.
        /// </summary>
        internal void AlignToByte()
        {
            if (bitCount != bitIndex)
            {
                Position += bitCount - bitIndex;
            }
            bitCount = bitIndex = 0;
            bitBuffer = 0;
        }

        /// <summary>
        /// Reads directly from the stream and skips the bit buffer, so it belongs only after
        /// AlignToByte or whole-byte reads; Position advances 8 bits per byte returned.
        /// </summary>
        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            int read = stream.Read(buffer, offset, count);
            Position += read << 3;
        }
    }

    /// <summary>
    /// Circular history: head is the next slot to write, and totalWritten counts every byte ever
    /// written for the distance check.
    /// </summary>
    private sealed class Window
    {
        private byte[] buffer;
        private int head;
        internal int size;
        internal long totalWritten;

        internal Window(int capacity)
        {
            size = capacity;
            buffer = new byte[capacity];
        }

        internal void WriteByte(byte value)
        {
            buffer[head++] = value;
            if (head >= size)
            {
                head = 0;
            }
            totalWritten++;
        }

        internal void Write(byte[] data, int offset, int count)
        {
            totalWritten += count;
            // A write at least as long as the window keeps only its last size bytes, placed from
            // slot 0, so head 0 is again the oldest byte.
            if (count >= size)
            {
                Array.Copy(data, offset + count - size, buffer, 0, size);
                head = 0;
                return;
            }
            // Example: size 10, head 8, count 5 copies 2 bytes to slots 8-9 and 3 bytes to slots
            // 0-2, leaving head at 3.
            if (head + count > size)
            {
                int first = size - head;
                int rest = head + count - size;
                Array.Copy(data, offset, buffer, head, first);
                Array.Copy(data, offset + first, buffer, 0, rest);
                head = rest;
                return;
            }
            Array.Copy(data, offset, buffer, head, count);
            head += count;
            if (head == size)
            {
                head = 0;
            }
        }

        /// <summary>
        /// Returns count bytes starting distance bytes before head; callers keep count at most
        /// distance. Example: size 10, head 3, distance 5, count 4 gives wrapped 2, so slots 8-9
        /// and then 0-1 are copied.
        /// </summary>
        internal byte[] GetRecent(int distance, int count)
        {
            byte[] result = new byte[count];
            if (head >= distance)
            {
                Array.Copy(buffer, head - distance, result, 0, count);
                return result;
            }
            int wrapped = distance - head;
            if (wrapped < count)
            {
                Array.Copy(buffer, size - wrapped, result, 0, wrapped);
                Array.Copy(buffer, 0, result, wrapped, count - wrapped);
            }
            else
            {
                Array.Copy(buffer, size - wrapped, result, 0, count);
            }
            return result;
        }
    }
}
