/*
 * Decrypts AES in CBC mode entirely in managed code, exposed through the SymmetricAlgorithm base
 * so callers get an ICryptoTransform from CreateDecryptor; encryption is refused. The static
 * tables are computed once at type initialization from GF(2^8) arithmetic in Multiply and Inverse,
 * and the nested decryptor reads them during key expansion and in every round. Each decryptor owns
 * its round keys and a CBC chain block, so it serves one stream and its blocks must arrive in
 * ciphertext order. In a padded mode the last block of each TransformBlock call is held back until
 * TransformFinalBlock, which strips the padding.
 */
#region Using Directives

using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

#endregion

/// <summary>
/// Raw AES (Rijndael, 128-bit block, 128/192/256-bit key) implemented
/// in managed code. Decrypts only.
/// </summary>
internal sealed class ManagedAes : SymmetricAlgorithm
{
    #region S-box and GF(2^8) tables

    /// <summary>
    /// Declared before InvSBox because static initializers run in textual order and InvertTable
    /// reads this table.
    /// </summary>
    static readonly byte[] SBox = BuildSBox();
    static readonly byte[] InvSBox = InvertTable(SBox);

    /// <summary>
    /// Ten constants, 1, 2, 4 up to 0x80, then 0x1B and 0x36; the largest index used, 9, is reached
    /// only by 128-bit keys.
    /// </summary>
    static readonly byte[] RoundConstants = BuildRoundConstants();
    /// <summary>
    /// Lookup tables for the InvMixColumns coefficients 9, 11, 13 and 14.
    /// </summary>
    static readonly byte[] Mul9 = BuildMulTable(9);
    static readonly byte[] Mul11 = BuildMulTable(11);
    static readonly byte[] Mul13 = BuildMulTable(13);
    static readonly byte[] Mul14 = BuildMulTable(14);

    /// <summary>
    /// Creates an instance with a 128-bit block,
    /// CBC mode and PKCS#7 padding.
    /// </summary>
    public ManagedAes()
    {
        // Sets the protected backing fields directly: legal keys of 128, 192 and 256 bits, and one
        // 128-bit block size.
        LegalKeySizesValue = new KeySizes[]
            { new KeySizes(128, 256, 64) };
        LegalBlockSizesValue = new KeySizes[]
            { new KeySizes(128, 128, 0) };
        // Defaults to a 256-bit key, so GenerateKey yields 32 bytes unless KeySize is changed.
        KeySizeValue = 256;
        BlockSizeValue = 128;
        FeedbackSizeValue = 128;
        ModeValue = CipherMode.CBC;
        PaddingValue = PaddingMode.PKCS7;
    }

    /// <summary>
    /// Creates a decryptor that inverts the raw AES block cipher.
    /// </summary>
    public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
    {
        if (rgbKey == null)
            throw new ArgumentNullException("key");
        if (rgbIV == null)
            throw new ArgumentNullException("iv");
        // Only CBC is implemented, so any other mode fails here rather than inside the transform.
        if (ModeValue != CipherMode.CBC)
            throw new CryptographicException("Only CBC mode is supported.");

        // Key and IV lengths are checked by the decryptor's constructor, not here.
        return new AesDecryptor(rgbKey, rgbIV, PaddingValue);
    }

    /// <summary>
    /// Creating an encryptor is unsupported; this class decrypts only.
    /// </summary>
    public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
    {
        throw new NotSupportedException("ManagedAes decrypts only.");
    }

    /// <summary>
    /// Generates a random 16-byte initialization vector.
    /// </summary>
    public override void GenerateIV()
    {
        // 16 bytes matches the only legal 128-bit block size.
        IVValue = CreateRandomBytes(16);
    }

    /// <summary>
    /// Generates a random key of the configured size.
    /// </summary>
    public override void GenerateKey()
    {
        KeyValue = CreateRandomBytes(KeySizeValue / 8);
    }

    static byte[] CreateRandomBytes(int count)
    {
        byte[] bytes = new byte[count];
        using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            generator.GetBytes(bytes);
        return bytes;
    }

    /// <summary>
    /// Requires table to be a permutation of 0..255; each value then maps back to its index.
    /// </summary>
    static byte[] InvertTable(byte[] table)
    {
        byte[] inverse = new byte[256];
        for (int i = 0; i < 256; i++)
            inverse[table[i]] = (byte)i;
        return inverse;
    }

