/*
 * Writes PDF bytes to a stream or a new file and reports positions, so callers can record where
 * objects start. A non-seekable target is written through a MemoryStream that Dispose copies into
 * it, while a file target is closed by Dispose. Strings go through the chosen encoding, ASCII by
 * default.
 */
using System;
using System.IO;
using System.Text;
using IxvoTran.Pdf;
using IxvoTran.Common;
using Rectangle = System.Drawing.Rectangle;

class PdfWriter : TextWriter, IDisposable
{
	private Stream stream;
	private bool keepOpen;
	private PdfDocumentWriter document;
	private Encoding encoding;
	private Stream stab;
	private long position;
	private bool skipComments;
	private PdfWriter()
	{}

	public PdfWriter(Stream stream)
		: this(stream, Encoding.ASCII)
	{ }

	public PdfWriter(string path)
		: this(path, Encoding.ASCII)
	{ }

	public PdfWriter(Stream stream, Encoding encoding)
		: this()
	{
		if (stream == null)
			throw new ArgumentNullException("stream");
		if (encoding == null)
			throw new ArgumentNullException("encoding");

		// Position needs seeking, so output is buffered in memory and copied to the caller's
		// stream on Dispose.
		if (false == stream.CanSeek)
		{
			stab = stream;
			this.stream = new MemoryStream();
		}
		else
		{
			this.stream = stream;
		}

		this.encoding = encoding;
		// Caller-supplied streams stay open; only the file created by the path constructor is
		// closed by Dispose.
		this.keepOpen = true;
	}

	public PdfWriter(string path, Encoding encoding)
		: this()
	{
		if (path == null)
			throw new ArgumentNullException("path");
		if (path.Length == 0)
			throw new ArgumentException("No path defined in stream constructor!");
		if (encoding == null)
			throw new ArgumentNullException("encoding");

		this.stream = File.Create(path);
		this.encoding = encoding;
	}

	public new void Dispose()
	{
		if (stream != null)
			if (!keepOpen)
			{
				stream.Close();
				stream = null;
			}

		// Copies the buffered output into the non-seekable target, then closes only the memory
		// buffer.
		if (stab != null && keepOpen && stream != null)
		{
			(stream as MemoryStream).WriteTo(stab);
			stream.Close();
			stream = null;
		}

		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Returns the number of bytes the object wrote, measured as the change in Position.
	/// </summary>
	public long WriteAndMeasure(PdfSerializable pdfObj)
	{
		long start = Position;
		pdfObj.WriteTo(this);
		return Position - start;
	}

	/// <summary>
	/// With ASCII encoding, characters outside ASCII are written as question marks.
	/// </summary>
	public long WriteString(string buffer) { return WriteBytes(encoding.GetBytes(buffer)); }

	/// <summary>
	/// Both format through Document.context, so Document must be set before either is called.
	/// </summary>
	public long WriteLong(long value) { return WriteString(string.Format((IFormatProvider)Document.context, StringDecoder.Decode(23982), value)); }
	public long WriteFloat(float value) { return WriteString(string.Format((IFormatProvider)Document.context, StringDecoder.Decode(23990), value)); }

	public long WriteBytes(byte[] buff) { BaseStream.Write(buff, 0, buff.Length); return buff.Length; }

	public Stream BaseStream { get { return stream; } }
	public byte[] Buffer { get { return PdfHelper.ReadAllBytes(BaseStream); } }

	public PdfDocumentWriter Document
	{
		get { return document; }
		set
		{
			if (value == null)
				throw new ArgumentNullException("value");

			document = value;
		}
	}

	public override Encoding Encoding
	{
		get { return encoding; }
	}

	public long Length { get { return BaseStream.Length; } }
	public long Position
	{
		get
		{
			return stream.CanSeek ? stream.Position : position;
		}
		set
		{
			if (stream.CanSeek)
				stream.Position = value;
			else
				position = value;
		}
	}
	public bool SkipComments
	{
		get { return skipComments; }
		set
		{
			if (skipComments != value)
			{
				skipComments = value;
			}
		}
	}
}
