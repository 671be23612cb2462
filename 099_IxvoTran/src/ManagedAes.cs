using System;
using System.Security.Cryptography;

/// <summary>
/// Advanced Encryption Standard (AES) cipher implemented in managed code.
/// Only decryption is supported.
/// </summary>
sealed class ManagedAes : SymmetricAlgorithm
{
    /// <summary>
    /// Static fields start in textual order, so the inverse table below can read the forward table
    /// already built here.
    /// </summary>
    static readonly byte[] SubstitutionTable = CreateSubstitutionTable();

    /// <summary>
    /// This relies on the forward table being a permutation of 0..255; a repeated entry would
    /// overwrite a slot and leave another at zero.
    /// </summary>
    static readonly byte[] InverseSubstitutionTable = CreateInverseSubstitutionTable(SubstitutionTable);

    /// <summary>
    /// Ten constants are enough for every supported key size. A 16-byte key reads index 9 at most,
    /// and a 32-byte key reads index 6 at most.
    /// </summary>
    static readonly byte[] Rcon = CreateRoundConstants();

    /// <summary>
    /// The factors 9, 11, 13 and 14 are the InvMixColumns coefficients. Each lookup replaces a
    /// field multiplication per byte.
    /// </summary>
    static readonly byte[] Multiply9Table = CreateMultiplicationTable(9);

    static readonly byte[] Multiply11Table = CreateMultiplicationTable(11);

    static readonly byte[] Multiply13Table = CreateMultiplicationTable(13);

    static readonly byte[] Multiply14Table = CreateMultiplicationTable(14);

    /// <summary>
    /// Initializes a new instance of the <see cref="ManagedAes" /> class.
    /// </summary>
    public ManagedAes()
    {
        // Keys of 128, 192 or 256 bits are accepted, in steps of 64.
        LegalKeySizesValue = new KeySizes[] { new KeySizes(minSize: 128, maxSize: 256, skipSize: 64) };

        BlockSizeValue = 128;

        FeedbackSizeValue = 128;

        KeySizeValue = 256;

        // AES fixes the block at 128 bits, so this is the only legal block size.
        LegalBlockSizesValue = new KeySizes[] { new KeySizes(minSize: 128, maxSize: 128, skipSize: 0) };

        // CreateDecryptor rejects any other mode, so these are the only settings that decrypt
        // without further setup.
        ModeValue = CipherMode.CBC;

        PaddingValue = PaddingMode.PKCS7;
    }

    /// <summary>
    /// Creates a symmetric AES decryptor object using the specified key and initialization vector (IV).
    /// </summary>
    /// <param name="key">The secret key to use for the AES decryption.</param>
    /// <param name="iv">The initialization vector to use for the AES decryption.</param>
    /// <returns>A symmetric AES decryptor object.</returns>
    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        if (key == null)
        {
            throw new ArgumentNullException(paramName: "key");
        }

        if (iv == null)
        {
            throw new ArgumentNullException(paramName: "iv");
        }

        // This checks the mode stored on this instance. The decryptor itself always chains in CBC.
        if (ModeValue != CipherMode.CBC)
        {
            throw new CryptographicException("Only CBC mode is supported.");
        }

