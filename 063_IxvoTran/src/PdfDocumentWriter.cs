using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using IxvoTran.Drawing;
using IxvoTran.Pdf;
using SystemFont = System.Drawing.Font;

/// <summary>
/// Information about the entire document.
/// </summary>
class PdfDocumentWriter
{
    /// <summary>
    /// Gets xref table offset.
    /// </summary>
    public long XrefPosition;

    /// <summary>
    /// Fonts collection.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<SystemFont, EmbeddedFontFile> fontFiles = new System.Collections.Generic.Dictionary<SystemFont, EmbeddedFontFile>(new FontComparer());

    private readonly System.Collections.Generic.Dictionary<string, EmbeddedFontFile> fontFilesByHash =
        new System.Collections.Generic.Dictionary<string, EmbeddedFontFile>();

    /// <summary>
    /// Caches per font, including null for fonts not allowed or without data, so each font is
    /// checked and read at most once.
    /// </summary>
    internal EmbeddedFontFile GetFont(System.Drawing.Font font)
    {
        if (this.fontFiles.TryGetValue(font, out var cachedFile))
        {
            return cachedFile;
        }

        // Embedding happens only when the global predicate exists and returns true for the font
        // name; a missing predicate means no embedding.
        if (PdfGlobals.ew?.Invoke(font.Name) != true)
        {
            this.fontFiles.Add(font, null);
            return null;
        }

        var fileData = PdfHelper.rg(font);
        if (fileData == null)
        {
            this.fontFiles.Add(font, null);
            return null;
        }
        
        var fileHash = this.ComputeHash(fileData);
        // Different fonts backed by identical bytes share one embedded file, keyed by the Base64
        // SHA-256 of the content.
        if (this.fontFilesByHash.TryGetValue(fileHash, out var registeredFile))
        {
            this.fontFiles.Add(font, registeredFile);
            
            return registeredFile;
        }

        var file = new EmbeddedFontFile(fileData, this);

        // Only this table is written out, so each distinct file appears once in the document.
        this.fontFilesByHash.Add(fileHash, file);
        this.fontFiles.Add(font, file);

        return file;
    }

    private string ComputeHash(byte[] data)
    {
        using (var sha = SHA256.Create())
        {
            byte[] hash = sha.ComputeHash(data);
            return System.Convert.ToBase64String(hash);
        }            
    }

    /// <summary>
    /// Current graphics.
    /// </summary>
    private IGraphics graphics;
    
    public IGraphics Graphics { get { return graphics; }}

    /// <summary>
    /// Gets matrix of all transformations made to the document.
    /// </summary>
    public Matrix Transform
    {
        get { if (graphics != null) return (graphics as PdfGraphics).TransformMatrix; return null; }
    }

    /// <summary>
    /// Gets current page height and width.
    /// </summary>
    public SizeF PageSize
    {
        get { if (PdfGlobals.et != null) return PdfGlobals.et.PageSize; return SizeF.Empty; }
    }

    /// <summary>
    /// Gets current page format.
    /// </summary>
    public IxvoTran.Pdf.PageSize PageFormat
    {
        get { if (PdfGlobals.et != null) return PdfGlobals.et.PageFormat; return IxvoTran.Pdf.PageSize.A4; }
    }

    /// <summary>
    /// The pages of the document.
    /// </summary>
    public PdfPageCollection pages;

    /// <summary>
    /// Table of all object instances used throughout the document.
    /// </summary>
    public PdfObjectTable objects;

    /// <summary>
    /// Current Page Number.
    /// </summary>
    private int pageId;
    public int PageId
    {
        get { return pageId; }
        set
        {
            // Only the upper bound is checked; negative values are accepted.
            if (value >= pages.Count)
                throw new System.ArgumentOutOfRangeException(StringDecoder.aad(17819), StringDecoder.aad(21542));
            pageId = value;
        }
    }

    public void AddObject(PdfObject pdfObject)
    {
        objects.AddObject(pdfObject);
    }

    /// <summary>
    /// Number Formatter
    /// </summary>
    public readonly PdfFormatProvider context;

    /// <summary>
    /// Gets an <see cref="PdfObject"/> on a specified position.
    /// </summary>
    public PdfObject this[long ID]
    {
        get { return objects[ID]; }
    }

    /// <summary>
    /// Gets value representing number of objects written in the document.
    /// </summary>
    public int OverallCount
    {
        get { return objects.Count; }
    }

