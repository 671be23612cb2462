using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

namespace IxvoTran.Zip
{
    /// <summary>
    /// The stream of one archive entry: returned by Archive.GetUnzipStream to read the
    /// uncompressed contents, and by Archive.GetZipStream to write them.
    /// </summary>
    public class ZipStream : Stream
    {
        /// <summary>
        /// Write mode: the data is deflated into memory while it is written; on Close the header
        /// gets its checksum and sizes and the archive is called back to store the entry.
        /// </summary>
        internal ZipStream(Header header, CloseCallback closeCallback)
        {
            this.header = header;
            this.closeCallback = closeCallback;
            compressed = new MemoryStream();
            data = new DeflateStream(compressed, CompressionMode.Compress, true);
            crc = new Crc32();
            header.uncompressedSize = 0;
        }

        /// <summary>
        /// Read mode: the entry's stored bytes are unpacked at once, so the stream can seek.
        /// </summary>
        internal ZipStream(Header header, byte[] storedBytes)
        {
            this.header = header;

            byte[] contents;
            if (header.compressionMethod == 0)
            {
                contents = storedBytes;
            }
            else if (header.compressionMethod == 8)
            {
                MemoryStream unpacked = new MemoryStream(Math.Max(header.uncompressedSize, 0));
                using (DeflateStream inflater = new DeflateStream(new MemoryStream(storedBytes), CompressionMode.Decompress))
                    inflater.CopyTo(unpacked);
                contents = unpacked.ToArray();
            }
            else
            {
                throw new NotSupportedException("Unsupported compression method " + header.compressionMethod);
            }

            if (Crc32.ComputeCrc(contents) != header.crc32)
                throw new InvalidDataException("CRC mismatch in " + header.fileName);

            data = new MemoryStream(contents, false);
        }

        internal Header Header
        {
            get { return header; }
        }

        /// <summary>
        /// The bytes to store in the archive after the local header (write mode, after Close).
        /// </summary>
        internal byte[] StoredBytes
        {
            get { return storedBytes; }
        }

        public override bool CanRead
        {
            get { return !closed && closeCallback == null; }
        }

        public override bool CanSeek
        {
            get { return !closed && closeCallback == null; }
        }

        public override bool CanWrite
        {
            get { return !closed && closeCallback != null; }
        }

        public override long Length
        {
            get { return closeCallback == null ? data.Length : header.uncompressedSize; }
        }

        public override long Position
        {
            get { return closeCallback == null ? data.Position : header.uncompressedSize; }
            set { data.Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return data.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return data.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            data.Write(buffer, offset, count);
            crc.TransformBlock(buffer, offset, count, null, 0);
            header.uncompressedSize += count;
        }

        public override void Flush()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !closed)
            {
                closed = true;
                data.Close();

                if (closeCallback != null)
                {
                    crc.TransformFinalBlock(new byte[0], 0, 0);
                    byte[] hash = crc.Hash;
                    header.crc32 = (uint)(hash[0] << 24 | hash[1] << 16 | hash[2] << 8 | hash[3]);

                    // An empty entry is stored rather than deflated.
                    if (header.uncompressedSize == 0)
                    {
                        header.compressionMethod = 0;
                        storedBytes = new byte[0];
                    }
                    else
                    {
                        storedBytes = compressed.ToArray();
                    }
                    header.compressedSize = storedBytes.Length;

                    closeCallback(this);
                }
            }

            base.Dispose(disposing);
        }

        private Header header;
        private CloseCallback closeCallback;
        private Stream data;
        private MemoryStream compressed;
        private HashAlgorithm crc;
        private byte[] storedBytes;
        private bool closed;
    }
}
