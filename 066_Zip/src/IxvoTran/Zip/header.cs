/*
 * Writes and parses one ZIP entry header, either the local header or the central-directory record.
 * Write and Read step through the fields in the same order, so a header written with a given local
 * flag reads back with that flag. The central form adds the version-made-by, comment, disk,
 * attribute and offset fields. Length fields are not taken from the byte arrays, so callers must
 * keep them in step.
 */
using System;
using System.IO;
using System.Text;

namespace IxvoTran.Zip
{
    /// <summary>
    ///   For internal use only.
    /// </summary>
    internal class Header
    {
        /// <summary>
        /// Defaults: version 2.0, method 8 (Deflate), and general-purpose flag value 6 (bits 1 and
        /// 2).
        /// </summary>
        internal short
          versionMadeBy = 20,
          versionToExtract = 20,
          flags = (1 << 1) | (1 << 2),
          compressionMethod = 8,
          lastModTime,
          lastModDate;

        internal uint crc32;

        internal int
          compressedSize,
          uncompressedSize;

        internal short
          fileNameLen,
          extraFieldLen,
          fileCommentLen,
          diskNumStart,
          internalFileAttribs;

        internal int externalFileAttribs;

        /// <summary>
        /// Position of the matching local header; it is written and read only for the central
        /// record.
        /// </summary>
        internal int offsetLocalHeader;

        /// <summary>
        /// fileNameBytes has no default and must be assigned before Write; the other arrays start
        /// empty and then add no bytes.
        /// </summary>
        internal byte[] fileNameBytes,
          extraFieldBytes = new byte[0],
          fileCommentBytes = new byte[0];

        internal string fileName;

        const int fileHeaderSig = 0x02014b50,
                  localHeaderSig = 0x04034b50;

        public void Write(BinaryWriter writer, bool local)
        {
            if (local)
                writer.Write(localHeaderSig);
            else
                writer.Write(fileHeaderSig);

            // Only the central record carries versionMadeBy.
            if (!local)
                writer.Write(versionMadeBy);

            writer.Write(versionToExtract);
            writer.Write(flags);
            writer.Write(compressionMethod);
            writer.Write(lastModTime);
            writer.Write(lastModDate);
            writer.Write(crc32);
            writer.Write(compressedSize);
            writer.Write(uncompressedSize);
            writer.Write(fileNameLen);
            writer.Write(extraFieldLen);

            if (!local)
            {
                writer.Write(fileCommentLen);
                writer.Write(diskNumStart);
                writer.Write(internalFileAttribs);
                writer.Write(externalFileAttribs);
                writer.Write(offsetLocalHeader);
            }

            // These arrays are written at full length regardless of the length fields above, so a
            // mismatch misaligns the next record.
            writer.Write(fileNameBytes);
            writer.Write(extraFieldBytes);

            if (!local)
                writer.Write(fileCommentBytes);
        }

        public void Read(BinaryReader reader, bool local)
        {
            int sig = reader.ReadInt32();
            // Reading a local header where a central one is expected, or the reverse, throws.
            if ((!local && sig != fileHeaderSig) || (local && sig != localHeaderSig))
                throw new FormatException("Unrecognized signature");

            if (!local)
                versionMadeBy = reader.ReadInt16();

            versionToExtract = reader.ReadInt16();
            flags = reader.ReadInt16();
            compressionMethod = reader.ReadInt16();
            lastModTime = reader.ReadInt16();
            lastModDate = reader.ReadInt16();
            crc32 = reader.ReadUInt32();
            compressedSize = reader.ReadInt32();
            uncompressedSize = reader.ReadInt32();
            fileNameLen = reader.ReadInt16();
            extraFieldLen = reader.ReadInt16();

            if (!local)
            {
                fileCommentLen = reader.ReadInt16();
                diskNumStart = reader.ReadInt16();
                internalFileAttribs = reader.ReadInt16();
                externalFileAttribs = reader.ReadInt32();
                offsetLocalHeader = reader.ReadInt32();
            }

            // ReadBytes may return fewer bytes than asked at end of stream.
            fileNameBytes = reader.ReadBytes(fileNameLen);
            extraFieldBytes = reader.ReadBytes(extraFieldLen);

            if (!local)
                fileCommentBytes = reader.ReadBytes(fileCommentLen);

            // Only the byte array is used by Write; this string is set only here.
            fileName = Encoding.UTF8.GetString(fileNameBytes);
        }
    }
}
