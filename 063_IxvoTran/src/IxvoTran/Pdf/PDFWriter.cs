using System;
using System.IO;
using System.Text;

namespace IxvoTran.Pdf
{
    /// <summary>
    /// Represents PDF writer for writing PDF documents.
    /// </summary>
    internal class PDFWriter : TextWriter, IDisposable
    {
        private Stream m_baseStream;
        /// <summary>
        /// When true the caller owns the stream and Dispose must not close it; only the file-path
        /// constructor leaves it false.
        /// </summary>
        private bool m_bNotOwn;
        // reference to PdfDocument content writer should write into
        private PdfDocument m_document;
        private Encoding m_encoding;
        /// <summary>
        /// Holds the caller's non-seekable stream. Output is buffered in a MemoryStream and only
        /// copied to this stream on Dispose.
        /// </summary>
        private Stream m_forwardStream;
        private long m_position;
        private bool m_skipComments;

        #region Constructors and destroctor

        /// <summary>
        /// Prohibit parameterless constructor
        /// </summary>
        private PDFWriter() { }

        /// <summary>
        /// Initializes the <see cref="PDFWriter"/> class
        /// using output stream and ASCII encoding as default one.
        /// </summary>		
        /// <param name="stream">Output stream.</param>
        public PDFWriter(Stream stream)
            : this(stream, Encoding.ASCII) { }

        /// <summary>
        /// Initializes the <see cref="PDFWriter"/> class
        /// using physical path to file on disk and ASCII encoding as default one.
        /// </summary>		
        /// <param name="strFileName">Full path to file.</param>
        public PDFWriter(string strFileName)
            : this(strFileName, Encoding.ASCII) { }

        /// <summary>
        /// Initializes the <see cref="PDFWriter"/> class
        /// using specified stream and encoding.
        /// </summary>		
        /// <param name="stream">Output stream.</param>
        /// <param name="encoding">Encoding to use.</param>
        public PDFWriter(Stream stream, Encoding encoding)
            : this()
        {
            if (stream == null)
                throw (new ArgumentNullException("stream"));
            if (encoding == null)
                throw (new ArgumentNullException("encoding"));

            // Position has to be readable for byte offsets, so a stream that cannot seek is
            // replaced by a seekable in-memory buffer.
            if (!stream.CanSeek)
            {
                m_forwardStream = stream;
                m_baseStream = new MemoryStream();
            }
            else
                m_baseStream = stream;

            m_encoding = encoding;
            m_bNotOwn = true;
        }

