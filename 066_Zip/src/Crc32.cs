using System.Security.Cryptography;


/// <summary>
/// Implements 32-bit CRC hash algorithm.
/// </summary>
class Crc32 : HashAlgorithm
{

	/// <summary>
	/// Reflected form of the polynomial, because the table and update loop shift right, processing
	/// each byte least significant bit first.
	/// </summary>
	public const uint Polynomial = 0xedb88320u;  // standard CRC-32 polynomial
	public const uint DefaultSeed = 0xffffffffu;


	private uint currentCrc;
	private uint seed;
	private uint[] table;
	/// <summary>
	/// Shared only for the default polynomial; a custom polynomial builds a fresh table on every
	/// call.
	/// </summary>
	private static uint[] cachedTable;


	public Crc32()
	{
		this.table = GenerateTable(Crc32.Polynomial);
		this.seed = Crc32.DefaultSeed;
		this.Initialize();
	}

	public Crc32(uint polynomial, uint seed)
	{
		this.table = GenerateTable(polynomial);
		this.seed = seed;
		this.Initialize();
	}
	
	// -------------------------------------------------------------------------

	public override void Initialize()
	{
		// Resets the running value, so one instance can hash several inputs one after another.
		this.currentCrc = this.seed;
	}

	protected override void HashCore(byte[] array, int ibStart, int cbSize)
	{
		this.currentCrc = CalculateHash(this.table, this.currentCrc, array, ibStart, ibStart + cbSize);
	}

	protected override byte[] HashFinal()
	{
		// The final complement undoes the all-ones seed. The result is emitted most significant
		// byte first, so HashValue reads like the hex form of the checksum.
		byte[] hashBuffer = UInt32ToBigEndianBytes(~this.currentCrc);
		this.HashValue = hashBuffer;
		return hashBuffer;
	}

	public override int HashSize
	{
		get { return 32; }
	}

	// -------------------------------------------------------------------------

	/// <summary>
	/// Calculate CRC32 hash for a block of bytes
	/// </summary>
	public static uint ComputeCrc(byte[] block)
	{
		// The static helpers take the table from the cache, so after the first call they do not
		// rebuild it.
		return ~CalculateHash
			(
				GenerateTable(Crc32.Polynomial),
				Crc32.DefaultSeed,
				block, 0, block.Length
			);
	}

	/// <summary>
	/// Calculate CRC32 hash for a block of bytes starting with the initial CRC value
	/// </summary>
	public static uint UpdateCrc(uint crc, byte[] bytes)
	{
		// The result is complemented, and the given crc is used as the raw seed without being
		// complemented first.
		return ~CalculateHash
			(
				GenerateTable(Crc32.Polynomial),
				crc, 
				bytes, 
				0, 
				bytes.Length
			);
	}

	/// <summary>
	/// Calculate CRC32 hash for a block of bytes starting from a given CRC value
	/// using a given polynomial.
	/// </summary>
	public static uint ComputeCrcWithPolynomial(uint polynomial, uint crc, byte[] bytes)
	{
		return ~CalculateHash
			(
				GenerateTable(polynomial),
				crc,
				bytes,
				0, 
				bytes.Length
			);
	}

	// -------------------------------------------------------------------------

	/// <summary>
	/// Generates CRC-32 hash lookup table for a given polynomial
	/// </summary>
	private static uint[] GenerateTable(uint polynomial)
	{
		// Only the default polynomial's table is cached, so a custom polynomial never overwrites
		// it.
		if (polynomial == Crc32.Polynomial)
		{
			if (Crc32.cachedTable != null) 
				return Crc32.cachedTable;
		}

		uint[] table = new uint[256];
		for (int i = 0; i < 256; ++i)
		{
			uint crc = (uint)i;
			// Eight single-bit shifts give one table entry for each possible byte value, 256
			// entries in all.
			for (int j = 0; j < 8; ++j)
			{
				if ((crc & 0x1) == 0x1)
					crc = (crc >> 1) ^ polynomial;
				else
					crc >>= 1;
			}

			table[i] = crc;
		}

		// Two threads may both build the table at the same time; either way the entries are
		// identical.
		if (polynomial == Crc32.Polynomial)
			Crc32.cachedTable = table;

		return table;
	}


	/// <summary>
	/// Calculates CRC value of a portion of given byte array
	/// </summary>
	/// <param name="table">Hash lookup table.</param>
	/// <param name="seed">Initial CRC value.</param>
	/// <param name="buffer">Data to consume.</param>
	/// <param name="start">Starting offset in the buffer.</param>
	/// <param name="stop">Ending offset in the buffer.</param>
	private static uint CalculateHash(uint[] table, uint seed, byte[] buffer, int start, int stop)
	{
		uint crc = seed;
		for (int n = start; n < stop; ++n)
			crc = (crc >> 8) ^ table[buffer[n] ^ (crc & 0xff)];

		return crc;
	}

	/// <summary>
	/// Converts an uint value to array of bytes preserving the
	/// most significant byte first. (network order)
	/// </summary>
	private byte[] UInt32ToBigEndianBytes(uint val)
	{
		return new byte[] {
			(byte)((val >> 24) & 0xFF),
			(byte)((val >> 16) & 0xFF),
			(byte)((val >> 8) & 0xFF),
			(byte)((val & 0xFF))
		};
	}
}
