/*
 * Turns a string into a QR-style module matrix and draws it on a BarcodeCanvas. The constructor
 * loads four embedded text tables: version data, alignment positions, data capacity and block
 * layout. It then encodes the content, which picks a mode, grows `version` until the bits fit,
 * pads the codewords, adds error correction per block and interleaves the blocks. Encode builds
 * the matrix once for each of the eight masks, scores each with the penalty rules and rebuilds
 * with the lowest-scoring mask. If the content does not fit even at version 40, `matrix` stays
 * null and Draw and Measure do nothing.
 */
namespace IxvoTran.Barcodes
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Text;

	public class BarcodeQR : Barcode
    {
        /// <summary>
        /// One group of equally sized blocks from the block table; `Count` is how many blocks the
        /// group has.
        /// </summary>
        private struct BlockInfo
        {
            public int Count;
            public int TotalCodewords;
            public int DataCodewords;
            public int EcCodewords;
            public int CorrectableErrors;
            /// <summary>
            /// Reads a token such as "(26,19,2)": the first and last characters are dropped and the
            /// rest is split on commas, giving total 26, data 19, correctable 2 and therefore 7
            /// error-correction codewords.
            /// </summary>
            public void Parse(string text)
            {
                text = text.Substring(1, text.Length - 2);
                string[] parts = text.Split(new char[] { ',' });
                this.TotalCodewords = BarcodeQR.ParseInt(parts[0]);
                this.DataCodewords = BarcodeQR.ParseInt(parts[1]);
                this.EcCodewords = this.TotalCodewords - this.DataCodewords;
                this.CorrectableErrors = BarcodeQR.ParseInt(parts[2]);
            }
        }

		/// <summary>
		/// Marks a module that has not been placed yet, so it is distinct from the light (0) and
		/// dark (1) values; placement steps test for it before writing.
		/// </summary>
		private const byte Unset = 0xff;
		private A.c3d6aa88d0e2ea62afe00b1b40916b582<byte> matrix;
		private const int NumericGroupLength = 3;
		private const int FinderCenterOffset = 3;
		private int[] versionColumn2;
		private int[] versionColumn4;
		private int[] totalCodewords;
		private int[] versionColumn6;
		private int[] alignmentCounts;
		private int[][] alignmentPositions;
		private Dictionary<string, int> dataCapacity;

        private Dictionary<string, BlockInfo[]> blockLayouts;

        private CorrectionLevel correctionLevel;
        /// <summary>
        /// Margin on each side of the symbol, counted in modules; it is added on both sides when
        /// sizing and drawing.
        /// </summary>
        private double quietZone = 4;
        /// <summary>
        /// The nine symbols that take alphanumeric values 36 to 44, in this order.
        /// </summary>
        private readonly char[] alphanumericSymbols = 
            new char[] { ' ', '$', '%', '*', '+', '-', '.', '/', ':' };
        /// <summary>
        /// Set as a side effect by whichever Encode* method runs, and then read by Encode and
        /// BuildMatrix to size and lay out the matrix.
        /// </summary>
        private int version = 1;
        private const int MaxVersion = 40;
        private const int NumericTripletBits = 10;

		/// <summary>
		/// The tables must be loaded before Encode, because the encoders look up capacity and block
		/// layout by version and level.
		/// </summary>
		public BarcodeQR(string content, CorrectionLevel correctionLevel)
		{
			this.correctionLevel = correctionLevel;
			this.LoadVersionTable();
			this.LoadAlignmentTable();
			this.LoadCapacityTable();
			this.LoadBlockTable();
			this.Encode(content);
		}

		public override void Draw(BarcodeCanvas canvas)
		{
			if (this.matrix == null)
			{
				return;
			}
			this.DrawModules(canvas, 1, 0, 0);
		}

		/// <summary>
		/// Fits the square symbol into the given box and centres it. Example: for 50 x 40 at
		/// version 1 (21 modules), s = 40, module size = 40 / 29 ≈ 1.38, offsetX = 5 and offsetY =
		/// 0.
		/// </summary>
		public override void Draw(BarcodeCanvas canvas, double width, double height)
		{
			if (this.matrix == null)
			{
				return;
			}
			double s = System.Math.Min(width, height);
			double moduleSize = s / (this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba + 2 *
                this.quietZone);
			double offsetX = (width - s) / 2;
			double offsetY = (height - s) / 2;
			this.DrawModules(canvas, moduleSize, offsetX,
                offsetY);
		}

		/// <summary>
		/// The outer loop walks columns and advances x, and the inner loop walks rows; y is reset
		/// for each column. Every non-zero module is drawn as one filled square, shifted inward by
		/// the quiet zone.
		/// </summary>
		private void DrawModules(BarcodeCanvas canvas,
            double moduleSize, double offsetX,
            double offsetY)
		{
			double pixelSize = canvas.MillimeterToPixelSize(moduleSize);

			double x = canvas.MillimeterToPixelPos(offsetX) 
                + this.quietZone * pixelSize;

			for (int i = 0; i < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba;
                i++)
			{
				double y = canvas.MillimeterToPixelPos(offsetY) 
                    + this.quietZone * pixelSize;

				for (int j = 0; j < this.matrix.cf032e807e6423fb424464aa63bf74a24;
                    j++)
				{
					byte module = this.matrix[i, j];
					if (module != 0)
					{
						canvas.DrawRect(x, y, pixelSize, pixelSize);
					}

					y += pixelSize;
				}

				x += pixelSize;
			}
		}

		/// <summary>
		/// Desired size is one canvas unit per module plus the quiet zone on both sides; for
		/// example, 21 + 8 = 29 units at version 1.
		/// </summary>
		public override void Measure(BarcodeCanvas canvas)
		{
			if (this.matrix == null)
			{
				return;
			}

			double moduleSize = 1.0;
			double pixelSize =
                canvas.MillimeterToPixelSize(moduleSize);
			this.DesiredWidth = pixelSize * this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba
                + 2 * this.quietZone * pixelSize;
			this.DesiredHeight = pixelSize * this.matrix.cf032e807e6423fb424464aa63bf74a24
                + 2 * this.quietZone * pixelSize;
		}

		/// <summary>
		/// EncodeData fixes `version` first, so the matrix can only be allocated after it.
		/// ChooseMask leaves the matrix built with the last trial mask, so BuildMatrix must run
		/// again with the winner.
		/// </summary>
		void Encode(string content)
		{
			List<bool> bits = this.EncodeData(content);
			if (bits == null)
			{
				return;
			}

			int size = this.MatrixSize(this.version);

			this.matrix = new A.c3d6aa88d0e2ea62afe00b1b40916b582<byte>(size, size);

			int mask = this.ChooseMask(bits);

			this.BuildMatrix(bits, mask);
		}

		private static int ParseInt(string text)
		{
			return int.Parse(text,
                System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Each line is space-separated, with the version number in field 0; fields 2, 4 and 6 are
		/// stored by version index (version - 1).
		/// </summary>
		private void LoadVersionTable()
		{
			this.versionColumn2 = new int[MaxVersion];
			this.versionColumn4 = new int[MaxVersion];
			this.versionColumn6 = new int[MaxVersion];

			Assembly assembly1 = typeof(BarcodeQR).Assembly;
			string resourceName = A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(1);
			using (System.IO.Stream stream1 = assembly1.GetManifestResourceStream(resourceName))
			{
				using (StreamReader reader = new StreamReader(stream1))
				{
					while (!reader.EndOfStream)
					{
						string line = reader.ReadLine();
						string[] fields = line.Split(new char[] { ' ' });

						int versionNumber = ParseInt(fields[0]);
						int value2 = ParseInt(fields[2]);
						int value4 = ParseInt(fields[4]);
						int value6 = ParseInt(fields[6]);
						this.versionColumn2[versionNumber - 1] = value2;
						this.versionColumn4[versionNumber - 1] = value4;
						this.versionColumn6[versionNumber - 1] = value6;
					}
				}
			}
		}

		/// <summary>
		/// Each line holds a version, a count and up to seven centre coordinates; slots past the
		/// end of the line are filled with -1, which PlaceAlignmentPatterns skips.
		/// </summary>
		private void LoadAlignmentTable()
		{
			this.alignmentCounts = new int[MaxVersion];
			this.alignmentPositions = new int[MaxVersion][];
			Assembly assembly1 = typeof(BarcodeQR).Assembly;
			string resourceName = A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(86);
			using (Stream stream1 = assembly1.GetManifestResourceStream(resourceName))
			{
				using (StreamReader reader = new StreamReader(stream1))
				{
					while (!reader.EndOfStream)
					{
						string line = reader.ReadLine();
						string[] fields = line.Split(new char[] { ' ' });

						int versionNumber = ParseInt(fields[0]);
						int count = ParseInt(fields[1]);
						this.alignmentCounts[versionNumber - 1] = count;
						this.alignmentPositions[versionNumber - 1] = new int[7];
						for (int i = 0; i < 7; i++)
						{
							int position =
                                2 + i < fields.Length ? ParseInt(fields[2 + i]) : -1;
							this.alignmentPositions[versionNumber - 1][i] = position;
						}
					}
				}
			}
		}

		/// <summary>
		/// The resource holds one integer per line, ordered version by version with the four levels
		/// inside each version, 160 lines in all. Keys are the version number followed by the level
		/// string, matching how LevelSuffix builds lookups. Values are capacities in 8-bit
		/// codewords.
		/// </summary>
		private void LoadCapacityTable()
		{
			this.dataCapacity = new Dictionary<string, int>();
			string[] levels = new string[] { A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(173), A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(176), A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(179), A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(182) };
			Assembly assembly1 = typeof(BarcodeQR).Assembly;
			string resourceName = A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(185);
			using (Stream stream1 = assembly1.GetManifestResourceStream(resourceName))
			{
				using (StreamReader reader = new StreamReader(stream1))
				{
					for (int versionNumber = 1; versionNumber <= MaxVersion; versionNumber++)
					{
						foreach (string level in levels)
						{
							string key = versionNumber.ToString() + level;
							string line = reader.ReadLine();
							int capacity = ParseInt(line);
							this.dataCapacity[key] = capacity;
						}
					}
				}
			}
		}

		/// <summary>
		/// Each version takes one header line, whose field 1 is the total codeword count, followed
		/// by one line per level. A level line with six fields describes two block groups (counts
		/// in fields 2 and 3, layouts in 4 and 5); any other length is read as one group (count in
		/// 2, layout in 3).
		/// </summary>
		private void LoadBlockTable()
		{
			this.totalCodewords = new int[MaxVersion];

			this.blockLayouts = new Dictionary<string, BlockInfo[]>();

			string[] levels = new string[] { A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(173), A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(176), A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(179), A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(182) };

			Assembly assembly1 = typeof(BarcodeQR).Assembly;

			string resourceName = A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(270);
			using (Stream stream1 = assembly1.GetManifestResourceStream(resourceName))
			{
				using (StreamReader reader = new StreamReader(stream1))
				{
					for (int versionNumber = 1; versionNumber <= MaxVersion; versionNumber++)
					{
						string line = reader.ReadLine();
						string[] fields = line.Split(new char[] { ' ' });
						this.totalCodewords[versionNumber - 1] = ParseInt(fields[1]);

						foreach (string level in levels)
						{
							string levelLine = reader.ReadLine();
							string[] parts = levelLine.Split(new char[] { ' ' });
							string key = versionNumber.ToString() + level;
							int groupCount = (parts.Length == 6) ? 2 : 1;

							BlockInfo[] groups = new BlockInfo[groupCount];
							if (groupCount == 1)
							{
								groups[0].Count = ParseInt(parts[2]);
								groups[0].Parse(parts[3]);
							}
							else
							{
								groups[0].Count = ParseInt(parts[2]);
								groups[1].Count = ParseInt(parts[3]);
								groups[0].Parse(parts[4]);
								groups[1].Parse(parts[5]);
							}
							this.blockLayouts[key] = groups;
						}
					}
				}
			}
		}

		/// <summary>
		/// Mode choice: all digits gives numeric, all characters in the 45-symbol set gives
		/// alphanumeric, and anything else gives bytes. Lowercase letters therefore force byte
		/// mode. Empty text counts as numeric and encodes only a header.
		/// </summary>
		private List<bool> EncodeData(string text)
		{
			List<bool> bits = null;

			bool numeric = true;
			bool alphanumeric = true;
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (ch < '0' || ch > '9')
				{
					numeric = false;
				}
				if (this.AlphanumericValue(ch) == -1)
				{
					alphanumeric = false;
				}
			}
			if (numeric)
			{
				bits = this.EncodeNumeric(text);
			}
			else
			{
				if (alphanumeric)
				{
					bits = this.EncodeAlphanumeric(text);
				}
				else
				{
					bits = this.EncodeBytes(text);
				}
			}

            // Adds up to four zero terminator bits, pads to a byte boundary, then fills with
            // alternating 236/17 codewords. Example: capacity 19 and 100 bits gives 104 bits (13
            // codewords) plus six pad codewords.
            if (bits != null)
            {
                int capacity =
                    dataCapacity[this.version + this.LevelSuffix];
                int capacityBits = capacity * 8;
                int length = bits.Count;
                int remaining = capacityBits - length;
                for (int i = 0; i < System.Math.Min(remaining, 4);
                    i++)
                {
                    bits.Add(false);
                }
                int partial = bits.Count % 8;

                if (partial != 0)
                {
                    for (int i = 0; i < 8 - partial;
                        i++)
                    {
                        bits.Add(false);
                    }
                }

                List<byte> codewords =
                    this.ToBytes(bits);
                byte[] padBytes = new byte[]
                {
                    236,
                    17
                };
                int padCount = capacity - codewords.Count;
                for (int i = 0; i < padCount; i++)
                {
                    codewords.Add(padBytes[i % 2]);
                }
                // Blocks take consecutive runs of the padded codewords in table order; each block
                // gets its own correction codewords.
                BlockInfo[] groups = 
                    this.blockLayouts[this.version + this.LevelSuffix];
                List<byte[]> dataBlocks = new List<byte[]>();
                List<byte[]> ecBlocks = new List<byte[]>();
                int maxData = 0;
                int maxEc = 0;
                int offset = 0;
                foreach (BlockInfo group in groups)
                {
                    for (int b = 0; b < group.Count;
                        b++)
                    {
                        int dataCount = group.DataCodewords;
                        int ecCount = group.EcCodewords;
                        byte[] dataBlock = new byte[dataCount];
                        codewords.CopyTo(offset, dataBlock, 0, dataCount);
                        dataBlocks.Add(dataBlock);
                        byte[] ecBlock =
                            this.ComputeErrorCorrection(dataBlock, ecCount);
                        ecBlocks.Add(ecBlock);
                        maxData = System.Math.Max(maxData, dataCount);
                        maxEc = System.Math.Max(maxEc, ecBlock.Length);
                        offset += dataCount;
                    }
                }
                // Interleaves column by column: byte 0 of every block, then byte 1, and so on.
                // Shorter blocks drop out early; with 15 and 16 data bytes, index 15 comes only
                // from the second block. All correction bytes follow the data bytes.
                List<bool> result = new List<bool>();
                for (int index = 0; index < maxData; index++)
                {
                    foreach (byte[] block in dataBlocks)
                    {
                        if (index < block.Length)
                        {
                            this.AppendBits(block[index],
                                8, result);
                        }
                    }
                }
                for (int index = 0; index < maxEc; index++)
                {
                    foreach (byte[] block in ecBlocks)
                    {
                        if (index < block.Length)
                        {
                            this.AppendBits(block[index],
                                8, result);
                        }
                    }
                }
                bits = result;
            }

			return bits;
		}

		/// <summary>
		/// The data goes into the front of a buffer with ecCount extra slots. After the encoder
		/// call, the last ecCount entries are returned as the correction codewords.
		/// </summary>
		private byte[] ComputeErrorCorrection(byte[] data, int ecCount)
		{
			int dataLength = data.Length;
			int[] buffer =
                new int[dataLength + ecCount];
			for (int i = 0; i < dataLength; i++)
			{
				buffer[i] = data[i] & 0xff;
			}
			A.c411727297053c92471b47f7fda216583 encoder = new A.c411727297053c92471b47f7fda216583();
			encoder.cf03cf9f8de897d955d7edf47077a655e(buffer, ecCount);
			byte[] result = new byte[ecCount];
			for (int i = 0; i < ecCount; i++)
			{
				result[i] = (byte)buffer[dataLength + i];
			}
			return result;
		}

		/// <summary>
		/// Packs the bits most significant first; for example, 10100000 becomes 160. Only whole
		/// bytes are produced, and EncodeData pads to a multiple of 8 before calling it.
		/// </summary>
		private List<byte> ToBytes(List<bool> bits)
		{
			List<byte> bytes = new List<byte>(bits.Count / 8);
			int i = 0;
			while (i < bits.Count / 8)
			{
				int value = 0;
				for (int j = 0; j < 8; j++)
				{
					if (bits[8 * i + j])
					{
						value += 1 << 7 - j;
					}
				}
				bytes.Add((byte)value);
				i++;
			}
			return bytes;
		}

		/// <summary>
		/// Writes mode 0001, then picks the smallest version whose capacity holds the full bit
		/// length; it returns null if version 40 is too small. Digits are packed in threes into 10
		/// bits, and a final pair or single digit into 7 or 4 bits. Example: "12345" gives 123 in
		/// 10 bits and 45 in 7.
		/// </summary>
		private List<bool> EncodeNumeric(string text)
		{
			List<bool> bits = new List<bool>();
			this.AppendBits(1, 4, bits);
			this.version = 1;
			while (this.version <= MaxVersion)
			{
				int requiredBits = this.NumericBitLength(text.Length, this.version);
				if (requiredBits <= dataCapacity[this.version + LevelSuffix] * 8)
				{
					break;
				}
				if (this.version == MaxVersion)
				{
					return null;
				}
				this.version++;
			}
			this.AppendBits(text.Length, this.NumericCountBits(this.version), bits);

			int value = 0;
			int digits = 0;
			for (int last = text.Length - 1, i = 0; i <= last; i++)
			{
				value = value * 10 + (text[i] - 48);
				digits++;
				if (digits == 3 || i == last)
				{
					int length = 10;
					if (digits == 2)
					{
						length = 7;
					}
					if (digits == 1)
					{
						length = 4;
					}
					this.AppendBits(value, length, bits);
					digits = 0;
					value = 0;
				}
			}

			return bits;
		}

		/// <summary>
		/// Mode 0010; pairs are packed as first*45+second into 11 bits and a trailing single
		/// character into 6. Example: "AB" gives 10*45+11 = 461.
		/// </summary>
		private List<bool> EncodeAlphanumeric(string text)
		{
			List<bool> bits = new List<bool>();
			this.AppendBits(2, 4, bits);
			this.version = 1;
			while (this.version <= MaxVersion)
			{
				int requiredBits = this.AlphanumericBitLength(text.Length, this.version);
				if (requiredBits <= dataCapacity[this.version + LevelSuffix] * 8)
				{
					break;
				}
				if (this.version == MaxVersion)
				{
					return null;
				}
				this.version++;
			}
			this.AppendBits(text.Length, this.AlphanumericCountBits(this.version), bits);

			int value = 0;
			int chars = 0;
			for (int last = text.Length - 1, i = 0; i <= last; i++)
			{
				value = value * 45 + this.AlphanumericValue(text[i]);
				chars++;
				if (chars == 2 || i == last)
				{
					int length = 11;
					if (chars == 1)
					{
						length = 6;
					}
					this.AppendBits(value, length, bits);
					chars = 0;
					value = 0;
				}
			}

			return bits;
		}

		/// <summary>
		/// Writes a 16-bit header (0111, 8-bit value 26, then mode 0100), matching the 16 in
		/// ByteBitLength. The count and payload are UTF-8 bytes, not characters, so a two-byte
		/// character counts as 2.
		/// </summary>
		private List<bool> EncodeBytes(string text)
		{
			List<bool> bits = new List<bool>();
			this.AppendBits(7, 4, bits);
			this.AppendBits(26, 8, bits);
			this.AppendBits(4, 4, bits);
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			this.version = 1;
			while (this.version <= MaxVersion)
			{
				int requiredBits = this.ByteBitLength(bytes.Length, this.version);
				if (requiredBits <= dataCapacity[this.version + LevelSuffix] * 8)
				{
					break;
				}
				if (this.version == MaxVersion)
				{
					return null;
				}
				this.version++;
			}
			this.AppendBits(bytes.Length, this.ByteCountBits(this.version), bits);
			foreach (byte value in bytes)
			{
				this.AppendBits(value, 8, bits);
			}

			return bits;
		}

		/// <summary>
		/// Must agree exactly with what EncodeNumeric writes. Example: 5 digits at version 1 give 4
		/// + 10 + 10 + 7 = 31 bits.
		/// </summary>
		private int NumericBitLength(int count, int versionNumber)
		{
			int countBits = this.NumericCountBits(versionNumber);
			int n = count;
			int remainderBits = 0;
			if (n % 3 == 1)
			{
				remainderBits = 4;
			}
			if (n % 3 == 2)
			{
				remainderBits = 7;
			}
			return 4 + countBits + 10 * (n / 3) + remainderBits;
		}

		/// <summary>
		/// The width of the character-count field grows at versions 10 and 27; the alphanumeric and
		/// byte variants below follow the same breakpoints.
		/// </summary>
		private int NumericCountBits(int versionNumber)
		{
			if (versionNumber <= 9)
			{
				return 10;
			}
			if (versionNumber <= 26)
			{
				return 12;
			}
			return 14;
		}

		private int AlphanumericBitLength(int count, int versionNumber)
		{
			int countBits = this.AlphanumericCountBits(versionNumber);
			int n = count;
			return 4 + countBits + 11 * (n / 2) + 6 * (n % 2);
		}

		private int AlphanumericCountBits(int versionNumber)
		{
			if (versionNumber <= 9)
			{
				return 9;
			}
			if (versionNumber <= 26)
			{
				return 11;
			}
			return 13;
		}

		private int ByteBitLength(int count, int versionNumber)
		{
			int countBits = this.ByteCountBits(versionNumber);
			int n = count;
			return 16 + countBits + 8 * n;
		}

		private int ByteCountBits(int versionNumber)
		{
			if (versionNumber <= 9)
			{
				return 8;
			}
			if (versionNumber <= 26)
			{
				return 16;
			}
			return 16;
		}

		/// <summary>
		/// Appends the low `length` bits of value, most significant first; higher bits are dropped.
		/// Example: AppendBits(5, 4) adds 0101.
		/// </summary>
		private void AppendBits(int value, int length, List<bool> bits)
		{
			for (int i = length - 1; i >= 0; i--)
			{
				int bit = 1 << i;
				bits.Add((value & bit) != 0);
			}
		}

		/// <summary>
		/// Digits map to 0-9, A-Z to 10-35, and the symbol array to 36-44; -1 means the character
		/// forces byte mode.
		/// </summary>
		private int AlphanumericValue(char ch)
		{
			if (ch >= '0' && ch <= '9')
			{
				return (int)ch - 48;
			}
			if (ch >= 'A' && ch <= 'Z')
			{
				return 10 + (int)ch - 65;
			}
			int index = System.Array.IndexOf<char>(alphanumericSymbols, ch);
			if (index != -1)
			{
				return index + 36;
			}
			return -1;
		}

		private string ToBitString(List<bool> bits)
		{
			StringBuilder builder = new StringBuilder();
			foreach (bool bit in bits)
			{
				builder.Append(bit ? A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(360) : A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(357));
			}
			return builder.ToString();
		}

		/// <summary>
		/// Side length grows by 4 modules per version: 21 at version 1 and 177 at version 40.
		/// </summary>
		private int MatrixSize(int versionNumber)
		{
			return 21 + (versionNumber - 1) * 4;
		}

		private int RangeLimit(int versionNumber)
		{
			if (versionNumber <= 6)
			{
				return 31;
			}
			return 67;
		}

		/// <summary>
		/// The order matters. ClearMatrix resets every module to Unset; alignment and timing
		/// placement skip modules already set, and PlaceData fills only modules still Unset, so
		/// every fixed pattern must be in place before the data.
		/// </summary>
		private void BuildMatrix(List<bool> bits, int mask)
		{
			this.ClearMatrix();
			this.PlaceFinderPatterns();
			this.PlaceAlignmentPatterns(this.version);
			this.PlaceTimingPatterns();
			this.PlaceFormatInfo(this.correctionLevel, mask);
			this.PlaceVersionInfo(this.version);
			this.PlaceData(bits, mask);
		}

		/// <summary>
		/// Places the three 7x7 finders at the top-left, top-right and bottom-left corners, then
		/// draws light separator lines along their inner edges.
		/// </summary>
		private void PlaceFinderPatterns()
		{
			this.PlaceFinderPattern(0, 0);
			this.PlaceFinderPattern(this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 7, 0);
			this.PlaceFinderPattern(0, this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 7);
			this.DrawHorizontalLine(0, 7, 7, 0);
			this.DrawVerticalLine(0, 6, 7, 0);
			this.DrawHorizontalLine(this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 8, this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 1, 7, 0);
			this.DrawVerticalLine(0, 6, this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 8, 0);
			this.DrawHorizontalLine(0, 7, this.matrix.cf032e807e6423fb424464aa63bf74a24 - 8, 0);
			this.DrawVerticalLine(this.matrix.cf032e807e6423fb424464aa63bf74a24 - 7, this.matrix.cf032e807e6423fb424464aa63bf74a24 - 1, 7, 0);
		}

		private void PlaceFinderPattern(int x, int y)
		{
			this.DrawSquare(x, y, x + 6, y + 6, 1);
			this.DrawSquare(x + 1, y + 1, x + 5, y + 5, 0);
			this.DrawSquare(x + 2, y + 2, x + 4, y + 4, 1);
			this.matrix[x + 3, y + 3] = 1;
		}

		private void DrawSquare(int x0, int y0, int x1, int y1, byte value)
		{
			this.DrawHorizontalLine(x0, x1, y0, value);
			this.DrawHorizontalLine(x0, x1, y1, value);
			this.DrawVerticalLine(y0 + 1, y1 - 1, x0, value);
			this.DrawVerticalLine(y0 + 1, y1 - 1, x1, value);
		}

		private void DrawHorizontalLine(int x0, int x1, int y, byte value)
		{
			for (int x = x0; x <= x1; x++)
			{
				this.matrix[x, y] = value;
			}
		}

		private void DrawVerticalLine(int y0, int y1, int x, byte value)
		{
			for (int y = y0; y <= y1; y++)
			{
				this.matrix[x, y] = value;
			}
		}

		/// <summary>
		/// Every pair of listed coordinates is tried as a centre. Centres that already fall on a
		/// finder are skipped; for example, with positions 6 and 18, only (18,18) is drawn.
		/// </summary>
		private void PlaceAlignmentPatterns(int versionNumber)
		{
			if (versionNumber < 2)
			{
				return;
			}

			int[] positions = this.alignmentPositions[versionNumber - 1];

			for (int i = 0; i < positions.Length; i++)
			{
				for (int j = 0; j < positions.Length; j++)
				{
					int y = positions[i];
					int x = positions[j];
					if (x != -1 && y != -1)
					{
						if (this.matrix[x, y] == Unset)
						{
							this.PlaceAlignmentPattern(x - 2, y - 2);
						}
					}
				}
			}
		}

		private void PlaceAlignmentPattern(int x, int y)
		{
			this.DrawSquare(x, y, x + 4, y + 4, 1);
			this.DrawSquare(x + 1, y + 1, x + 3, y + 3, 0);
			this.matrix[x + 2, y + 2] = 1;
		}

		/// <summary>
		/// Alternates along row 6 and column 6 between the finders; even indices are dark (i = 8
		/// gives 1). Modules already set, such as alignment patterns, are left alone.
		/// </summary>
		private void PlaceTimingPatterns()
		{
			int i = 8;
			while (i < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 8)
			{
				byte value = (byte)((i + 1) % 2);
				if (this.matrix[i, 6] == Unset)
				{
					this.matrix[i, 6] = value;
				}
				if (this.matrix[6, i] == Unset)
				{
					this.matrix[6, i] = value;
				}
				i++;
			}
		}

		private byte BitAt(List<bool> bits, int index)
		{
			if (!bits[index])
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Bits 0-14 go around the top-left finder, skipping row and column 6. The second copy puts
		/// bits 14 down to 7 at x = width-1 down to width-8 on row 8, and bits 6 down to 0 at y =
		/// height-7 up to height-1 on column 8. The module at (8, height-8) is always dark.
		/// </summary>
		private void PlaceFormatInfo(CorrectionLevel level, int mask)
		{
			List<bool> formatBits = this.FormatInfoBits(level, mask);

			this.matrix[0, 8] = this.BitAt(formatBits, 0);
			this.matrix[1, 8] = this.BitAt(formatBits, 1);
			this.matrix[2, 8] = this.BitAt(formatBits, 2);
			this.matrix[3, 8] = this.BitAt(formatBits, 3);
			this.matrix[4, 8] = this.BitAt(formatBits, 4);
			this.matrix[5, 8] = this.BitAt(formatBits, 5);
			this.matrix[7, 8] = this.BitAt(formatBits, 6);
			this.matrix[8, 8] = this.BitAt(formatBits, 7);
			this.matrix[8, 7] = this.BitAt(formatBits, 8);
			this.matrix[8, 5] = this.BitAt(formatBits, 9);
			this.matrix[8, 4] = this.BitAt(formatBits, 10);
			this.matrix[8, 3] = this.BitAt(formatBits, 11);
			this.matrix[8, 2] = this.BitAt(formatBits, 12);
			this.matrix[8, 1] = this.BitAt(formatBits, 13);
			this.matrix[8, 0] = this.BitAt(formatBits, 14);
			for (int i = 0; i < 8; i++)
			{
				byte value = this.BitAt(formatBits, formatBits.Count - 1 - i);
				int x = this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - i - 1;
				this.matrix[x, 8] = value;
			}
			int j = 8;
			while (j < formatBits.Count)
			{
				byte value = this.BitAt(formatBits, formatBits.Count - 1 - j);
				int y = this.matrix.cf032e807e6423fb424464aa63bf74a24 - 7 + (j - 8);
				this.matrix[8, y] = value;
				j++;
			}
			this.matrix[8, this.matrix.cf032e807e6423fb424464aa63bf74a24 - 8] = 1;
		}

		/// <summary>
		/// Five bits (2-bit level indicator, 3-bit mask) followed by a 10-bit BCH remainder, then
		/// XORed with the fixed 15-bit format mask 21522. Example: level M with mask 0 is all zeros
		/// before the XOR, so the result is the mask itself.
		/// </summary>
		private List<bool> FormatInfoBits(CorrectionLevel level, int mask)
		{
			List<bool> bits = new List<bool>();
			int value = this.LevelIndicator(level) << 3 | mask;
			this.AppendBits(value, 5, bits);
            int checkBits = this.FormatCheckBits(value);
			this.AppendBits(checkBits, 10, bits);
			List<bool> maskBits = new List<bool>();
			this.AppendBits(21522, 15, maskBits);
            this.XorBits(bits, maskBits);

			return bits;
		}

		/// <summary>
		/// From version 7 up, the 18 bits are written from index 17 down into a 6x3 block above the
		/// bottom-left finder and mirrored into a 3x6 block left of the top-right finder.
		/// </summary>
		private void PlaceVersionInfo(int versionNumber)
		{
			if (versionNumber < 7)
			{
				return;
			}
			List<bool> bits = this.VersionInfoBits(versionNumber);
			int index = 17;
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					byte value = this.BitAt(bits, index);
					index--;
					this.matrix[i, this.matrix.cf032e807e6423fb424464aa63bf74a24 - 11 + j] = value;
					this.matrix[this.matrix.cf032e807e6423fb424464aa63bf74a24 - 11 + j, i] = value;
				}
			}
		}

		private List<bool> VersionInfoBits(int versionNumber)
		{
			List<bool> bits = new List<bool>();
			this.AppendBits(versionNumber, 6, bits);
            int checkBits = this.VersionCheckBits(versionNumber);
			this.AppendBits(checkBits, 12, bits);
			return bits;
		}

		/// <summary>
		/// Walks two-column strips from the right edge, zigzagging up then down. Column 6 is
		/// skipped so the strips stay paired with the timing column. Only Unset modules take data;
		/// once the bits run out, remaining modules get 0 before masking. A mask of -1 leaves bits
		/// unflipped.
		/// </summary>
		private void PlaceData(List<bool> bits, int mask)
		{
			int bitIndex = 0;
			int column = this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 1;
			int row = this.matrix.cf032e807e6423fb424464aa63bf74a24 - 1;
			int direction = -1;
			while (column > 0)
			{
				while (row >= 0 && row < this.matrix.cf032e807e6423fb424464aa63bf74a24)
				{
					for (int x = column; x >= column - 1; x--)
					{
						if (this.matrix[x, row] == Unset)
						{
							byte value = 0;
							if (bitIndex < bits.Count)
							{
								value = this.BitAt(bits, bitIndex++);
							}
							if (mask != -1)
							{
								if (this.IsMasked(mask, x, row))
								{
									value ^= 1;
								}
							}
							this.matrix[x, row] = value;
						}
					}
					row += direction;
				}
				direction = -direction;
				row += direction;
				column -= 2;
				if (column == 6)
				{
					column--;
				}
			}
		}

		/// <summary>
		/// Polynomial division of the 5-bit value, shifted left by 10, by generator 1335; each step
		/// XORs the generator aligned under the current top bit until the value fits in 10 bits.
		/// </summary>
		private int FormatCheckBits(int value)
		{
			value <<= 10;
			while (this.BitLength(value) >= 11)
			{
				value ^= 1335 << this.BitLength(value) - 11;
			}
			return value;
		}

		/// <summary>
		/// Same division for version info: the 6-bit version is shifted left by 12 and reduced by
		/// generator 7973 to a 12-bit remainder.
		/// </summary>
		private int VersionCheckBits(int value)
		{
			value <<= 12;
			while (this.BitLength(value) >= 13)
			{
				value ^= 7973 << this.BitLength(value) - 13;
			}
			return value;
		}

		/// <summary>
		/// Shifts as unsigned so a negative value still reaches zero; it returns the index of the
		/// highest set bit plus one.
		/// </summary>
		private int BitLength(int value)
		{
			int length = 0;
			while (value != 0)
			{
				value = (int)((uint)value >> 1);
				length++;
			}
			return length;
		}

		/// <summary>
		/// The two-bit level code written into the format information.
		/// </summary>
		private int LevelIndicator(CorrectionLevel level)
		{
			if (level == CorrectionLevel.L)
			{
				return 1;
			}
			if (level == CorrectionLevel.M)
			{
				return 0;
			}
			if (level == CorrectionLevel.Q)
			{
				return 3;
			}
			if (level == CorrectionLevel.H)
			{
				return 2;
			}
			return 0;
		}

		private void ClearMatrix()
		{
			for (int y = 0; y < this.matrix.cf032e807e6423fb424464aa63bf74a24; y++)
			{
				for (int x = 0; x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba; x++)
				{
					this.matrix[x, y] = Unset;
				}
			}
		}

		private void XorBits(List<bool> bits, List<bool> maskBits)
		{
			for (int i = 0; i < bits.Count; i++)
			{
				bits[i] = (bits[i] ^ maskBits[i]);
			}
		}

		/// <summary>
		/// Builds the full matrix for each of the eight masks and keeps the first with the strictly
		/// lowest penalty.
		/// </summary>
		private int ChooseMask(List<bool> bits)
		{
			int minPenalty = int.MaxValue;
			int bestMask = -1;
			for (int mask = 0; mask < 8; mask++)
			{
				this.BuildMatrix(bits, mask);
				int penalty = this.Penalty();
				if (penalty < minPenalty)
				{
					minPenalty = penalty;
					bestMask = mask;
				}
			}
			return bestMask;
		}

		/// <summary>
		/// x is the column and y the row; true means the data bit at that module is flipped. Mask 4
		/// uses integer division.
		/// </summary>
		private bool IsMasked(int mask, int x, int y)
		{
			int product = y * x;
			int pattern = mask;
			switch (pattern)
			{
			case 0:
				return (y + x) % 2 == 0;
			case 1:
				return y % 2 == 0;
			case 2:
				return x % 3 == 0;
			case 3:
				return (y + x) % 3 == 0;
			case 4:
				return (y / 2 + x / 3) % 2 == 0;
			case 5:
				return product % 2 + product % 3 == 0;
			case 6:
				return (product % 2 + product % 3) % 2 == 0;
			case 7:
				return (product % 3 + (y + x) % 2) % 2 == 0;
			default:
				return false;
			}
		}

		private int Penalty()
		{
			return this.RunPenalty() + this.BlockPenalty() + this.FinderLikePenalty() + this.BalancePenalty();
		}

		private int RunPenalty()
		{
			return this.RowRunPenalty() + this.ColumnRunPenalty();
		}

		/// <summary>
		/// A run of 5 or more equal modules scores 3 plus 1 for each module beyond 5 (a run of 7
		/// scores 5). At the row's last module, the falling-through branch scores a run that
		/// reaches the edge.
		/// </summary>
		private int RowRunPenalty()
		{
			int penalty = 0;
			for (int y = 0; y < this.matrix.cf032e807e6423fb424464aa63bf74a24; y++)
			{
				int run = 0;
				int previous = -1;
				for (int x = 0; x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba; x++)
				{
					int module = this.matrix[x, y];
					if (module == previous)
					{
						run++;
						if (x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 1)
						{
							continue;
						}
					}
					if (run >= 5)
					{
						penalty += 3 + run - 5;
					}
					run = 1;
					previous = module;
				}
			}
			return penalty;
		}

		private int ColumnRunPenalty()
		{
			int penalty = 0;
			for (int x = 0; x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba; x++)
			{
				int run = 0;
				int previous = -1;
				for (int y = 0; y < this.matrix.cf032e807e6423fb424464aa63bf74a24; y++)
				{
					int module = this.matrix[x, y];
					if (module == previous)
					{
						run++;
						if (y < this.matrix.cf032e807e6423fb424464aa63bf74a24 - 1)
						{
							continue;
						}
					}
					if (run >= 5)
					{
						penalty += 3 + run - 5;
					}
					run = 1;
					previous = module;
				}
			}
			return penalty;
		}

		/// <summary>
		/// Each 2x2 square of one colour adds 3; overlapping squares are each counted.
		/// </summary>
		private int BlockPenalty()
		{
			int count = 0;
			for (int y = 0; y < this.matrix.cf032e807e6423fb424464aa63bf74a24 - 1; y++)
			{
				for (int x = 0; x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 1; x++)
				{
					int module = this.matrix[x, y];
					if (module == this.matrix[x + 1, y] && module == this.matrix[x, y + 1] && module == this.matrix[x + 1, y + 1])
					{
						count++;
					}
				}
			}
			return 3 * count;
		}

		/// <summary>
		/// Each horizontal or vertical occurrence of the 1-0-1-1-1-0-1 sequence adds 40.
		/// </summary>
		private int FinderLikePenalty()
		{
			int count = 0;
			for (int y = 0; y < this.matrix.cf032e807e6423fb424464aa63bf74a24; y++)
			{
				for (int x = 0; x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba; x++)
				{
					if (x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba - 6 && this.matrix[x, y] == 1 && this.matrix[x + 1, y] == 0 && this.matrix[x + 2, y] == 1 && this.matrix[x + 3, y] == 1 && this.matrix[x + 4, y] == 1 && this.matrix[x + 5, y] == 0 && this.matrix[x + 6, y] == 1)
					{
						count++;
					}
					if (y < this.matrix.cf032e807e6423fb424464aa63bf74a24 - 6 && this.matrix[x, y] == 1 && this.matrix[x, y + 1] == 0 && this.matrix[x, y + 2] == 1 && this.matrix[x, y + 3] == 1 && this.matrix[x, y + 4] == 1 && this.matrix[x, y + 5] == 0 && this.matrix[x, y + 6] == 1)
					{
						count++;
					}
				}
			}
			return 40 * count;
		}

		/// <summary>
		/// Scores 10 for every full 5 percentage points the dark share is away from 50%. Example:
		/// 58% dark gives 8 / 5 = 1 step, so the score is 10.
		/// </summary>
		private int BalancePenalty()
		{
			int dark = 0;
			for (int y = 0; y < this.matrix.cf032e807e6423fb424464aa63bf74a24; y++)
			{
				for (int x = 0; x < this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba; x++)
				{
					if (this.matrix[x, y] == 1)
					{
						dark++;
					}
				}
			}
			int total = this.matrix.cf032e807e6423fb424464aa63bf74a24 * this.matrix.c119a6ee12e9b1ca80e3fcc99828a30ba;
			double ratio = (double)dark / (double)total;
			int steps = (int)(System.Math.Abs(ratio - 0.5) * 100.0 / 5.0);

			return 10 * steps;
		}

		/// <summary>
		/// The four strings match those used when loading the tables, in the same order, so version
		/// + LevelSuffix finds the same dictionary keys.
		/// </summary>
		private string LevelSuffix
		{
			get
			{
				switch (this.correctionLevel)
				{
					case CorrectionLevel.L:
						return A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(173);
					case CorrectionLevel.M:
						return A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(176);
					case CorrectionLevel.Q:
						return A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(179);
					case CorrectionLevel.H:
						return A.c230eb4a4239879c64512ddec8996d393.c0c3d0bcd2ce5d33dc28a818faff96cce(182);
					default:
						return "";
				}
			}
		}
	}
}
