/*
 * Turns a resource stream into a byte array by reading a one-byte mode flag, then optionally
 * DES-decrypting and then Deflate-decompressing what follows. Bit 0 of the flag selects decryption
 * and bit 1 selects decompression; when both are set, decompression reads the decrypted buffer.
 * Both stages write into static MemoryStreams that are reused across calls, so the whole method
 * runs under a single lock. If neither stage yields output, the bytes after the flag are returned
 * unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;


namespace EmbeddedResources{
    internal class ResourceUnpacker
    {
        static ResourceUnpacker()
        {
            // -1 means no fixed capacity, so each buffer is sized from its input length when it is
            // first created.
            decompressBufferCapacity = -1;
            maxCryptBufferSize       = -1;

            decryptionBuffer = null;
            compressionBuffer = null;
            lockObject = new Object();
        }

        private static MemoryStream decryptionBuffer;
        private static MemoryStream compressionBuffer;
        private static Object lockObject;
        private static int decompressBufferCapacity;
        private static int maxCryptBufferSize;
        public ResourceUnpacker() { }


        internal static byte[] Unpack(Stream stream)
        {
            lock (lockObject)
            {
                Stream decrypted = stream;
                MemoryStream result = null;

                byte modesFlag = (byte)stream.ReadByte();

                if ((modesFlag & 0x01) != 0)
                {
                    DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

                    // When encrypted, the flag is followed by an 8-byte IV, then an 8-byte key,
                    // then ciphertext up to the end of the stream.
                    byte[] InitializationVector = new byte[8];
                    int readIV = stream.Read(InitializationVector, 0, 8);
                    provider.IV = InitializationVector;

                    byte[] key = new byte[8];
                    int readKey = stream.Read(key, 0, 8);

                    bool zero = true;
                    foreach (byte b in key)
                        if (b != 0)
                        {
                            zero = false;
                            break;
                        }

                    // A stored key of all zero bytes is replaced by the executing assembly's
                    // public key token.
                    if (zero)
                        key = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();

                    provider.Key = key;

                    if (decryptionBuffer == null)
                    {
                        if (maxCryptBufferSize == -1)
                        {
                            decryptionBuffer = new MemoryStream(((int)stream.Length));
                        }
                        else
                            decryptionBuffer = new MemoryStream(maxCryptBufferSize);
                    }
                    // Rewinding lets each call write from the start of the shared buffer.
                    decryptionBuffer.Position = 0;

                    ICryptoTransform transform = provider.CreateDecryptor();
                    int inBlockSize = transform.InputBlockSize;
                    int outBlockSize = transform.OutputBlockSize;

                    byte[] outBlock = new byte[transform.OutputBlockSize];
                    byte[] inBlock = new byte[transform.InputBlockSize];

                    // pos is an absolute stream position, so it is compared directly against
                    // stream.Length.
                    int pos = (int)stream.Position;

                    // Whole blocks are transformed only while more than one block remains, so the
                    // last block and its padding always go through TransformFinalBlock. With
                    // 8-byte blocks and 24 bytes left, the loop runs twice and the final 8 bytes
                    // go to the final call.
                    while (pos + inBlockSize < stream.Length)
                    {
                        stream.Read(inBlock, 0, inBlockSize);
                        int decLen = transform.TransformBlock(inBlock, 0, inBlockSize, outBlock, 0);
                        decryptionBuffer.Write(outBlock, 0, decLen);

                        pos += inBlockSize;
                    }

                    stream.Read(inBlock, 0, ((int)stream.Length - pos));
                    byte[] rest = transform.TransformFinalBlock(inBlock, 0, ((int)stream.Length - pos));
                    decryptionBuffer.Write(rest, 0, rest.Length);

                    // The buffer is rewound so that decompression, or the caller, reads it from
                    // the beginning.
                    decrypted = decryptionBuffer;
                    decrypted.Position = 0;

                    result = decryptionBuffer;
                }

                if ((modesFlag & 0x02) != 0)
                {
                    try
                    {
                        if (compressionBuffer == null)
                        {
                            if (decompressBufferCapacity == -1)
                                compressionBuffer = new MemoryStream(((int)decrypted.Length) * 2);
                            else
                                compressionBuffer = new MemoryStream(decompressBufferCapacity);
                        }
                        compressionBuffer.Position = 0;

                        DeflateStream gzip = new DeflateStream(decrypted, CompressionMode.Decompress);
                        int bufSize = 1000;
                        byte[] data = new byte[bufSize];
                        int read = 0;

                        // Reads in 1000-byte chunks and stops after the first chunk that comes
                        // back shorter than that.
                        do
                        {
                            read = gzip.Read(data, 0, bufSize);
                            if (read > 0)
                                compressionBuffer.Write(data, 0, read);
                        }
                        while (read >= bufSize);
                        result = compressionBuffer;
                    }
                    catch (Exception) { }
                }

                if (result != null)
                    return result.ToArray();
                else
                {
                    // Neither stage ran, so the bytes after the flag byte are copied as they are.
                    byte[] b = new byte[stream.Length - stream.Position];
                    int bytesRead = stream.Read(b, 0, b.Length);
                    return b;
                }
            }
        }
    }
}
