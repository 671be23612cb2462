/*
 * Implements AES decryption in CBC mode as a SymmetricAlgorithm whose encryptor always throws. The
 * static constructor builds the S-box, its inverse, the round constants and the GF(2^8) multiply
 * tables once from the Multiply routine. The nested decryptor reads these tables during key
 * expansion and block decryption. CreateDecryptor passes the key, IV and padding mode to
 * AesCbcDecryptor, which expands the key into round keys and keeps the previous ciphertext block
 * as chaining state. Callers feed whole 16-byte blocks to TransformBlock and finish with
 * TransformFinalBlock, which strips padding.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// A managed AES implementation that supports decryption in CBC mode only.
/// </summary>
internal sealed class ManagedAes : SymmetricAlgorithm
{
    private static readonly byte[] SBox;
    private static readonly byte[] InvSBox;
    private static readonly byte[] RoundConstants;
    private static readonly byte[] Mul9;
    private static readonly byte[] Mul11;
    private static readonly byte[] Mul13;
    private static readonly byte[] Mul14;

    /// <summary>
    /// Order matters: InvSBox is built from SBox, and every table must exist before any decryptor
    /// expands a key or decrypts a block.
    /// </summary>
    static ManagedAes()
    {
        SBox = BuildSBox();
        InvSBox = InvertTable(SBox);
        RoundConstants = BuildRoundConstants();
        Mul9 = BuildMultiplyTable(9);
        Mul11 = BuildMultiplyTable(11);
        Mul13 = BuildMultiplyTable(13);
        Mul14 = BuildMultiplyTable(14);
    }

    public ManagedAes()
    {
        // Key sizes from 128 to 256 in steps of 64 allow 128, 192 and 256 bits, which matches the
        // 16, 24 or 32 byte keys the decryptor accepts; the block size is fixed at 128 bits.
        LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 256, 64) };
        LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
        BlockSizeValue = 128;
        KeySizeValue = 256;
        FeedbackSizeValue = 128;
        ModeValue = CipherMode.CBC;
        PaddingValue = PaddingMode.PKCS7;
    }

    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        if (key == null)
            throw new ArgumentNullException("key");
        if (iv == null)
            throw new ArgumentNullException("iv");
        // Only the mode is checked here; a key or IV of the wrong length is rejected later by the
        // decryptor constructor.
        if (ModeValue != CipherMode.CBC)
            throw new CryptographicException("Only CBC mode is supported.");

        return new AesCbcDecryptor(key, iv, PaddingValue);
    }

    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        throw new NotSupportedException("ManagedAes decrypts only.");
    }

    public override void GenerateIV()
    {
        // 16 bytes matches the fixed 128-bit block size.
        IVValue = RandomBytes(16);
    }

    public override void GenerateKey()
    {
        // With the default KeySizeValue of 256 this yields 32 bytes.
        KeyValue = RandomBytes(KeySizeValue / 8);
    }

    private static byte[] RandomBytes(int count)
    {
        byte[] bytes = new byte[count];
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            generator.GetBytes(bytes);
        return bytes;
    }

    /// <summary>
    /// Assumes table is a permutation of 0 to 255, so that each output byte maps back to the index
    /// that produced it.
    /// </summary>
    private static byte[] InvertTable(byte[] table)
    {
        byte[] inverse = new byte[256];
        for (int i = 0; i < 256; i++)
            inverse[table[i]] = (byte)i;
        return inverse;
    }

    /// <summary>
    /// For each byte, takes its inverse in GF(2^8) and XORs in that inverse rotated left by 1 to 4
    /// bits, then 99. The shifts leave bits above bit 7, which the final byte cast drops, so each
    /// shift pair acts as an 8-bit rotation.
    /// </summary>
    private static byte[] BuildSBox()
    {
        byte[] table = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            byte inverse = MultiplicativeInverse((byte)i);
            int value = inverse;
            value ^= inverse << 1 | inverse >> 7;
            value ^= inverse << 2 | inverse >> 6;
            value ^= inverse << 3 | inverse >> 5;
            value ^= inverse << 4 | inverse >> 4;
            value ^= 99;
            table[i] = (byte)value;
        }
        return table;
    }

    /// <summary>
    /// Searches all 255 nonzero candidates by brute force; zero has no inverse and maps to 0, as
    /// the S-box construction requires. This runs only during static setup.
    /// </summary>
    private static byte MultiplicativeInverse(byte value)
    {
        if (value == 0)
            return 0;

        for (int candidate = 1; candidate < 256; candidate++)
        {
            if (Multiply(value, (byte)candidate) == 1)
                return (byte)candidate;
        }
        return 0;
    }

    /// <summary>
    /// Each constant doubles the previous one in GF(2^8): 1, 2, 4 up to 128, then 128 times 2 wraps
    /// to 27. Ten entries cover the largest index ExpandKey reaches, which is 9 for 128-bit keys.
    /// </summary>
    private static byte[] BuildRoundConstants()
    {
        byte[] constants = new byte[10];
        byte value = 1;
        for (int i = 0; i < constants.Length; i++)
        {
            constants[i] = value;
            value = Multiply(value, 2);
        }
        return constants;
    }

    /// <summary>
    /// Precomputes factor times every byte so that InvMixColumns uses table lookups instead of
    /// calling Multiply for each byte.
    /// </summary>
    private static byte[] BuildMultiplyTable(byte factor)
    {
        byte[] table = new byte[256];
        for (int i = 0; i < 256; i++)
            table[i] = Multiply((byte)i, factor);
        return table;
    }

    /// <summary>
    /// Shift-and-add multiplication in GF(2^8): for each set bit of right, XOR in the current
    /// value, then double value, reducing by 27 when bit 7 overflows. Example: 2 times 3 first
    /// gives 2, then value 4 is XORed in for 6. Doubling 128 gives 0 XOR 27 = 27.
    /// </summary>
    private static byte Multiply(byte left, byte right)
    {
        int value = left;
        int factor = right;
        int result = 0;
        while (factor != 0)
        {
            if ((factor & 1) != 0)
                result ^= value;

            bool highBit = (value & 128) != 0;
            value = value << 1 & 255;
            if (highBit)
                value ^= 27;
            factor >>= 1;
        }
        return (byte)result;
    }

    /// <summary>
    /// Decrypts AES data in CBC mode.
    /// </summary>
    private sealed class AesCbcDecryptor : ICryptoTransform, IDisposable
    {
        /// <summary>
        /// Holds rounds + 1 round keys of 16 bytes each; AddRoundKey indexes them as round * 16.
        /// </summary>
        private readonly byte[] roundKeys;
        private readonly int rounds;
        private readonly PaddingMode padding;
        /// <summary>
        /// Set while heldBlock holds ciphertext that is not yet decrypted; only padded decryption
        /// uses it.
        /// </summary>
        private bool hasHeldBlock;
        /// <summary>
        /// The CBC chaining value. It starts as the IV and is replaced by each ciphertext block
        /// once that block is decrypted, so it carries state across TransformBlock calls.
        /// </summary>
        private readonly byte[] previousBlock = new byte[16];
        /// <summary>
        /// Copy of the current ciphertext block, taken before any output is written. Decrypting in
        /// place over the input buffer therefore still chains from the original ciphertext.
        /// </summary>
        private readonly byte[] cipherBlock = new byte[16];
        private readonly byte[] workBlock = new byte[16];
        private readonly byte[] heldBlock = new byte[16];

        public AesCbcDecryptor(byte[] key, byte[] iv, PaddingMode padding)
        {
            if (key.Length != 16 && key.Length != 24 && key.Length != 32)
                throw new CryptographicException("Invalid key size.");
            if (iv.Length != 16)
                throw new CryptographicException("Invalid initialization vector size.");

            this.padding = padding;
            // Keys of 16, 24 and 32 bytes give 10, 12 and 14 rounds.
            rounds = key.Length / 4 + 6;
            roundKeys = ExpandKey(key, rounds);
            Buffer.BlockCopy(iv, 0, previousBlock, 0, 16);
        }

        public bool CanReuseTransform
        {
            get { return false; }
        }

        public bool CanTransformMultipleBlocks
        {
            get { return true; }
        }

        public int InputBlockSize
        {
            get { return 16; }
        }

        public int OutputBlockSize
        {
            get { return 16; }
        }

        public void Dispose()
        {
            // Zeroes the round keys and the chaining value.
            Array.Clear(roundKeys, 0, roundKeys.Length);
            Array.Clear(previousBlock, 0, previousBlock.Length);
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount,
            byte[] outputBuffer, int outputOffset)
        {
            if (inputCount % 16 != 0)
                throw new CryptographicException("Input length is not a whole number of blocks.");
            if (inputCount == 0)
                return 0;
            // Without padding every block can be written out at once, since TransformFinalBlock
            // has nothing to strip.
            if (!UsesPadding)
                return DecryptBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);

            // the last block is held back so that padding can be removed in the final call
            int written = 0;
            // The held block comes before this input in the ciphertext stream, so it must be
            // decrypted first to keep previousBlock chaining in order. Example: a first call with
            // 32 bytes outputs 16 and holds 16; a next call with 16 bytes outputs the held 16 and
            // holds the new block. The first call therefore returns inputCount minus 16, and later
            // calls return inputCount.
            if (hasHeldBlock)
                written += DecryptBlocks(heldBlock, 0, 16, outputBuffer, outputOffset);
            written += DecryptBlocks(inputBuffer, inputOffset, inputCount - 16,
                outputBuffer, outputOffset + written);
            Buffer.BlockCopy(inputBuffer, inputOffset + inputCount - 16, heldBlock, 0, 16);
            hasHeldBlock = true;
            return written;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // A held block exists only in padded mode; together with any remaining input it forms
            // the tail from which padding is read. An inputCount that is not a whole number of
            // blocks throws in DecryptBlocks.
            int heldLength = UsesPadding && hasHeldBlock ? 16 : 0;
            int totalLength = heldLength + inputCount;
            if (totalLength == 0)
                return new byte[0];

            byte[] result = new byte[totalLength];
            int written = 0;
            if (heldLength != 0)
            {
                written += DecryptBlocks(heldBlock, 0, 16, result, 0);
                hasHeldBlock = false;
            }
            if (inputCount != 0)
                DecryptBlocks(inputBuffer, inputOffset, inputCount, result, written);

            if (!UsesPadding)
                return result;

            // The last plaintext byte gives the pad length, which must be 1 to 16 and no larger
            // than the result. Example: 32 decrypted bytes ending in 5 return the first 27.
            int padLength = result[result.Length - 1];
            if (padLength <= 0 || padLength > 16 || padLength > result.Length)
                throw new CryptographicException("Invalid padding.");

            byte[] trimmed = new byte[result.Length - padLength];
            Buffer.BlockCopy(result, 0, trimmed, 0, trimmed.Length);
            return trimmed;
        }

        /// <summary>
        /// PKCS7 and any other mode except None and Zeros are stripped by their last length byte.
        /// None and Zeros pass through, so zero padding stays in the output.
        /// </summary>
        private bool UsesPadding
        {
            get { return padding != PaddingMode.None && padding != PaddingMode.Zeros; }
        }

        /// <summary>
        /// count must be a whole number of blocks; the return value, the bytes written, equals
        /// count.
        /// </summary>
        private int DecryptBlocks(byte[] input, int inputOffset, int count,
            byte[] output, int outputOffset)
        {
            if (count % 16 != 0)
                throw new CryptographicException("Input length is not a whole number of blocks.");

            int written = 0;
            for (int offset = 0; offset < count; offset += 16)
            {
                Buffer.BlockCopy(input, inputOffset + offset, cipherBlock, 0, 16);
                Buffer.BlockCopy(cipherBlock, 0, workBlock, 0, 16);
                DecryptBlock(workBlock);
                for (int i = 0; i < 16; i++)
                    output[outputOffset + written + i] = (byte)(workBlock[i] ^ previousBlock[i]);
                Buffer.BlockCopy(cipherBlock, 0, previousBlock, 0, 16);
                written += 16;
            }
            return written;
        }

        /// <summary>
        /// AES key schedule: the key fills the first words. Each later word XORs the word keyWords
        /// back with the previous word, which is rotated, substituted and given a round constant at
        /// every keyWords-th word. Example: a 16-byte key gives 4 key words and 44 words in total,
        /// or 176 bytes.
        /// </summary>
        private static byte[] ExpandKey(byte[] key, int rounds)
        {
            int keyWords = key.Length / 4;
            int totalWords = 4 * (rounds + 1);
            byte[] expanded = new byte[totalWords * 4];
            Buffer.BlockCopy(key, 0, expanded, 0, key.Length);

            byte[] temp = new byte[4];
            for (int word = keyWords; word < totalWords; word++)
            {
                Buffer.BlockCopy(expanded, (word - 1) * 4, temp, 0, 4);
                if (word % keyWords == 0)
                {
                    byte first = temp[0];
                    temp[0] = SBox[temp[1]];
                    temp[1] = SBox[temp[2]];
                    temp[2] = SBox[temp[3]];
                    temp[3] = SBox[first];
                    temp[0] ^= RoundConstants[word / keyWords - 1];
                }
                else if (keyWords > 6 && word % keyWords == 4)
                {
                    // 256-bit keys (8 words) also substitute the word at position 4 of each group
                    // of 8.
                    for (int i = 0; i < 4; i++)
                        temp[i] = SBox[temp[i]];
                }

                for (int i = 0; i < 4; i++)
                    expanded[word * 4 + i] = (byte)(expanded[(word - keyWords) * 4 + i] ^ temp[i]);
            }
            return expanded;
        }

        /// <summary>
        /// Applies the inverse cipher starting from the last round key; the final round skips
        /// InvMixColumns, mirroring encryption. Round keys are used unchanged because AddRoundKey
        /// comes before InvMixColumns.
        /// </summary>
        private void DecryptBlock(byte[] state)
        {
            AddRoundKey(state, rounds);
            for (int round = rounds - 1; round >= 1; round--)
            {
                InvShiftRows(state);
                InvSubBytes(state);
                AddRoundKey(state, round);
                InvMixColumns(state);
            }
            InvShiftRows(state);
            InvSubBytes(state);
            AddRoundKey(state, 0);
        }

        private void AddRoundKey(byte[] state, int round)
        {
            int offset = round * 16;
            for (int i = 0; i < 16; i++)
                state[i] ^= roundKeys[offset + i];
        }

        private static void InvSubBytes(byte[] state)
        {
            for (int i = 0; i < 16; i++)
                state[i] = InvSBox[state[i]];
        }

        /// <summary>
        /// The state is column-major, with byte index row + 4 * column. Row 1 rotates right by one
        /// column, row 2 swaps columns two apart, and row 3 rotates right by three, undoing the
        /// left shifts of encryption; row 0 stays as it is.
        /// </summary>
        private static void InvShiftRows(byte[] state)
        {
            byte temp = state[13];
            state[13] = state[9];
            state[9] = state[5];
            state[5] = state[1];
            state[1] = temp;

            temp = state[2];
            state[2] = state[10];
            state[10] = temp;
            temp = state[6];
            state[6] = state[14];
            state[14] = temp;

            temp = state[3];
            state[3] = state[7];
            state[7] = state[11];
            state[11] = state[15];
            state[15] = temp;
        }

        /// <summary>
        /// Multiplies each 4-byte column by the inverse mix matrix with coefficients 14, 11, 13 and
        /// 9 through the lookup tables. All four inputs are read before any output is written.
        /// </summary>
        private static void InvMixColumns(byte[] state)
        {
            for (int column = 0; column < 4; column++)
            {
                int offset = column * 4;
                byte s0 = state[offset];
                byte s1 = state[offset + 1];
                byte s2 = state[offset + 2];
                byte s3 = state[offset + 3];
                state[offset] = (byte)(Mul14[s0] ^ Mul11[s1] ^ Mul13[s2] ^ Mul9[s3]);
                state[offset + 1] = (byte)(Mul9[s0] ^ Mul14[s1] ^ Mul11[s2] ^ Mul13[s3]);
                state[offset + 2] = (byte)(Mul13[s0] ^ Mul9[s1] ^ Mul14[s2] ^ Mul11[s3]);
                state[offset + 3] = (byte)(Mul11[s0] ^ Mul13[s1] ^ Mul9[s2] ^ Mul14[s3]);
            }
        }
    }
}
