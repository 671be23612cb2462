/*
 * A page object that owns its drawable objects, fonts, and per-page image and hatch caches. The
 * constructor derives a crop rectangle from the layout rectangle plus the global margins, and
 * passes the layout rectangle to Globals.Init. The Add methods wrap images, paths and fonts in
 * PdfObject subclasses and append them to _objects, returning the list index. Save sorts _objects,
 * records the page offset, writes the header and then saves each child in order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Pdf
{
	internal class PdfPage : PdfObject {
		public PdfObjectCollection _objects;
		public readonly RectangleF _layoutRect = RectangleF.Empty;
		public readonly RectangleF _cropRect = RectangleF.Empty;
		public Hashtable ImageHash = new();
		public Hashtable HatchHash = new();
		public FontCollection _fonts = new();
		/// <summary>
		/// The field initializer holds the global matrix itself; the constructor replaces it with a
		/// private clone.
		/// </summary>
		private Matrix m_PageTransform = Globals.DefaultTransform2;

		public PdfPage(PdfDocument doc, RectangleF pageRect)
			: base(PdfObjectTypeEnum.Page, doc) {
			if (doc == null)
				throw new ArgumentNullException("document", "Null document reference passed to page object");

			_objects = new PdfObjectCollection(this);
			_layoutRect = pageRect;

			// Grows the layout rectangle by the margins on every side, e.g. pageRect (0,0,210,297)
			// with all margins 10 gives (-10,-10,230,317).
			_cropRect = new RectangleF(pageRect.Left - Globals.Graphics.MarginLeft, pageRect.Top - Globals.Graphics.MarginTop, pageRect.Width + (Globals.Graphics.MarginRight + Globals.Graphics.MarginLeft), pageRect.Height + (Globals.Graphics.MarginTop + Globals.Graphics.MarginBottom));

			Globals.Init(_layoutRect, Globals.Helper.Scale);
			// The clone is taken after Globals.Init, so the page starts from the default transform
			// as Init leaves it. Changes to this page's matrix do not alter the global matrix.
			PageTransform = (Matrix)Globals.DefaultTransform2.Clone();
		}

		~PdfPage() {
			ImageHash.Clear();
			HatchHash.Clear();
			_fonts.Clear();
		}

		public PdfPage(PdfDocument doc)
			: this(doc, Globals.LayoutRect) {
		}

		// U S E R   F U N C T I O N S

		// I M A G E

		public int AddImage(Image image, PointF point) {
			// Pixel width and height are converted with Tools.Unit2Unit into the current page
			// unit, and the image's top-left corner is anchored at point.
			RectangleF rect = RectangleF.FromLTRB(point.X, point.Y, point.X + (float)Tools.Unit2Unit(image.Width, GraphicsUnit.Pixel, Globals.Graphics.PageUnit, GraphicsUnit.Millimeter), point.Y + (float)Tools.Unit2Unit(image.Height, GraphicsUnit.Pixel, Globals.Graphics.PageUnit, GraphicsUnit.Millimeter));
			return _objects.Add(new PdfImageHolder(this, image, rect));
		}

		public int AddImage(Image image, RectangleF rect) {
			return _objects.Add(new PdfImageHolder(this, image, rect));
		}

		// S I M P L E   O B J E C T

		public int AddObject(PdfObject _object) {
			return _objects.Add(_object);
		}

		public int AddObject(PdfObjectTypeEnum _type) {
			return _objects.Add(new PdfObject(_type, this));
		}

		// P A T H

		public int AddDirectObject(GraphicsPath path, Brush brush) {
			// Direct variants skip the empty-path check and mark the PdfPath as created directly.
			return _objects.Add(new PdfPath(path, brush, this, true));
		}

		public int AddObject(GraphicsPath path, Brush brush) {
			// An empty path adds nothing and returns 0.
			if (path.PointCount == 0) return 0;

			return _objects.Add(new PdfPath(path, brush, this));
		}


		public int AddDirectObject(GraphicsPath path, Pen pen) {
			return _objects.Add(new PdfPath(path, pen, this, true));
		}

		public int AddObject(GraphicsPath path, Pen pen) {
			if (path.PointCount == 0) return 0;

			return _objects.Add(new PdfPath(path, pen, this));
		}


		public Matrix PageTransform {
			get { return m_PageTransform; }
			set { m_PageTransform = value; }
		}

		public string PageClipRegion {
			get {
				// Builds a "re W n" clip rectangle at the left/top margin, sized to the layout
				// rectangle. Every PdfPath writes it at the start of its content.
				return string.Format(Globals.Helper.NumberFi, "{0} {1} {2} {3} re W n\r\n", Globals.Graphics.MarginLeft, Globals.Graphics.MarginTop, _layoutRect.Width, _layoutRect.Height);
			}
		}
		// Global functions

		public PdfFont AddFont(Font font) {
			return AddFont(font, "");
		}

		public PdfFont AddFont(Font font, string text) {
			// The encoding chosen for text feeds into the font name, which is the cache key in
			// _fonts.
			var encoder = Tools.GetStringEncoding(text, font);
			string fontName = PdfFont.SGetFontNameEx(font, encoder, true, PdfGraphics.OverrideFontFamily);
			PdfFont pdfFont = _fonts[fontName];
			// With ReuseFonts off, every call builds and registers a new font, even when the name
			// already exists.
			if (pdfFont == null || !Globals.ReuseFonts) {
				// Oriental encodings get an OrientalFont, and any other encoding gets a plain
				// PdfFont.
				pdfFont = PdfFont.IsFontOriental(encoder) ? new OrientalFont(font, this, false, encoder) : new PdfFont(font, this, encoder);
				pdfFont.FontName = fontName;
				_fonts.AddFont(pdfFont);
				// The font is also added to _objects, so Save writes it with the page.
				AddObject(pdfFont);
			}
			return pdfFont;
		}

		/// <summary>
		/// Saves object to the specified stream
		/// </summary>
		/// <param name="writer"></param>
		public void Save(PDFWriter writer) {
			// Sorting first fixes the order in which children are written below.
			_objects.Sort();

			// Store offset of this object relative to the start of the file
			Offset = writer.Position;

			// Write object header
			writer.Write(string.Format(Document._helper, "{0:SP}", this));

			// Write the actual object content
			foreach (PdfObject obj in _objects) {
				obj.Save(writer);
			}
		}
	}
}
