using System;
using System.Text;
using System.Drawing;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Represents a PDF document.
	/// </summary>
	internal class PdfDocument
	{
		/// <summary>
		/// Set during Save just before the cross-reference table is written, so it holds the byte
		/// offset that the trailer points to.
		/// </summary>
		public long _xref_position;
		private IxvoTran.Drawing.IGraphics _graphics;
		public PdfPageCollection _pages;
		public PdfObjectHash _objects;
		public readonly PdfHelper _helper;
		private int m_PageId = 0;


		public IxvoTran.Drawing.IGraphics Graphics
		{
			get { return _graphics; }
		}

		public Matrix Transform
		{
			get
			{
				if( _graphics != null )
					return ( _graphics as PdfGraphics ).TransformMatrix;
				return null;
			}
		}

		public SizeF PageSize
		{
			get
			{
				if( Globals.Graphics != null )
					return Globals.Graphics.PageSize;

				return SizeF.Empty;
			}
		}

		public PageSize PageFormat
		{
			get
			{
				if( Globals.Graphics != null )
					return Globals.Graphics.PageFormat;
				return IxvoTran.Pdf.PageSize.A4;
			}
		}

		public int PageId
		{
			set
			{
				// The index must refer to an existing page, so pages must be added before they are
				// selected.
				if( value >= _pages.Count )
					throw new ArgumentOutOfRangeException( "_pages", "Page index is out of pange" );
				m_PageId = value;
			}
			get
			{
				return m_PageId;
			}
		}

		public void RegisterObject( PdfObject obj )
		{
			_objects.Add( obj );
		}


		/// <summary>
		/// Object IDs start at 1, and IDs 1 and 2 are the catalog and the page tree root created in
		/// InitDocument.
		/// </summary>
		public PdfObject this[long ID]
		{
			get { return _objects[ID]; }
		}

		public int OverallCount
		{
			get { return _objects.Count; }
		}

		public PdfPage ActivePage
		{
			get { return _pages[PageId]; }
		}

		/// <summary>
		/// Initializes a new instance of the PdfDocument class.
		/// </summary>
		/// <param name="g">IxvoTran.Drawing.IGraphics supplying diagnostic information for using device.</param>
		public PdfDocument( Drawing.IGraphics g )
		{
			if( g == null )
				throw new ArgumentNullException( "IGraphics", "Null IGraphics reference passed" );

			_graphics = g;
			// The helper is also stored globally because other objects format through
			// Globals.Helper.
			Globals.Helper = _helper = new PdfHelper( _graphics );

			InitDocument();
		}

		/// <summary>
		/// Disposes all child objects and free memory.
		/// </summary>
		public void ClearDocument()
		{
			try
			{
				_pages.Clear();
				_objects.Clear();
				m_CMap = null;
				AddRootObjects();
			}
			catch( Exception e )
			{
				System.Diagnostics.Trace.WriteLine( e.Message );
			}
		}

		/// <summary>
		/// Dispose all pages and free memory.
		/// </summary>
		public void ClearPages()
		{
			try
			{
				_pages.Clear();
			}
			catch( Exception e )
			{
				System.Diagnostics.Trace.WriteLine( e.Message );
			}
		}

		/// <summary>
		/// Reinitializes all members of the PdfDocument class.
		/// </summary>
		public void InitDocument()
		{
			_pages = new PdfPageCollection();
			m_CMap = null;
            // Globals.Init reuses the current layout rect and scale, so Globals.Helper must
            // already be set, as the constructor does before calling this method.
            Globals.Init(Globals.LayoutRect, Globals.Helper.Scale);
            _objects = new PdfObjectHash();

			AddRootObjects();
		}

		/// <summary>
		/// Adds the catalog and pages root objects to the empty object table and sets the start
		/// id after them.
		/// </summary>
		private void AddRootObjects()
		{
			// The creation order fixes the IDs: the catalog becomes 1 and the pages root becomes
			// 2, which Save relies on.
			new PdfObject( PdfObjectTypeEnum.Catalog, this ); //1
			new PdfObject( PdfObjectTypeEnum.PagesRoot, this ); //2
			// Later object IDs continue after the two root objects, so this call must come after
			// they are created and before any page is added.
			_helper.SetId( _objects.Count ); // - start id must be set here!,
		}

		/// <summary>
		/// Add new standard paper page (A4, A3, US and etc.) to the document
		/// </summary>
		/// <param name="pageRect">Page Rectangle with custom visible area define</param>
		/// <param name="pageOrientation">PageOrientation</param>
		/// <returns>Integer, page index</returns>
		public int AddPage( RectangleF pageRect, PageOrientation pageOrientation )
		{
			// Landscape swaps the width and height but keeps the origin, so a 612 by 792 rectangle
			// becomes 792 by 612.
			PdfPage _page = new PdfPage( this, pageOrientation == PageOrientation.Landscape ?
				new RectangleF( new PointF( pageRect.Left, pageRect.Top ), new SizeF( pageRect.Height, pageRect.Width ) ) :
				pageRect );
			// Each new page becomes the active page, which receives the objects registered after
			// it.
			PageId = _pages.Add( _page );
			return PageId;
		}

		/// <summary>
		/// Add new page with default size (in points) [width:612, height:792].
		/// </summary>
		/// <param name="pageRect">Page rectangle size with custom visible area define</param>
		/// <returns>Integer, page index</returns>
		public int CreatePage( RectangleF pageRect )
		{
			PageId = _pages.Add( new PdfPage( this, pageRect ) );
			return PageId;
		}

		/// <summary>
		/// Add new page with default size (in points) [width:612, height:792].
		/// </summary>
		/// <returns>Integer, page index</returns>
		public int CreatePage()
		{
			PageId = _pages.Add( new PdfPage( this ) );
			return PageId;
		}

		public bool IsSinglePage
		{
			get { return _pages == null || _pages.Count <= 1; }
		}

		/// <summary>
		/// Save PdfDocument to specified file. 
		/// </summary>
		/// <param name="fileName">A string containing output file name.</param>
		public void Save( string fileName )
		{
			if( fileName == null )
				throw new ArgumentNullException( "fileName" );
			if( fileName.Length == 0 )
				throw new ArgumentException( "fileName - string can not be empty" );

			// The directory is created when missing, and a read-only target file is rejected
			// before the writer opens it.
			string absPath = Path.GetFullPath( fileName );

			string dir = Path.GetDirectoryName( absPath );
			if( !Directory.Exists( dir ) )
			{
				Directory.CreateDirectory( dir );
			}

			if( File.Exists( absPath ) &&
				( ( File.GetAttributes( absPath ) & FileAttributes.ReadOnly ) ) != 0 )
			{
				throw new ArgumentException( "File attributes set to Read-only state. File Name: " + absPath );
			}

			using( PDFWriter _write = new PDFWriter( fileName ) )
				Save( _write );
		}

		/// <summary>
		/// Save PdfDocument using specified stream
		/// </summary>
		/// <param name="stream">A target stream</param>
		public void Save( Stream stream )
		{
			if( stream == null )
				throw new ArgumentNullException( "stream" );

			using( PDFWriter _write = new PDFWriter( stream ) )
				Save( _write );
		}

		private void Save( PDFWriter writer )
		{
			writer.Document = this;

			// The order is header, catalog, pages root, then each page's objects, and the xref
			// offset is recorded only after all objects are written.
			writer.Write( Globals.DocumentHeader );
			writer.Write( this[1] );
			writer.Write( this[2] );

			foreach( PdfPage _page in _pages )
			{
				_page.Save( writer );
			};

			_xref_position = writer.Position;

			writer.Write( string.Format( _helper, "{0:XREF}", this ) );
			writer.Write( string.Format( _helper, "{0:TRAIL}", this ) );
			writer.Write( Globals.DocumentFooter );
		}

		PdfCMap m_CMap;
		/// <summary>
		/// The first composite encoding creates the CMap on the current active page, and later
		/// calls return that same CMap even for a different encoding.
		/// </summary>
		internal PdfCMap GetCMap( Encoding encoding )
		{
			if( !PdfFont.TreatAsComposite( encoding ) )
				return null;

			if( m_CMap == null )
			{
				m_CMap = new PdfCMap( encoding, this );
				ActivePage.AddObject( m_CMap );
			}

			return m_CMap;
		}
	}
}