        // The key and IV passed as arguments are used, not KeyValue or IVValue, so GenerateKey
        // only matters when the caller passes Key back in.
        return new ManagedAes.AesDecryptor(key, iv, PaddingValue);
    }

    /// <summary>
    /// Encryption is not supported.
    /// </summary>
    /// <param name="key">The secret key to use for the AES encryption.</param>
    /// <param name="iv">The initialization vector to use for the AES encryption.</param>
    /// <returns>Never returns.</returns>
    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        throw new NotSupportedException("ManagedAes decrypts only.");
    }

    /// <summary>
    /// Generates a random initialization vector (IV) to use for the algorithm.
    /// </summary>
    public override void GenerateIV()
    {
        // The IV is always 16 bytes, one block, whatever the key size.
        IVValue = GenerateRandomBytes(16);
    }

    /// <summary>
    /// Generates a random key to use for the algorithm.
    /// </summary>
    public override void GenerateKey()
    {
        // The length follows the current key size, for example 256 / 8 = 32 bytes.
        KeyValue = GenerateRandomBytes(KeySizeValue / 8);
    }

    static byte[] GenerateRandomBytes(int count)
    {
        byte[] data = new byte[count];
        // RandomNumberGenerator.Fill is not in .NET Framework; an instance fills the array the same way.
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            rng.GetBytes(data);
        return data;
    }

    static byte[] CreateInverseSubstitutionTable(byte[] sTable)
    {
        byte[] array = new byte[256];

        for (int i = 0; i < 256; i++)
        {
            array[(int)sTable[i]] = (byte)i;
        }

        return array;
    }

    /// <summary>
    /// Creates the S-box (substitution table) using Rijndael's affine transformation over
    /// the multiplicative inverses in GF(2^8).
    /// </summary>
    /// <returns>The S-box (substitution table).</returns>
    static byte[] CreateSubstitutionTable()
    {
        byte[] result = new byte[256];

        for (int i = 0; i < 256; i++)
        {
            // Find the multiplicative inverse.
            byte inverse = MultiplicativeInverse((byte)i);

            // Affine transformation.
            int value = inverse;
            // Each step XORs in the byte rotated left by 1 to 4 bits; the right shift carries the
            // high bits around.
            value ^= inverse << 1 | inverse >> 7;
            value ^= inverse << 2 | inverse >> 6;
            value ^= inverse << 3 | inverse >> 5;
            value ^= inverse << 4 | inverse >> 4;

            // Constant 0x63, decimal 99.
            result[i] = (byte)(value ^ 99);
        }
        return result;
    }

    /// <summary>
    /// Finds the multiplicative inverse of an element in GF(2^8) by exhaustive search.
    /// </summary>
    static byte MultiplicativeInverse(byte element)
    {
        if (0 == element)
        {
            // Zero has no inverse, so it maps to zero; the S-box then maps 0 to 99.
            return 0;
        }

        // The field has an inverse for every nonzero element, so the search always returns inside
        // the loop.
        for (int i = 1; i < 256; i++)
        {
            if (1 == Multiply(element, (byte)i))
            {
                return (byte)i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Generates a multiplication table for a factor, used by the InvMixColumns
    /// operation.
    /// </summary>
    static byte[] CreateMultiplicationTable(byte factor)
    {
        byte[] result = new byte[256];
        byte magnitude;

        for (int i = 0; i < 256; i++)
        {
            magnitude = Multiply((byte)i, factor);

            result[i] = magnitude;
        }

        return result;
    }

    /// <summary>
    /// Produces round constants.
    /// </summary>
    static byte[] CreateRoundConstants()
    {
        byte[] result = new byte[10];

        byte round = 1;

        for (int i = 0; i < result.Length; i++)
        {
            result[i] = round;
            // Doubling in the field gives 1, 2, 4, ..., 128, and then 27 and 54 once the reduction
            // takes over.
            round = Multiply(round, 2);
        }

        return result;
    }

    /// <summary>
    /// Multiplies two polynomials in GF(2^8) modulo (x^8 + x^4 + x^3 + x + 1) and
    /// returns the product.
    /// </summary>
    static byte Multiply(byte first, byte second)
    {
        int product = 0;

        int firstI = first;

        // The loop ends because each pass shifts out one bit of second, so it runs at most 8
        // times.
        while (0 != second)
        {
            if (0 != (second & 1))
            {
                product ^= firstI;
            }

            bool leadingOne = (firstI & 128) != 0;

            // Masking to 8 bits drops x^8. XOR with 27 below adds back its reduced form, x^4 + x^3
            // + x + 1.
            firstI = firstI << 1 & 255;

            if (leadingOne)
            {
                firstI ^= 27;
            }

            second >>= 1;
        }

        return (byte)product;
    }

    /// <summary>
    /// This class decrypts with AES in CBC mode.
    /// </summary>
    sealed class AesDecryptor : ICryptoTransform, IDisposable
    {
        /// <summary>
        /// Holds the chaining block, initially the initialization vector.
        /// </summary>
        readonly byte[] Chain = new byte[16];

        /// <summary>
        /// Holds the last ciphered block, kept back until it is known whether it
        /// is the final one.
        /// </summary>
        readonly byte[] TempEncryption = new byte[16];

        /// <summary>
        /// Holds the ciphered block that is being decrypted.
        /// </summary>
        readonly byte[] TempDecryption = new byte[16];

        /// <summary>
        /// Holds the working copy of the block that is being decrypted.
        /// </summary>
        readonly byte[] NextChain = new byte[16];

        /// <summary>
        /// Holds the Rijndael key schedule.
        /// </summary>
        readonly byte[] Nk;

        /// <summary>
        /// Holds the number of cyphering rounds.
        /// </summary>
        readonly int Nr;

        /// <summary>
        /// Specifies symmetric padding mode.
        /// </summary>
        readonly PaddingMode Padding;

        /// <summary>
        /// Specifies whether a kept-back block is waiting in <see cref="TempEncryption"/>.
        /// </summary>
        bool Final;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagedAes.AesDecryptor"
        /// /> class.
        /// </summary>
        /// <param name="key">An array containing the cyphering secret key. The acceptable
        /// sizes for the cyphering key are 16, 24 and 32 bytes.</param>
        /// <param name="iv">An array containing the initial chaining block (initial vector
        /// or IV). The size must be 16 bytes.</param>
        /// <param name="padding">Specifies symmetric padding mode.</param>
        public AesDecryptor(byte[] key, byte[] iv, PaddingMode padding)
        {
            // Get key schedule.
            if (16 == key.Length || 24 == key.Length || 32 == key.Length)
            {
                // Round count from key length: 16 bytes gives 10 rounds, 24 gives 12, 32 gives 14.
                Nr = key.Length / 4 + 6;

                // The schedule is built before the IV check, so an invalid IV still costs one key
                // expansion before the exception.
                Nk = ExpandKey(key, Nr);

                if (16 != iv.Length)
                {
                    throw new CryptographicException("Invalid initialization vector size.");
                }

                // The IV is copied, so changes the caller makes to its array later do not affect
                // the chain.
                Buffer.BlockCopy(src: iv, srcOffset: 0, dst: Chain, dstOffset: 0, count: 16);

                Padding = padding;
            }
            else
            {
                throw new CryptographicException("Invalid key size.");
            }
        }

        /// <summary>
        /// Specifies whether the current instance can be reused.
        /// </summary>
        public bool CanReuseTransform
        {
            // Chain and Final carry state from one call to the next, so one instance serves
            // exactly one message.
            get 
            { 
                return false; 
            }
        }

        /// <summary>
        /// Specifies whether the current instance has multiple blocks.
        /// </summary>
        public bool CanTransformMultipleBlocks
        {
            get 
            { 
                return true; 
            }
        }

        /// <summary>
        /// Gets the input block size.
        /// </summary>
        public int InputBlockSize
        {
            get 
            { 
                return 16; 
            }
        }

        /// <summary>
        /// Gets the output block size.
        /// </summary>
        public int OutputBlockSize
        {
            get 
            { 
                return 16; 
            }
        }

        /// <summary>
        /// Releases all resources used by the current instance of the
        /// <see cref="AesDecryptor"/> class.
        /// </summary>
        public void Dispose()
        {
            Destroy();
        }

        /// <summary>
        /// Overwrites sensitive data.
        /// </summary>
        void Destroy()
        {
            Array.Clear(Nk, 0, Nk.Length);

            Array.Clear(Chain, 0, Chain.Length);
        }

        /// <summary>
        /// Transforms the specified region of the input byte array and copies the resulting
        /// transform to the specified region of the output byte array.
        /// </summary>
        public int TransformBlock(byte[] inputBuffer, int inputOffset, int
            inputCount, byte[] outputBuffer, int outputOffset)
        {
            // Only supports a whole number of blocks at a time.
            if (inputCount % 16 != 0)
            {
                throw new CryptographicException("Input length is " +
                    "not a whole number of blocks.");
            }

            if (0 == inputCount)
            {
                return 0;
            }

            // With None or Zeros padding nothing is stripped, so blocks are decrypted straight
            // through without holding any back.
            if (false == CanCorruptFinalBlock)
            {
                return DecryptBlocks(inputBuffer, inputOffset,
                    inputCount, outputBuffer, outputOffset);
            }

            int count = 0;

            // The block held back on the previous call is now known not to be the last, so it is
            // emitted first.
            if (true == Final)
            {
                count += DecryptBlocks(TempEncryption, 0, 16, outputBuffer, outputOffset);
            }

            // Example with 48 input bytes and a pending block: 16 + 32 bytes are written and 16
            // are kept back. The output count can therefore equal the input count, not input minus
            // 16.
            count += DecryptBlocks(inputBuffer, inputOffset, inputCount - 16, outputBuffer, outputOffset + count);

            // Keep the last block back.
            Buffer.BlockCopy(src: inputBuffer, srcOffset: inputOffset + inputCount - 16, 
                dst: TempEncryption, dstOffset: 0, count: 16);

            // The held-back block is only decrypted later, in TransformFinalBlock or the next
            // TransformBlock, so the chain is still positioned correctly.
            Final = true;

            return count;
        }

        /// <summary>
        /// Transforms the specified region of the specified byte array.
        /// </summary>
        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            int skipped = 0;

            // The pending block exists only when padding is stripped, and it precedes any final
            // input.
            if (true == CanCorruptFinalBlock && true == Final)
            {
                skipped = 16;
            }

            int size = skipped + inputCount;

            if (0 == size)
            {
                return new byte[0];
            }

            byte[] outputBuffer = new byte[size];

            int count = 0;

            if (0 != skipped)
            {
                count += DecryptBlocks(TempEncryption, 0, 16, outputBuffer, 0);

                // In case it gets called again.
                Final = false;
            }

            if (0 != inputCount)
            {
                DecryptBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, count);
            }

            if (false == CanCorruptFinalBlock)
            {
                return outputBuffer;
            }

            // The last byte holds the padding length.
            int final = outputBuffer[outputBuffer.Length - 1];

            // The pad length must be between 1 and 16 and not longer than the decrypted data.
            // Otherwise the key, IV or data does not match.
            if (final <= 0 || final > 16 || final > outputBuffer.Length)
            {
                throw new CryptographicException("Invalid padding.");
            }

            byte[] unpadded = new byte[outputBuffer.Length - final];

            Buffer.BlockCopy(src: outputBuffer, srcOffset: 0, 
                dst: unpadded, dstOffset: 0, count: unpadded.Length);

            return unpadded;
        }

        /// <summary>
        /// Specifies whether the current padding mode corrupts the last cipher block.
        /// </summary>
        bool CanCorruptFinalBlock
        {
            get
            {
                // Any other padding mode is treated as PKCS7-like: its length is read from the
                // last byte.
                if (PaddingMode.None == Padding || PaddingMode.Zeros == Padding)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Decrypts the specified region of the input byte array and copies the result
        /// to the specified region of the output byte array.
        /// </summary>
        int DecryptBlocks(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer,
            int outputOffset)
        {
            if (inputCount % 16 != 0)
            {
                throw new CryptographicException("Input length is " +
                    "not a whole number of blocks.");
            }

            int count = 0;

            int offset = 0;

            while (offset < inputCount)
            {
                // Read ciphered block.
                Buffer.BlockCopy(src: inputBuffer, srcOffset: inputOffset + offset,
                    dst: TempDecryption, dstOffset: 0, count: 16);

                Buffer.BlockCopy(src: TempDecryption, srcOffset: 0,
                    dst: NextChain, dstOffset: 0, count: 16);

                DecryptBlock(NextChain);

                for (int i = 0; i < 16; i++)
                {
                    // CBC step: plaintext is the decrypted block XOR the previous ciphertext, or
                    // the IV for the first block.
                    outputBuffer[outputOffset + count + i] =
                        (byte)(NextChain[i] ^ Chain[i]);
                }

                Buffer.BlockCopy(src: TempDecryption, srcOffset: 0,
                    dst: Chain, dstOffset: 0, count: 16);

                count += 16;

                offset += 16;
            }

            return count;
        }

        /// <summary>
        /// Calculates Rijndael key schedule which makes use of substitution box.
        /// </summary>
        static byte[] ExpandKey(byte[] key, int Nr)
        {
            // Here Nb counts round keys, 11 to 15, not columns.
            int Nb = Nr + 1;

            // Key length in words.
            int M = key.Length / 4;

            // Schedule length in 4-byte words. A 16-byte key gives 44 words (176 bytes); a 32-byte
            // key gives 60 words (240 bytes).
            int Blocks = 4 * Nb;

            int size = 4 * Blocks;

            // Resulting key schedule.
            byte[] result = new byte[size];
            Buffer.BlockCopy(src: key, srcOffset: 0, dst: result, dstOffset: 0, count: key.Length);

            // Temporary block.
            byte[] temp = new byte[4];

            for (int j = M; j < Blocks; j++)
            {
                Buffer.BlockCopy(src: result, srcOffset: (j - 1) * 4, dst: temp,
                    dstOffset: 0, count: 4);

                if (0 == j % M)
                {
                    // Rotating the word left by one byte and substituting each byte are done in a
                    // single pass.
                    byte rotter = temp[0];

                    temp[0] = SubstitutionTable[temp[1]];

                    temp[1] = SubstitutionTable[temp[2]];

                    temp[2] = SubstitutionTable[temp[3]];

                    temp[3] = SubstitutionTable[rotter];

                    temp[0] ^= Rcon[j / M - 1];
                }
                else if (M > 6 && 4 == j % M)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        temp[i] = SubstitutionTable[temp[i]];
                    }
                }

                for (int i = 0; i < 4; i++)
                {
                    result[j * 4 + i] = (byte)(result[(j - M) * 4 + i] ^
                        temp[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Deciphers the specified one block message.
        /// </summary>
        void DecryptBlock(byte[] message)
        {
            // Rounds are undone in reverse, starting with the last round key at offset Nr * 16.
            AddRoundKey(message, Nr);

            for (int R = Nr - 1; R >= 1; R--)
            {
                InvShiftRows(message);

                InvSubBytes(message);

                // In the inverse cipher the round key is removed before InvMixColumns. Swapping
                // these two steps would require transformed round keys.
                AddRoundKey(message, R);

                InvMixColumns(message);
            }

            InvShiftRows(message);

            InvSubBytes(message);

            AddRoundKey(message, 0);
        }

        /// <summary>
        /// XORs a 128-bit block with its round key from the key schedule.
        /// </summary>
        void AddRoundKey(byte[] data, int round)
        {
            // Offset of the round key.
            int decoded = round * 16;

            for (int i = 0; i < 16; i++)
            {
                data[i] ^= Nk[decoded + i];
            }
        }

        /// <summary>
        /// Inverse SubBytes operation.
        /// </summary>
        static void InvSubBytes(byte[] data)
        {
            for (byte i = 0; i < 16; i++)
            {
                data[i] = InverseSubstitutionTable[data[i]];
            }
        }

        /// <summary>
        /// Inverse ShiftRows operation.
        /// </summary>
        static void InvShiftRows(byte[] data)
        {
            // The state is column-major: byte index = row + 4 * column. Row 1 moves right by one,
            // row 2 by two, and row 3 by three, which is the same as left by one.
            byte swap = data[13];
            data[13] = data[9];
            data[9] = data[5];
            data[5] = data[1];
            data[1] = swap;

            swap = data[2];
            data[2] = data[10];
            data[10] = swap;

            swap = data[6];
            data[6] = data[14];
            data[14] = swap;

            swap = data[3];
            data[3] = data[7];
            data[7] = data[11];
            data[11] = data[15];
            data[15] = swap;
        }

        /// <summary>
        /// Inverse MixColumns operation.
        /// </summary>
        static void InvMixColumns(byte[] data)
        {
            int i;

            byte s0, s1, s2, offset, s3;

            for (i = 0; i < 4; i++)
            {
                // Offset of the column.
                offset = (byte)(i * 4);

                // The whole column is read first, because every output byte depends on all four
                // original bytes.
                s0 = data[offset];
                s1 = data[offset + 1];
                s2 = data[offset + 2];
                s3 = data[offset + 3];

                data[offset] = (byte)(Multiply14Table[s0] ^ Multiply11Table[s1] ^
                    Multiply13Table[s2] ^ Multiply9Table[s3]);

                data[offset + 1] = (byte)(Multiply9Table[s0] ^ Multiply14Table[s1] ^
                    Multiply11Table[s2] ^ Multiply13Table[s3]);

                data[offset + 2] = (byte)(Multiply13Table[s0] ^ Multiply9Table[s1] ^
                    Multiply14Table[s2] ^ Multiply11Table[s3]);

                data[offset + 3] = (byte)(Multiply11Table[s0] ^ Multiply13Table[s1] ^
                    Multiply9Table[s2] ^ Multiply14Table[s3]);
            }
        }
    }
}