    /// <summary>
    /// Builds the AES S-box from its standard closed-form definition:
    /// the multiplicative inverse in GF(2^8) followed by the fixed
    /// affine transformation, so no literal table is embedded.
    /// </summary>
    static byte[] BuildSBox()
    {
        byte[] box = new byte[256];
        // Worked case: i = 0 has inverse 0, so every rotation term is 0 and box[0] = 0x63.
        for (int i = 0; i < 256; i++)
        {
            byte inverse = Inverse((byte)i);
            byte value = inverse;
            // The cast to byte drops the high bits of the int shift, so each pair forms an 8-bit
            // left rotation by 1, 2, 3 and 4.
            value ^= (byte)((inverse << 1) | (inverse >> 7));
            value ^= (byte)((inverse << 2) | (inverse >> 6));
            value ^= (byte)((inverse << 3) | (inverse >> 5));
            value ^= (byte)((inverse << 4) | (inverse >> 4));
            value ^= 0x63;
            box[i] = value;
        }
        return box;
    }

    /// <summary>
    /// Brute-force search for the element whose product with value is 1; zero has no inverse and
    /// maps to 0 by the S-box convention. Runs only during type initialization.
    /// </summary>
    static byte Inverse(byte value)
    {
        if (value == 0)
            return 0;
        for (int i = 1; i <= 255; i++)
            if (Multiply(value, (byte)i) == 1)
                return (byte)i;
        return 0;
    }

    static byte[] BuildRoundConstants()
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

    static byte[] BuildMulTable(byte factor)
    {
        byte[] table = new byte[256];
        for (int i = 0; i < 256; i++)
            table[i] = Multiply((byte)i, factor);
        return table;
    }

    /// <summary>
    /// Minimal Russian Peasant multiplication in GF(2^8) with the
    /// AES reduction polynomial (0x11B).
    /// </summary>
    static byte Multiply(byte left, byte right)
    {
        // d holds left times successive powers of two, i the bits of right not yet used, j the
        // accumulated XOR sum.
        int d = left;
        int i, j;
        i = right;
        j = 0;

        while (i != 0)
        {
            if ((i & 1) != 0)
            {
                j ^= d;
            }

            // If bit 7 would shift out, the product passes x^8 and is reduced by XORing 0x1B, the
            // low byte of 0x11B. Example: Multiply(0x80, 2) shifts 0x80 to 0x00, reduces it to
            // 0x1B, adds it on the next bit and returns 0x1B.
            bool m = (d & 0x80) != 0;
            d = (d << 1) & 0xFF;
            if (m)
            {
                d ^= 0x1B;
            }

            i >>= 1;
        }
        return (byte)j;
    }

    /// <summary>
    /// Minimal raw AES block cipher supporting decryption with a 128-,
    /// 192- or 256-bit key in CBC mode with PKCS#7 style padding.
    /// </summary>
    private sealed class AesDecryptor : ICryptoTransform
    {
        /// <summary>
        /// Expanded key schedule, 16 bytes per round plus one: 176, 208 or 240 bytes.
        /// </summary>
        readonly byte[] roundKeys;
        readonly int rounds;
        readonly PaddingMode padding;
        /// <summary>
        /// True while heldBlock holds a ciphertext block withheld by an earlier TransformBlock
        /// call.
        /// </summary>
        bool hasHeldBlock;

        /// <summary>
        /// Previous ciphertext block for CBC, starting as the IV and replaced after each decrypted
        /// block.
        /// </summary>
        readonly byte[] chainBlock = new byte[16];
        /// <summary>
        /// Saved copy of the current ciphertext, so the chain stays right even when output
        /// overwrites input in the same buffer.
        /// </summary>
        readonly byte[] cipherBlock = new byte[16];
        readonly byte[] workBlock = new byte[16];
        readonly byte[] heldBlock = new byte[16];

        public AesDecryptor(byte[] key, byte[] iv, PaddingMode paddingMode)
        {
            if (key.Length != 16 && key.Length != 24 && key.Length != 32)
                throw new CryptographicException("Invalid key size.");
            if (iv.Length != 16)
                throw new CryptographicException("Invalid initialization vector size.");

            padding = paddingMode;
            // 16-, 24- and 32-byte keys give 10, 12 and 14 rounds.
            rounds = key.Length / 4 + 6;
            roundKeys = ExpandKey(key, rounds);
            Buffer.BlockCopy(iv, 0, chainBlock, 0, 16);
        }

