/*
 * Holds the fixed tables and helpers for Deflate-style Huffman coding as laid out in RFC 1951: the
 * length and distance base and extra-bit tables, the fixed literal and distance codes, and
 * decoding trees built from codes. Frequencies go to CodeLengthCalculator, which sorts them with
 * CodeSorter and runs package-merge to get length-limited code lengths. Those lengths go to
 * CreateCodes/AssignCodes for canonical code values, and from there to BuildTree for a bit-by-bit
 * decoding tree. EncodeLength and EncodeDistance turn match values into symbols plus extra bits,
 * and EncodeCodeLengths run-length packs a sequence of code lengths. The shared tables are static
 * and are filled by the static constructor before any member is first used.
 */
using System;

namespace IxvoTran.Diagramming
{
    internal sealed class DeflateHelper
    {
        /// <summary>
        /// Fixed literal/length code from RFC 1951 section 3.2.6, indexed by symbol 0 to 287.
        /// </summary>
        internal static HuffmanCode[] StaticLiteralCodes;
        /// <summary>
        /// Fixed distance code: each of the 32 symbols is 5 bits long, and its code equals the
        /// symbol.
        /// </summary>
        internal static HuffmanCode[] StaticDistanceCodes;
        /// <summary>
        /// Decoding trees for the fixed code; the static constructor builds them only after both
        /// code arrays above are complete.
        /// </summary>
        internal static HuffmanTables StaticTables;

        /// <summary>
        /// Order in which the lengths of the code-length alphabet are listed in a dynamic block
        /// header (RFC 1951 section 3.2.7).
        /// </summary>
        internal static readonly int[] BitLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5,
													11, 4, 12, 3, 13, 2, 14, 1, 15 };

        /// <summary>
        /// Smallest match length for length symbols 257 to 285, stored at index symbol minus 257;
        /// it is ascending, which EncodeLength's binary search relies on.
        /// </summary>
        internal static readonly int[] LengthBase = { 3, 4, 5, 6, 7, 8, 9, 10, 11, 13,
                                                      15, 17, 19, 23, 27, 31, 35, 43, 51, 59,
                                                      67, 83, 99, 115, 131, 163, 195, 227, 258 };

        internal static readonly int[] LengthExtraBits;

        /// <summary>
        /// Smallest distance for distance symbols 0 to 29, ascending for the binary search in
        /// EncodeDistance.
        /// </summary>
        internal static readonly int[] DistanceBase = { 1, 2, 3, 4, 5, 7, 9, 13, 17, 25,
                                                        33, 49, 65, 97, 129, 193, 257, 385, 513, 769,
                                                        1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577 };

        internal static readonly int[] DistanceExtraBits;

        static DeflateHelper()
        {
            // Indices 0 to 7 stay 0, then each group of four adds one bit, so 8-11 get 1 and 24-27
            // get 5; index 28 (length 258) is never written and stays 0.
            LengthExtraBits = new int[29];
            int extraBits = 0;
            for (int i = 8; i < 28; i++)
            {
                if (i % 4 == 0)
                    extraBits++;
                LengthExtraBits[i] = extraBits;
            }

            // Indices 0 to 3 stay 0, then each pair adds one bit, so 4-5 get 1 and 28-29 get 13.
            DistanceExtraBits = new int[30];
            extraBits = 0;
            for (int i = 4; i < 30; i++)
            {
                if (i % 2 == 0)
                    extraBits++;
                DistanceExtraBits[i] = extraBits;
            }

            StaticLiteralCodes = new HuffmanCode[288];
            StaticDistanceCodes = new HuffmanCode[32];

            // Codes are stored as plain numbers and read from the top bit down by BuildNode: 0-143
            // get 8-bit codes from 48, 144-255 9-bit codes from 400, 256-279 7-bit codes from 0,
            // and 280-287 8-bit codes from 192.
            for (int i = 0; i <= 143; i++)
            {
                StaticLiteralCodes[i].Code = 48 + i;
                StaticLiteralCodes[i].Length = 8;
            }
            for (int i = 144; i <= 255; i++)
            {
                StaticLiteralCodes[i].Code = 400 + i - 144;
                StaticLiteralCodes[i].Length = 9;
            }
            for (int i = 256; i <= 279; i++)
            {
                StaticLiteralCodes[i].Code = i - 256;
                StaticLiteralCodes[i].Length = 7;
            }
            for (int i = 280; i <= 287; i++)
            {
                StaticLiteralCodes[i].Code = 192 + i - 280;
                StaticLiteralCodes[i].Length = 8;
            }

            for (int i = 0; i <= 31; i++)
            {
                StaticDistanceCodes[i].Code = i;
                StaticDistanceCodes[i].Length = 5;
            }

            StaticTables = CreateTables(StaticLiteralCodes, StaticDistanceCodes);
        }

