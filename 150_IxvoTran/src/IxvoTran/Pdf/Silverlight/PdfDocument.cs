using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using App.Pdf;

namespace IxvoTran.Pdf.Silverlight
{
	/// <summary>
	/// Represents a Pdf document.
	/// </summary>
	public class PdfDocument
	{
		/// <summary>
		/// Gets the collection of pages contained in the document.
		/// </summary>
		internal readonly PdfPageCollection pages = new PdfPageCollection();
		long xrefPos;

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Pdf.Silverlight.PdfDocument"/> class.
		/// </summary>
		public PdfDocument()
		{
			// Every page created later takes this size, so changing PageSize affects only pages
			// created afterwards.
			PageSize = Const.PageSizes.A4;
			WriteImageMask = true;
			XRefPos = 0;
			// The catalog and pages root register themselves first, so they sit at indexes 1 and
			// 2, which Save writes right after the header.
			new PdfObject(PdfObjectTypeEnum.Catalog, this);
			new PdfObject(PdfObjectTypeEnum.PagesRoot, this);
			FontCachePath = string.Empty;
			// Without a path the cache starts with its default location, and setting FontCachePath
			// later replaces the whole cache.
			Cache = Extensions.CreateCache();
		}

		/// <summary>
		/// Delegate of the PdfDocument.JpegEncode event.
		/// </summary>
		/// <param name="img">The Silverlight bitmap image to encode.</param>
		/// <returns>
		/// Returns the bytes of the encoded image.
		/// </returns>
		public delegate byte[] JpegEncodeDelegate(ImageSource img);

		/// <summary>
		/// Occurs when an image needs to be encoded in the Jpeg format.
		/// </summary>
		public event JpegEncodeDelegate JpegEncode;

		/// <summary>
		/// Gets a value indicating whether Jpeg encoding of images is active for the document.
		/// </summary>
		public bool UseJpegEncoding
		{
			// Attaching any handler switches every later image to caller-supplied JPEG bytes and
			// drops the separate mask object in image output.
			get { return JpegEncode != null; }
		}

		Size pageSize;
		PdfFontCache fontCache;

		internal PdfFontCache Cache
		{
			get { return fontCache; }
			set { fontCache = value; }
		}
		string fontCachePath = string.Empty;

		/// <summary>
		/// Gets or sets the file system path where cached fonts are stored.
		/// </summary>
		public string FontCachePath
		{
			get { return fontCachePath; }
			// Setting the path rebuilds the cache, so fonts cached under the previous path are no
			// longer reachable.
			set { fontCachePath = value; Cache = Extensions.CreateCache(value); }
		}

		/// <summary>
		/// Draws text at the specified location using the specified parameters.
		/// </summary>
		/// <param name="text">The text to draw.</param>
		/// <param name="fontName">Name of the font used for drawing the text.</param>
		/// <param name="fontSize">The size of the font in Silverlight units.</param>
		/// <param name="fontWeight">The weight of the font : bold or normal.</param>
		/// <param name="fontStyle">The style of the font : italic or normal.</param>
		/// <param name="foreground">The brush used to fill the text.</param>
		/// <param name="bounds">The rectangular region where the text should be placed.</param>
		/// <param name="wrap">Specifies whether the layouter should perform word wrapping.</param>
		/// <param name="halign">Specifies how text should be aligned horizontally.</param>
		/// <param name="valign">Specifies how text should be aligned vertically.</param>
		public void DrawText(string text, string fontName, double fontSize, FontWeight fontWeight, FontStyle fontStyle, Brush foreground, Rect bounds, bool wrap, HorizontalAlignment halign, VerticalAlignment valign)
		{
			// Draws on the most recently created page, so CreatePage must have been called at
			// least once first.
			CurrentPage.AddObject(new TextObject(CurrentPage, text, fontName, fontSize, fontWeight, fontStyle, foreground, bounds, wrap, halign, valign));
		}

