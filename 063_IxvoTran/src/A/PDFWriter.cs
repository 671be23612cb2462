/*
 * Writes PDF output as raw bytes, which go to a file, to a seekable caller stream, or to an
 * in-memory buffer when the caller's stream cannot seek. Each K overload turns its input into
 * bytes and returns how many were written; the AIA overload measures the growth of Position while
 * the object writes itself. Dispose must be called to copy the in-memory buffer into a
 * non-seekable target stream. The numeric overloads format through Document, so Document has to be
 * assigned before they are used.
 */
using System;
using System.Text;
using System.IO;

namespace A
{
	internal class PDFWriter : TextWriter, IDisposable
	{
		private Stream stream;
		/// <summary>
		/// True when the stream came from the caller; Dispose then leaves a seekable caller stream
		/// open and closes only the internal buffer.
		/// </summary>
		private bool externalStream;
		private RIA document;
		private Encoding encoding;
		/// <summary>
		/// Set only when the caller's stream cannot seek; it receives the buffered bytes in
		/// Dispose.
		/// </summary>
		private Stream targetStream;
		private long position;
		private bool skipComments;

		private PDFWriter()
		{
		}

		public PDFWriter(Stream stream) : this(stream, Encoding.ASCII)
		{ }

		public PDFWriter(string path) : this(path, Encoding.ASCII)
		{ }

		public PDFWriter(Stream stream, Encoding encoding)
			: this()
		{
			if (stream == null)
				throw new ArgumentNullException(QHA.U(7870));
			if (encoding == null)
				throw new ArgumentNullException(QHA.U(16833));

			// A MemoryStream stands in for a non-seekable stream so that Position and Length keep
			// working while writing.
			if (!stream.CanSeek)
			{
				targetStream = stream;
				this.stream = new MemoryStream();
			}
			else
			{
				this.stream = stream;
			}

			this.encoding = encoding;
			this.externalStream = true;
		}

		public PDFWriter(string path, Encoding encoding)
			: this()
		{
			if (path == null)
				throw new ArgumentNullException(QHA.U(16850));
			if (path.Length == 0)
				throw new ArgumentException(QHA.U(16873));
			if (encoding == null)
				throw new ArgumentNullException(QHA.U(16833));

			// File.Create overwrites an existing file; externalStream stays false, so Dispose
			// closes this file.
			this.stream = File.Create(path);
			this.encoding = encoding;
		}

		public new void Dispose()
		{
			if (stream != null && externalStream == false) { stream.Close(); stream = null; }
			// Copies the whole buffer into the caller's non-seekable stream, then closes only the
			// buffer and not the target.
			if (stream != null && targetStream != null && externalStream == true)
			{
				(stream as MemoryStream).WriteTo(targetStream);
				stream.Close();
				stream = null;
			}
			GC.SuppressFinalize(this);
		}

		public long K(AIA obj)
		{
			long start = Position;
			obj.MG(this);
			return Position - start;
		}

		public long K(string text)
		{
			return K(encoding.GetBytes(text));
		}

		public long K(long value)
		{
			// Document.V supplies the formatting, so a null Document throws here.
			return K(String.Format(Document.V, QHA.U(16801), value));
		}

		public long K(float value)
		{
			return K(String.Format(Document.V, QHA.U(16801), value));
		}

		public long K(byte[] bytes)
		{
			BaseStream.Write(bytes, 0, bytes.Length);
			return bytes.Length;
		}

		public Stream BaseStream { get { return stream; } }

		public byte[] Buffer { get { return WSA.WA(BaseStream); } }

		public RIA Document
		{
			get
			{
				return document;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(QHA.U(16816));
				document = value;
			}
		}

		public override Encoding Encoding { get { return encoding; } }

		public long Length { get { return BaseStream.Length; } }

		public long Position
		{
			get
			{
				// Falls back to a manually kept counter when the stream cannot report a position.
				if (stream.CanSeek == false)
					return position;
				return stream.Position;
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
			get
			{
				return skipComments;
			}

			set
			{
				if (skipComments != value)
					skipComments = value;
			}
		}
	}
}