        /// <summary>
        /// Coded size in bits of a symbol histogram under the given lengths, extra bits excluded;
        /// lengths must be at least as long as frequencies. Example: frequencies {3, 1} with
        /// lengths {1, 2} give 5.
        /// </summary>
        internal static int GetBitCount(int[] frequencies, int[] lengths)
        {
            int total = 0;
            for (int i = 0; i < frequencies.Length; i++)
            {
                total += frequencies[i] * lengths[i];
            }
            return total;
        }

        /// <summary>
        /// Same sum taken against the fixed code, so the literal array may hold at most 288 entries
        /// and the distance array at most 32; extra bits are not counted.
        /// </summary>
        internal static int GetStaticBitCount(int[] literalFrequencies, int[] distanceFrequencies)
        {
            int total = 0;
            for (int i = 0; i < literalFrequencies.Length; i++)
            {
                total += literalFrequencies[i] * StaticLiteralCodes[i].Length;
            }
            for (int i = 0; i < distanceFrequencies.Length; i++)
            {
                total += distanceFrequencies[i] * StaticDistanceCodes[i].Length;
            }
            return total;
        }

        /// <summary>
        /// A zero length marks an unused symbol, which keeps code 0 and is skipped by AssignCodes.
        /// </summary>
        internal static HuffmanCode[] CreateCodes(int[] lengths)
        {
            var codes = new HuffmanCode[lengths.Length];
            for (int i = 0; i < lengths.Length; i++)
            {
                codes[i].Length = lengths[i];
            }
            AssignCodes(codes);
            return codes;
        }

        // assigns canonical codes from the code lengths (RFC 1951 section 3.2.2)
        internal static void AssignCodes(HuffmanCode[] codes)
        {
            // At least one entry is required, because the scan starts from codes[0].
            int maxLength = codes[0].Length;
            for (int i = 1; i < codes.Length; i++)
            {
                if (maxLength < codes[i].Length)
                    maxLength = codes[i].Length;
            }

            var lengthCount = new int[maxLength + 1];
            for (int i = 0; i < codes.Length; i++)
            {
                lengthCount[codes[i].Length]++;
            }

            var nextCode = new int[maxLength + 1];
            int code = 0;
            // Unused symbols must not take code space, or the first code of every length would be
            // pushed up by the number of zero lengths.
            lengthCount[0] = 0;
            for (int bits = 1; bits <= maxLength; bits++)
            {
                // The first code of each length is the previous length's first code plus that
                // length's count, shifted left one bit. Example for lengths {2, 1, 3, 3}:
                // nextCode[1] = 0, nextCode[2] = (0 + 1) << 1 = 2, nextCode[3] = (2 + 1) << 1 = 6.
                code = (code + lengthCount[bits - 1]) << 1;
                nextCode[bits] = code;
            }

            // Symbols of equal length take consecutive codes in symbol order, so in the example
            // symbol 1 gets 0, symbol 0 gets 10, and symbols 2 and 3 get 110 and 111.
            for (int i = 0; i < codes.Length; i++)
            {
                int length = codes[i].Length;
                if (length != 0)
                {
                    codes[i].Code = nextCode[length];
                    nextCode[length]++;
                }
            }
        }

        internal static HuffmanTables CreateTables(HuffmanCode[] literalCodes, HuffmanCode[] distanceCodes)
        {
            return new HuffmanTables { Literals = BuildTree(literalCodes), Distances = BuildTree(distanceCodes) };
        }

        /// <summary>
        /// Each used symbol keeps its array index as its symbol number. With no used symbols the
        /// result is a bare non-leaf root with no children.
        /// </summary>
        internal static HuffmanNode BuildTree(HuffmanCode[] codes)
        {
            var entries = new CodeEntry[codes.Length];
            int count = 0;
            for (int i = 0; i < codes.Length; i++)
            {
                if (codes[i].Length > 0)
                {
                    var entry = default(CodeEntry);
                    entry.Code = codes[i];
                    entry.Symbol = (ushort)i;
                    entries[count++] = entry;
                }
            }
            return BuildNode(entries, count, 0, 0);
        }

