/*
 * Unpacks a resource stream into a new MemoryStream that is positioned at zero. The stream starts
 * with two flags, a 16-bit header length, the header bytes and a 4-byte XOR key. The unmasked
 * header gives the passphrase, the key-derivation algorithm name, the symmetric algorithm name and
 * the salt. The remaining bytes may be decrypted by GetData_UWP through the Windows Runtime crypto
 * APIs, and may be passed through StreamCodec.Decode.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage.Streams;

class ObfuscatedResource
{
    public static MemoryStream GetResourceStream(Stream resourceStream, Assembly assembly)
    {
        MemoryStream decryptedStream = null;
        BinaryReader reader = new BinaryReader(resourceStream);
        bool usesEncryption = reader.ReadBoolean();
        bool isEncoded = reader.ReadBoolean();
        // Read as unsigned 16-bit, so the header is at most 65535 bytes; it counts only the
        // header, not the payload.
        int length = reader.ReadUInt16();

        byte[] data = new byte[length];
        reader.Read(data, 0, length);
        byte[] key = new byte[4];
        reader.Read(key, 0, 4);
        // Each header byte is XORed with the key byte at its index modulo 4, so byte 5 uses
        // key[1]; the header is read even when usesEncryption is false.
        for (int cnt = 0; cnt < length; cnt++)
        {
            data[cnt] = ((byte)(data[cnt] ^ key[cnt % 4]));
        }

        // Passphrase is specified in the file so ensure these strings are not in plain text
        BinaryReader reader2 = new BinaryReader(new MemoryStream(data, false));
        // ReadString expects each string to be length-prefixed, in exactly this order.
        string passPhrase = reader2.ReadString();
        string keyDerivationAlgorithm = reader2.ReadString();
        string symmetricAlgorithm = reader2.ReadString();
        string saltValue = reader2.ReadString();

        decryptedStream = new MemoryStream();

        if (usesEncryption)
        {
            MemoryStream memoryStream = new MemoryStream();
            // CopyTo starts at the reader's current position, so only the payload after the header
            // and key reaches the decryptor.
            reader.BaseStream.CopyTo(memoryStream);

            IBuffer buffer = memoryStream.GetWindowsRuntimeBuffer();
            using (var output = GetData_UWP(buffer, passPhrase, saltValue, keyDerivationAlgorithm, symmetricAlgorithm))
            {
                if (isEncoded)
                {
                    StreamCodec.Decode(output, decryptedStream);
                }
                else
                {
                    output.CopyTo(decryptedStream);
                }
            }
        }
        else
        {
            if (isEncoded)
            {
                StreamCodec.Decode(reader.BaseStream, decryptedStream);
            }
            else
            {
                reader.BaseStream.CopyTo(decryptedStream);
            }
        }

        // Rewound so that callers read the result from its start.
        decryptedStream.Position = 0;
        return decryptedStream;
    }
    private static Stream GetData_UWP(IBuffer data, string passPhrase, string saltValue, string keyDerivationAlgorithm, string symmetricAlgorithm)
    {
        var passPhraseBytes = Windows.Security.Cryptography.CryptographicBuffer.ConvertStringToBinary(passPhrase, Windows.Security.Cryptography.BinaryStringEncoding.Utf8);
        var saltValueBytes = Windows.Security.Cryptography.CryptographicBuffer.ConvertStringToBinary(saltValue, Windows.Security.Cryptography.BinaryStringEncoding.Utf8);

        var keyDerivationProvider = Windows.Security.Cryptography.Core.KeyDerivationAlgorithmProvider.OpenAlgorithm(keyDerivationAlgorithm);
        var parameters = Windows.Security.Cryptography.Core.KeyDerivationParameters.BuildForPbkdf2(saltValueBytes, 1000);

        // Both calls use the same passphrase, salt and 1000 PBKDF2 iterations; the 32 bytes become
        // the symmetric key and the 16 bytes are passed to Decrypt as the IV.
        var keyMaterial2 = Windows.Security.Cryptography.Core.CryptographicEngine.DeriveKeyMaterial(keyDerivationProvider.CreateKey(passPhraseBytes), parameters, 32);
        var keyMaterial1 = Windows.Security.Cryptography.Core.CryptographicEngine.DeriveKeyMaterial(keyDerivationProvider.CreateKey(passPhraseBytes), parameters, 16);

        var provider = Windows.Security.Cryptography.Core.SymmetricKeyAlgorithmProvider.OpenAlgorithm(symmetricAlgorithm);

        return Windows.Security.Cryptography.Core.CryptographicEngine.Decrypt(provider.CreateSymmetricKey(keyMaterial2), data, keyMaterial1).AsStream();
    }
} // class ObfuscatedResource
