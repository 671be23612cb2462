/*
 * Writes PDF output as raw bytes to a caller's stream or a new file, and each Write returns how
 * many bytes it added. A caller stream that cannot seek is replaced by an in-memory buffer that is
 * copied out only when Dispose runs, so that output is incomplete until Dispose is called.
 */
using System;
using System.IO;
using System.Text;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// The long-returning Write overloads for string, Int64 and float hide TextWriter's Write
    /// methods rather than override them. They run only when called through a PDFWriter-typed
    /// reference.
    /// </summary>
    public class PDFWriter : TextWriter, IDisposable
    {
        private PDFWriter() : base() { }

        public PDFWriter(Stream stream) :
            this(stream, Encoding.UTF8)
        {
        }

        public PDFWriter(String strFileName) :
            this(strFileName, Encoding.UTF8)
        {
        }

        public PDFWriter(Stream stream, Encoding encoding) :
            this()
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (encoding == null)
                throw new ArgumentNullException("encoding");

            // Output goes to a MemoryStream so that Position and the byte counts from Write still
            // work, and Dispose later copies the buffer to the kept stream.
            if (!stream.CanSeek)
            {
                //optimization non seekable stream
                m_ExternalStream = stream;
                m_stream = new MemoryStream();
            }
            else
            {
                m_stream = stream;
            }
            m_encoding = encoding;

            // Marks the stream as caller-owned, so Dispose leaves a seekable caller stream open.
            m_derived = true;
        }

        public PDFWriter(string strFileName, Encoding encoding) :
            this()
        {
            if (strFileName == null)
                throw new ArgumentNullException("stream");
            if (strFileName.Length == 0)
                throw new ArgumentException("Stream was not created successfully");
            if (encoding == null)
                throw new ArgumentNullException("encoding");

            // File.Create replaces any existing file, and because this writer owns the stream,
            // Dispose closes it.
            m_stream = System.IO.File.Create(strFileName);
            m_encoding = encoding;
        }

        public void Dispose()
        {
            if (m_stream != null)
            {
                if (!m_derived)
                {
                    m_stream.Close();
                    m_stream = null;
                }
            }
            // The whole buffer is written to the caller's stream in one go, and only the
            // MemoryStream is closed, leaving the caller's stream open.
            if ((m_ExternalStream != null) && (m_derived))
            {
                ((MemoryStream)m_stream).WriteTo(m_ExternalStream);
                m_stream.Close();
                m_stream = null;
            }

            GC.SuppressFinalize(this);
        }

        public Stream BaseStream
        {
            get
            {
                return m_stream;
            }
        }
        public long Write(IPdfSaver value)
        {
            // The result is the change in Position across Save, so a position moving from 120 to
            // 180 returns 60.
            long pos = Position;
            value.Save(this);
            return Position - pos;
        }

        public long Write(string value)
        {
            return Write(value.toBytes());
        }

        public long Write(IPdfSaver[] value)
        {
            long ret = 0;
            // Sums the byte counts of the elements, so an empty array returns 0.
            for (int ix = 0, count = value.Length; ix < count; ix++)
                ret += Write(value[ix]);
            return ret;
        }

        public long Write(Int64 number)
        {
            // The number is formatted with PdfDocument.formatter and written as the bytes of that
            // text, and the return value is the byte count.
            return Write(string.Format(PdfDocument.formatter, "{0}", number));
        }

        public long Write(float number)
        {
            return Write(string.Format(PdfDocument.formatter, "{0}", number));
        }

        public long Write(byte[] array)
        {
            BaseStream.Write(array, 0, array.Length);
            return array.Length;
        }

        public long Length
        {
            get { return BaseStream.Length; }
        }
        public long Position
        {
            get
            {
                // The m_position field is used only when m_stream cannot seek, and only the setter
                // changes it.
                return m_stream.CanSeek ? m_stream.Position : m_position;
            }
            set
            {
                if (m_stream.CanSeek) m_stream.Position = value; else m_position = value;
            }
        }
        public bool SkipComments
        {
            get
            {
                return m_skipComments;
            }
            set
            {
                if (m_skipComments != value)
                {
                    m_skipComments = value;
                }
            }
        }
        public byte[] Buffer
        {
            get
            {
                return BaseStream.StreamToBytes();
            }
        }
        public PdfDocument Document
        {
            get
            {
                return m_Document;
            }
            set
            {
                // Null is rejected, so once set the reference stays non-null, though it is null
                // until the first set.
                if (value == null) throw new ArgumentNullException("value");
                m_Document = value;
            }
        }
        public override System.Text.Encoding Encoding
        {
            get
            {
                return m_encoding;
            }
        }
        private Stream m_stream = null;
        private bool m_derived = false;
        private PdfDocument m_Document = null;
        private Encoding m_encoding;
        private Stream m_ExternalStream = null;
        private long m_position = 0;
        private bool m_skipComments = false;
    }
}
