/*
 * Unpacks a stream in a small container format into a new in-memory stream. DecodeProtectedStream
 * reads two flags and a masked header of four strings, then treats the rest of the input as the
 * body. When the first flag is set, DecryptStream turns the header's password and salt into a key
 * and IV and decrypts the body. The second flag sends the body, decrypted or not, through aa.jo
 * instead of a plain copy.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Automation.Text;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

internal class PayloadDecryptor
{
    /// <summary>
    /// Reads from the stream's current position and leaves it at the end; neither reader is
    /// disposed here, so the input stream stays open, and the caller owns the returned stream.
    /// </summary>
    public static System.IO.MemoryStream DecodeProtectedStream(System.IO.Stream stream, System.Reflection.Assembly assembly)
    {
        var reader = new System.IO.BinaryReader(stream);
        // Layout: an encryption bool, a packing bool, a UInt16 header length, that many header
        // bytes, a 4-byte mask, then the body to the end of the stream.
        var encrypted = reader.ReadBoolean();
        var packed = reader.ReadBoolean();
        var headerLength = reader.ReadUInt16();
        var header = new byte[headerLength];
        reader.Read(header, 0, headerLength);
        var mask = new byte[4];
        reader.Read(mask, 0, 4);
        var password = default(string);
        var keyDerivationAlgorithm = default(string);
        var cipherAlgorithm = default(string);
        var salt = default(string);

        // XOR with the mask repeated every 4 bytes: a 6-byte header uses mask[0], mask[1],
        // mask[2], mask[3], mask[0], mask[1]; a zero length makes the string reads below throw.
        for (var index = 0; index < headerLength; index++)
        {
            header[index] = (byte)(header[index] ^ mask[index%4]);
        }

        var result = new System.IO.MemoryStream();

        {
            var headerStream = new System.IO.MemoryStream(header, false);
            var headerReader = new System.IO.BinaryReader(headerStream);
            // Each value is a BinaryReader string (7-bit encoded length, then UTF-8 bytes) read in
            // this fixed order; a short header throws EndOfStreamException.
            password = headerReader.ReadString();
            keyDerivationAlgorithm = headerReader.ReadString();
            cipherAlgorithm = headerReader.ReadString();
            salt = headerReader.ReadString();
        }

        {
            if (encrypted)
            {
                System.IO.MemoryStream content;

                {
                    content = new System.IO.MemoryStream();
                    // The remaining body is buffered in full because decryption takes one IBuffer,
                    // not a stream.
                    reader.BaseStream.CopyTo(content);
                }

                using (var decrypted = DecryptStream(content.GetWindowsRuntimeBuffer(), password, salt, keyDerivationAlgorithm, cipherAlgorithm))
                {
                    // Unpacking runs after decryption, so a body with both flags set is decrypted
                    // first and then passed to aa.jo.
                    if (packed)
                    {
                        aa.jo(decrypted, result);
                    }
                    else
                    {
                        decrypted.CopyTo(result);
                    }
                }
            }
            else
            {
                // Without encryption the header strings are read but not used, and the body
                // streams straight from the input.
                if (packed)
                {
                    aa.jo(reader.BaseStream, result);
                }
                else
                {
                    reader.BaseStream.CopyTo(result);
                }
            }
        }

        // Rewinds so callers read from the start; after the writes the position is at the end and
        // a read would return no bytes.
        result.Position = 0;
        return result;
    }

    /// <summary>
    /// Key and IV depend only on the header strings, so the same password, salt and algorithm names
    /// always give the same key and IV.
    /// </summary>
    private static System.IO.Stream DecryptStream(IBuffer buffer, string password, string salt, string keyDerivationAlgorithm, string cipherAlgorithm)
    {
        IBuffer passwordBuffer;

        {
            passwordBuffer = CryptographicBuffer.ConvertStringToBinary(password, BinaryStringEncoding.Utf8);
            var provider = KeyDerivationAlgorithmProvider.OpenAlgorithm(keyDerivationAlgorithm);
            IBuffer saltBuffer = CryptographicBuffer.ConvertStringToBinary(salt, BinaryStringEncoding.Utf8);
            var parameters = KeyDerivationParameters.BuildForPbkdf2(saltBuffer, 1000);
            // 32 bytes of key material, which the named cipher must accept as a key size, and 16
            // bytes for the IV; OpenAlgorithm throws on an unknown name.
            var keyMaterial = CryptographicEngine.DeriveKeyMaterial(provider.CreateKey(passwordBuffer), parameters, 32);
            var iv = CryptographicEngine.DeriveKeyMaterial(provider.CreateKey(passwordBuffer), parameters, 16);
            // Decrypt returns one IBuffer holding the whole plaintext, and AsStream exposes it as
            // a readable stream that the caller disposes.
            return CryptographicEngine.Decrypt(SymmetricKeyAlgorithmProvider.OpenAlgorithm(cipherAlgorithm).CreateSymmetricKey(keyMaterial), buffer, iv).AsStream();
        }
    }
}
