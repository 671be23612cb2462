using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace IxvoTran.Barcodes
{
	/// <summary>
	/// Renders the contents of a BARCODE_QR_CODE and lets you examine
	/// its dimensions and properties.
	/// </summary>
	public class BarcodeQR : Barcode
	{
		/// <summary>
		/// Initializes a new instance of the BarcodeQR class.
		/// </summary>
		/// <param name="content">
		/// The text that will be encoded in this barcode.
		/// </param>
		/// <param name="correctionLevel">
		/// The error correction level used when encoding the barcode.
		/// </param>
		public BarcodeQR(string content, CorrectionLevel correctionLevel)
		{
			// The tables must be loaded before Encode, which reads the data codeword counts, block
			// groups and alignment positions.
			ei = correctionLevel;
			LoadFormatData();
			LoadCapacityData();
			LoadECData();
			LoadAlignmentData();
			Encode(content);
		}

		#region Render

		/// <summary>
		/// Draws the contents of the shape on a specified rectangle.
		/// </summary>
		/// <param name="canvas">
		/// The barcode canvas to draw the shape on.
		/// </param>
		public override void Draw(BarcodeCanvas canvas)
		{
			if (ds == null)
				return;

			// Each module is drawn 1 mm wide from the canvas origin.
			Draw(canvas, 1, 0, 0);
		}


		/// <summary>
		/// Draws the contents of the shape on a specified rectangle.
		/// </summary>
		/// <param name="canvas">
		/// The barcode canvas to draw the shape on.
		/// </param>
		/// <param name="width">The width of the rendering rectangle.</param>
		/// <param name="height">The height of the rendering rectangle.</param>
		public override void Draw(
			BarcodeCanvas canvas, double width, double height)
		{
			if (ds == null)
				return;

			double measuredSize = Math.Min(width, height);
			// The symbol is square, so the smaller side sets the cell size. For 21 columns plus
			// two 4-module quiet zones in 290 units, each cell is 10, and a 400 by 290 area is
			// shifted 55 to the right.
			double cellSize = measuredSize / (ds.Columns + 2 * quietZone);
			double x = (width - measuredSize) / 2;
			double y = (height - measuredSize) / 2;

			Draw(canvas, cellSize, x, y);
		}


		private void Draw(BarcodeCanvas c, double widthMM, double x, double y)
		{
			double cellSize = c.MillimeterToUnitSize(widthMM);
			double x0 = c.MillimeterToUnitPos(x) + quietZone * cellSize;

			// draw data
			for (int i = 0; i < ds.Columns; i++)
			{
				// The outer index is the column and the inner one the row, so y0 restarts at the
				// top for each column.
				double y0 = c.MillimeterToUnitPos(y) + quietZone * cellSize;

				for (int j = 0; j < ds.Rows; j++)
				{
					if (ds[i, j] != 0)
						c.DrawRect(x0, y0, cellSize, cellSize);

					y0 += cellSize;
				}

				x0 += cellSize;
			}
			
		}


		/// <summary>
		/// Calculates the size of the barcode canvas for the current
		/// contents of the shape.
		/// </summary>
		/// <param name="canvas">The drawing canvas.</param>
		public override void Measure(BarcodeCanvas canvas)
		{
			if (ds == null)
				return;

			double widthMM = 1;
			double cellSize = canvas.MillimeterToUnitSize(widthMM);

			// One millimetre per module; version 1 measures 21 + 2 * 4 = 29 mm a side.
			DesiredWidth = cellSize * ds.Columns
				+ 2 * quietZone * cellSize;

			DesiredHeight = cellSize * ds.Rows
				+ 2 * quietZone * cellSize;
		}
		#endregion

		#region Encode


		private void Encode(string content)
		{
			List<bool> encodedBits = GenerateBits(content);
			// Null means the text does not fit in version 40 at this level. The matrix then stays
			// null, and the Draw and Measure overloads do nothing.
			if (encodedBits == null)
				return;

			// version is set as a side effect of GenerateBits, so the size can only be taken after
			// it returns; version 3 gives 21 + 4 * 2 = 29 modules a side.
			int size = GetDataSize(version);

			ds = new Matrix<byte>(size, size);

			// The mask search encodes the whole matrix once per mask, so afterwards it holds mask
			// 7. The following Encode call redraws it with the chosen mask.
			int maskId = DetectOptimalMask(encodedBits);

			Encode(encodedBits, maskId);
		}

		/// <summary>
		/// Parses string to integer using invariant culture.
		/// </summary>
		static int ParseInt(string s)
		{
			return int.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>Loads format information db from resources.</summary>
		private void LoadFormatData()
		{
			dt = new int[MaxVersions];
			du = new int[MaxVersions];
			dw = new int[MaxVersions];

			var assembly = Assembly.GetExecutingAssembly();
			string resourceId = "IxvoTran.Barcodes.QR.FormatInformation.txt";
			using (var s = assembly.GetManifestResourceStream(resourceId))
			using (var sr = new StreamReader(s))
			{
				while (sr.EndOfStream == false)
				{
					// Only fields 0, 2, 4 and 6 are read. The version in field 0 is 1-based and
					// must lie in 1..40.
					var entries = sr.ReadLine().Split(' ');
					int version = ParseInt(entries[0]);
					int numTotalCodewords = ParseInt(entries[2]);
					int numErrorCorrectionCodewords = ParseInt(entries[4]);
					int numDataCodewords = ParseInt(entries[6]);
					dt[version-1] = numTotalCodewords;
					du[version-1] = numErrorCorrectionCodewords;
					dw[version-1] = numDataCodewords;
				}
			}
		}

		/// <summary>Loads capacity information db from resources.</summary>
		private void LoadCapacityData()
		{
			dx = new int[MaxVersions];
			dy = new int[MaxVersions][];

			var assembly = Assembly.GetExecutingAssembly();
			string resourceId = "IxvoTran.Barcodes.QR.CapacityData.txt";
			using (var s = assembly.GetManifestResourceStream(resourceId))
			using (var sr = new StreamReader(s))
			{
				while (sr.EndOfStream == false)
				{
					var entries = sr.ReadLine().Split(' ');
					int version = ParseInt(entries[0]);
					int numAlignmentPatterns = ParseInt(entries[1]);
					dx[version-1] = numAlignmentPatterns;
					dy[version-1] = new int[7];
					for (int i = 0; i < 7; i++)
					{
						// A row lists at most seven alignment positions. Missing ones become -1,
						// which AddAlignmentPatterns skips.
						int pos = i + 2 < entries.Length
							? ParseInt(entries[i + 2])
							: -1;
						dy[version-1][i] = pos;
					}
				}
			}
		}
		
		/// <summary>loads sign count information db from resources.</summary>
		private void LoadECData()
		{
			string[] ecLevels = {"-L", "-M", "-Q", "-H"};

			dz = new Dictionary<string, int>();
			var assembly = Assembly.GetExecutingAssembly();
			string resourceId = "IxvoTran.Barcodes.QR.ECSign.txt";
			using (var s = assembly.GetManifestResourceStream(resourceId))
			using (var sr = new StreamReader(s))
			{
				for(int version = 1; version <= MaxVersions; version++)
				{
					foreach(string ecLevel in ecLevels)
					{
						string key = version.ToString() + ecLevel;
						// The resource must hold one number per line: 160 lines, ordered by
						// version and then by L, M, Q, H. On a short file ReadLine returns null
						// and the parse throws.
						int value = ParseInt(sr.ReadLine());
						dz[key] = value;
					}
				}
			}
		}

		/// <summary>loads error correction db from resources.</summary>
		private void LoadAlignmentData()
		{
			dv = new int[MaxVersions];
			ea = new Dictionary<string, BlockGroup[]>();
					
			string[] ecLevels = {"-L", "-M", "-Q", "-H"};

			var assembly = Assembly.GetExecutingAssembly();
			string resourceId = "IxvoTran.Barcodes.QR.BlocksInfo.txt";
			using (var s = assembly.GetManifestResourceStream(resourceId))
			using (var sr = new StreamReader(s))
			{
				for(int version = 1; version <= MaxVersions; version++)
				{
					// Each version starts with one header line, of which only the second field is
					// kept. It is followed by exactly one line per level, in L, M, Q, H order.
					var verNums = sr.ReadLine().Split(' ');
					dv[version-1] = ParseInt(verNums[1]);

					foreach(string ecLevel in ecLevels)
					{
						var nums = sr.ReadLine().Split(' ');
						string key = version.ToString() + ecLevel;
						
						// A level line with six fields describes two block groups, and any other
						// length describes one. Fields 0 and 1 are not read.
						int numBlocks = nums.Length == 6 ? 2 : 1;

						// BlockGroup is a struct, so ps[0].ParseSpec works on the array element
						// itself. The same call on a List element would change only a copy.
						var ps = new BlockGroup[numBlocks];
						if (numBlocks == 1)
						{
							ps[0].BlockCount = ParseInt(nums[2]);
							ps[0].ParseSpec(nums[3]);
						}
						else
						{
							ps[0].BlockCount = ParseInt(nums[2]);
							ps[1].BlockCount = ParseInt(nums[3]);
							ps[0].ParseSpec(nums[4]);
							ps[1].ParseSpec(nums[5]);
						}

						ea[key] = ps;
					}
				}
			}
		}

		private List<bool> GenerateBits(string input)
		{
			List<bool> encodedBits = null;

			bool numeric = true;
			bool alphanum = true;

			foreach (var c in input)
			{
				if (c < '0' || c > '9')
					numeric = false;

				if (GetAlphaNumeric(c) == -1)
					alphanum = false;
			}

			// An empty string takes the numeric path, since neither flag is cleared. Digit-only
			// text takes numeric mode even though it is also alphanumeric.
			if (numeric)
				encodedBits = EncodeNumeric(input);
			else if (alphanum)
				encodedBits = EncodeAlphaNumeric(input);
			else
				encodedBits = EncodeByte(input);

			if (encodedBits != null)
			{
				// The key joins the version and the level suffix, e.g. "7-Q". An undefined level
				// gives an empty suffix, no such key exists, and the lookup throws.
				int numDataCodewords = dz[version.ToString() + ECKey];
				int maxBits = numDataCodewords * 8;
				int numBits = encodedBits.Count;
				
				// add terminator
				int numRequiredBits = maxBits - numBits;
				// At most four terminator zeros are added, fewer when fewer bits are left before
				// capacity.
				for (int i = 0; i < System.Math.Min(numRequiredBits, 4); i++)
					encodedBits.Add(false);

				// make bit string a multiple of 8 bits
				int rem = encodedBits.Count % 8;
				// For example, 26 bits leave rem 2, so six zeros are added to reach 32.
				if (rem != 0)
				{
					for (int i = 0; i < 8 - rem; i++)
						encodedBits.Add(false);
				}

				var codewords = ConvertBits2Int(encodedBits);

				// add pad bytes 
				var padBytes = new byte[] { 0xec, 0x11 };
				// The pads alternate 0xEC and 0x11; 12 codewords against 19 data codewords get
				// seven pads, ending on 0xEC.
				int numPadBytes = numDataCodewords - codewords.Count;
				for (int i = 0; i < numPadBytes; i++)
				{
					int idx = i % 2;
					codewords.Add(padBytes[idx]);
				}

				// interleave bits by codeword blocks

				var ecParams = ea[version.ToString() + ECKey];
				var dataDecompositions = new List<byte[]>();
				var ecDataDecompositions = new List<byte[]>();
				int maxBlockDataLength = 0;
				int maxBlockECLength = 0;
				// Counts codewords, not bits. Each block takes the next DataCodewords codewords in
				// order.
				int bitPos = 0;

				// data decomposition in blocks:
				foreach (var param in ecParams)
				{
					for (int j = 0; j < param.BlockCount; j++)
					{
						int numBlockCodewords = param.DataCodewords;
						int numECCodewords = param.ErrorCodewordsPerBlock;
						
						var dw = new byte[numBlockCodewords];
						codewords.CopyTo(bitPos, dw, 0, numBlockCodewords);

						dataDecompositions.Add(dw);

						var ecCode = CreateECCode(dw, numECCodewords);

						ecDataDecompositions.Add(ecCode);

						maxBlockDataLength = 
							System.Math.Max(maxBlockDataLength, numBlockCodewords);
						maxBlockECLength = 
							System.Math.Max(maxBlockECLength, ecCode.Length);
						bitPos += numBlockCodewords;
					}
				}

				// Data codewords are interleaved first, one per block in turn. Exhausted blocks
				// are skipped, so the longer blocks of a second group supply the last data
				// codewords alone. The error-correction codewords then follow in the same way.
				encodedBits = new List<bool>();
				for (int i = 0; i < maxBlockDataLength; i++)
				{
					foreach (var dd in dataDecompositions)
					{
						if (i < dd.Length)
							EncodeByte(dd[i], 8, encodedBits);
					}
				}

				for (int i = 0; i < maxBlockECLength; i++)
				{
					foreach (var dd in ecDataDecompositions)
					{
						if (i < dd.Length)
							EncodeByte(dd[i], 8, encodedBits);
					}
				}
			}

			return encodedBits;
		}


		private byte[] CreateECCode(byte[] data, int e)
		{
			int numData = data.Length;
			var msg = new int[numData + e];

			// fill in intent part with data
			for (int i = 0; i < numData; i++)
				msg[i] = data[i] & 0xff;
			
			// calc error correction code
			var rm = new ReedSolomonEncoder();
			// The last e entries of msg are read back as the error-correction codewords, so the
			// result depends on this call writing them into msg.
			rm.Encode(msg, e);

			// extract error correction part
			var ec = new byte[e];
			for (int i = 0; i < e; i++)
				ec[i] = (byte)msg[numData + i];

			return ec;
		}


		/// <summary>
		/// Split encoded bit stream in blocks of bytes ecoded as integers.
		/// </summary>
		private List<byte> ConvertBits2Int(List<bool> bits)
		{
			var bytes = new List<byte>(bits.Count / 8);

			for (int i = 0; i < bits.Count / 8; i++)
			{
				int value = 0;
				for (int j = 0; j < 8; j++)
				{
					// The first bit of each group of eight is the most significant. Bits past the
					// last full byte are ignored.
					if (bits[8 * i + j])
						value += 1 << (7 - j);
				}

				bytes.Add((byte)value);
			}

			return bytes;
		}

		#region Data Encoding


		/// <summary>
		/// Encodes a numeric input as a bit stream.
		/// </summary>
		/// <param name="input">The input string.</param>
		private List<bool> EncodeNumeric(string input)
		{
			List<bool> bits = new List<bool>();

			// 1. indicator (numeric mode)
			EncodeByte(1, 4, bits);

			version = 1;
			while (version <= MaxVersions)
			{
				// Finds the smallest version whose required bit count fits in its data codewords.
				// The count indicator width depends on the version, so the bit count is recomputed
				// for each version.
				if (GetCapacityForNumeric(input.Length, version) 
					<= dz[version.ToString() + ECKey] * 8)
					break;

				if (version == MaxVersions)
					return null;

				version++;
			}

			// 2. char. count indicator
			EncodeByte(input.Length, GetCountIndicatorSizeNumeric(version), bits);

			// 3. encode
			int varvec = 0;
			int counter = 0;

			for (int i = 0; i < input.Length; i++)
			{
				varvec = varvec * 10 + (input[i] - '0');
				counter++;
				// Digits go in groups of three as 10 bits, a trailing pair as 7 bits and a single
				// digit as 4 bits; "12345" gives 123 in 10 bits and 45 in 7 bits.
				if (counter == 3 || i == input.Length-1)
				{
					int size = 10;
					if (counter == 2)
						size = 7;

					if (counter == 1)
						size = 4;

					EncodeByte(varvec, size, bits);
					counter = 0;
					varvec = 0;
				}
			}

			return bits;
		}


		/// <summary>
		/// Encodes an alphanumeric input as a bit stream.
		/// </summary>
		/// <param name="input">The input string.</param>
		private List<bool> EncodeAlphaNumeric(string input)
		{
			List<bool> bits = new List<bool>();

			// 1. indicator (alphanumeric mode)
			EncodeByte(0x2, 4, bits);

			version = 1;
			while (version <= MaxVersions)
			{
				if (GetCapacityForAlphaNum(input.Length, version)
					<= dz[version.ToString() + ECKey] * 8)
					break;

				if (version == MaxVersions)
					return null;

				version++;
			}

			// 2. char. count indicator
			EncodeByte(
				input.Length, 
				GetCountIndicatorSizeAlphaNum(version), 
				bits);

			// 3. encode
			int varvec = 0;
			int counter = 0;

			for (int i = 0; i < input.Length; i++)
			{
				// Pairs are packed as first * 45 + second in 11 bits and a trailing character in
				// 6; "AC" gives 10 * 45 + 12 = 462.
				varvec = varvec * 45 + GetAlphaNumeric(input[i]);
				counter++;
				if (counter == 2 || i == input.Length - 1)
				{
					int size = 11;
					if (counter == 1)
						size = 6;

					EncodeByte(varvec, size, bits);
					counter = 0;
					varvec = 0;
				}
			}

			return bits;
		}

		/// <summary>
		/// Encodes a byte input as a bit stream.
		/// </summary>
		/// <param name="input">The input string.</param>
		private List<bool> EncodeByte(string input)
		{
			List<bool> bits = new List<bool>();

			// 1. indicator (byte mode)
			EncodeByte(0x7, 4, bits);

			// 2. utf-8 marker 
			EncodeByte(0x1a, 8, bits);
			EncodeByte(0x04, 4, bits);

			// The count and the capacity use the UTF-8 byte length, not the character count. A
			// character outside ASCII takes two or more bytes.
			var bytes = Encoding.UTF8.GetBytes(input);

			version = 1;
			while (version <= MaxVersions)
			{
				if (GetCapacityForByte(bytes.Length, version) 
					<= dz[version.ToString() + ECKey] * 8)
					break;

				if (version == MaxVersions)
					return null;

				version++;
			}

			// 3. char. count indicator
			EncodeByte(bytes.Length, GetCountIndicatorSizeBytes(version), bits);

			// 4. encode data
			foreach (var b in bytes)
			{
				EncodeByte(b, 8, bits);
			}

			return bits;
		}

		/// <summary>
		/// Calculates capacity for numeric data with respect to QR version.
		/// </summary>
		/// <param name="length">Input string length.</param>
		/// <param name="version">Verison of QR.</param>
		private int GetCapacityForNumeric(int length, int version)
		{
			int size = GetCountIndicatorSizeNumeric(version);

			int charCount = length;
			int offset = 0;
			if (charCount % 3 == 1)
				offset = 4;

			if (charCount % 3 == 2)
				offset = 7;
			
			// For example, 5 digits at version 1 need 4 + 10 + 10 + 7 = 31 bits.
			return 4 + size + 10 * (charCount / 3) + offset;
		}


		/// <summary>
		/// Returns the size of the count indicator for numeric mode 
		/// with respect to the QR version.
		/// </summary>
		/// <param name="version">QR version</param>
		private int GetCountIndicatorSizeNumeric(int version)
		{
			if (version <= 9)
				return 10;
			
			if (version <= 26)
				return 12;

			return 14;
		}


		/// <summary>
		/// Calculates capacity for alphanum data with respect to QR version.
		/// </summary>
		/// <param name="length">Input string length.</param>
		/// <param name="version">Verison of QR.</param>
		private int GetCapacityForAlphaNum(int length, int version)
		{
			int size = GetCountIndicatorSizeAlphaNum(version);
			int charCount = length;
			// For example, 5 characters at version 1 need 4 + 9 + 22 + 6 = 41 bits.
			return 4 + size + 11 * (charCount / 2) + 6 * (charCount % 2);
		}


		/// <summary>
		/// Returns the size of the count indicator for alphanum mode 
		/// with respect to the QR version.
		/// </summary>
		/// <param name="version">QR version</param>
		private int GetCountIndicatorSizeAlphaNum(int version)
		{
			if (version <= 9)
				return 9;

			if (version <= 26)
				return 11;

			return 13;
		}


		/// <summary>
		/// Calculates capacity for byte data with respect to QR version.
		/// </summary>
		/// <param name="length">Input string length.</param>
		/// <param name="version">Verison of QR.</param>
		private int GetCapacityForByte(int length, int version)
		{
			int size = GetCountIndicatorSizeBytes(version);
			int charCount = length;
			// The 16 covers the three header fields written before the count: 4 + 8 + 4 bits.
			return 16 + size + 8 * charCount;
		}


		/// <summary>
		/// Returns the size of the count indicator for byte mode 
		/// with respect to the QR version.
		/// </summary>
		/// <param name="version">QR version</param>
		private int GetCountIndicatorSizeBytes(int version)
		{
			if (version <= 9)
				return 8;

			return 16;
		}


		/// <summary>
		/// Encodes given integer v as binary string with size bits.
		/// </summary>
		private void EncodeByte(int v, int size, List<bool> bits)
		{
			// Writes the lowest size bits, most significant first, and drops higher bits; v = 5
			// with size = 4 gives 0101.
			for (int i = size - 1; i >= 0; i--)
			{
				int mask = 1 << i;
				bits.Add((v & mask) != 0);
			}
		}


		/// <summary>
		/// Return integer representation of given char.
		/// Implements equivalence table as found in ISO 18004.
		/// </summary>
		/// <param name="c">Character to encode.</param>
		private int GetAlphaNumeric(char c)
		{
			if (c >= '0' && c <= '9')
				return c - '0';

			if (c >= 'A' && c <= 'Z')
				return 10 + c - 'A';

			// The order of Specials fixes the values 36 to 44, so it must not be rearranged. Any
			// other character returns -1 and rules out alphanumeric mode.
			int index = System.Array.IndexOf(Specials, c);
			if (index != -1)
				return index + 36;

			return -1;
		}


		/// <summary>
		/// Encodes bit sequence into character.
		/// </summary>
		private string EncodeChar(List<bool> bits)
		{
			var sb = new StringBuilder();
			foreach (bool bit in bits)
			{
				sb.Append(bit ? "1" : "0");
			}

			return sb.ToString();
		}
		#endregion


		#region QR Algorithm Construction

		/// <summary>Calculates the size of the QR matrix for the given version.</summary>
		/// <param name="version">QR version.</param>
		/// <returns>Matrix size en number of columns and rows.</returns>
		private int GetDataSize(int version)
		{
			return 21 + 4 * (version - 1);
		}


		/// <summary>
		/// Calculates the offset of fist aligmnet pattern start position.
		/// </summary>
		private int GetAlignmentOffset(int version)
		{
			if (version <= 6)
				return 31;

			return 67;
		}

		/// <summary>Encode given bits into QR matrix.</summary>
		/// <param name="bits">Interleaved bit stream.</param>
		/// <param name="maskID">Mask Id encoded into Format info.</param>
		private void Encode(List<bool> bits, int maskID)
		{
			// Every trial starts from a cleared matrix, so an earlier mask leaves nothing behind.
			Reset();

			// step 1. add fixed patterns
			AddFinderPatterns();
			// Must come after the finder patterns and before the timing lines, since both of the
			// later steps only write cells that are still free.
			AddAlignmentPatterns(version);
			AddTiming();

			// step 2. add format info
			EncodeFormatInfo(ei, maskID);

			// step 3. add version info
			EncodeVersionInfo(version);

			//step 4. add encoded data
			MapDataBits(bits, maskID);
		}


		/// <summary>
		/// Adds three corner finder patterns to QR matrix.
		/// </summary>
		private void AddFinderPatterns()
		{						
			AddFinderPattern(0, 0);
			AddFinderPattern(ds.Columns - 7, 0);
			AddFinderPattern(0, ds.Columns - 7);
			
			// white separator
			AddRectH(0, 7, 7, 0);
			AddRectV(0, 6, 7, 0);

			AddRectH(ds.Columns - 8, ds.Columns - 1, 7, 0);
			AddRectV(0, 6, ds.Columns - 8, 0);

			AddRectH(0, 7, ds.Rows - 8, 0);
			AddRectV(ds.Rows - 7, ds.Rows - 1, 7, 0);
		}

		/// <summary>
		/// Adds single finder pattern to QR matrix.
		/// </summary>
		/// <param name="x0">X coordinate of the left upper pattern corner.</param>
		/// <param name="y0">Y coordinate of the left upper pattern corner.</param>
		private void AddFinderPattern(int x0, int y0)
		{
			AddRect(x0    , y0    , x0 + 6, y0 + 6, 1);
			AddRect(x0 + 1, y0 + 1, x0 + 5, y0 + 5, 0);
			AddRect(x0 + 2, y0 + 2, x0 + 4, y0 + 4, 1);
			ds[x0 + 3, y0 + 3] = 1;
		}

		/// <summary>
		/// Adds rectangle at given borders.
		/// </summary>
		private void AddRect(int x0, int y0, int x1, int y1, byte v)
		{
			AddRectH(x0, x1, y0, v);
			AddRectH(x0, x1, y1, v);
			AddRectV(y0 + 1, y1 - 1, x0, v);
			AddRectV(y0 + 1, y1 - 1, x1, v);
		}


		/// <summary>
		/// Adds horizontal line between two x's at y with v value.
		/// </summary>
		private void AddRectH(int xmin, int xmax, int y, byte v)
		{
			for (int x = xmin; x <= xmax; x++)
			{
				ds[x, y] = v;
			}
		}


		/// <summary>
		/// Adds vertical line between two y's at x with v value.
		/// </summary>
		private void AddRectV(int ymin, int ymax, int x, byte v)
		{
			for (int y = ymin; y <= ymax; y++)
			{
				ds[x, y] = v;
			}			
		}


		/// <summary>
		/// Adds alignment patterns to QR matrix according to version.
		/// </summary>
		private void AddAlignmentPatterns(int version)
		{
			if (version < 2)
				return;
			
			// print alignment marks inside support quad
			var alignment = dy[version - 1];
			for (int y = 0; y < alignment.Length; y++)
			{
				for (int x = 0; x < alignment.Length; x++)
				{
					int vx = alignment[x];
					int vy = alignment[y];
					if (vx == -1 || vy == -1)
						continue;

					// A centre that falls on an already set module is skipped. This is what keeps
					// alignment patterns off the finder patterns, so the finder patterns must be
					// drawn first.
					if (ds[vx, vy] != 255)
						continue;
					
					AddAlignmentPattern(vx-2, vy-2);
				}
			}
		}

		/// <summary>
		/// Adds single alignment pattern to QR matrix.
		/// </summary>
		/// <param name="x0">X coordinate of the left upper pattern corner.</param>
		/// <param name="y0">Y coordinate of the left upper pattern corner.</param>
		private void AddAlignmentPattern(int x0, int y0)
		{
			AddRect(x0, y0, x0 + 4, y0 + 4, 1);
			AddRect(x0 + 1, y0 + 1, x0 + 3, y0 + 3, 0);
			ds[x0 + 2, y0 + 2] = 1;
		}
		

		/// <summary>
		/// Adds timing patterns to QR matrix.
		/// </summary>
		private void AddTiming()
		{
			for (int x = 8; x < ds.Columns - 8; x++)
			{
				byte value = (byte)((x + 1) % 2);
				// Only cells still marked 255 are written, so where a timing line crosses an
				// alignment pattern the pattern keeps its modules. Even indices come out dark: x =
				// 8 gives (8 + 1) % 2 = 1.
				if (ds[x, 6] == 255)
					ds[x, 6] = value;

				if (ds[6, x] == 255)
					ds[6, x] = value;
			}						
		}


		private byte ToByte(List<bool> bits, int i)
		{
			return (byte)((bits[i]) ? 1 : 0);
		}


		/// <summary>
		/// Adds format encoding information to QR matrix.
		/// </summary>
		private void EncodeFormatInfo(CorrectionLevel correction, int mask)
		{
			List<bool> bits = GetFormatBits(correction, mask);

			// Format bits 0 to 14 run along row 8 and up column 8 around the top-left finder,
			// skipping index 6, where the timing lines lie.
			ds[0, 8] = ToByte(bits,  0);
			ds[1, 8] = ToByte(bits,  1);
			ds[2, 8] = ToByte(bits,  2);
			ds[3, 8] = ToByte(bits,  3);
			ds[4, 8] = ToByte(bits,  4);
			ds[5, 8] = ToByte(bits,  5);
			ds[7, 8] = ToByte(bits,  6);
			ds[8, 8] = ToByte(bits,  7);
			ds[8, 7] = ToByte(bits,  8);
			ds[8, 5] = ToByte(bits,  9);
			ds[8, 4] = ToByte(bits, 10);
			ds[8, 3] = ToByte(bits, 11);
			ds[8, 2] = ToByte(bits, 12);
			ds[8, 1] = ToByte(bits, 13);
			ds[8, 0] = ToByte(bits, 14);

			// Second copy: bits 7 to 14 along row 8, ending at the right edge, then bits 6 down to
			// 0 from row Rows - 7 to the bottom of column 8.
			for (int i = 0; i < 8; i++)
			{
				var v = ToByte(bits, bits.Count - 1 - i);
				int x = ds.Columns - i - 1;
				ds[x, 8] = v;
			}

			for (int i = 8; i < bits.Count; i++)
			{
				var v = ToByte(bits, bits.Count - 1 - i);
				int y = ds.Rows - 7 + (i - 8);
				ds[8, y] = v;
			}

			// This module is set dark for every mask and level.
			ds[8, ds.Rows - 8] = 1;
		}


		/// <summary>
		/// Returns a bit stream for format encoding basing
		/// on the given correction level and QR mask id.
		/// </summary>
		private List<bool> GetFormatBits(CorrectionLevel correction, int mask)
		{
			var bits = new List<bool>();

			// Two level bits, then three mask bits; level M (code 0) with mask 5 gives 0b00101.
			// The 10-bit remainder follows, and all 15 bits are then XORed with the fixed
			// constant.
			int data = (GetCorrectionLevelCode(correction) << 3) | mask;

			EncodeByte(data, 5, bits);

			int ecc = GetBCHRemainder(data);
			EncodeByte(ecc, 10, bits);

			var SFormat = new List<bool>();
			EncodeByte(21522, 15, SFormat);

			Xor(bits, SFormat);

			return bits;
		}


		/// <summary>
		/// Adds vertion encoding information to QR matrix.
		/// </summary>
		private void EncodeVersionInfo(int version)
		{
			// Version information is only written from version 7 on.
			if (version < 7)
				return;

			var bits = GetVersionBits(version);

			// top right
			int index = 17;
			// Bits are taken from index 17 downward. Each is written twice, mirrored across the
			// diagonal: once near the bottom-left finder and once near the top-right one.
			for (int x = 0; x < 6; x++)
			{
				for (int y = 0; y < 3; y++)
				{
					byte bit = ToByte(bits, index);
					index--;
					ds[x, ds.Rows - 11 + y] = bit;
					ds[ds.Rows - 11 + y, x] = bit;
				}
			}
		}


		/// <summary>
		/// Returns a bit stream for version encoding basing
		/// on the given QR version.
		/// </summary>
		private List<bool> GetVersionBits(int version)
		{
			var bits = new List<bool>();

			EncodeByte(version, 6, bits);
			int val = GetBCHRemainder12(version);
			EncodeByte(val, 12, bits);

			return bits;
		}


		/// <summary>
		/// Maps bit string to bit matrix. Starts at botom right corner of 
		/// the matrix, fills cell by two columns in every row. Spare cells
		/// are filled by XOR result of the mask function and data bits.
		/// </summary>
		/// <param name="bits">bit stream of data</param>
		/// <param name="mask">mask function encoded into format info</param>
		private void MapDataBits(List<bool> bits, int mask)
		{
			int i = 0;
			int col = ds.Columns - 1;
			int row = ds.Rows - 1;
			int direction = -1;

			while (col > 0)
			{
				for (int column = col; column >= col - 1; column--)
				{
					// Any cell other than 255 holds a function pattern or format/version info and
					// is stepped over without consuming a bit. Once the bits run out, the
					// remaining free cells get 0 before masking.
					if (ds[column, row] == 255)
					{
						byte value = 0;
						if (i < bits.Count)
							value = ToByte(bits, i++);

						// A mask id of -1 leaves the data unmasked.
						if (mask != -1 && IsMasked(mask, column, row))
							value ^= 0x01;

						ds[column, row] = value;
					}
				}
				
				row = row + direction;
				if (row >=0 && row < ds.Rows)
					continue;

				direction = -direction;
				row = row + direction;
				col -= 2;
				// Column 6 holds the vertical timing line, so the column pairs to its left shift
				// by one. The loop ends after the pair 1/0, when col becomes -1.
				if (col == 6) col--;
			}
		}


		private int GetBCHRemainder(int data)
		{
			// Long division over GF(2). The generator is shifted under the top set bit until fewer
			// than 11 bits remain, so the result fits in 10 bits.
			data <<= 10;
			while (GetBitLength(data) >= 11)
			{
				data ^= 0x537
					<< (GetBitLength(data) - 11);
			}

			return data;
		}

		private int GetBCHRemainder12(int data)
		{
			// The same division for the version info, leaving a remainder that fits in 12 bits.
			data <<= 12;
			while (GetBitLength(data) >= 13)
			{
				data ^= 0x1F25
					<< (GetBitLength(data) - 13);
			}

			return data;
		}

		/// <summary>Returns highest non-zero bit in number.</summary>
		private int GetBitLength(int data)
		{
			int result = 0;
			while (data != 0)
			{
				// The unsigned shift lets a negative value end the loop too.
				data = (int)((uint)data >> 1);
				result++;
			}

			return result;
		}


		/// <summary>Returns id correction level according to ISO 18004.</summary>
		private int GetCorrectionLevelCode(CorrectionLevel correction)
		{
			if (correction == CorrectionLevel.L)
				return 0x1;

			if (correction == CorrectionLevel.M)
				return 0x0;

			if (correction == CorrectionLevel.Q)
				return 0x3;

			if (correction == CorrectionLevel.H)
				return 0x2;

			return 0x0;
		}


		/// <summary>Fills QR matrix with reset value - 0xff.</summary>
		private void Reset()
		{
			for (int y = 0; y < ds.Rows; y++)
			{
				for (int x = 0; x < ds.Columns; x++)
				{
					// 255 marks a free cell; alignment, timing and data mapping all test for it.
					ds[x, y] = 0xff; // signals value missing
				}			
			}
		}


		private void Xor(List<bool> bits, List<bool> polynom)
		{
			// whe know that size of polynom is bigger or equal to size of bit
			for (int i = 0; i < bits.Count; i++)
			{
				// Only the first bits.Count entries of polynom are used.
				bits[i] ^= polynom[i];
			}
		}


		/// <summary>
		/// According to ISO18004 decides what mask function more suits
		/// the input bit stream.
		/// </summary>
		/// <param name="bits">input bit steram of data encoded.</param>
		private int DetectOptimalMask(List<bool> bits)
		{
			int minpenalty = int.MaxValue;
			int best = -1;
			for (int i = 0; i < 8; i++)
			{
				Encode(bits, i);
				int penalty = GetPenaltyScore();

				// The strict comparison keeps the lowest mask id on a tie.
				if (penalty < minpenalty)
				{
					minpenalty = penalty;
					best = i;
				}
			}

			return best;
		}

		/// <summary>
		/// Computes mask function according to ISO 18004 and decides whether
		/// the given position should be inverted.
		/// </summary>
		private bool IsMasked(int mask, int i, int j)
		{
			// i is the column and j the row, as passed from MapDataBits.
			int ij = j * i;

			switch (mask)
			{
				case 0x0:
					return (i + j) % 2 == 0;
				case 0x1:
					return j % 2 == 0;
				case 0x2:
					return i % 3 == 0;
				case 0x3:
					return (i + j) % 3 == 0;
				case 0x4:
					return ((j / 2) + (i / 3)) % 2 == 0;
				case 0x5:
					return (ij % 2 + ij % 3) == 0; 
				case 0x6:
					return ((ij % 2 + ij % 3) % 2) == 0;
				case 0x7:
					return (((ij % 3) + (i + j) % 2) % 2) == 0;
				default:
					return false;
			}
		}

		/// <summary>
		/// Computes penalty score accoring to ISO18004 to measure
		/// quality of the current mask.
		/// </summary>
		private int GetPenaltyScore()
		{
			return GetInterResult() + GetIntraResult() 
				+ GetPatternResult()
				+ GetBalanceResult();
		}


		/// <summary>
		/// calculates penalty of each module column and row.
		/// </summary>
		private int GetInterResult()
		{
			return GetRows() + GetCols();
		}


		private int GetRows()
		{
			int result = 0;

			for (int row = 0; row < ds.Rows; row++)
			{
				int length = 0;
				int cellColor = -1;

				for (int col = 0; col < ds.Columns; col++)
				{
					int color = ds[col, row];
					if (color == cellColor)
					{
						length++;

						if (col != ds.Columns - 1)
							continue;

					}

					// A run of five or more same-coloured modules scores 3 plus one per extra
					// module, so a run of 7 scores 5. The last-column check scores a run that
					// reaches the edge.
					if (length >= 5)
						result += 3 + length - 5;

					length = 1;
					cellColor = color;
				}
			}

			return result;
		}


		private int GetCols()
		{
			int result = 0;

			for (int col = 0; col < ds.Columns; col++)
			{
				int length = 0;
				int cellColor = -1;

				for (int row = 0; row < ds.Rows; row++)
				{
					int color = ds[col, row];
					if (color == cellColor)
					{
						length++;

						if (row != ds.Rows - 1)
							continue;

					}

					if (length >= 5)
						result += 3 + length - 5;

					length = 1;
					cellColor = color;
				}
			}

			return result;
		}


		/// <summary>
		/// calculates penalty of each group of 2x2 same-colored modules.
		/// </summary>
		private int GetIntraResult()
		{
			int result = 0;
			for (int row = 0; row < ds.Rows - 1; row++)
			{
				for (int col = 0; col < ds.Columns - 1; col++)
				{
					int color = ds[col, row];
					if (color == ds[col + 1, row]
						&& color == ds[col, row + 1]
						&& color == ds[col + 1, row + 1])
					{
						// Overlapping 2x2 blocks count separately; a 3x3 area of one colour scores
						// 4 * 3 = 12.
						result++;
					}
				}
			}

			return 3 * result;
		}


		/// <summary>
		/// calculates penalty of each occurance of the pattern:
		///  1 0 1 1 1 0 1
		/// in the rows and columns of the matrix.
		/// </summary>
		private int GetPatternResult()
		{
			int result = 0;

			for (int row = 0; row < ds.Rows; row++)
			{
				for (int col = 0; col < ds.Columns; col++)
				{
					// The bound keeps col + 6 inside the row. Each match scores 40, with
					// horizontal and vertical matches counted separately.
					if (col < ds.Columns - 6
						&& ds[col, row] == 1
						&& ds[col + 1, row] == 0
						&& ds[col + 2, row] == 1
						&& ds[col + 3, row] == 1
						&& ds[col + 4, row] == 1
						&& ds[col + 5, row] == 0
						&& ds[col + 6, row] == 1)
						result++;

					if (row < ds.Rows - 6
						&& ds[col, row] == 1
						&& ds[col, row + 1] == 0
						&& ds[col, row + 2] == 1
						&& ds[col, row + 3] == 1
						&& ds[col, row + 4] == 1
						&& ds[col, row + 5] == 0
						&& ds[col, row + 6] == 1)
						result++;

				}
			}

			return 40 * result;
		}


		/// <summary>
		/// calculates penalty for to large or to low too close balance 
		/// of dark and light modules.
		/// </summary>
		private int GetBalanceResult()
		{
			int dark = 0;
			for (int y = 0; y < ds.Rows; y++)
			{
				for (int x = 0; x < ds.Columns; x++)
				{
					if (ds[x, y] == 1)
						dark++;
				}
			}

			int ratio = ds.Rows * ds.Columns;
			// Counts the deviation from half dark in whole 5% steps, at 10 points each; 260 dark
			// of 441 is 8.96% off, giving 1 step and 10.
			int iter = (int)(System.Math.Abs((double)dark / (double)ratio - 0.5) * 100 / 5);
			return 10 * iter;
		}


		private struct BlockGroup
		{
			public int BlockCount;
			public int TotalCodewordsPerBlock;
			public int DataCodewords;
			public int ErrorCodewordsPerBlock;
			public int SpareCount;

			public void ParseSpec(string data)
			{
				// The first and last characters are dropped and the rest is split on commas; inner
				// text 26,19,2 gives 26 total, 19 data and 7 error codewords per block.
				data = data.Substring(1, data.Length - 2);

				var s = data.Split(',');

				this.TotalCodewordsPerBlock = BarcodeQR.ParseInt(s[0]);
				this.DataCodewords = BarcodeQR.ParseInt(s[1]);
				this.ErrorCodewordsPerBlock = TotalCodewordsPerBlock - DataCodewords;
				this.SpareCount = BarcodeQR.ParseInt(s[2]);
			}
		}

		#endregion

		private string ECKey
		{
			get
			{
				switch (ei)
				{
					case CorrectionLevel.L:
						return "-L";
					case CorrectionLevel.M:
						return "-M";
					case CorrectionLevel.Q:
						return "-Q";
					case CorrectionLevel.H:
						return "-H";
					default:
						return "";
				}
			}
		}
		#endregion

		#region Implementation data

		const byte DataMask = 0xff;
		const int DefaultCellHeightPixels = 3;
		const int DefaultCellHeightTwipsPrinter = 3;
		const int MaxVersions = 40;
		const int MinQuietZone = 10;

		private CorrectionLevel ei;

		/// <summary>
		/// Width of the blank border in modules on each side.
		/// </summary>
		double quietZone = 4;
		readonly char[] Specials = new[] { ' ', '$', '%', '*', '+', '-', '.', '/', ':' };
		private int version = 1;

		#endregion


		#region Implementation of Gen QR

		// QR algorithm data members and methods
		private Matrix<byte> ds;
		private int[] dt;
		private int[] du;
		private int[] dv;
		private int[] dw;
		private int[] dx;
		private int[][] dy;
		private Dictionary<string, int> dz;
		private Dictionary<string, BlockGroup[]> ea;

		#endregion
	}
} // end of namespace