        /// <summary>
        /// Initializes the <see cref="PDFWriter"/> class
        /// using physical path to file on disk and specified encoding.
        /// </summary>		
        /// <param name="strFileName">Full path to file.</param>
        /// <param name="encoding">Encoding.</param>
        public PDFWriter(string strFileName, Encoding encoding)
            : this()
        {
            if (strFileName == null)
                throw (new ArgumentNullException("strFileName"));
            if (strFileName.Length == 0)
                throw (new ArgumentException("strFileName - string can not be empty"));
            if (encoding == null)
                throw (new ArgumentNullException("encoding"));

            // File.Create truncates an existing file. This writer owns the stream and closes it on
            // Dispose.
            m_baseStream = File.Create(strFileName);
            m_encoding = encoding;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public new void Dispose()
        {
            // Only a stream this writer created is closed here; a caller's seekable stream stays
            // open.
            if ((m_baseStream != null) && (!m_bNotOwn))
            {
                m_baseStream.Close();
                m_baseStream = null;
            }
            // The buffered bytes reach a non-seekable caller stream only at this point; nothing
            // reaches it before Dispose is called. The buffer is then closed, but the caller's
            // stream is left open.
            if ((m_forwardStream != null) && m_bNotOwn)
            {
                ((MemoryStream)m_baseStream).WriteTo(m_forwardStream);
                m_baseStream.Close();
                m_baseStream = null;
                m_forwardStream = null;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Write PDF element to the stream.
        /// </summary>
        /// <param name="value">Element.</param>
        /// <returns>Amount of bytes written to stream.</returns>
        public long Write(IPdfSaver value)
        {
            // The size is worked out from the change in Position, so value.Save must only append;
            // a seek inside Save would give a wrong count.
            long iPos = Position;

            value.Save(this);

            return (Position - iPos);
        }

        /// <summary>
        /// Write string to the stream.
        /// </summary>
        /// <param name="value">String value to write.</param>
        /// <returns>Amount of bytes written to stream.</returns>
        public long Write(String value)
        {
            // The count is in encoded bytes, not characters. With the default ASCII encoding they
            // are equal.
            return Write(m_encoding.GetBytes(value));
        }


        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>Amount of bytes written to stream.</returns>
        public long Write(long number)
        {

            // The NUM format of the document's formatter decides the number's text, so Document
            // must be set before this is called.
            return (Write(string.Format(Document._helper, "{0:NUM}", number)));
        }


        /// <summary>
        /// Writes the specified value.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>Amount of bytes written to stream.</returns>
        public long Write(float number)
        {
            return (Write(string.Format(Document._helper, "{0:NUM}", number)));
        }

        /// <summary>
        /// Write byte array to the stream.
        /// </summary>
        /// <param name="array">Source array to be written to the stream.</param>
        /// <returns>Amount of bytes written to stream.</returns>
        public long Write(byte[] array)
        {
            // write to the stream
            BaseStream.Write(array, 0, array.Length);
            // always return amount of written bytes
            return (array.Length);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets underlaying stream.
        /// </summary>
        /// <value>The base stream.</value>
        public Stream BaseStream
        {
            get
            {
                return m_baseStream;
            }
        }

        /// <summary> 
        /// Gets the underlying buffer.
        /// </summary>
        /// <value>The buffer.</value>
        /// <returns>Writer backing buffer.</returns>
        public byte[] Buffer
        {
            get
            {
                return (Tools.StreamToBytes(BaseStream));
            }
        }

        /// <summary>
        /// Gets or sets parent document.
        /// </summary>
        /// <value>The document.</value>
        public PdfDocument Document
        {
            get
            {
                return m_document;
            }
            set
            {
                if (value == null)
                    throw (new ArgumentNullException("Document"));

                m_document = value;
            }
        }


        /// <summary>
        /// Gets writer encoding.
        /// </summary>
        /// <value>The encoding.</value>
        public override Encoding Encoding
        {
            get
            {
                return m_encoding;
            }
        }

        /// <summary>
        /// Gets the length in bytes of the stream.
        /// </summary>
        /// <value>The length.</value>
        /// <returns>The writer backing buffer size.</returns>
        public long Length
        {
            get
            {
                return (BaseStream.Length);
            }
        }

        /// <summary>
        /// Gets or sets current shift of writer position
        /// relative to the beginning of the underlaying stream.
        /// </summary>
        /// <value>The position.</value>
        public long Position
        {
            get
            {
                // Reached only if the base stream itself cannot seek. The stored m_position is
                // then reported, and it does not advance as bytes are written.
                if (!m_baseStream.CanSeek)
                    return (m_position);

                return m_baseStream.Position;
            }
            set
            {
                if (m_baseStream.CanSeek)
                    m_baseStream.Position = value;
                else
                    m_position = value;
            }
        }


        /// <summary>
        /// Gets or sets the flag that determines whether writing comments is permitted.
        /// </summary>
        /// <value>The skip comments.</value>
        /// <returns>True if comments contained in document shouldn't be written; 
        /// false otherwise. Default is false.</returns>
        public bool SkipComments
        {
            get
            {
                return m_skipComments;
            }
            set
            {
                // Assigning the same value leaves the field unchanged, so repeated assignments
                // have no effect.
                if (m_skipComments != value)
                    m_skipComments = value;
            }
        }
        #endregion
    }
}