        /// <summary>
        /// An entry whose whole code equals the prefix at this depth makes the node a leaf. Every
        /// other entry goes to Zero or One according to bit Length - depth - 1, counted from the
        /// low end, which is the next bit below the prefix. A child is created only when some entry
        /// goes that way.
        /// </summary>
        private static HuffmanNode BuildNode(CodeEntry[] entries, int count, int prefix, int depth)
        {
            var zeros = new CodeEntry[count];
            var node = new HuffmanNode();
            node.IsLeaf = false;
            int zeroCount = 0;
            int oneCount = 0;
            var ones = new CodeEntry[count];

            for (int i = 0; i < count; i++)
            {
                CodeEntry entry = entries[i];
                if (entry.Code.Length == depth && entry.Code.Code == prefix)
                {
                    node.IsLeaf = true;
                    node.Symbol = entry.Symbol;
                    continue;
                }

                // Shift binds looser than subtraction, and & looser than shift, so this reads
                // (Code >> (Length - depth - 1)) & 1. Example: code 110 of length 3 at depth 1
                // tests bit 1, which is 1.
                if ((entry.Code.Code >> entry.Code.Length - depth - 1 & 1) != 0)
                    ones[oneCount++] = entry;
                else
                    zeros[zeroCount++] = entry;
            }

            if (node.IsLeaf)
                return node;

            if (zeroCount > 0)
                node.Zero = BuildNode(zeros, zeroCount, prefix << 1, depth + 1);
            if (oneCount > 0)
                node.One = BuildNode(ones, oneCount, prefix << 1 | 1, depth + 1);
            return node;
        }

        /// <summary>
        /// Decoding direction: the symbol must lie in 257 to 285. Example: symbol 265 gives base 11
        /// and 1 extra bit.
        /// </summary>
        internal static void GetLengthBase(int symbol, out int baseLength, out int extraBits)
        {
            baseLength = LengthBase[symbol - 257];
            extraBits = LengthExtraBits[symbol - 257];
        }

        /// <summary>
        /// Valid for lengths 3 to 258, since a length below 3 leads to index -1.
        /// </summary>
        internal static void EncodeLength(int length, out int symbol, out int extraValue, out int extraBits)
        {
            int index = Array.BinarySearch<int>(LengthBase, length);
            // A miss returns the complement of the insertion point, so ~index - 1 is the largest
            // base below the length. Example: 12 misses with insertion point 9 (base 13), so the
            // index is 8, the symbol 265 and the extra value 1 in 1 bit.
            if (index < 0)
                index = ~index - 1;
            symbol = index + 257;
            extraValue = length - LengthBase[index];
            extraBits = LengthExtraBits[index];
        }

        /// <summary>
        /// Valid for distances 1 to 32768, and the symbol is the index itself. Example: distance
        /// 100 lies between 97 and 129, giving symbol 13 and extra value 3 in 5 bits.
        /// </summary>
        internal static void EncodeDistance(int distance, out int symbol, out int extraValue, out int extraBits)
        {
            int index = Array.BinarySearch<int>(DistanceBase, distance);
            if (index < 0)
                index = ~index - 1;
            symbol = index;
            extraValue = distance - DistanceBase[index];
            extraBits = DistanceExtraBits[index];
        }

        /// <summary>
        /// Lengths come back in the caller's symbol order, and symbols with zero frequency get
        /// length 0.
        /// </summary>
        internal static int[] ComputeCodeLengths(int[] frequencies, int maxLength)
        {
            return CodeLengthCalculator.Calculate(frequencies, maxLength);
        }

        internal static int[] ComputeCodeLengths(int[] frequencies)
        {
            // 15 is the largest code length Deflate allows for literal and distance codes.
            return CodeLengthCalculator.Calculate(frequencies, 15);
        }

        /// <summary>
        /// Width of the extra value after a repeat symbol: 16 repeats the previous length 3-6
        /// times, 17 writes 3-10 zeros and 18 writes 11-138 zeros.
        /// </summary>
        internal static int GetRepeatExtraBits(int code)
        {
            switch (code)
            {
                case 16:
                    return 2;
                case 17:
                    return 3;
                case 18:
                    return 7;
                default:
                    return 0;
            }
        }

