using System;
using System.IO;
using System.Text;

/// <summary>
/// Contains general information about an archive entry.
/// </summary>
class ZipEntryHeader
{
	internal ZipEntryHeader()
	{
	}

	// Constants

	/// <summary>
	/// Central directory file header signature
	/// </summary>
	private const int CentralHeaderSignature = 0x02014b50;

	/// <summary>
	/// Local file header signature
	/// </summary>
	private const int LocalHeaderSignature = 0x04034b50;

	// method: Write
	public void WriteHeader(BinaryWriter bw, bool local)
	{
		// Write header signature
		if (local)
			bw.Write(LocalHeaderSignature);
		else
			bw.Write(CentralHeaderSignature);

		// Version made by. 
		if (!local)
			bw.Write(VersionMadeBy);

		// Version needed
		bw.Write(VersionNeeded);

		// General purpose bit flag
		bw.Write(GeneralPurposeFlags);

		// Compression method
		bw.Write(CompressionMethod);

		// Last file modification time and date.
		bw.Write(LastModifiedTime);
		// Time is written before date, and ReadHeader expects them in that order.
		bw.Write(LastModifiedDate);

		// Crc-32 hash
		bw.Write(Checksum);

		// CompressedFileSize
		bw.Write(CompressedSize);

		// File size
		bw.Write(UncompressedSize);

		// File name length
		bw.Write(FileNameLength);

		// Extra field length
		bw.Write(ExtraFieldLength);

		// skip these if local file header
		if (!local)
		{
			// File comment length
			bw.Write(CommentLength);

			// Disk start
			bw.Write(DiskNumberStart);

			// Internal file attributes
			bw.Write(InternalAttributes);

			// External file attributes
			bw.Write(ExternalAttributes);

			// Offset of local header record
			bw.Write(LocalHeaderOffset);
		}

		// Write name
		bw.Write(FileNameBytes);

		// Write extra field
		bw.Write(ExtraFieldBytes);

		if (!local)
			// Save file comment
			bw.Write(CommentBytes);
	}


	/// <summary>
	/// Initializes all instance fields from binary data
	/// </summary>
	/// <remarks>
	/// br.BaseStream.Position after this method returns will be advanced
	/// past the header.
	/// </remarks>
	public void ReadHeader(BinaryReader br, bool local)
	{
		int signature = br.ReadInt32();
		// A wrong signature, such as a central record read as local, stops parsing before any
		// field is assigned.
		if (!local && signature != CentralHeaderSignature || local && signature != LocalHeaderSignature)
			throw new FormatException(Resources.GetString(28401));

		if (!local)
			VersionMadeBy = br.ReadInt16();

		VersionNeeded = br.ReadInt16();
		GeneralPurposeFlags = br.ReadInt16();
		CompressionMethod = br.ReadInt16();
		LastModifiedTime = br.ReadInt16();
		LastModifiedDate = br.ReadInt16();
		Checksum = br.ReadUInt32();
		CompressedSize = br.ReadInt32();
		UncompressedSize = br.ReadInt32();
		// Lengths are signed shorts, so a stored length above 32767 reads as negative and makes
		// ReadBytes throw.
		FileNameLength = br.ReadInt16();
		ExtraFieldLength = br.ReadInt16();

		if (!local)
		{
			CommentLength = br.ReadInt16();
			DiskNumberStart = br.ReadInt16();
			InternalAttributes = br.ReadInt16();
			ExternalAttributes = br.ReadInt32();
			LocalHeaderOffset = br.ReadInt32();
		}

		// Filename length and filename
		FileNameBytes = br.ReadBytes(FileNameLength);
		ExtraFieldBytes = br.ReadBytes(ExtraFieldLength);
		
		if (!local)
			CommentBytes = br.ReadBytes(CommentLength);

		// The name is always decoded as UTF-8, whatever the flag bits say.
		FileName = Encoding.UTF8.GetString(FileNameBytes);
	}



	internal short VersionMadeBy = 20;     // version made by
	internal short VersionNeeded = 20;     // version needed
	/// <summary>
	/// These defaults apply only to a header that is built new; ReadHeader overwrites them.
	/// </summary>
	internal short GeneralPurposeFlags = 6;      // general purpose bit flag
	internal short CompressionMethod = 8;      // compression method
	internal short LastModifiedTime;          // file last modification time
	internal short LastModifiedDate;          // file last modification date
	internal uint Checksum;           // crc-32 hash
	internal int CompressedSize;            // compressed file size
	internal int UncompressedSize;            // uncompressed file size
	internal short FileNameLength;          // filename length
	internal short ExtraFieldLength;          // extra field length
	internal short CommentLength;          // file comment length
	internal short DiskNumberStart;          // disk start
	internal short InternalAttributes;          // internal file attributes
	internal int ExternalAttributes;            // external file attributes
	internal int LocalHeaderOffset;            // offset of local file header record
	internal byte[] FileNameBytes;         // file name
	internal byte[] ExtraFieldBytes = new byte[0];   // extra field
	internal byte[] CommentBytes = new byte[0];   // file comment
	internal string FileName;      // filename decoded as utf-8
}
