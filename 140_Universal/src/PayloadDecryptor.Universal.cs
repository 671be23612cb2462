/*
 * Reads a payload stream and turns its body into a MemoryStream rewound to the start. The stream
 * begins with two flags, then a masked header whose length comes first, then four mask bytes. The
 * header is unmasked with a repeating 4-byte XOR to give a key, a key-derivation algorithm name, a
 * cipher name and a salt. If the first flag is set, the rest of the stream is decrypted with a key
 * and IV derived from these. Otherwise the rest of the stream is copied as it is.
 */
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage.Streams;

class PayloadDecryptor
{
    public static MemoryStream DecryptPayload(Stream s, Assembly assembly)
    {
        var reader = new BinaryReader(s);

        bool isEncrypted = reader.ReadBoolean();
        // This flag only chooses between Utils.CopyStreamTo and Stream.CopyTo. It has no effect on
        // decryption.
        bool useCopyHelper = reader.ReadBoolean();

        var headerSize = reader.ReadUInt16();
        var encrypted = new byte[headerSize];
        reader.Read(encrypted, 0, headerSize);

        var options = new byte[4];
        reader.Read(options, 0, 4);

        // Each header byte is XORed with mask byte p mod 4, so byte 5 uses options[1].
        for (int p = 0; p < headerSize; p++)
        {
            encrypted[p] = (byte)(encrypted[p] ^ options[p % 4]);
        }

        var data = new BinaryReader(new MemoryStream(encrypted, false));
        // The four strings must appear in this order, each in BinaryReader's length-prefixed form.
        var key = data.ReadString();
        var alg = data.ReadString();
        var symmetricAlgorithm = data.ReadString();
        var salt = data.ReadString();

        var result = new MemoryStream();

        if (isEncrypted)
        {
            var encryptedData = new MemoryStream();
            // Everything after the mask bytes is treated as ciphertext. It is buffered whole so it
            // can be passed on as a WinRT IBuffer.
            reader.BaseStream.CopyTo(encryptedData);

            using (var dataStream = DecryptData(encryptedData.GetWindowsRuntimeBuffer(), key, salt, alg, symmetricAlgorithm))
            {
                if (useCopyHelper)
                    Utils.CopyStreamTo(dataStream, result);
                else
                    dataStream.CopyTo(result);
            }
        }
        else
        {
            if (useCopyHelper)
                Utils.CopyStreamTo(reader.BaseStream, result);
            else
                reader.BaseStream.CopyTo(result);
        }

        // The copy leaves the position at the end, so it is reset for callers to read from the
        // start.
        result.Position = 0;
        return result;
    }

    /// <summary>
    /// Uses PBKDF2 with the UTF-8 salt and 1000 iterations to derive a 32-byte key and a 16-byte IV
    /// from the UTF-8 key. It then decrypts the whole buffer in one call.
    /// </summary>
    private static Stream DecryptData(IBuffer inputBuffer, string key, string salt, string algorithm, string symmetricAlgorithm)
    {
        // Convert strings to binary encoding.
        var binaryKey = CryptographicBuffer.ConvertStringToBinary(key, BinaryStringEncoding.Utf8);
        var binarySalt = CryptographicBuffer.ConvertStringToBinary(salt, BinaryStringEncoding.Utf8);

        // Create a KeyDerivationAlgorithmProvider object.
        KeyDerivationAlgorithmProvider keyDerivationProvider = KeyDerivationAlgorithmProvider.OpenAlgorithm(algorithm);

        // Create IKeyDerivationParameters to be passed to KeyDerivationAlgorithmProvider.CreateKey
        KeyDerivationParameters keyDerivationParameters = KeyDerivationParameters.BuildForPbkdf2(binarySalt, 1000);

        // Create a key from the input key.
        var derivedKey = keyDerivationProvider.CreateKey(binaryKey);

        // Derive 32 bytes of key data (256 bits)
        var key2 = CryptographicEngine.DeriveKeyMaterial(derivedKey, keyDerivationParameters, 32);
        // Derive 16 bytes of initialization vector data (128 bits)
        var iv = CryptographicEngine.DeriveKeyMaterial(derivedKey, keyDerivationParameters, 16);

        // The cipher name comes from the header, so the 32-byte key and 16-byte IV must suit that
        // algorithm.
        SymmetricKeyAlgorithmProvider aes = SymmetricKeyAlgorithmProvider.OpenAlgorithm(symmetricAlgorithm);
        CryptographicKey key3 = aes.CreateSymmetricKey(key2);

        var result = CryptographicEngine.Decrypt(key3, inputBuffer, iv);

        // Decrypt returns an IBuffer, and AsStream wraps it so the caller can copy it like any
        // stream.
        return result.AsStream();
    }
}
