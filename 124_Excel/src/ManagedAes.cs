/*
 * Decrypts AES data in CBC mode with a managed implementation built on SymmetricAlgorithm. The
 * S-box, its inverse, the round constants and the inverse column-mix tables are computed once into
 * static fields from the GF(2^8) Multiply routine. CreateDecryptor checks the mode and passes key,
 * IV and padding to the nested AesDecryptor, which expands the key and chains blocks through its
 * own IV copy. With padding, TransformBlock withholds the last ciphertext block so
 * TransformFinalBlock can decrypt it and strip the pad; encryption is refused.
 */
using System;
using System.Security.Cryptography;

internal sealed class ManagedAes : SymmetricAlgorithm
{
    private const int BlockSize = 16;

    private static readonly byte[] SBox = GenerateSBox();
    /// <summary>
    /// Static initializers run in textual order, so SBox must stay above this line or
    /// GenerateInverseSBox would receive null.
    /// </summary>
    private static readonly byte[] InverseSBox = GenerateInverseSBox(SBox);
    private static readonly byte[] Rcon = GenerateRcon();
    /// <summary>
    /// Multiples by 9, 11, 13 and 14 are the inverse column-mix coefficients, looked up per byte in
    /// InverseMixColumns.
    /// </summary>
    private static readonly byte[] Mul9 = GenerateMultiplyTable(0x09);
    private static readonly byte[] Mul11 = GenerateMultiplyTable(0x0B);
    private static readonly byte[] Mul13 = GenerateMultiplyTable(0x0D);
    private static readonly byte[] Mul14 = GenerateMultiplyTable(0x0E);

    public ManagedAes()
    {
        // KeySizes(128, 256, 64) allows 128, 192 and 256 bits, the three lengths AesDecryptor
        // accepts; the block is fixed at 128 bits.
        LegalKeySizesValue = new[] { new KeySizes(128, 256, 64) };
        LegalBlockSizesValue = new[] { new KeySizes(BlockSize * 8, BlockSize * 8, 0) };
        FeedbackSizeValue = BlockSize * 8;
        KeySizeValue = 256;
        BlockSizeValue = BlockSize * 8;
        ModeValue = CipherMode.CBC;
        PaddingValue = PaddingMode.PKCS7;
    }

    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        if (key == null)
            throw new ArgumentNullException("key");
        if (iv == null)
            throw new ArgumentNullException("iv");
        // Only the mode is checked here; key and IV lengths are checked by the AesDecryptor
        // constructor.
        if (ModeValue != CipherMode.CBC)
            throw new CryptographicException("Only CBC mode is supported.");