        // run-length encodes code lengths with the symbols 16, 17 and 18 (RFC 1951 section 3.2.7)
        internal static int[] EncodeCodeLengths(int[] lengths, int offset, int count)
        {
            // The output mixes symbols with extra values: each 16, 17 or 18 is followed by its
            // extra value, while lengths 0 to 15 stand alone.
            var result = new IntList();
            int index = 0;

            while (index < count)
            {
                if (lengths[offset + index] == 0)
                {
                    int numberOfZeros = 0;
                    // The zero run is capped at 138, the most one 18 can express, and at the end
                    // of the range.
                    do
                    {
                        numberOfZeros++;
                    } while (numberOfZeros < 138 && index + numberOfZeros < count &&
                        lengths[offset + index + numberOfZeros] == 0);

                    // Runs of one or two zeros are written as plain zeros, since 17 starts at
                    // three.
                    if (numberOfZeros < 3)
                    {
                        if (numberOfZeros >= 1)
                            result.Add(0);
                        if (numberOfZeros >= 2)
                            result.Add(0);
                    }
                    else if (numberOfZeros < 11)
                    {
                        // Example: 7 zeros become 17, 4.
                        result.Add(17);
                        result.Add(numberOfZeros - 3);
                    }
                    else
                    {
                        // Example: 12 zeros become 18, 1.
                        result.Add(18);
                        result.Add(numberOfZeros - 11);
                    }
                    index += numberOfZeros;
                    continue;
                }

                // A non-zero length is written once as itself, because 16 only repeats a length
                // that has already been sent.
                int symbol = lengths[offset + index++];
                result.Add(symbol);

                //try to compress repetitive numbers
                int repeats = 0;
                // Looks ahead for at most six more copies, the most one 16 covers.
                while (index + repeats < count && repeats < 6 && lengths[offset + index + repeats] == symbol)
                {
                    repeats++;
                }
                // Fewer than three copies are left to the next pass, which writes them plainly.
                // Example: {5, 5, 5, 5, 5} becomes 5, 16, 1.
                if (repeats >= 3)
                {
                    result.Add(16);
                    result.Add(repeats - 3);
                    index += repeats;
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sorts values ascending in place and applies each swap to indices when given, so
        /// indices[k] keeps the original position of values[k]. Equal values may change their
        /// relative order.
        /// </summary>
        private struct CodeSorter
        {
            private int[] values;
            private int[] indices;

            internal CodeSorter(int[] values, int[] indices)
            {
                this.values = values;
                this.indices = indices;
            }

            internal void SwapIfGreater(int left, int right)
            {
                if (left != right)
                {
                    if (values[left].CompareTo(values[right]) > 0)
                    {
                        int tmp = values[left];
                        values[left] = values[right];
                        values[right] = tmp;
                        if (indices != null)
                        {
                            int tmpIndex = indices[left];
                            indices[left] = indices[right];
                            indices[right] = tmpIndex;
                        }
                    }
                }
            }

            /// <summary>
            /// Sorts the inclusive range with a median-of-three pivot and two-pointer partitioning.
            /// </summary>
            internal void QuickSort(int left, int right)
            {
                do
                {
                    int i = left;
                    int j = right;
                    int mid = i + (j - i >> 1);
                    SwapIfGreater(i, mid);
                    SwapIfGreater(i, j);
                    SwapIfGreater(mid, j);
                    int pivot = values[mid];

                    do
                    {
                        while (values[i].CompareTo(pivot) < 0) i++;
                        while (pivot.CompareTo(values[j]) < 0) j--;

                        if (i > j)
                            break;

                        if (i < j)
                        {
                            int tmp = values[i];
                            values[i] = values[j];
                            values[j] = tmp;
                            if (indices != null)
                            {
                                int tmpIndex = indices[i];
                                indices[i] = indices[j];
                                indices[j] = tmpIndex;
                            }
                        }
                        i++;
                        j--;
                    } while (i <= j);

                    // Recursing only into the smaller side and looping on the larger keeps the
                    // recursion depth logarithmic in the range size.
                    if (j - left <= right - i)
                    {
                        if (left < j)
                            QuickSort(left, j);
                        left = i;
                    }
                    else
                    {
                        if (i < right)
                            QuickSort(i, right);
                        right = j;
                    }
                } while (left < right);
            }
        }

        private sealed class CodeLengthCalculator
        {
            /// <summary>
            /// Sorts a copy of the frequencies together with their symbol numbers, skips the
            /// leading zero frequencies, finds lengths for the rest in ascending order, and writes
            /// each length back to its symbol through the permuted indices.
            /// </summary>
            internal static int[] Calculate(int[] frequencies, int maxLength)
            {
                var indices = new int[frequencies.Length];
                for (int i = 0; i < indices.Length; i++)
                {
                    indices[i] = i;
                }

                var sorted = new int[frequencies.Length];
                Array.Copy(frequencies, sorted, frequencies.Length);
                var sorter = new CodeSorter(sorted, indices);
                sorter.QuickSort(0, sorted.Length - 1);

                int first = 0;
                while (first < sorted.Length && sorted[first] == 0)
                {
                    first++;
                }

                var nonZero = new int[sorted.Length - first];
                Array.Copy(sorted, first, nonZero, 0, nonZero.Length);

                int[] lengths;
                // A single used symbol still gets a one-bit code, since a code of length zero
                // cannot be written.
                if (nonZero.Length == 0)
                    lengths = new int[0];
                else if (nonZero.Length == 1)
                    lengths = new int[] { 1 };
                else
                    lengths = PackageMerge(nonZero, maxLength);

                var result = new int[frequencies.Length];
                for (int i = 0; i < lengths.Length; i++)
                {
                    // lengths[i] belongs to the i-th non-zero frequency, which sits at sorted
                    // position i + first.
                    result[indices[i + first]] = lengths[i];
                }
                return result;
            }

            /// <summary>
            /// Level 0 holds the leaves, and each higher level merges the leaves with pairs
            /// packaged from the level below, up to maxLength levels. Walking back down, the top
            /// level selects 2(n - 1) items. Each leaf among the selected items adds one to that
            /// leaf's length, and the number of selected packages sets how many pairs the next
            /// level down must select.
            /// </summary>
            private static int[] PackageMerge(int[] frequencies, int maxLength)
            {
                int count = frequencies.Length;
                var levels = new int[maxLength][];
                levels[0] = frequencies;

                // Adjacent items are paired, and an odd last item is dropped by the integer
                // division.
                var packages = new int[frequencies.Length / 2];
                for (int i = 0; i < packages.Length; i++)
                {
                    packages[i] = frequencies[i * 2] + frequencies[i * 2 + 1];
                }

                for (int level = 1; level < maxLength; level++)
                {
                    int[] merged = Merge(packages, frequencies);
                    levels[level] = merged;
                    packages = new int[merged.Length / 2];
                    for (int i = 0; i < packages.Length; i++)
                    {
                        packages[i] = merged[i * 2] + merged[i * 2 + 1];
                    }
                }

                var lengths = new int[count];
                int take = count - 1;
                // Example with {1, 1, 2, 4} and maxLength 3: the first 6 items of level 2 are 1,
                // 1, 2, 2p, 4, 4p (four leaves, two packages); the first 4 of level 1 are 1, 1, 2,
                // 2p; level 0 adds both 1s, giving lengths {3, 3, 2, 1}.
                for (int level = maxLength - 1; level >= 0; level--)
                {
                    int[] row = levels[level];
                    int packageCount = 0;
                    int leaf = 0;
                    for (int i = 0; i < take * 2; i++)
                    {
                        // Leaves are recognised by value, in sorted order, which relies on Merge
                        // placing a leaf ahead of a package of equal weight.
                        if (leaf < frequencies.Length && frequencies[leaf] == row[i])
                        {
                            lengths[leaf]++;
                            leaf++;
                        }
                        else
                        {
                            packageCount++;
                        }
                    }
                    take = packageCount;
                }
                return lengths;
            }

            /// <summary>
            /// On equal values the element of second, which holds the leaves, goes first.
            /// </summary>
            private static int[] Merge(int[] first, int[] second)
            {
                var result = new int[first.Length + second.Length];
                int i = 0;
                int j = 0;
                int k = 0;

                while (i < first.Length && j < second.Length)
                {
                    if (first[i] < second[j])
                        result[k++] = first[i++];
                    else
                        result[k++] = second[j++];
                }
                while (i < first.Length)
                {
                    result[k++] = first[i++];
                }
                while (j < second.Length)
                {
                    result[k++] = second[j++];
                }
                return result;
            }
        }

        /// <summary>
        /// Keeps each code tied to its symbol number while BuildNode splits the entries between
        /// branches.
        /// </summary>
        private struct CodeEntry
        {
            internal HuffmanCode Code;
            internal ushort Symbol;
        }
    }
}
