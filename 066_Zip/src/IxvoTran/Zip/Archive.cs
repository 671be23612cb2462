using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IxvoTran.Zip
{
    /// <summary>
    /// A zip archive, opened for reading by Open or made new for writing by Create.
    /// </summary>
    public class Archive
    {
        private Archive(Stream stream, bool ownsStream, bool writing)
        {
            this.stream = stream;
            this.ownsStream = ownsStream;
            this.writing = writing;
            entries = new List<Header>();

            if (writing)
                writer = new BinaryWriter(stream);
            else
                ReadCentralDirectory();
        }

        public static Archive Open(string filePath)
        {
            return new Archive(File.OpenRead(filePath), true, false);
        }

        public static Archive Open(Stream stream)
        {
            // The central directory is read from the end, so an archive that can't seek is
            // copied into memory first.
            if (!stream.CanSeek)
            {
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                return new Archive(copy, true, false);
            }

            return new Archive(stream, false, false);
        }

        public static Archive Create(string filePath)
        {
            return new Archive(File.Create(filePath), true, true);
        }

        /// <summary>
        /// The stream is left open by Close.
        /// </summary>
        public static Archive Create(Stream stream)
        {
            return new Archive(stream, false, true);
        }

        public bool ContainsFile(string fileName)
        {
            return FindEntry(fileName) != null;
        }

        /// <summary>
        /// Returns a ZipStream holding the uncompressed contents of the entry, or null when the
        /// archive has no entry of that name.
        /// </summary>
        public Stream GetUnzipStream(string fileName)
        {
            Header entry = FindEntry(fileName);
            if (entry == null)
                return null;

            return OpenEntry(entry);
        }

        /// <summary>
        /// Returns a ZipStream that takes the contents of a new entry; the entry is written to
        /// the archive when the stream is closed.
        /// </summary>
        public Stream GetZipStream(string fileName)
        {
            Header entry = new Header();
            entry.fileName = fileName;
            entry.fileNameBytes = Encoding.UTF8.GetBytes(fileName);
            entry.fileNameLen = (short)entry.fileNameBytes.Length;
            // Bit 11 tells readers that a name with non-ASCII characters is UTF-8.
            if (entry.fileNameBytes.Length != fileName.Length)
                entry.flags |= 1 << 11;

            DateTime now = DateTime.Now;
            entry.lastModTime = (short)(now.Hour << 11 | now.Minute << 5 | now.Second / 2);
            entry.lastModDate = (short)((now.Year - 1980) << 9 | now.Month << 5 | now.Day);

            return new ZipStream(entry, new CloseCallback(WriteEntry));
        }

        /// <summary>
        /// Writes every entry into the directory, creating the folders the entry names hold.
        /// </summary>
        public void ExtractAll(string directory)
        {
            foreach (Header entry in entries)
            {
                string path = Path.Combine(directory, entry.fileName.Replace('/', Path.DirectorySeparatorChar));
                if (entry.fileName.EndsWith("/"))
                {
                    Directory.CreateDirectory(path);
                    continue;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (Stream source = OpenEntry(entry))
                using (FileStream target = File.Create(path))
                    source.CopyTo(target);
            }
        }

        /// <summary>
        /// Adds the files of the folder and its subfolders, named by their path below the folder
        /// and placed under archivePath ("" for the archive root).
        /// </summary>
        public void AddFolder(string archivePath, string folder)
        {
            if (archivePath.Length > 0 && !archivePath.EndsWith("/"))
                archivePath += "/";

            foreach (string file in Directory.GetFiles(folder))
            {
                using (FileStream source = File.OpenRead(file))
                using (Stream target = GetZipStream(archivePath + Path.GetFileName(file)))
                    source.CopyTo(target);
            }

            foreach (string subfolder in Directory.GetDirectories(folder))
                AddFolder(archivePath + Path.GetFileName(subfolder), subfolder);
        }

        /// <summary>
        /// A created archive gets its central directory here. A stream the archive opened itself
        /// is closed; one handed to Open or Create is left open.
        /// </summary>
        public void Close()
        {
            if (stream == null)
                return;

            if (writing)
            {
                int directoryOffset = position;
                foreach (Header entry in entries)
                {
                    entry.Write(writer, false);
                    position += 46 + entry.fileNameBytes.Length + entry.extraFieldBytes.Length + entry.fileCommentBytes.Length;
                }

                writer.Write(endOfCentralDirectorySig);
                writer.Write((short)0);     // number of this disk
                writer.Write((short)0);     // disk where the central directory starts
                writer.Write((short)entries.Count);
                writer.Write((short)entries.Count);
                writer.Write(position - directoryOffset);
                writer.Write(directoryOffset);
                writer.Write((short)0);     // comment length
                writer.Flush();
            }

            if (ownsStream)
                stream.Close();
            stream = null;
        }

        private void ReadCentralDirectory()
        {
            // The end of central directory record is 22 bytes and may be followed by a comment
            // of up to 65535 bytes.
            int tailLength = (int)Math.Min(stream.Length, 22 + 0xFFFF);
            stream.Seek(-tailLength, SeekOrigin.End);
            BinaryReader reader = new BinaryReader(stream);
            byte[] tail = reader.ReadBytes(tailLength);

            int end = tail.Length - 22;
            while (end >= 0 && BitConverter.ToInt32(tail, end) != endOfCentralDirectorySig)
                end--;
            if (end < 0)
                throw new FormatException("Not a zip archive");

            int count = BitConverter.ToUInt16(tail, end + 10);
            uint directoryOffset = BitConverter.ToUInt32(tail, end + 16);

            stream.Seek(directoryOffset, SeekOrigin.Begin);
            for (int i = 0; i < count; i++)
            {
                Header entry = new Header();
                entry.Read(reader, false);
                entries.Add(entry);
            }
        }

        private Header FindEntry(string fileName)
        {
            foreach (Header entry in entries)
                if (entry.fileName == fileName)
                    return entry;
            return null;
        }

        private ZipStream OpenEntry(Header entry)
        {
            stream.Seek((uint)entry.offsetLocalHeader, SeekOrigin.Begin);
            BinaryReader reader = new BinaryReader(stream);

            // The local header may hold another extra field than the central one; reading it
            // moves to the entry's data. Checksum and sizes are taken from the central record,
            // since a writer may leave them out of the local one.
            new Header().Read(reader, true);
            return new ZipStream(entry, reader.ReadBytes(entry.compressedSize));
        }

        private void WriteEntry(ZipStream entryStream)
        {
            Header entry = entryStream.Header;
            byte[] storedBytes = entryStream.StoredBytes;

            // The position is counted rather than asked of the stream, which need not seek.
            entry.offsetLocalHeader = position;
            entry.Write(writer, true);
            writer.Write(storedBytes);
            position += 30 + entry.fileNameBytes.Length + entry.extraFieldBytes.Length + storedBytes.Length;

            entries.Add(entry);
        }

        const int endOfCentralDirectorySig = 0x06054b50;

        private Stream stream;
        private bool ownsStream;
        private bool writing;
        private List<Header> entries;
        private BinaryWriter writer;
        private int position;
    }
}