		/// <summary>
		/// Draws rectangle at the specified location using the specified parameters.
		/// </summary>
		/// <param name="rect">The Silverlight rectangle used in drawing operation. It specifies the position and size of the rectangle in the page.</param>
		/// <param name="background">The brush that fills the rectangle.</param>
		/// <param name="borderBrush">The brush that describes the border outline of the rectangle.</param>
		/// <param name="borderThickness">The thickness of each side of the border that surrounds the rectangle.</param>
		public void DrawRectangle(Rect rect, Brush background, Brush borderBrush, Thickness borderThickness)
		{
			// A uniform border can be stroked as the rectangle outline itself; otherwise each side
			// is drawn as its own line.
			if (Extensions.IsRegular(borderThickness))
			{
				CurrentPage.AddObject(new PdfRect(CurrentPage, rect, background, borderBrush, borderThickness.Left));
				return;
			}

			// The fill is drawn first with no border brush so that the side lines added next paint
			// over it.
			CurrentPage.AddObject(new PdfRect(CurrentPage, rect, background, null, borderThickness.Left));
			// Sides with zero thickness are skipped, and the four lines run clockwise from the
			// top-left corner.
			if (borderThickness.Top != 0)
				CurrentPage.AddObject(new PdfLine(CurrentPage, new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), borderBrush, borderThickness.Top));
			if (borderThickness.Right != 0)
				CurrentPage.AddObject(new PdfLine(CurrentPage, new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), borderBrush, borderThickness.Right));
			if (borderThickness.Bottom != 0)
				CurrentPage.AddObject(new PdfLine(CurrentPage, new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom), borderBrush, borderThickness.Bottom));
			if (borderThickness.Left != 0)
				CurrentPage.AddObject(new PdfLine(CurrentPage, new Point(rect.Left, rect.Bottom), new Point(rect.Left, rect.Top), borderBrush, borderThickness.Left));
		}

		/// <summary>
		/// Draws image at the specified location using the specified parameters.
		/// </summary>
		/// <param name="image">The Silverlight image filled in the drawing region.</param>
		/// <param name="bounds">The Silverlight rectangle where the image should be drawn.</param>
		/// <param name="stretch">Specifies how the destination rectangle should be filled.</param>
		/// <param name="rotationAngle">The angle in degrees to rotate the image.</param>
		public void DrawImage(BitmapSource image, Rect bounds, Stretch stretch, double rotationAngle)
		{
			// With a JPEG handler the handler's bytes are used unchanged; otherwise the bitmap is
			// converted without the mask flag.
			byte[] content = UseJpegEncoding ? JpegEncode(image) : Extensions.ToPdf(image, false);
			CurrentPage.AddObject(new PdfImageHolder(CurrentPage, image, WriteImageMask, content, bounds, stretch, rotationAngle));
		}

		float verticalOffset = 0;
		internal float VerticalOffset
		{
			get { return verticalOffset; }
			// Assigning zero resets the offset and any other value is added to it, so setting 5
			// and then 3 gives 8.
			set { verticalOffset = value == 0 ? 0 : verticalOffset + value; }
		}

		/// <summary>
		/// Gets the translation of the accumulated transformation.
		/// </summary>
		internal Size TransformOffset
		{
			get
			{
				Matrix m = transformStack.Value;
				// Only the translation part of the combined matrix is returned; scaling and
				// rotation are ignored.
				return new Size(m.OffsetX, transformStack.Value.OffsetY);
			}
		}

		/// <summary>
		/// Pushes a transformation that is combined with the transformations already pushed.
		/// </summary>
		/// <param name="transform">Transformation object that will be added to the transformation collection.</param>
		public void PushTransform(Transform transform)
		{
			// Transforms combine in the order they are pushed, and PopTransform removes them in
			// reverse order.
			transformStack.Children.Add(transform);
		}

		internal TransformGroup transformStack = new TransformGroup();

		/// <summary>
		/// Remove last transformation from overall transformation collection.
		/// </summary>
		/// <returns>The removed transformation, or an identity translation if the collection is empty.</returns>
		public Transform PopTransform()
		{
			// An empty stack yields a fresh identity translation rather than throwing, so an
			// unmatched pop does nothing.
			if (transformStack.Children.Count == 0)
				return new TranslateTransform { X = 0, Y = 0 };

			Transform last = transformStack.Children[transformStack.Children.Count - 1];
			transformStack.Children.RemoveAt(transformStack.Children.Count - 1);
			return last;
		}

		/// <summary>
		/// Creates a new page of the document's page size and adds it to the document.
		/// </summary>
		/// <returns>The newly created page index in the document.</returns>
		public long CreatePage()
		{
			// The page always starts at the origin and uses the current PageSize.
			return pages.Add(new PdfPage(this, new Rect(new Point(0, 0), PageSize)));
		}

		/// <summary>
		/// Saves the document to the specified stream.
		/// </summary>
		/// <param name="stream">The stream where the PDF document should be saved.</param>
		public void Save(Stream stream)
		{
			using (PDFWriter writer = new PDFWriter(stream))
			{
				writer.Document = this;
				// Order matters: header, catalog, pages root, then pages. The xref position must
				// be taken after every object has been written.
				writer.Write(Const.DocumentHeader);
				writer.Write(this[1]);
				writer.Write(this[2]);
				pages.ForEach(page => page.Save(writer));
				// This offset is captured before the trailer is written, and the trailer formats
				// read it back from the document.
				XRefPos = writer.Position;
				writer.Write(string.Format(formatter, StringPool.ReadString(3195), this));
				writer.Write(string.Format(formatter, StringPool.ReadString(3212), this));
				writer.Write(Const.DocumentFooter);
			}
		}

		/// <summary>
		/// Saves the document to the specified file.
		/// </summary>
		/// <param name="fileName">The name with full path of the file that should receive the result.</param>
		public void Save(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException(StringPool.ReadString(3231));
			if (fileName.Length == 0)
				throw new ArgumentException(StringPool.ReadString(3248));

			// A relative name is resolved against the current directory, and any missing folders
			// are created before writing.
			string fullPath = Path.GetFullPath(fileName);
			string directory = Path.GetDirectoryName(fullPath);
			if (!Directory.Exists(directory))
				Directory.CreateDirectory(directory);

			// A read-only target is rejected before FileMode.Create would try to truncate it.
			if (File.Exists(fullPath) && (File.GetAttributes(fullPath) & FileAttributes.ReadOnly) != 0)
				throw new ArgumentException(StringPool.ReadString(3317) + fullPath);

			using (FileStream stream = new FileStream(fileName, FileMode.Create))
			{
				Save(stream);
			}
		}

		internal long XRefPos
		{
			get { return xrefPos; }
			set { xrefPos = value; }
		}

		internal readonly PdfObjectCollection objects = new PdfObjectCollection();

		internal void RegisterObject(PdfObject obj)
		{
			objects.Add(obj);
		}

		internal PdfObject this[long index]
		{
			get { return objects[index]; }
		}
		/// <summary>
		/// Gets or sets the size of the pages in this document.
		/// </summary>
		/// <value>The size of the page.</value>
		public Size PageSize
		{
			get { return pageSize; }
			set { pageSize = value; }
		}
		
		internal PdfPage CurrentPage
		{
			// Throws when no page has been created yet, because the index becomes -1.
			get { return pages[pages.Count - 1] as PdfPage; }
		}

		internal bool HasSinglePage
		{
			get { return pages.Count <= 1; }
		}

		internal static readonly float unitScale = 1;
		internal static readonly PdfHelper formatter = new PdfHelper();

		// The path templates of Extensions.ToPdf: a move to the first point with a line to the
		// second, a line to a further point, and a rectangle's outline as four stroked sides, each
		// with its own width (top, right, bottom, left); the appearance stream's wrapping.
		internal static readonly string MTOLine = "{0:Point} {1:Point} m {2:Point} {3:Point} l\n";
		internal static readonly string MLTOLine = "{0:Point} {1:Point} l\n";
		internal static readonly string rectTpl =
			"{0:Point} w {1:Point} {2:Point} m {3:Point} {4:Point} l S\n" +
			"{8:Point} w {6:Point} {7:Point} m {9:Point} {10:Point} l S\n" +
			"{11:Point} w {9:Point} {10:Point} m {12:Point} {13:Point} l S\n" +
			"{14:Point} w {12:Point} {13:Point} m {15:Point} {16:Point} l S\n";
		internal static readonly string AppStreamHeader = "stream\n";
		internal static readonly string AppStreamTail = "\nendstream\n";

		bool writeImageMask;

		/// <summary>
		/// Gets or sets a value indicating whether image masks should be written when image is drawn.
		/// </summary>
		/// <value><c>true</c> if image masks should be written; otherwise, <c>false</c>.</value>
		public bool WriteImageMask
		{
			get { return writeImageMask; }
			set { writeImageMask = value; }
		}
	}
}