    /// <summary>
    /// Gets the current page.
    /// </summary>
    public PdfPage ActivePage
    {
        get { return pages[PageId]; }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="targetGraphics">The graphics the document is drawn with.</param>
    public PdfDocumentWriter(IxvoTran.Drawing.IGraphics targetGraphics)
    {
        if (targetGraphics == null)
            throw new System.ArgumentNullException(StringDecoder.aad(21617), StringDecoder.aad(21629));
        graphics = targetGraphics;
        // The format provider is also stored globally, so later writer instances replace it for
        // all code that reads the global.
        PdfGlobals.es = context = new PdfFormatProvider(graphics);
        Initialize();
    }

    /// <summary>
    /// Clears all data in current document.
    /// </summary>
    public void Reset()
    {
        try
        {
            pages.Clear();
            objects.Clear();
            fontFiles.Clear();
            fontFilesByHash.Clear();
            cmap = null;
            AddRootObjects();
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(ex.Message);
        }
    }

    /// <summary>
    /// Clears pages in the document.
    /// </summary>
    public void ClearPages()
    {
        try
        {
            pages.Clear();
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Trace.WriteLine(ex.Message);
        }
    }

    /// <summary>
    /// Initializes the page and object tables and adds catalog and root page objects.
    /// </summary>
    public void Initialize()
    {
        pages = new PdfPageCollection();
        cmap = null;
        PdfGlobals.fg(PdfGlobals.ei, PdfGlobals.es.Scale);
        objects = new PdfObjectTable();
        AddRootObjects();
    }

    /// <summary>
    /// Adds the catalog and root page objects to the empty object table and restarts the object
    /// counter after them.
    /// </summary>
    private void AddRootObjects()
    {
        // Catalog and pages root are created first so they get IDs 1 and 2, which WriteDocument
        // writes directly by those IDs.
        new PdfObject(IxvoTran.Pdf.PdfObjectTypeEnum.Catalog, this);
        new PdfObject(IxvoTran.Pdf.PdfObjectTypeEnum.PagesRoot, this);
        // The object counter restarts after the two fixed objects.
        context.SetCounter(objects.Count);
    }

    /// <summary>
    /// Explicitally initializes new <see cref="PdfPage"/>, and returns its index.
    /// </summary>
    /// <param name="size"> Page <see cref="System.Drawing.RectangleF"/>.</param>
    /// <param name="orientation"> Page <see cref="IxvoTran.Pdf.PageOrientation"/>.</param>
    /// <returns> Page index.</returns>
    public int AddPageOriented(System.Drawing.RectangleF size, IxvoTran.Pdf.PageOrientation orientation)
    {
        // Landscape swaps width and height but keeps the top-left corner.
        PdfPage newPage = new PdfPage(this, orientation == IxvoTran.Pdf.PageOrientation.Landscape ?
            new System.Drawing.RectangleF(new System.Drawing.PointF(size.Left, size.Top),
                new System.Drawing.SizeF(size.Height, size.Width)) : size);

        // Adding a page also makes it the active page.
        this.PageId = pages.AddPage(newPage);

        return this.PageId;
    }

    /// <summary>
    /// Explicitally initializes new <see cref="PdfPage"/>, and returns its index.
    /// </summary>
    /// <param name="size"> Page <see cref="System.Drawing.RectangleF"/>.</param>
    /// <returns> Page index.</returns>
    public int AddPageWithRect(System.Drawing.RectangleF size)
    {
        this.PageId = pages.AddPage(new PdfPage(this, size));

        return this.PageId;
    }

    /// <summary>
    /// Explicitally initializes new <see cref="PdfPage"/>, and returns its index.
    /// </summary>
    /// <returns> Page index.</returns>
    public int AddDefaultPage()
    {
        this.PageId = pages.AddPage(new PdfPage(this));

        return this.PageId;
    }

    /// <summary>
    /// Gets a boolean value indicating whether current document has no more than one page.
    /// </summary>
    public bool IsSinglePage
    {
        get
        {
            // A document with no page collection counts as single-page.
            return pages == null || !(pages.Count > 1);
        }
    }

    /// <summary>
    /// Saves the document to a file, specified by its path.
    /// </summary>
    /// <param name="filename">The <see cref="System.String"/> path of the file with name of the file as well.</param>
    public void SaveToFile(string filename)
    {
        if (filename == null)
            throw new System.ArgumentNullException(StringDecoder.aad(21737));
        if (filename.Length == 0)
            throw new System.ArgumentException(StringDecoder.aad(22324));

        string fullPath = Path.GetFullPath(filename);
        string directory = Path.GetDirectoryName(fullPath);
        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);
        // Fails early on a read-only target instead of during writing.
        if (File.Exists(fullPath) && ((File.GetAttributes(fullPath) & FileAttributes.ReadOnly) != 0))
            throw new System.ArgumentException(StringDecoder.aad(22219) + fullPath);

        using (PdfWriter output = new PdfWriter(filename))
        {
            WriteDocument(output);
        }
    }

    /// <summary>
    /// Saves the document to a stream.
    /// </summary>
    /// <param name="stream">The <see cref="System.IO.Stream"/> to save the PDF to.</param>
    public void SaveToStream(System.IO.Stream stream)
    {
        if (stream == null)
            throw new System.ArgumentNullException(StringDecoder.aad(21372));

        using (PdfWriter output = new PdfWriter(stream))
        {
            WriteDocument(output);
        }
    }

    /// <summary>
    /// Actually writes the rest of the objects to the stream.
    /// </summary>
    /// <param name="writer"> The <see cref="PdfWriter"/> of yet unwritten objects.</param>
    private void WriteDocument(PdfWriter writer)
    {
        writer.Document = this;

        // Order matters: the header, then catalog and pages root, then pages, then font files; the
        // xref position is taken last so it points past every object.
        writer.WriteBytes(PdfGlobals.ec);
        writer.WriteAndMeasure(this[1L]);
        writer.WriteAndMeasure(this[2L]);

        foreach (object page in pages)
        {
            ((PdfPage)page).WriteContent(writer);
        }
        
        // Values are never null, because only created files are added to this table.
        foreach (var file in fontFilesByHash.Values)
        {
            file?.WriteTo(writer);
        }

        XrefPosition = writer.Position;
        writer.WriteString(string.Format(context, StringDecoder.aad(21383), this));
        writer.WriteString(string.Format(context, StringDecoder.aad(21388), this));
        writer.WriteBytes(PdfGlobals.ed);
    }
    private EmbeddedCMap cmap;

    internal EmbeddedCMap GetCMap(System.Text.Encoding encoding)
    {
        // Non-CJK encodings never get a CMap; the first CJK request creates one and it is reused
        // for all later encodings, even a different code page.
        if(!PdfFont.IsCjkEncoding(encoding))
            return null;
        else if(cmap == null)
        {
            cmap = new EmbeddedCMap(encoding, this);
            ActivePage.AddObject(cmap);
        }
        return cmap;
    }
}
