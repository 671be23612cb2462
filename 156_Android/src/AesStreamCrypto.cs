/*
 * Reads a header from the stream, then copies the rest into a new memory stream, decrypting and
 * passing it through ai.dn as the header's flags ask. The header holds two flags, then a block
 * masked by XOR with a 4-byte mask, then the mask itself. The unmasked block supplies the AES IV
 * and key, and the body is returned rewound to position 0.
 */
using System;
using System.IO;

/// <summary>
/// Internal class, reads streams that may be encrypted and compressed
/// </summary>
class AesStreamCrypto
{
    /// <summary>
    /// Reads the stream header, then decrypts and decompresses the rest as the header requests
    /// </summary>
    /// <param name="input">The input stream</param>
    /// <returns>The output stream</returns>
    public static MemoryStream DecryptStream(Stream input)
    {
        MemoryStream output = default(MemoryStream);
        BinaryReader reader = new BinaryReader(input);
        System.Security.Cryptography.Aes cypher =
            System.Security.Cryptography.Aes.Create();

        bool encrypt = reader.ReadBoolean();
        bool compress = reader.ReadBoolean();

        // The block length is an unsigned 16-bit count, so it holds at most 65535 bytes.
        int supSize = (int)reader.ReadUInt16();
        byte[] supBytes = new byte[supSize];
        reader.Read(supBytes, 0, supSize);
        byte[] key = new byte[4];
        reader.Read(key, 0, 4);
        // The mask repeats every four bytes, so byte 5 is XORed with key[1].
        for (int i = 0; i < supSize; i++)
        {
            supBytes[i] = (byte)(supBytes[i] ^ key[i % 4]);
        }

        BinaryReader suppReader = new BinaryReader(
            new MemoryStream(supBytes, false));

        // These two values are read only so that the reader reaches the IV length byte; they do
        // not change the result.
        String extension = suppReader.ReadString();
        bool wasCompressed = suppReader.ReadBoolean();
        // IV and key are each a length byte followed by that many bytes, and Aes throws if a
        // length is one it does not support.
        byte[] init = new byte[suppReader.ReadByte()];
        suppReader.Read(init, 0, init.Length);
        cypher.IV = init;
        byte[] ckey = new byte[suppReader.ReadByte()];
        suppReader.Read(ckey, 0, ckey.Length);
        cypher.Key = ckey;

        output = new MemoryStream();
        if (encrypt)
        {
            // The decryptor reads from input at its current position, so decryption begins right
            // after the header.
            using (System.Security.Cryptography.CryptoStream cryptoStream =
                new System.Security.Cryptography.CryptoStream(input,
                cypher.CreateDecryptor(),
                System.Security.Cryptography.CryptoStreamMode.Read))
            {
                if (compress) ai.dn(cryptoStream, output);
                else WriteToStream(cryptoStream, output);
            }
        }
        else
        {
            if (compress) ai.dn(input, output);
            else WriteToStream(input, output);
        }
        // Rewound so callers read from the start.
        output.Position = 0;
        return output;
    }

    // Helper method
    private static void WriteToStream(Stream input, Stream output)
    {
        byte[] buffer = new byte[4096];
        // Copies in 4096-byte chunks until Read returns 0 at end of stream.
        for (int length; (length = input.Read(buffer, 0, buffer.Length)) > 0; )
        {
            output.Write(buffer, 0, length);
        }
    }
}