        return new AesDecryptor(key, iv, PaddingValue);
    }

    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        // Every call throws; only the decrypting transform exists.
        throw new NotSupportedException("ManagedAes decrypts only.");
    }

    public override void GenerateIV()
    {
        IVValue = RandomBytes(BlockSize);
    }

    public override void GenerateKey()
    {
        KeyValue = RandomBytes(KeySizeValue / 8);
    }

    private static byte[] RandomBytes(int length)
    {
        byte[] bytes = new byte[length];
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            generator.GetBytes(bytes);
        return bytes;
    }

    private static byte[] GenerateInverseSBox(byte[] box)
    {
        byte[] inverse = new byte[256];
        // Because SBox maps the 256 values one-to-one, each index of inverse is written exactly
        // once.
        for (int i = 0; i < 256; ++i)
            inverse[box[i]] = (byte)i;
        return inverse;
    }

    private static byte[] GenerateSBox()
    {
        byte[] box = new byte[256];

        for (int i = 0; i < 256; ++i) {
            // Each byte is replaced by its multiplicative inverse in GF(2^8), with 0 kept as 0,
            // then passed through the affine step below.
            byte inverse = FindMultiplier((byte)i);

            // Each term XORs in the inverse rotated left by 1 to 4 bits; bits pushed above bit 7
            // are dropped by the final byte cast, so the shifts act as 8-bit rotations. Example: i
            // = 0 gives inverse 0, result 0, box[0] = 0x63.
            int result = inverse;
            result ^= (inverse << 1) | (inverse >> 7);
            result ^= (inverse << 2) | (inverse >> 6);
            result ^= (inverse << 3) | (inverse >> 5);
            result ^= (inverse << 4) | (inverse >> 4);
            box[i] = (byte)(result ^ 0x63);
        }

        return box;
    }

    private static byte FindMultiplier(byte value)
    {
        if (value == 0)
            return 0;

        // Brute-force search over the nonzero bytes; it runs once per S-box entry during static
        // setup only.
        for (int candidate = 1; candidate < 256; ++candidate) {
            if (Multiply(value, (byte)candidate) == 1)
                return (byte)candidate;
        }

        return 0;
    }

    private static byte[] GenerateRcon()
    {
        // Each entry doubles the previous one in GF(2^8): 0x01, 0x02 up to 0x80, then 0x80 times 2
        // reduces to 0x1B, then 0x36. Ten entries cover the largest index ExpandKey uses, 9 for a
        // 16-byte key.
        byte value = 1;
        byte[] rcon = new byte[10];

        for (int i = 0; i < rcon.Length; ++i) {
            rcon[i] = value;
            value = Multiply(value, 0x02);
        }

        return rcon;
    }

    private static byte[] GenerateMultiplyTable(byte factor)
    {
        byte[] table = new byte[256];
        for (int i = 0; i < 256; ++i)
            table[i] = Multiply((byte)i, factor);
        return table;
    }

    /// <summary>
    /// Shift-and-add multiplication: for each set bit of right the current a is XORed into result,
    /// and a is doubled each step, reduced with 0x1B when bit 7 shifts out. Example: Multiply(0x80,
    /// 0x02) skips bit 0, doubles 0x80 to 0x1B, then adds it for bit 1, returning 0x1B.
    /// </summary>
    private static byte Multiply(byte left, byte right)
    {
        int result = 0;
        int a = left;

        for (int i = 0; i < 8 && right != 0; ++i) {
            if ((right & 0x01) != 0)
                result ^= a;

            bool carry = (a & 0x80) != 0;
            a = (a << 1) & 0xFF;
            if (carry)
                a ^= 0x1B;
            right >>= 1;
        }

        return (byte)result;
    }

    /// <summary>
    /// One-shot CBC transform; its iv copy is overwritten with each ciphertext block, so
    /// CanReuseTransform reports false.
    /// </summary>
    private sealed class AesDecryptor : ICryptoTransform
    {
        private readonly byte[] expandedKey;
        private readonly int rounds;
        private readonly PaddingMode padding;
        private readonly byte[] iv = new byte[BlockSize];
        /// <summary>
        /// Scratch buffers reused for every block; previous holds the withheld ciphertext block
        /// while holdFinalBlock is true.
        /// </summary>
        private readonly byte[] cipher = new byte[BlockSize];
        private readonly byte[] plain = new byte[BlockSize];
        private readonly byte[] previous = new byte[BlockSize];
        private bool holdFinalBlock;

        public AesDecryptor(byte[] key, byte[] iv, PaddingMode padding)
        {
            if (key.Length != 128 / 8 && key.Length != 192 / 8 && key.Length != 256 / 8)
                throw new CryptographicException("Invalid key size.");
            if (iv.Length != BlockSize)
                throw new CryptographicException("Invalid initialization vector size.");

            // Rounds from key length in bytes: 16 gives 10, 24 gives 12, 32 gives 14.
            rounds = key.Length / 4 + 6;
            expandedKey = ExpandKey(key, rounds);
            this.padding = padding;
            Buffer.BlockCopy(iv, 0, this.iv, 0, BlockSize);
        }

        public bool CanReuseTransform => false;

        public bool CanTransformMultipleBlocks => true;

        public int InputBlockSize => BlockSize;

        public int OutputBlockSize => BlockSize;

        public void Dispose()
        {
            Array.Clear(expandedKey, 0, expandedKey.Length);
            Array.Clear(iv, 0, iv.Length);
        }

        public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
        {
            if (inputCount % BlockSize != 0)
                throw new CryptographicException("Input length is not a whole number of blocks.");
            // Empty input returns before touching the held block, leaving holdFinalBlock
            // unchanged.
            if (inputCount == 0)
                return 0;

            if (!HasPadding)
                return DecryptBlocks(input, inputOffset, inputCount, output, outputOffset);

            // The last block of each call is held back because it may carry pad bytes; a block
            // held from the previous call is written first, keeping CBC order. Example: a first
            // 48-byte call writes 32 and holds 16; a following 32-byte call writes the held 16
            // plus 16, holds the last 16 and returns 32.
            int written = 0;
            if (holdFinalBlock)
                written += DecryptBlocks(previous, 0, BlockSize, output, outputOffset);

            written += DecryptBlocks(input, inputOffset, inputCount - BlockSize, output, outputOffset + written);
            // iv now equals the ciphertext just before this block, so decrypting it later chains
            // correctly.
            Buffer.BlockCopy(input, inputOffset + inputCount - BlockSize, previous, 0, BlockSize);
            holdFinalBlock = true;
            return written;
        }

        public byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount)
        {
            // A held block exists only with padding; it is decrypted ahead of any remaining input.
            int outputSize = (HasPadding && holdFinalBlock) ? BlockSize : 0;
            int totalSize = outputSize + inputCount;
            if (totalSize == 0)
                return new byte[0];

            byte[] plainText = new byte[totalSize];
            int offset = 0;

            if (outputSize != 0) {
                offset += DecryptBlocks(previous, 0, BlockSize, plainText, 0);
                holdFinalBlock = false;
            }

            // DecryptBlocks throws if inputCount is not a multiple of 16.
            if (inputCount != 0)
                DecryptBlocks(input, inputOffset, inputCount, plainText, offset);

            if (!HasPadding)
                return plainText;

            // Every padded mode is handled alike: the last plaintext byte is read as the pad
            // length and that many bytes are dropped. Example: 32 bytes ending in 0x05 return the
            // first 27; 0 or above 16 throws.
            int paddingLength = plainText[plainText.Length - 1];
            if (paddingLength <= 0 || paddingLength > BlockSize || paddingLength > plainText.Length)
                throw new CryptographicException("Invalid padding.");

            byte[] trimmed = new byte[plainText.Length - paddingLength];
            Buffer.BlockCopy(plainText, 0, trimmed, 0, trimmed.Length);
            return trimmed;
        }

        private bool HasPadding
        {
            get
            {
                // None and Zeros count as unpadded, so output keeps every decrypted byte,
                // including any zero fill.
                return padding != PaddingMode.None &&
                    padding != PaddingMode.Zeros;
            }
        }

        private int DecryptBlocks(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
        {
            if (inputCount % BlockSize != 0)
                throw new CryptographicException("Input length is not a whole number of blocks.");

            int written = 0;
            for (int offset = 0; offset < inputCount; offset += BlockSize) {
                // Ciphertext is saved in cipher before output is written, so the chain stays
                // correct even when output overlaps input.
                Buffer.BlockCopy(input, inputOffset + offset, cipher, 0, BlockSize);
                Buffer.BlockCopy(cipher, 0, plain, 0, BlockSize);

                InverseCipher(plain);

                for (int i = 0; i < BlockSize; ++i)
                    output[outputOffset + written + i] = (byte)(plain[i] ^ iv[i]);

                // This ciphertext becomes the chaining value for the next block, including one in
                // a later call.
                Buffer.BlockCopy(cipher, 0, iv, 0, BlockSize);
                written += BlockSize;
            }

            return written;
        }

        /// <summary>
        /// Undoes the rounds in reverse: the last round key first, then per middle round inverse
        /// shift, inverse substitution, round key and inverse column mix, and a final round without
        /// the column mix ending on round key 0.
        /// </summary>
        private void InverseCipher(byte[] block)
        {
            AddRoundKey(block, rounds);

            for (int round = rounds - 1; round >= 1; --round) {
                InverseShiftRows(block);
                InverseSubBytes(block);
                AddRoundKey(block, round);
                InverseMixColumns(block);
            }

            InverseShiftRows(block);
            InverseSubBytes(block);
            AddRoundKey(block, 0);
        }

        private void AddRoundKey(byte[] block, int round)
        {
            // Round r uses expanded-key bytes r*16 to r*16+15; with a 16-byte key round 10 reads
            // 160 to 175 of 176.
            int roundOffset = round * BlockSize;
            for (int i = 0; i < BlockSize; ++i)
                block[i] ^= expandedKey[roundOffset + i];
        }

        private static void InverseSubBytes(byte[] block)
        {
            for (int i = 0; i < BlockSize; ++i)
                block[i] = InverseSBox[block[i]];
        }

        /// <summary>
        /// The block is column-major, index = column*4 + row. Row 1 (1, 5, 9, 13) moves right one
        /// column, row 2 swaps bytes two apart, row 3 (3, 7, 11, 15) moves left one, which equals
        /// right three.
        /// </summary>
        private static void InverseShiftRows(byte[] block)
        {
            byte temp = block[13];
            block[13] = block[9];
            block[9] = block[5];
            block[5] = block[1];
            block[1] = temp;

            temp = block[2];
            block[2] = block[10];
            block[10] = temp;

            temp = block[3];
            block[3] = block[7];
            block[7] = block[11];
            block[11] = block[15];
            block[15] = temp;

            temp = block[6];
            block[6] = block[14];
            block[14] = temp;
        }

        private static void InverseMixColumns(byte[] block)
        {
            // Each column is multiplied by the inverse mix matrix; c0 to c3 are read first because
            // the column is overwritten in place.
            for (int column = 0; column < 4; ++column) {
                int offset = column * 4;
                byte c0 = block[offset];
                byte c1 = block[offset + 1];
                byte c2 = block[offset + 2];
                byte c3 = block[offset + 3];

                block[offset] = (byte)(Mul14[c0] ^ Mul11[c1] ^ Mul13[c2] ^ Mul9[c3]);
                block[offset + 1] = (byte)(Mul9[c0] ^ Mul14[c1] ^ Mul11[c2] ^ Mul13[c3]);
                block[offset + 2] = (byte)(Mul13[c0] ^ Mul9[c1] ^ Mul14[c2] ^ Mul11[c3]);
                block[offset + 3] = (byte)(Mul11[c0] ^ Mul13[c1] ^ Mul9[c2] ^ Mul14[c3]);
            }
        }

        private static byte[] ExpandKey(byte[] key, int rounds)
        {
            // Produces 4*(rounds+1) words: 44, 52 or 60 for 16-, 24- or 32-byte keys. The first
            // keyWords words are the key; each later word is word i-keyWords XORed with a
            // transform of word i-1.
            int keyWords = key.Length / 4;
            int words = 4 * (rounds + 1);
            byte[] expanded = new byte[words * 4];
            byte[] temp;

            Buffer.BlockCopy(key, 0, expanded, 0, key.Length);

            for (int i = keyWords; i < words; ++i) {
                Buffer.BlockCopy(expanded, (i - 1) * 4, temp = new byte[4], 0, 4);

                // At each multiple of keyWords the word is rotated left one byte, substituted
                // through SBox, and its first byte XORed with Rcon[i/keyWords - 1]; for a 24-byte
                // key the largest index is 51/6 - 1 = 7.
                if (i % keyWords == 0) {
                    byte first = temp[0];
                    temp[0] = SBox[temp[1]];
                    temp[1] = SBox[temp[2]];
                    temp[2] = SBox[temp[3]];
                    temp[3] = SBox[first];
                    temp[0] = (byte)(temp[0] ^ Rcon[i / keyWords - 1]);
                }
                else if (keyWords > 6 && i % keyWords == 4) {
                    for (int part = 0; part < 4; ++part)
                        temp[part] = SBox[temp[part]];
                }

                for (int part = 0; part < 4; ++part)
                    expanded[i * 4 + part] = (byte)(expanded[(i - keyWords) * 4 + part] ^ temp[part]);
            }

            return expanded;
        }
    }
}