        public bool CanReuseTransform
        {
            // Not reusable: chainBlock and heldBlock carry state across calls and are never reset
            // to the IV.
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
            // Wipes the key schedule and chain state; decrypting after this gives wrong output.
            Array.Clear(roundKeys, 0, roundKeys.Length);
            Array.Clear(chainBlock, 0, chainBlock.Length);
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            // Partial blocks are rejected; an empty call returns 0 before held state is touched.
            if (inputCount % 16 != 0)
                throw new CryptographicException("Input length is not a whole number of blocks.");
            if (inputCount == 0)
                return 0;

            // Without padding no block needs inspecting at the end, so every block is emitted at
            // once.
            if (!HasPadding)
            {
                return DecryptBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
            }

            // The last block could be the final padded one, so it is held until the next call or
            // TransformFinalBlock. Example: 48 input bytes with a block already held write 16 + 32
            // = 48 bytes and hold the last 16.
            int written = 0;
            // The held block comes before this call's input in the ciphertext, so it is decrypted
            // first to keep the CBC chain in order.
            if (hasHeldBlock)
                written += DecryptBlocks(heldBlock, 0, 16, outputBuffer, outputOffset);

            written += DecryptBlocks(inputBuffer, inputOffset, inputCount - 16, outputBuffer, outputOffset + written);
            Buffer.BlockCopy(inputBuffer, inputOffset + inputCount - 16, heldBlock, 0, 16);
            hasHeldBlock = true;
            return written;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // Only padded modes ever hold a block.
            int heldCount = (HasPadding && hasHeldBlock) ? 16 : 0;
            int total = heldCount + inputCount;
            if (total == 0)
                return new byte[0];

            byte[] output = new byte[total];
            int written = 0;
            if (heldCount != 0)
            {
                written += DecryptBlocks(heldBlock, 0, 16, output, 0);
                hasHeldBlock = false;
            }

            // DecryptBlocks throws if inputCount is not a multiple of 16.
            if (inputCount != 0)
                DecryptBlocks(inputBuffer, inputOffset, inputCount, output, written);

            if (!HasPadding)
            {
                return output;
            }

            // The last plaintext byte gives the pad length, and only its range is checked before
            // trimming. Example: 16 output bytes ending in 0x04 return the first 12.
            int padCount = output[output.Length - 1];
            if (padCount <= 0 || padCount > 16 || padCount > output.Length)
                throw new CryptographicException("Invalid padding.");

            byte[] result = new byte[output.Length - padCount];
            Buffer.BlockCopy(output, 0, result, 0, result.Length);
            return result;
        }

        bool HasPadding
        {
            // None and Zeros count as unpadded, so Zeros output keeps its trailing zero bytes;
            // every other mode is trimmed by the last byte alone.
            get { return padding != PaddingMode.None && padding != PaddingMode.Zeros; }
        }

