/*
 * Represents one output page. It owns the list of PDF objects drawn on it, per-page caches for
 * fonts and hatch images, and the page transform and clip rectangle that drawing objects read when
 * they build their streams. Drawing methods wrap GDI+ paths and images into page objects and
 * return the list index, and WriteContent sorts and writes them. PdfPageCollection keeps each
 * page's CollectionID in step with its list position and refuses single removals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using IxvoTran.Pdf;
using IxvoTran.Geometry.Geometry2D;
using IxvoTran.Common;

using Rectangle = System.Drawing.Rectangle;

class PdfPage : PdfObject
{
	public PdfObjectList Objects;
	public readonly RectangleF Bounds = RectangleF.Empty;
	public readonly RectangleF MarginBounds = RectangleF.Empty;

	public Hashtable TempCache = new Hashtable();
	public Hashtable HatchImageCache = new Hashtable();
	public FontCollection Fonts = new FontCollection();

	private Matrix pageMatrix = PdfGlobals.IdentityMatrix;

	public PdfPage(PdfDocumentWriter document, RectangleF pageSize)
		: base(PdfObjectTypeEnum.Page, document)
	{
		if (document == null) 
			throw new ArgumentNullException("document", "document is not defined");

		Objects = new PdfObjectList(this);
		Bounds = pageSize;
		// Margins widen the page rectangle on every side, so MarginBounds encloses Bounds; for
		// example a 100 x 50 page with 10-unit margins gives a 120 x 70 rectangle starting at
		// (-10, -10).
		MarginBounds = new RectangleF
			(
				pageSize.Left - PdfGlobals.State.MarginLeft, 
				pageSize.Top - PdfGlobals.State.MarginTop,
				pageSize.Width + (PdfGlobals.State.MarginRight + PdfGlobals.State.MarginLeft),
				pageSize.Height + (PdfGlobals.State.MarginTop + PdfGlobals.State.MarginBottom)
			);
		
		PdfGlobals.ScaleRect(this.Bounds, PdfGlobals.Graphics.Scale);
		
		// A clone, so later changes to this page's transform leave the shared identity matrix
		// untouched.
		PageTransform = PdfGlobals.IdentityMatrix.Clone();
	}

	~PdfPage()
	{
		TempCache.Clear();
		HatchImageCache.Clear();
		Fonts.Clear();
	}

	public PdfPage(PdfDocumentWriter document)
		: this(document, PdfGlobals.DefaultPageSize)
	{}

	
	/// <summary>
	/// The image's pixel size is converted into page units to build a rectangle anchored at origin.
	/// </summary>
	public int DrawImageAtPoint(Image image, PointF origin)
	{ 
		RectangleF pageRect = RectangleF.FromLTRB(origin.X, origin.Y, 
		origin.X + (float)PdfHelper.ConvertUnits(image.Width, GraphicsUnit.Pixel, PdfGlobals.State.PageUnit, GraphicsUnit.Millimeter), 
			origin.Y + (float)PdfHelper.ConvertUnits(image.Height, GraphicsUnit.Pixel, PdfGlobals.State.PageUnit, GraphicsUnit.Millimeter));
		return Objects.Add(new ImageHolderObject(this, image, pageRect));
	}

	public int DrawImageInRect(Image image, RectangleF frame)
	{ return Objects.Add(new ImageHolderObject(this, image, frame)); }

	public int AddObject(PdfObject task){ return Objects.Add(task); }

	public int AddNewObject(PdfObjectTypeEnum objType)
	{
		return Objects.Add(new PdfObject(objType, this));
	}

	

	public int FillPathDirect(GraphicsPath path, Brush brush)
	{
		return Objects.Add(new PathGraphic(path, brush, this, true));
	}

	/// <summary>
	/// An empty path returns 0 without adding anything; the Direct variants skip this check and
	/// mark the graphic as direct.
	/// </summary>
	public int FillPath(GraphicsPath path, Brush brush)
	{
		if ( path.PointCount == 0 )	return 0;
		return Objects.Add(new PathGraphic(path, brush, this));
	}

	public int DrawPathDirect(GraphicsPath path, Pen pen)
	{
		return Objects.Add(new PathGraphic(path, pen, this, true));
	}
	
	public int DrawPath(GraphicsPath path, Pen pen)
	{
		if ( path.PointCount == 0 ) return 0;
		return Objects.Add(new PathGraphic(path, pen, this));
	}

	
	public Matrix PageTransform
	{
		get { return pageMatrix; }
		set { pageMatrix = value; }
	}

	
	/// <summary>
	/// The rectangle starting at the left and top margins, with the page width and height, becomes
	/// the clip (W), and the path is ended without painting (n).
	/// </summary>
	public string PageClipRegion
	{
		get
		{
			return string.Format(PdfGlobals.Graphics.NumberFi, "{0} {1} {2} {3} re W n", 
				PdfGlobals.State.MarginLeft, PdfGlobals.State.MarginTop, Bounds.Width, Bounds.Height);
		}
	}

	
	public PdfFont GetFont(Font font)
	{ return GetFontForText(font, ""); }


	
	/// <summary>
	/// Fonts are keyed by a name built from the font, the encoding chosen for this text and the
	/// override family, so one font used with different encodings gets separate entries. A cached
	/// font is reused unless ReusePdfObjects is off, and wide encodings get a FontResource.
	/// </summary>
	public PdfFont GetFontForText(Font font, string text)
	{
		var _enc = PdfHelper.GetEncoding(text, font);
		var mappedName = PdfFont.BuildFontSpecForEncoding(font, _enc, true, PdfGraphics.OverrideFontFamily);

		PdfFont txt = Fonts[mappedName];

		if (txt == null || !PdfGlobals.ReusePdfObjects)
		{
			txt = PdfFont.IsWideEncoding(_enc) ?
				new FontResource(font, this, false, _enc) : new PdfFont(font, this, _enc);
			txt.FontName = mappedName;
			Fonts.AddFont(txt);
			
			AddObject(txt);
		}

		return txt;
	}
	
	/// <summary>
	/// Objects are sorted before writing, and Offset records where the page object starts in the
	/// output.
	/// </summary>
	public void WriteContent(PdfWriter writer)
	{
		Objects.Sort();

		Offset = writer.Position;

		writer.WriteString(string.Format((IFormatProvider)document.context, "{0} 0 obj", this));

		foreach (PdfObject pdfTask in Objects)
		{
			pdfTask.WriteTo(writer);
		}
	}
}

class PdfPageCollection : System.Collections.CollectionBase
{
	public PdfPage this[int index]
	{
		get { return ((PdfPage)List[index]); }
		set { List[index] = value; }
	}


	public int AddPage(PdfPage value) { return List.Add(value); }

	public int IndexOfPage(PdfPage value) { return List.IndexOf(value); }

	public void InsertPage(int index, PdfPage value) { List.Insert (index, value); }

	public void RemovePage(PdfPage value) { List.Remove(value); }

	public Boolean ContainsPage(PdfPage value) { return (List.Contains(value)); }

	

	/// <summary>
	/// Runs before insertion: the new page takes index, and pages already at index or later move up
	/// by one. For example, inserting at 1 into [A, B] gives the new page 1 and B 2. Add inserts at
	/// Count, so nothing is renumbered.
	/// </summary>
	protected override void OnInsert(int index, Object value) 
	{
		if ( value is PdfPage )
			(value as PdfPage).CollectionID = index;
		for (int i = index; i < InnerList.Count; i++)
			((PdfPage)InnerList[i]).CollectionID = i + 1;
	}

	
	/// <summary>
	/// Remove and RemoveAt reach this override, so RemovePage always throws.
	/// </summary>
	protected override void OnRemove(int index, Object value)
	{ throw new InvalidOperationException("This instance can not change its internal collection"); }

	
	protected override void OnSet(int index, Object oldValue, Object newValue) 
	{
		if ( newValue is PdfPage )
			(newValue as PdfPage).CollectionID = index;
	}

	
	/// <summary>
	/// Only exact PdfPage instances pass; subclasses are rejected.
	/// </summary>
	protected override void OnValidate(Object value)
	{		
		if (value.GetType() != typeof(PdfPage) )
			throw new ArgumentException("value must be PdfPage.", "value");
	}
}
