/*
 * Turns a stream into a byte array by skipping a short header, reading a flag byte, and then
 * optionally DES-decrypting and optionally inflating the rest. Decrypted bytes go into one static
 * MemoryStream and inflated bytes into another, so every call shares and rewinds the same two
 * buffers; that is why ReadSynchronized holds a lock around ReadPayload. ReadWithFallback takes
 * the locked path first and calls ReadPayload directly only if that path throws
 * HostProtectionException.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.IO.Compression;

namespace App.Controls
{
    internal class CompressedDataReader
    {
        /// <summary>
        /// Lock taken by ReadSynchronized; it guards the two shared static buffers below.
        /// </summary>
        private static readonly object syncRoot;

        private static readonly int decryptCapacity;

        private static readonly int inflateCapacity;

        /// <summary>
        /// Holds decrypted bytes between steps and is then read by the inflate step.
        /// </summary>
        private static readonly MemoryStream decryptBuffer;

        private static readonly MemoryStream inflateBuffer;

        static CompressedDataReader()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        public CompressedDataReader()
        {
        }

        /// <summary>
        /// Parses the 16 hex digits after "PublicKeyToken=" in the assembly's full name into 8
        /// bytes. It returns null when the name has no token, when the token starts with n (the
        /// "null" form), or when parsing throws. Reversing the output of BitConverter puts the
        /// bytes in the order they appear in the text on little-endian machines.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int position = fullName.IndexOf("PublicKeyToken=");
                if (position < 0)
                {
                    position = fullName.IndexOf("publickeytoken=");
                }

                if (position < 0)
                {
                    return null;
                }

                // 15 is the length of "PublicKeyToken=", so position now points at the first token
                // character.
                position += 15;
                if (fullName[position] == 'n' || fullName[position] == 'N')
                {
                    return null;
                }

                string tokenText = fullName.Substring(position, 16);
                long tokenValue = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = BitConverter.GetBytes(tokenValue);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Keeps the lock for the whole of ReadPayload so that two callers cannot interleave writes
        /// to the shared buffers.
        /// </summary>
        internal static byte[] ReadSynchronized(Stream stream)
        {
            byte[] result;
            lock (syncRoot)
            {
                result = ReadPayload(units: 97L, stream: stream);
            }

            return result;
        }

        internal static byte[] ReadWithFallback(long units, Stream stream)
        {
            try
            {
                return ReadSynchronized(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return ReadPayload(units: 97L, stream: stream);
            }
        }

        internal static byte[] ReadPayload(long units, Stream stream)
        {
            Stream source = stream;
            MemoryStream output = null;
            // Runs for i = 1, 2 and 3, discarding three leading bytes before the flag byte.
            for (int i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            // The flag byte is stored complemented. For example, raw 0xF5 becomes 0xFF0A after ~,
            // which sets bit 2 (decrypt) and bit 8 (inflate). At end of stream ReadByte gives -1,
            // which casts to 0xFFFF and complements to 0, so neither step runs.
            flags = (ushort)(~flags);
            if ((flags & 2) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                int read;
                // After the flag byte the layout is an 8-byte IV, then an 8-byte key, then
                // ciphertext up to the end of the stream.
                read = stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                bool keyIsEmpty = true;
                byte[] keyBytes = key;
                foreach (byte value in keyBytes)
                {
                    if (value != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }

                // If the key field is all zeros, the key comes from the executing assembly's
                // public key token instead of from the stream.
                if (keyIsEmpty)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = key;
                if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }

                decryptBuffer.Position = 0L;
                int outputBlockSize = 0;
                ICryptoTransform transform = des.CreateDecryptor();
                int inputBlockSize = transform.InputBlockSize;
                outputBlockSize = transform.OutputBlockSize;
                byte[] outputBlock = new byte[transform.OutputBlockSize];
                byte[] inputBlock = new byte[transform.InputBlockSize];
                int position = (int)stream.Position;
                // Whole blocks pass through TransformBlock while more than one block remains, and
                // the last block is left for TransformFinalBlock, which removes the padding. For
                // example, with 8-byte blocks and 24 bytes left, the loop handles two blocks and
                // stops when position + 8 equals Length.
                while (position + inputBlockSize < stream.Length)
                {
                    read = stream.Read(inputBlock, 0, inputBlockSize);
                    int outputLength = transform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, outputLength);
                    position += inputBlockSize;
                }

                read = stream.Read(inputBlock, 0, (int)(stream.Length - position));
                byte[] finalBlock = transform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // The decrypt buffer is rewound and made the source, so the inflate step below
                // reads plaintext rather than the original stream.
                source = decryptBuffer;
                source.Position = 0L;
                output = decryptBuffer;
            }

            if ((flags & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0L;
                DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
                int chunkSize = 1000;
                byte[] buffer = new byte[chunkSize];
                int bytesRead;
                // Reading continues only while each Read fills the whole 1000-byte chunk and stops
                // at the first shorter read.
                do
                {
                    bytesRead = deflateStream.Read(buffer, 0, chunkSize);
                    if (bytesRead > 0)
                    {
                        inflateBuffer.Write(buffer, 0, bytesRead);
                    }
                }
                while (bytesRead >= chunkSize);
                output = inflateBuffer;
            }

            // The buffer written last is returned: the inflate buffer when bit 8 was set,
            // otherwise the decrypt buffer.
            if (output != null)
            {
                return output.ToArray();
            }

            byte[] remaining = new byte[stream.Length - stream.Position];
            stream.Read(remaining, 0, remaining.Length);
            return remaining;
        }
    }
}