        /// <summary>
        /// Decrypts whole blocks from input into output, advancing chainBlock, and returns the
        /// bytes written.
        /// </summary>
        int DecryptBlocks(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
        {
            if (count % 16 != 0)
                throw new CryptographicException("Input length is not a whole number of blocks.");

            int written = 0;

            // CBC: each plaintext block is the inverse cipher of C_i XOR C_(i-1), with the IV
            // standing in for C_0.
            for (int j = 0; j < count; j += 16)
            {
                System.Buffer.BlockCopy(input, inputOffset + j, cipherBlock, 0, 16);
                System.Buffer.BlockCopy(cipherBlock, 0, workBlock, 0, 16);
                DecryptBlock(workBlock);

                for (int f = 0; f < 16; f++)
                {
                    output[outputOffset + written + f] = (byte)(workBlock[f] ^ chainBlock[f]);
                }

                System.Buffer.BlockCopy(cipherBlock, 0, chainBlock, 0, 16);
                written += 16;
            }
            return written;
        }

        static byte[] ExpandKey(byte[] key, int roundCount)
        {
            // Number of 4-byte words: 44, 52 or 60 for 10, 12 or 14 rounds.
            int wordCount = 4 * (roundCount + 1);
            byte[] expanded = new byte[wordCount * 4];
            System.Buffer.BlockCopy(key, 0, expanded, 0, key.Length);
            int keyWords = key.Length / 4;
            int g;
            byte[] word = new byte[4];

            for (g = keyWords; g < wordCount; g++)
            {
                System.Buffer.BlockCopy(expanded, (g - 1) * 4, word, 0, 4);

                // At the start of each key-length stride the word is rotated left one byte, passed
                // through the S-box and XORed with the round constant.
                if (g % keyWords == 0)
                {
                    byte first = word[0];
                    word[0] = ManagedAes.SBox[word[1]];
                    word[1] = ManagedAes.SBox[word[2]];
                    word[2] = ManagedAes.SBox[word[3]];
                    word[3] = ManagedAes.SBox[first];
                    word[0] ^= ManagedAes.RoundConstants[g / keyWords - 1];
                }
                else if (keyWords > 6 && g % keyWords == 4)
                {
                    // 256-bit keys (8 words) also substitute the word midway through each stride,
                    // where g % 8 == 4.
                    for (int i = 0; i < 4; i++)
                    {
                        word[i] = ManagedAes.SBox[word[i]];
                    }
                }

                for (int j = 0; j < 4; j++)
                {
                    // Each new word is the word keyWords positions back XOR the transformed
                    // previous word.
                    expanded[g * 4 + j] = (byte)(expanded[(g - keyWords) * 4 + j] ^ word[j]);
                }
            }

            return expanded;
        }

        void DecryptBlock(byte[] state)
        {
            // The inverse cipher starts from the last round key and walks the schedule backward to
            // round 0.
            AddRoundKey(state, rounds);

            for (int i = rounds - 1; i >= 1; i--)
            {
                InvShiftRows(state);
                InvSubBytes(state);
                AddRoundKey(state, i);
                // Applying InvMixColumns after AddRoundKey lets the round keys be used exactly as
                // expanded.
                InvMixColumns(state);
            }

            // The last round has no InvMixColumns, matching the encryption round that lacks
            // MixColumns.
            InvShiftRows(state);
            InvSubBytes(state);
            AddRoundKey(state, 0);
        }

        void AddRoundKey(byte[] state, int round)
        {
            // Round r uses bytes 16r to 16r+15 of the schedule.
            int offset = round * 16;
            for (int d = 0; d < 16; d++)
            {
                state[d] ^= roundKeys[offset + d];
            }
        }

        static void InvSubBytes(byte[] state)
        {
            for (int b = 0; b < 16; b++)
            {
                state[b] = ManagedAes.InvSBox[state[b]];
            }
        }

        /// <summary>
        /// The state is column-major, index = 4 * column + row; row 1 rotates right by one, row 2
        /// by two (two swaps) and row 3 by three.
        /// </summary>
        static void InvShiftRows(byte[] state)
        {
            byte b = state[13];
            state[13] = state[9];
            state[9] = state[5];
            state[5] = state[1];
            state[1] = b;

            b = state[2];
            state[2] = state[10];
            state[10] = b;
            b = state[6];
            state[6] = state[14];
            state[14] = b;

            b = state[3];
            state[3] = state[7];
            state[7] = state[11];
            state[11] = state[15];
            state[15] = b;
        }

        /// <summary>
        /// Multiplies each 4-byte column by the inverse MixColumns matrix, whose rows are 14 11 13
        /// 9 rotated one step per row, through the precomputed tables.
        /// </summary>
        static void InvMixColumns(byte[] state)
        {
            int c;
            byte d, e, f, g;
            for (int b = 0; b < 4; b++)
            {
                c = b * 4;
                d = state[c];
                e = state[c + 1];
                f = state[c + 2];
                g = state[c + 3];

                state[c] = (byte)(
                    ManagedAes.Mul14[d] ^
                    ManagedAes.Mul11[e] ^
                    ManagedAes.Mul13[f] ^
                    ManagedAes.Mul9[g]);

                state[c + 1] = (byte)
                (
                    ManagedAes.Mul9[d] ^
                    ManagedAes.Mul14[e] ^
                    ManagedAes.Mul11[f] ^
                    ManagedAes.Mul13[g]
                );

                state[c + 2] = (byte)(
                    ManagedAes.Mul13[d] ^
                    ManagedAes.Mul9[e] ^
                    ManagedAes.Mul14[f] ^
                    ManagedAes.Mul11[g]);

                state[c + 3] = (byte)(
                    ManagedAes.Mul11[d] ^
                    ManagedAes.Mul13[e] ^
                    ManagedAes.Mul9[f] ^
                    ManagedAes.Mul14[g]
                    );
            }
        }
    }
    #endregion
}
