using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Text;
using System.Globalization;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;

internal class MeasureGraphics : GdiGraphics, IGraphics, IDisposable
{
	#region Static

	/// <summary>
	/// Every number formatted into path text uses the invariant culture, so 1.5 is written with a
	/// period whatever the current culture is.
	/// </summary>
	static private readonly CultureInfo invariant =
		CultureInfo.InvariantCulture;

	internal static readonly string NamespaceUri =
		Strings.Lookup(6330);
	
	public static bool HasNamespace
	{ get { return !GdiExtensions.IsNull(MeasureGraphics.NamespaceManager); } }

	/// <summary>
	/// Static and shared by all instances. This class only reads it; HasNamespace reports on it.
	/// </summary>
	internal static XmlNamespaceManager NamespaceManager = null;
	/// <summary>
	/// Starts as Millimeter, and every constructor overwrites it with that instance's page unit.
	/// </summary>
	internal static GraphicsUnit ExportUnit = GraphicsUnit.Millimeter;
	internal static readonly long CreationTicks = GdiExtensions.ReadNativeValue();
	internal static int DefaultDpi = 1000;

	#endregion

	// inches are a more appropriate default measure
	private readonly MeasureUnit measureUnit = MeasureUnit.Inch;

	/// <summary>
	/// Handler for DrawingPrimitive.OnPrimitiveRegistration, attached in the constructor. The
	/// pre-increment makes the first number 1. counter is a short, so after 32767 it wraps to
	/// -32768 in the default unchecked context.
	/// </summary>
	private short GetLayerNumber()
	{
		return ++counter;
	}

	/// <summary>
	/// Passes v through measureUnit.Convert with Inch as the target and narrows the result to
	/// float.
	/// </summary>
	internal float ToInches(double v)
	{
		return (float)measureUnit.Convert(v, MeasureUnit.Inch, null);
	}

	internal float ToMeasureUnits(double v, GraphicsUnit g)
	{
		return (float)measureUnit.Convert(
			v, MeasureUnit.FromGraphicsUnit(g), null);
	}

	/// <summary>
	/// Each edge is converted on its own and the rectangle is rebuilt from the four results, so
	/// width and height come out as differences of converted edges.
	/// </summary>
	internal RectangleF ConvertRectangle(RectangleF r, GraphicsUnit g)
	{
		return RectangleF.FromLTRB(
			ToMeasureUnits(r.Left, g), ToMeasureUnits(r.Top, g),
			ToMeasureUnits(r.Right, g), ToMeasureUnits(r.Bottom, g));
	}

	/// <summary>
	/// The font size is taken in the graphics unit matching measureUnit, the same unit the
	/// converted geometry uses.
	/// </summary>
	internal double MeasureFontSize(Font runFont)
	{
		return GdiExtensions.GetFontSizeIn(
			runFont, measureUnit.ToGraphicsUnit());
	}

	#region Curve Helpers

	/// <summary>
	/// Builds one path string from pts, writing every point after the first relative to pts[0] and
	/// converted to inches. pts[0] itself is never written as an entry. With a single point the
	/// entry list is empty; with an empty array the loop is skipped and nes is -1.
	/// </summary>
	private string VisioPathData(PointF[] pts)
	{
		double x, y;

		StringBuilder path = new StringBuilder();
		// nes is the number of entries written, one per point after the first. The closing format
		// receives it along with nes + 1, which is the full point count.
		int nes = pts.Length-1;
		int hpc = pts.Length;
		for(int i = 1; i < pts.Length; i++)
		{
			x = ToInches(pts[i].X - pts[0].X);
			// y is first minus current while x is current minus first, so the two axes run in
			// opposite senses. With pts[0] = (10, 20) and pts[i] = (14, 17), x is ToInches(4) and
			// y is ToInches(3). A point lower on the page (larger Y) gets a negative y.
			y = ToInches(pts[0].Y - pts[i].Y);

			// The third value uses integer division: it is 0 for entries before hpc / 2 - 1 and 1
			// from there on. With 8 points, entries 1 and 2 get 0 and entries 3 to 7 get 1; with 5
			// points or fewer every entry gets 1. The separator follows every entry except the
			// last one.
			path.AppendFormat(invariant, 
				Strings.Lookup(7597), 
				x, 
				y,
				i >= hpc / 2 - 1? 1 : 0,
				(i < nes? Strings.Lookup(7534) : ""));
		}
		return string.Format(invariant,
						Strings.Lookup(7532),
						path.ToString(),
						nes,
						nes + 1);
	}

	// appends the XML produced for each matching primitive
	// to the child element of the specified root
	internal void ExportFiltered(System.Func<DrawingPrimitive, bool> pred,
		XmlElement root, RectangleF r, int layer,
		params System.Func<XmlElement, RectangleF, int, 
			DrawingPrimitive, string>[] replacements)
	{
		// Every emitter call receives the same root, r and layer; only the primitive changes from
		// one call to the next.
		XmlDocumentFragment xdf = null;
		XmlElement xte = null;
		// The target child is fetched or created once per call, so every fragment of this export
		// lands under the same element of root.
		XmlElement parent = GdiExtensions.GetOrCreateChild(root, Strings.Lookup(7500));

		// Where keeps the order of prims, which is the order the drawing calls were made.
		GdiExtensions.ForEachItem(prims.Where(pred), elt => {
			// The fragment has to come from root's own document, because a node created by another
			// XmlDocument cannot be appended under parent.
			xdf = root.OwnerDocument.CreateDocumentFragment();
			// With exactly one emitter, that emitter handles every primitive. Otherwise the
			// emitter is picked by (int)elt.PrimitiveType, so the array must be ordered by
			// PrimitiveKind value and reach the highest kind that passes pred. An empty array
			// throws IndexOutOfRangeException on the first matching primitive. If an emitter
			// returns malformed XML, InnerXml throws XmlException, and the fragments appended
			// before it stay in place.
			xdf.InnerXml = replacements[replacements.Length == 1 ?
				0 : (int)elt.PrimitiveType](root, r, layer, elt);
			// Appending a fragment moves its child nodes into parent and leaves the fragment
			// empty, which is why a fresh fragment is made per primitive.
			xte = (XmlElement)parent.AppendChild(xdf);
		});
	}

	#endregion

	// emits shape data type primitives of type
	internal void ExportByKind(PrimitiveKind type,
		XmlElement root, RectangleF r, int layer,
		System.Func<XmlElement, RectangleF, int, 
		DrawingPrimitive, string> shapeDataEmitter)
	{
		// Matches the kind exactly, and the single emitter is then used for every match.
		ExportFiltered(o => o.PrimitiveType == type,
			root, r, layer, shapeDataEmitter);
	}

	internal void ExportAll(XmlElement root, RectangleF r, int layer,
		params System.Func<XmlElement, RectangleF, int,
		DrawingPrimitive, string>[] emitters)
	{
		// Emits every recorded primitive. Pass one emitter to handle all of them, or one per
		// PrimitiveKind ordered by its numeric value.
		ExportFiltered(o => true, root, r, layer, emitters);
	}

	internal void ExportText(XmlElement root, RectangleF r, int layer,
		GdiExtensions.Function<XmlElement, Brush, RectangleF, string, Font,
			Matrix, StringFormat, RectangleF, int, DrawingPrimitive, string> textFormatter)
	{
		// Adapts the text formatter to the emitter shape ExportFiltered expects, so only Text
		// primitives reach it.
		Func<XmlElement, RectangleF, int, DrawingPrimitive, string> formatter =
			(XmlElement node, RectangleF rc, int l, DrawingPrimitive elt) => {
			// The text bounds are mapped through the primitive's Transform, while the raw
			// Transform, font and StringFormat are passed alongside.
			return textFormatter(root, elt.Brush,
				GdiExtensions.TransformBounds(elt.Bounds, elt.Transform),
				elt.Text, elt.TextFont,
				elt.Transform, elt.Format, r, layer, elt);
		};

		ExportByKind(PrimitiveKind.Text, root, r, layer, formatter);
	}

	internal void ExportImage(XmlElement root, RectangleF r, int layer,
		GdiExtensions.Function<Bitmap, RectangleF, int, RectangleF,
			DrawingPrimitive, string> imageFormatter)
	{
		Func<XmlElement, RectangleF, int, DrawingPrimitive, string> f =
			(XmlElement node, RectangleF rc, int l, DrawingPrimitive el) =>
		{
			// as Bitmap gives null when the recorded image is not a Bitmap, such as a Metafile, so
			// imageFormatter must accept a null image.
			return imageFormatter(el.Image as Bitmap, r, layer, 
				GdiExtensions.TransformBounds(el.Bounds, el.Transform), el);
		};

		ExportByKind(PrimitiveKind.Image, root, r, layer, f);
	}

	internal void ExportShape(XmlElement root, RectangleF r, int layer,
		GdiExtensions.Function<XmlElement, Brush, Pen, GraphicsPath, RectangleF,
			Matrix, RectangleF, int, DrawingPrimitive, string> shapeFormatter)
	{
		// The lambda's own node, rc and l are not used; root, r and layer come from this method,
		// which ExportFiltered passes along unchanged anyway.
		Func<XmlElement, RectangleF, int, DrawingPrimitive, string> f =
			(XmlElement node, RectangleF rc, int l, DrawingPrimitive elt) => {
			// The bounds are passed already mapped through the primitive's Transform, and the
			// Transform itself is passed as well.
			return shapeFormatter(root, elt.Brush, elt.Pen, elt.gPath,
				GdiExtensions.TransformBounds(elt.Bounds, elt.Transform), elt.Transform,
				r, layer, elt);
			};
			
		// geometry may overlap and must be drawn in
		// reverse order
		ExportByKind(PrimitiveKind.Outline, root, r, layer, f);
		// All Outline primitives are appended first, then all Fill primitives, each group in its
		// recording order. How outlines and fills were interleaved while drawing is not carried
		// into the document.
		ExportByKind(PrimitiveKind.Fill, root, r, layer, f);
	}

	// capture primitives in visio diagram
	private List<DrawingPrimitive> prims = new List<DrawingPrimitive>();
	private short counter = 0;

	/// <summary>
	/// One path is shared by every Draw call. Each call first marks off its own figure with
	/// SetMarkers and then adds its geometry.
	/// </summary>
	private GraphicsPath buffer = new GraphicsPath();

	/// <summary>
	/// These properties only forward to the base and record nothing.
	/// </summary>
	public CompositingMode CompositingMode
	{
		get { return base.CompositingMode;	}
		set { base.CompositingMode = value; }
	}

	public Point RenderingOrigin
	{
		get { return base.RenderingOrigin; }
		set { base.RenderingOrigin = value; }
	}

	public CompositingQuality CompositingQuality
	{
		get { return base.CompositingQuality; }
		set { base.CompositingQuality = value; }
	}

	public TextRenderingHint TextRenderingHint
	{
		get { return base.TextRenderingHint; }
		set { base.TextRenderingHint = value; }
	}

	public int TextContrast
	{
		get { return base.TextContrast;	}
		set	{ base.TextContrast	= value; }
	}

	public SmoothingMode SmoothingMode
	{
		get	{ return base.SmoothingMode; }
		set { base.SmoothingMode = value;	}
	}

	public PixelOffsetMode PixelOffsetMode
	{
		get	{ return base.PixelOffsetMode; }
		set	{ base.PixelOffsetMode = value; }
	}

	public System.Drawing.Drawing2D.InterpolationMode InterpolationMode
	{
		get { return base.InterpolationMode; }
		set { base.InterpolationMode = value; }
	}

	public Matrix Transform
	{
		get	{ return base.Transform; }
		set { base.Transform = value;	}
	}

	public GraphicsUnit PageUnit
	{
		get { return base.PageUnit; }
		set { base.PageUnit = value; }
	}

	public float PageScale
	{
		get { return base.PageScale; }
		set { base.PageScale = value; }
	}

	public float DpiX
	{
		get { return base.DpiX; }
	}

	public float DpiY
	{
		get	{ return base.DpiY; }
	}

	public Region Clip
	{
		get { return base.Clip;  }
		set {	base.Clip = value; }
	}

	public RectangleF ClipBounds
	{
		get { return base.ClipBounds; }
	}

	public bool IsClipEmpty
	{
		get { return base.IsClipEmpty; }
	}

	public RectangleF VisibleClipBounds
	{
		get { return base.VisibleClipBounds; }
	}

	public bool IsVisibleClipEmpty
	{
		get { return base.IsVisibleClipEmpty;	}
	}

	public GraphicsState Save()
	{
		return base.Save();
	}

	/// <summary>
	/// bounds only sizes the backing bitmap, and each side is truncated to whole pixels: 100.7 by
	/// 50.2 gives a 100 by 50 bitmap. A width or height below 1 makes the Bitmap constructor throw
	/// ArgumentException.
	/// </summary>
	public MeasureGraphics(RectangleF bounds, MeasureUnit m) :
		this(Graphics.FromImage(new Bitmap((int)bounds.Width, (int)bounds.Height)))
	{
		measureUnit = m;
		// From here on, page coordinates of every drawing call are read in m's unit, and recorded
		// geometry is in that unit too.
		PageUnit = m.ToGraphicsUnit();
		// ExportUnit is static, so each new instance overwrites it, and the most recently
		// constructed instance decides the unit seen by every reader. It is copied from PageUnit
		// only after PageUnit has been set from m.
		ExportUnit = PageUnit; 
	}

	MeasureGraphics(Graphics g) : base(g)
	{
		buffer.Reset();

		// The event is static, so every instance constructed adds its own handler, each counting
		// from its own counter.
		DrawingPrimitive.OnPrimitiveRegistration += GetLayerNumber;
		prims = new List<DrawingPrimitive>();
	}

	~MeasureGraphics()
	{
		Dispose(false);
	}

	private bool isDisposed = false;

	/// <summary>
	/// Uses the standard dispose pattern; isDisposed makes a second call do nothing. Only an
	/// explicit Dispose touches buffer and prims. From the finalizer those objects may already have
	/// been finalized, so they are left alone.
	/// </summary>
	protected virtual void Dispose(bool isDisposing)
	{
		if (!isDisposed)
		{
			if (isDisposing)
			{
				// dispose managed resources here...
				DrawingPrimitive.OnPrimitiveRegistration -= GetLayerNumber;

				if (buffer != null) buffer.Dispose();
				if (prims != null)
				{
					// Disposing the recorded primitives ends their use, so every Export call has
					// to run before Dispose. Null entries are skipped.
					prims.ForEach(o => { if (o != null) o.Dispose(); });
					prims.Clear();
				}
			}

			isDisposed = true;
		}
	}

	public void Dispose()
	{
		Dispose(true);
		// Managed cleanup has already run, so the finalizer is not needed for this instance.
		GC.SuppressFinalize(this);
	}

	#region IGraphics

	#region IGraphics: utilities

	/// <summary>
	/// Gets the nearest color to the specified color.
	/// </summary>
	/// <param name="color">Reference color.</param>
	/// <returns>Nearest color to the specified color.</returns>
	public Color GetNearestColor(Color color)
	{
		return base.GetNearestColor(color);
	}

	public IntPtr GetHdc()
	{
		return base.GetHdc();
	}

	public void ReleaseHdc(IntPtr hdc)
	{
		base.ReleaseHdc(hdc);
	}

	public void ReleaseHdcInternal(IntPtr hdc)
	{
		base.ReleaseHdcInternal(hdc); 
	}

	/// <summary>
	/// Forces all graphics operations that have been buffered to be completed.
	/// </summary>
	public void Flush()
	{
		base.Flush();
	}

	/// <summary>
	/// Forces all graphics operations that have been buffered to be completed.
	/// </summary>
	/// <param name="intention">Determines whether flushing should occur only
	/// at the next opportunity or whether synchronization should take effect,
	/// as well.</param>
	public void Flush(FlushIntention intention)
	{
		base.Flush(intention);
	}

	#endregion

	#region IGraphics: transforming

	/// <summary>
	/// Resets transform to identity.
	/// </summary>
	public void ResetTransform()
	{
		// Each recorded primitive keeps the Transform in effect when it was drawn, so transform
		// calls between drawing calls change how later items are exported.
		base.ResetTransform();
	}

	/// <summary>
	/// Premultiplies transform by the transform that matches
	/// the specified matrix.
	/// </summary>
	/// <param name="matrix">Transform matrix to multiply by.</param>
	public void MultiplyTransform(Matrix matrix)
	{
		base.MultiplyTransform(matrix);
	}

	/// <summary>
	/// Premultiplies transform by the transform that matches
	/// the specified matrix.
	/// </summary>
	/// <param name="matrix">Transform matrix to multiply by.</param>
	/// <param name="order">Order of multiplication.</param>
	public void MultiplyTransform(Matrix matrix, MatrixOrder order)
	{
		base.MultiplyTransform(matrix, order);
	}

	/// <summary>
	/// Translates transform in the specified directions.
	/// </summary>
	/// <param name="dx">Translation amount in the X direction.</param>
	/// <param name="dy">Translation amount in the Y direction.</param>
	public void TranslateTransform(float dx, float dy)
	{
		base.TranslateTransform(dx, dy);
	}

	/// <summary>
	/// Translates transform in the specified directions.
	/// </summary>
	/// <param name="dx">Translation amount in the X direction.</param>
	/// <param name="dy">Translation amount in the Y direction.</param>
	/// <param name="order">Order of multiplication.</param>
	public void TranslateTransform(float dx, float dy,
		MatrixOrder order)
	{
		base.TranslateTransform(dx, dy, order);
	}

	/// <summary>
	/// Scales transform by the specified amounts.
	/// </summary>
	/// <param name="sx">Scaling factor in the X direction.</param>
	/// <param name="sy">Scaling factor in the Y direction.</param>
	public void ScaleTransform(float sx, float sy)
	{
		base.ScaleTransform(sx, sy);
	}

	/// <summary>
	/// Scales transform by the specified amounts.
	/// </summary>
	/// <param name="sx">Scaling factor in the X direction.</param>
	/// <param name="sy">Scaling factor in the Y direction.</param>
	/// <param name="order">Order of multiplication.</param>
	public void ScaleTransform(float sx, float sy,
		MatrixOrder order)
	{
		base.ScaleTransform(sx, sy, order);
	}

	/// <summary>
	/// Rotates transform by the specified angle. This does not add to
	/// the existing rotation of transform.
	/// </summary>
	/// <param name="angle">Angle of rotation.</param>
	public void RotateTransform(float angle)
	{
		// Prepends the rotation, so it applies before the existing transform. The two-argument
		// overload lets the caller choose the order instead.
		base.RotateTransform(angle, MatrixOrder.Prepend);
	}

	/// <summary>
	/// Rotates transform by the specified angle. This does not add to
	/// the existing rotation of transform.
	/// </summary>
	/// <param name="angle">Angle of rotation.</param>
	/// <param name="order">Order of multiplication.</param>
	public void RotateTransform(float angle,
		MatrixOrder order)
	{
		base.RotateTransform(angle, order);
	}

	/// <summary>
	/// Applies the specified transform to a specified array of points.
	/// Consider using the wrapper method for Point type.
	/// </summary>
	/// <param name="src">First transform coordinate space.</param>
	/// <param name="dst">Second transform coordinate space.</param>
	/// <param name="points">Points to transform.</param>
	public void TransformPoints(CoordinateSpace src,
		CoordinateSpace dst, PointF[] points)
	{
		base.TransformPoints(src, dst, points);
	}

	/// <summary>
	/// Applies the specified transform to a specified array of points.
	/// </summary>
	/// <param name="src">First transform coordinate space.</param>
	/// <param name="dst">Second transform coordinate space.</param>
	/// <param name="points">Points to transform.</param>
	public void TransformPoints(CoordinateSpace src,
		CoordinateSpace dst, Point[] points)
	{
		PointF[] pts = GdiExtensions.ToPointFs(points);
		TransformPoints(src, dst, pts);
		for (int i = 0; i < points.Length; i++)
			points[i] = Point.Round(pts[i]);
	}

	#endregion

	#region IGraphics: drawing

	/// <summary>
	/// Draws a line between two specified points using the
	/// specified pen. Consider using the wrapper method
	/// for PointF structure.
	/// </summary>
	/// <param name="pen">Pen to draw the line with.</param>
	/// <param name="x1">X coordinate for first point.</param>
	/// <param name="y1">Y coordinate for first point.</param>
	/// <param name="x2">X coordinate for second point.</param>
	/// <param name="y2">Y coordinate for second point.</param>
	public void DrawLine(Pen pen,
		float x1, float y1, float x2, float y2)
	{
		// Every line overload goes through DrawLines, so recording happens in one place.
		DrawLines(pen, new PointF[]
		  {
				new PointF(x1, y1),
				new PointF(x2, y2)
		  });
	}

	/// <summary>
	/// Draws a line between two specified points using the
	/// specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the line with.</param>
	/// <param name="p1">First line point.</param>
	/// <param name="p2">Second line point.</param>
	public void DrawLine(Pen pen, PointF p1, PointF p2)
	{
		DrawLines(pen, new PointF[] { p1, p2 });
	}

	/// <summary>
	/// Draws a series of lines connecting the given points, as
	/// determined by the specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the line with.</param>
	/// <param name="points">Lines points.</param>
	public void DrawLines(Pen pen, PointF[] points)
	{
		// SetMarkers separates this figure from what buffer already holds.
		buffer.SetMarkers();
		buffer.AddLines(points);
		// The path is recorded together with the Transform current at this call, and this happens
		// before the base draw.
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawLines(pen, points);
	}

	/// <summary>
	/// Draws a line between two specified points using the
	/// specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the line with.</param>
	/// <param name="x1">X coordinate for first point.</param>
	/// <param name="y1">Y coordinate for first point.</param>
	/// <param name="x2">X coordinate for second point.</param>
	/// <param name="y2">Y coordinate for second point.</param>
	public void DrawLine(Pen pen,
		int x1, int y1, int x2, int y2)
	{
		DrawLines(pen, new PointF[]
		  {
				new PointF(x1, y1),
				new PointF(x2, y2)
		  });
	}

	/// <summary>
	/// Draws a line between two specified points using the
	/// specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the line with.</param>
	/// <param name="p1">First line point.</param>
	/// <param name="p2">Second line point.</param>
	public void DrawLine(Pen pen, Point p1, Point p2)
	{
		DrawLines(pen, new PointF[] { p1, p2 });
	}

	/// <summary>
	/// Draws a series of lines connecting the given points, as
	/// determined by the specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the line with.</param>
	/// <param name="points">Lines points.</param>
	public void DrawLines(Pen pen, Point[] points)
	{
		DrawLines(pen, GdiExtensions.ToPointFs(points));
	}

	/// <summary>
	/// Draws an arc at the specified coordinates of the bounding
	/// rectangle, passing through the specified starting and ending
	/// angles.
	/// </summary>
	/// <param name="pen">Pen to draw the arc with.</param>
	/// <param name="x">Left side of bounding rectangle.</param>
	/// <param name="y">Top side of bounding rectangle.</param>
	/// <param name="width">Width of bounding rectangle.</param>
	/// <param name="height">Height of bounding rectangle.</param>
	/// <param name="startAngle">Start angle of arc.</param>
	/// <param name="sweepAngle">End angle of arc.</param>
	public void DrawArc(Pen pen,
		float x, float y, float width, float height,
		float startAngle, float sweepAngle)
	{
		DrawArc(pen, new RectangleF(x, y, width, height),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws an arc of an ellipse.
	/// </summary>
	/// <param name="pen">Pen to draw the arc with.</param>
	/// <param name="rect">Bounding rectangle.</param>
	/// <param name="startAngle">Start angle of arc.</param>
	/// <param name="sweepAngle">End angle of arc.</param>
	public void DrawArc(Pen pen, RectangleF rect,
		float startAngle, float sweepAngle)
	{
		buffer.SetMarkers();
		buffer.AddArc(rect, startAngle, sweepAngle);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);
		base.DrawArc(pen, rect, startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws an arc of an ellipse.
	/// </summary>
	/// <param name="pen">Pen to draw the arc with.</param>
	/// <param name="x">Left side of bounding rectangle.</param>
	/// <param name="y">Top side of bounding rectangle.</param>
	/// <param name="width">Width of bounding rectangle.</param>
	/// <param name="height">Height of bounding rectangle.</param>
	/// <param name="startAngle">Start angle of arc.</param>
	/// <param name="sweepAngle">End angle of arc.</param>
	public void DrawArc(Pen pen,
		int x, int y, int width, int height,
		int startAngle, int sweepAngle)
	{
		DrawArc(pen, new RectangleF(x, y, width, height),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws an arc of an ellipse.
	/// </summary>
	/// <param name="pen">Pen to draw the arc with.</param>
	/// <param name="rect">Bounding rectangle.</param>
	/// <param name="startAngle">Start angle of arc.</param>
	/// <param name="sweepAngle">End angle of arc.</param>
	public void DrawArc(Pen pen, Rectangle rect,
		float startAngle, float sweepAngle)
	{
		DrawArc(pen, (RectangleF)rect, startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws a Bezier curve defined by four points using the
	/// specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="x1">X coordinate for start point.</param>
	/// <param name="y1">Y coordinate for start point.</param>
	/// <param name="x2">X coordinate for middle point.</param>
	/// <param name="y2">Y coordinate for middle point.</param>
	/// <param name="x3">X coordinate for middle point.</param>
	/// <param name="y3">Y coordinate for middle point.</param>
	/// <param name="x4">X coordinate for end point.</param>
	/// <param name="y4">Y coordinate for end point.</param>
	public void DrawBezier(Pen pen,
		float x1, float y1, float x2, float y2,
		float x3, float y3, float x4, float y4)
	{
		DrawBeziers(pen, new PointF[]
			{
				new PointF(x1, y1), new PointF(x2, y2),
				new PointF(x3, y3), new PointF(x4, y4)
			});
	}

	/// <summary>
	/// Draws a Bezier curve defined by four points using the
	/// specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="p1">Start point.</param>
	/// <param name="p2">Middle point.</param>
	/// <param name="p3">Middle point.</param>
	/// <param name="p4">End point.</param>
	public void DrawBezier(Pen pen, PointF p1, PointF p2,
		PointF p3, PointF p4)
	{
		DrawBeziers(pen, new PointF[] { p1, p2, p3, p4 });
	}

	/// <summary>
	/// Draws a series of Bezier curves using the specified
	/// points and pen.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	public void DrawBeziers(Pen pen, PointF[] points)
	{
		buffer.SetMarkers();
		buffer.AddBeziers(points);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawBeziers(pen, points);
	}

	/// <summary>
	/// Draws a Bezier curve defined by four points using the
	/// specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="p1">Start point.</param>
	/// <param name="p2">Middle point.</param>
	/// <param name="p3">Middle point.</param>
	/// <param name="p4">End point.</param>
	public void DrawBezier(Pen pen, Point p1, Point p2,
		Point p3, Point p4)
	{
		DrawBeziers(pen, new PointF[] {
					p1, p2, p3, p4});
	}

	/// <summary>
	/// Draws a series of Bezier curves using the specified
	/// points and pen.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	public void DrawBeziers(Pen pen, Point[] points)
	{
		DrawBeziers(pen, GdiExtensions.ToPointFs(points));
	}

	/// <summary>
	/// Draws a rectangle from the specified Rectangle
	/// structure using the specified pen.
	/// </summary>
	/// <param name="pen">Pen to draw the rectangle with.</param>
	/// <param name="rect">Specifies the rectangle.</param>
	public void DrawRectangle(Pen pen, Rectangle rect)
	{
		DrawRectangles(pen, new RectangleF[] { rect });
	}

	/// <summary>
	/// Draws the rectangle specified by a RectangleF structure.
	/// </summary>
	/// <param name="pen">Pen to draw the rectangle with.</param>
	/// <param name="rect">Specifies the rectangle.</param>
	public void DrawRectangle(Pen pen, RectangleF rect)
	{
		DrawRectangles(pen, new RectangleF[] { rect });
	}

	/// <summary>
	/// Draws the specified rectangle.
	/// </summary>
	/// <param name="pen">Pen to draw the rectangle with.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Rectangle width.</param>
	/// <param name="height">Rectangle height.</param>
	public void DrawRectangle(Pen pen,
		float x, float y, float width, float height)
	{
		DrawRectangles(pen, new RectangleF[]
			 {
				 new RectangleF(x, y, width, height)
			 });
	}

	/// <summary>
	/// Draws a series of rectangles using the specified pen size.
	/// </summary>
	/// <param name="pen">Pen to draw the rectangle with.</param>
	/// <param name="rects">Rectangles to draw.</param>
	public void DrawRectangles(Pen pen, RectangleF[] rects)
	{
		buffer.SetMarkers();
		buffer.AddRectangles(rects);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawRectangles(pen, rects);
	}

	/// <summary>
	/// Draws the specified rectangle.
	/// </summary>
	/// <param name="pen">Pen to draw the rectangle with.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Rectangle width.</param>
	/// <param name="height">Rectangle height.</param>
	public void DrawRectangle(Pen pen,
		int x, int y, int width, int height)
	{
		DrawRectangles(pen, new RectangleF[]
		  {
				new RectangleF(x, y, width, height)
		  });
	}

	/// <summary>
	/// Draws a series of rectangles using the specified pen size.
	/// </summary>
	/// <param name="pen">Pen to draw the rectangle with.</param>
	/// <param name="rects">Rectangles to draw.</param>
	public void DrawRectangles(Pen pen, Rectangle[] rects)
	{
		// The converted copies go to the RectangleF overload, where recording happens.
		DrawRectangles(pen, rects.Select(o => (RectangleF)o).ToArray());
	}

	/// <summary>
	/// Draws an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="pen">Pen to draw the ellipse wit.</param>
	/// <param name="rect">Bounding rectangle.</param>
	public void DrawEllipse(Pen pen, RectangleF rect)
	{
		buffer.SetMarkers();
		buffer.AddEllipse(rect);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawEllipse(pen, rect);
	}

	/// <summary>
	/// Draws an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="pen">Pen to draw the ellipse with.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Bounding rectangle width.</param>
	/// <param name="height">Bounding rectangle height.</param>
	public void DrawEllipse(Pen pen,
		float x, float y, float width, float height)
	{
		DrawEllipse(pen, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Draws an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="pen">Pen to draw the ellipse wit.</param>
	/// <param name="rect">Bounding rectangle.</param>
	public void DrawEllipse(Pen pen, Rectangle rect)
	{
		DrawEllipse(pen, (RectangleF)rect);
	}

	/// <summary>
	/// Draws an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="pen">Pen to draw the ellipse with.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Bounding rectangle width.</param>
	/// <param name="height">Bounding rectangle height.</param>
	public void DrawEllipse(Pen pen,
		int x, int y, int width, int height)
	{
		DrawEllipse(pen, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Draws a pie segment using the specified pen and size.
	/// </summary>
	/// <param name="pen">Pen to draw the segment with.</param>
	/// <param name="rect">Bounding rectangle.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void DrawPie(Pen pen, RectangleF rect,
		float startAngle, float sweepAngle)
	{
		buffer.SetMarkers();
		buffer.AddPie(GdiExtensions.ToRectangle(rect),
			startAngle, sweepAngle);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawPie(pen, rect, startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws a pie segment using the specified pen and size.
	/// </summary>
	/// <param name="pen">Pen to draw the segment with.</param>
	/// <param name="x">Left side of bounding rectangle.</param>
	/// <param name="y">Top side of bounding rectangle.</param>
	/// <param name="width">Width of bounding rectangle.</param>
	/// <param name="height">Height of bounding rectangle.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void DrawPie(Pen pen,
		float x, float y, float width, float height,
		float startAngle, float sweepAngle)
	{
		DrawPie(pen, new RectangleF(x, y, width, height),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws a pie segment using the specified pen and size.
	/// </summary>
	/// <param name="pen">Pen to draw the segment with.</param>
	/// <param name="rect">Bounding rectangle.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void DrawPie(Pen pen, Rectangle rect,
		float startAngle, float sweepAngle)
	{
		DrawPie(pen, GdiExtensions.ToRectangleF(rect),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws a pie segment using the specified pen and size.
	/// </summary>
	/// <param name="pen">Pen to draw the segment with.</param>
	/// <param name="x">Left side of bounding rectangle.</param>
	/// <param name="y">Top side of bounding rectangle.</param>
	/// <param name="width">Width of bounding rectangle.</param>
	/// <param name="height">Height of bounding rectangle.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void DrawPie(Pen pen,
		int x, int y, int width, int height,
		int startAngle, int sweepAngle)
	{
		DrawPie(pen, new RectangleF(x, y, width, height),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Draws a polygon defined by an array of points.
	/// </summary>
	/// <param name="pen">Pen to draw the polygon with.</param>
	/// <param name="points">Polygon points.</param>
	public void DrawPolygon(Pen pen, PointF[] points)
	{
		buffer.SetMarkers();
		buffer.AddPolygon(points);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawPolygon(pen, points);
	}

	/// <summary>
	/// Draws a polygon defined by an array of points.
	/// </summary>
	/// <param name="pen">Pen to draw the polygon with.</param>
	/// <param name="points">Polygon points.</param>
	public void DrawPolygon(Pen pen, Point[] points)
	{
		DrawPolygon(pen, GdiExtensions.ToPointFs(points));
	}

	/// <summary>
	/// Draws the specified path.
	/// </summary>
	/// <param name="pen">Pen to draw the path with.</param>
	/// <param name="path">Path to draw.</param>
	public void DrawPath(Pen pen, GraphicsPath path)
	{
		buffer.SetMarkers();
		// Passing connect as false starts the added path as a new figure instead of joining it to
		// buffer's last figure.
		buffer.AddPath(path, false);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawPath(pen, path);
	}

	/// <summary>
	/// Draws a curve through an array of points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	public void DrawCurve(Pen pen, PointF[] points)
	{
		// The points become integer Points before drawing and recording, so fractional coordinates
		// are not kept.
		DrawCurve(pen, GdiExtensions.ToPoints(points), 0,
			points.Length, 0.0f);
	}

	/// <summary>
	/// Draws a curve through a specified number of points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	/// <param name="tension">Draw tension.</param>
	public void DrawCurve(Pen pen, PointF[] points, float tension)
	{
		DrawCurve(pen, GdiExtensions.ToPoints(points), 0,
			points.Length, tension);
	}

	/// <summary>
	/// Draws a curve through a specified number of points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	/// <param name="offset">Offset of the first point in the array.</param>
	/// <param name="numberOfSegments">Number of segments after the first
	/// point that are used in drawing the curve.</param>
	public void DrawCurve(Pen pen, PointF[] points,
		int offset, int numberOfSegments)
	{
		DrawCurve(pen, GdiExtensions.ToPoints(points),
			offset, numberOfSegments, 0.0f);
	}

	/// <summary>
	/// Draws a curve through a specified number of points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	/// <param name="offset">Offset of the first point in the array.</param>
	/// <param name="numberOfSegments">Number of segments after the first
	/// point that are used in drawing the curve.</param>
	/// <param name="tension">Draw tension.</param>
	public void DrawCurve(Pen pen, PointF[] points,
		int offset, int numberOfSegments, float tension)
	{
		DrawCurve(pen, GdiExtensions.ToPoints(points),
			offset, numberOfSegments, tension);
	}

	/// <summary>
	/// Draws a curve through an array of points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	public void DrawCurve(Pen pen, Point[] points)
	{
		DrawCurve(pen, points, 0, points.Length, 0.0f);
	}

	/// <summary>
	/// Draws a curve through a specified number of points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	/// <param name="tension">Draw tension.</param>
	public void DrawCurve(Pen pen, Point[] points, float tension)
	{
		DrawCurve(pen, points, 0, points.Length, tension);
	}

	/// <summary>
	/// Draws a curve through a specified number of points.
	/// </summary>
	/// /// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	/// <param name="offset">Offset of the first point in the array.</param>
	/// <param name="numberOfSegments">Number of segments after the first
	/// point that are used in drawing the curve.</param>
	/// <param name="tension">Draw tension.</param>
	public void DrawCurve(Pen pen, Point[] points,
		int offset, int numberOfSegments, float tension)
	{
		buffer.SetMarkers();
		buffer.AddCurve(points, offset, numberOfSegments, tension);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);

		base.DrawCurve(pen, points, offset, numberOfSegments, tension);
	}

	/// <summary>
	/// Draws a closed curve defined by points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	public void DrawClosedCurve(Pen pen, PointF[] points)
	{
		// Forwards only; this overload records no primitive, while the tension overload does.
		base.DrawClosedCurve(pen, points);
	}

	/// <summary>
	/// Draws a closed curve defined by points.
	/// </summary>
	/// <param name="pen">Pen to draw the curve with.</param>
	/// <param name="points">Curve points.</param>
	/// <param name="tension">Draw tension.</param>
	/// <param name="fillMode">Fill mode for the curve</param>
	public void DrawClosedCurve(Pen pen, PointF[] points,
		float tension, FillMode fillMode)
	{
		// fillMode only reaches the base draw; the recorded outline is built from the points and
		// tension alone.
		buffer.SetMarkers();
		buffer.AddClosedCurve(points, tension);
		GdiExtensions.AddPenPath(prims, pen, buffer, Transform);
		base.DrawClosedCurve(pen, points, tension, fillMode);
	}

	public void DrawClosedCurve(Pen pen, Point[] points)
	{
		DrawClosedCurve(pen, GdiExtensions.ToPointFs(points),
			0.0f, FillMode.Winding);
	}

	public void DrawClosedCurve(Pen pen, Point[] points,
		float tension, FillMode fillMode)
	{
		DrawClosedCurve(pen, GdiExtensions.ToPointFs(points),
			tension, fillMode);
	}

	/// <summary>
	/// Clears the entire drawing surface and fills it with the
	/// specified background color.
	/// </summary>
	/// <param name="color">Color to fill surface with.</param>
	public void Clear(Color color)
	{
		// Only paints the surface; the recorded primitives stay, so content drawn before Clear is
		// still exported.
		base.Clear(color);
	}

	/// <summary>
	/// Fills the interior of a rectangle with a Brush.
	/// </summary>
	/// <param name="brush">Specifies the Brush to use.</param>
	/// <param name="rect">Specifies the rectangle.</param>
	public void FillRectangle(Brush brush, RectangleF rect)
	{
		RectangleF[] rects =
		new RectangleF[]
		{
			rect
		};

		// A single rectangle goes through FillRectangles, so fills of rectangles are recorded in
		// one place.
		FillRectangles(brush, rects);
	}

	/// <summary>
	/// Fills the interior of the rectangle specified by a pair
	/// of coordinates, a width, and a height.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Rectangle width.</param>
	/// <param name="height">Rectangle height.</param>
	public void FillRectangle(Brush brush,
		float x, float y, float width, float height)
	{
		FillRectangle(brush, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Fills the interiors of a series of rectangles.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="rects">Rectangles to be filled.</param>
	public void FillRectangles(Brush brush, RectangleF[] rects)
	{
		// Fills are recorded from a path built for this call, not from the shared buffer.
		GdiExtensions.AddBrushPath(prims, brush, GdiExtensions.RectanglesToPath(rects), Transform);

		base.FillRectangles(brush, rects);
	}

	/// <summary>
	/// Fills the interior of the rectangle specified by a Rectangle
	/// structure, a width, and a height.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="rect">Rectangle to be filled.</param>
	public void FillRectangle(Brush brush, Rectangle rect)
	{
		FillRectangle(brush, (RectangleF)rect);
	}

	/// <summary>
	/// Fills the interior of the rectangle specified by a pair
	/// of coordinates, a width, and a height.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Rectangle width.</param>
	/// <param name="height">Rectangle height.</param>
	public void FillRectangle(Brush brush,
		int x, int y, int width, int height)
	{
		FillRectangle(brush, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Fills the interiors of a series of rectangles
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="rects">Rectangles to be filled.</param>
	public void FillRectangles(Brush brush, Rectangle[] rects)
	{
		FillRectangles(brush, GdiExtensions.ToRectangleFs(rects));
	}

	/// <summary>
	/// Fills the interior of a polygon defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color</param>
	/// <param name="points">Points that define the polygon.</param>
	public void FillPolygon(Brush brush, PointF[] points)
	{
		// Winding is the fill mode this overload uses by default.
		FillPolygon(brush, points, FillMode.Winding);
	}

	/// <summary>
	/// Fills the interior of a polygon defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color</param>
	/// <param name="points">Points that define the polygon.</param>
	/// <param name="fillMode">Fill mode.</param>
	public void FillPolygon(Brush brush,
		PointF[] points, FillMode fillMode)
	{
		GdiExtensions.AddBrushPath(prims, brush, GdiExtensions.PolygonToPath(points),
			Transform);

		base.FillPolygon(brush, points, fillMode);
	}

	/// <summary>
	/// Fills the interior of a polygon defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color</param>
	/// <param name="points">Points that define the polygon.</param>
	public void FillPolygon(Brush brush, Point[] points)
	{
		FillPolygon(brush, GdiExtensions.ToPointFs(points));
	}

	/// <summary>
	/// Fills the interior of a polygon defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color</param>
	/// <param name="points">Points that define the polygon.</param>
	/// <param name="fillMode">Fill mode.</param>
	public void FillPolygon(Brush brush,
		Point[] points, FillMode fillMode)
	{
		FillPolygon(brush, GdiExtensions.ToPointFs(points), fillMode);
	}

	/// <summary>
	/// Fills the interior of an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="rect">Bounding rectangle.</param>
	public void FillEllipse(Brush brush, RectangleF rect)
	{
		GdiExtensions.AddBrushPath(prims, brush, GdiExtensions.EllipseToPath(rect),
			Transform);

		base.FillEllipse(brush, rect);
	}

	/// <summary>
	/// Fills the interior of an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Bounding rectangle width.</param>
	/// <param name="height">Bounding rectangle height.</param>
	public void FillEllipse(Brush brush,
		float x, float y, float width, float height)
	{
		FillEllipse(brush, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Fills the interior of an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="rect">Bounding rectangle.</param>
	public void FillEllipse(Brush brush, Rectangle rect)
	{
		FillEllipse(brush, (RectangleF)rect);
	}

	/// <summary>
	/// Fills the interior of an ellipse defined by a bounding rectangle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Bounding rectangle width.</param>
	/// <param name="height">Bounding rectangle height.</param>
	public void FillEllipse(Brush brush,
		int x, int y, int width, int height)
	{
		FillEllipse(brush, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Fills the interior of a pie section defined by a bounding rectangle,
	/// a start angle, and a sweep angle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="rect">Bounding rectangle.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void FillPie(Brush brush, Rectangle rect,
		float startAngle, float sweepAngle)
	{
		GdiExtensions.AddBrushPath(prims,
			brush, GdiExtensions.PieToPath(rect, startAngle, sweepAngle),
			Transform);
		base.FillPie(brush, rect, startAngle, sweepAngle);
	}

	/// <summary>
	/// Fills the interior of a pie section defined by a bounding rectangle,
	/// a start angle, and a sweep angle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Bounding rectangle width.</param>
	/// <param name="height">Bounding rectangle height.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void FillPie(Brush brush,
		float x, float y, float width, float height,
		float startAngle, float sweepAngle)
	{
		// The rectangle is converted to an integer Rectangle because the recording overload takes
		// Rectangle.
		FillPie(brush, GdiExtensions.ToRectangle(
			new RectangleF(x, y, width, height)),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Fills the interior of a pie section defined by a bounding rectangle,
	/// a start angle, and a sweep angle.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Bounding rectangle width.</param>
	/// <param name="height">Bounding rectangle height.</param>
	/// <param name="startAngle">Start angle of the pie segment.</param>
	/// <param name="sweepAngle">Sweep angle of the pie segment.</param>
	public void FillPie(Brush brush,
		int x, int y, int width, int height,
		int startAngle, int sweepAngle)
	{
		FillPie(brush, new Rectangle(x, y, width, height),
			startAngle, sweepAngle);
	}

	/// <summary>
	/// Fills the interior of the specified path.
	/// </summary>
	/// <param name="brush">Brush to use for filling curve.</param>
	/// <param name="path">Path to be filled.</param>
	public void FillPath(Brush brush, GraphicsPath path)
	{
		GdiExtensions.AddBrushPath(prims, brush, path, Transform);
		base.FillPath(brush, path);
	}

	/// <summary>
	/// Fills the interior of a closed curve defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="points">Points that define the curve.</param>
	public void FillClosedCurve(Brush brush, PointF[] points)
	{
		base.FillClosedCurve(brush, points);
	}

	/// <summary>
	/// Fills the interior of a closed curve defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="points">Points that define the curve.</param>
	/// <param name="fillMode">Fill mode.</param>
	public void FillClosedCurve(Brush brush,
		PointF[] points, FillMode fillMode)
	{
		FillClosedCurve(brush, points, fillMode, 0.0f);
	}

	/// <summary>
	/// Fills the interior of a closed curve defined by an array of points.
	/// </summary>
	/// <param name="brush">Brush to use for passing color.</param>
	/// <param name="points">Points that define the curve.</param>
	/// <param name="fillMode">Fill mode.</param>
	/// <param name="tension">Fill tension.</param>
	public void FillClosedCurve(Brush brush,
		PointF[] points, FillMode fillMode, float tension)
	{
		GdiExtensions.AddBrushPath(prims, brush, GdiExtensions.ClosedCurveToPath(points, tension),
			Transform);

		base.FillClosedCurve(brush, points, fillMode, tension);
	}

	public void FillClosedCurve(Brush brush, Point[] points)
	{
		FillClosedCurve(brush, GdiExtensions.ToPointFs(points),
			FillMode.Winding, 0.0f);
	}

	public void FillClosedCurve(Brush brush,
		Point[] points, FillMode fillMode)
	{
		FillClosedCurve(brush, GdiExtensions.ToPointFs(points),
			fillMode, 0.0f);
	}

	public void FillClosedCurve(Brush brush, Point[] points,
		FillMode fillMode, float tension)
	{
		FillClosedCurve(brush, GdiExtensions.ToPointFs(points),
			fillMode, tension);
	}

	public void FillRegion(Brush brush, Region region)
	{
		// Forwards only; no primitive is recorded for a region fill.
		base.FillRegion(brush, region);
	}

	/// <summary>
	/// Draws a text string at the specified location using the
	/// specified Brush and Font objects.
	/// </summary>
	/// <param name="text">String to draw.</param>
	/// <param name="font">Font to use for rendering.</param>
	/// <param name="brush">Brush to use for rendering color.</param>
	/// <param name="x">Starting X coordinate</param>
	/// <param name="y">Starting Y coordinate</param>
	public void DrawString(string text, Font font,
		Brush brush, float x, float y)
	{
		DrawString(text, font, brush, x, y, StringFormat.GenericDefault);
	}

	/// <summary>
	/// Draws a text string at the specified location using the
	/// specified Brush and Font objects.
	/// </summary>
	/// <param name="text">String to draw.</param>
	/// <param name="font">Font to use for rendering.</param>
	/// <param name="brush">Brush to use for rendering color.</param>
	/// <param name="point">Starting point</param>
	public void DrawString(string text, Font font,
		Brush brush, PointF point)
	{
		DrawString(text, font, brush, point, StringFormat.GenericDefault);
	}

	/// <summary>
	/// Draws a text string at the specified location using the
	/// specified Brush and Font objects.
	/// </summary>
	/// <param name="text">String to draw.</param>
	/// <param name="font">Font to use for rendering.</param>
	/// <param name="brush">Brush to use for rendering color.</param>
	/// <param name="x">Starting X coordinate</param>
	/// <param name="y">Starting Y coordinate</param>
	/// <param name="format">Text format.</param>
	public void DrawString(string text, Font font,
		Brush brush, float x, float y,
		StringFormat format)
	{

		DrawString(text, font, brush, new PointF(x, y), format);
	}

	/// <summary>
	/// Draws a text string at the specified location using the
	/// specified Brush and Font objects.
	/// </summary>
	/// <param name="text">String to draw.</param>
	/// <param name="font">Font to use for rendering.</param>
	/// <param name="brush">Brush to use for rendering color.</param>
	/// <param name="point">Starting point</param>
	/// <param name="format">Text format.</param>
	public void DrawString(string text, Font font,
		Brush brush, PointF point,
		StringFormat format)
	{
		DrawString(text, font, brush,
			new RectangleF(point, MeasureString(text, font)),
			format);
	}

	/// <summary>
	/// Draws a text string at the specified location using the
	/// specified Brush and Font objects.
	/// </summary>
	/// <param name="text">String to draw.</param>
	/// <param name="font">Font to use for rendering.</param>
	/// <param name="brush">Brush to use for rendering color.</param>
	/// <param name="layoutRect">Rectangle that specifies the layout.</param>
	public void DrawString(string text, Font font,
		Brush brush, RectangleF layoutRect)
	{
		DrawString(text, font, brush,
			layoutRect, StringFormat.GenericDefault);
	}

	/// <summary>
	/// Draws a text string at the specified location using the
	/// specified Brush and Font objects.
	/// </summary>
	/// <param name="text">String to draw.</param>
	/// <param name="font">Font to use for rendering.</param>
	/// <param name="brush">Brush to use for rendering color.</param>
	/// <param name="layoutRect">Rectangle that specifies the layout.</param>
	/// <param name="format">Text format.</param>
	public void DrawString(string text, Font font,
		Brush brush, RectangleF layoutRect,
		StringFormat format)
	{
		// clip layout rectangle using clipping bounds
		layoutRect.Intersect(ClipBounds);

		// RectangleF.IsEmpty is true when width or height is zero or less. Text wholly outside the
		// clip, or touching it only along an edge, is therefore still passed to the base draw but
		// not recorded.
		if (!layoutRect.IsEmpty)
		{
			GdiExtensions.AddBrushText(prims, brush, layoutRect,
				text, font, Transform, format);
		}

		// The base call gets the clipped rectangle, not the caller's, so wrapping and alignment
		// follow the clipped box. layoutRect is a struct parameter, so the caller's rectangle is
		// unchanged.
		base.DrawString(text, font, brush, layoutRect, format);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font
	/// within the specified layout area and with the specified StringFormat.
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="layoutArea">Specifies the maximum layout area for the
	/// text.</param>
	/// <param name="stringFormat">Represents formatting information (such 
	/// as line spacing, alignment, and tab stops) applied to the string.</param>
	/// <param name="charactersFitted">Gets the number of characters in the
	/// string that fit within layoutArea.</param>
	/// <param name="linesFilled">Gets the number of text lines in the string
	/// that fit within layoutArea.</param>
	public SizeF MeasureString(string text, Font font,
		SizeF layoutArea, StringFormat stringFormat,
		out int charactersFitted, out int linesFilled)
	{
		return base.MeasureString(text, font,
			layoutArea, stringFormat,
			out charactersFitted, out linesFilled);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font
	/// within the specified layout area and with the specified StringFormat.
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="origin">Text origin.</param>
	/// <param name="stringFormat">Represents formatting information (such 
	/// as line spacing, alignment, and tab stops) applied to the string.</param>
	public SizeF MeasureString(string text, Font font,
		PointF origin, StringFormat stringFormat)
	{
		return base.MeasureString(text, font, origin, stringFormat);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="layoutArea">Specifies the maximum layout area for the
	/// text.</param>
	public SizeF MeasureString(string text, Font font, SizeF layoutArea)
	{
		return base.MeasureString(text, font, layoutArea);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font
	/// within the specified layout area and with the specified StringFormat.
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="layoutArea">Specifies the maximum layout area for the
	/// text.</param>
	/// <param name="stringFormat">Represents formatting information (such 
	/// as line spacing, alignment, and tab stops) applied to the string.</param>
	public SizeF MeasureString(string text, Font font,
		SizeF layoutArea, StringFormat stringFormat)
	{
		return base.MeasureString(text, font, layoutArea, stringFormat);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	public SizeF MeasureString(string text, Font font)
	{
		return base.MeasureString(text, font);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font.
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="width">Maximum width of text.</param>
	public SizeF MeasureString(string text, Font font, int width)
	{
		return base.MeasureString(text, font, width);
	}

	/// <summary>
	/// Measures the specified string when drawn with the specified Font
	/// within the specified layout area and with the specified StringFormat.
	/// </summary>
	/// <param name="text">String to measure.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="width">Maximum width of text.</param>
	/// <param name="stringFormat">Represents formatting information (such 
	/// as line spacing, alignment, and tab stops) applied to the string.</param>
	public SizeF MeasureString(string text, Font font,
		int width, StringFormat stringFormat)
	{
		return base.MeasureString(text, font, width, stringFormat);
	}

	/// <summary>
	/// Gets the height of the font.
	/// </summary>
	/// <param name="font">Font to use for getting height.</param>
	public float GetFontHeight(Font font)
	{
		return base.GetFontHeight(font);
	}

	/// <summary>
	/// Gets character ranges.
	/// </summary>
	/// <param name="text">Text to get ranges of characters from.</param>
	/// <param name="font">Font that defines the text format.</param>
	/// <param name="layoutRect">Bounding rectangle for layout.</param>
	/// <param name="stringFormat">String format to use.</param>
	/// <returns>Character ranges for the string.</returns>
	public RectangleF[] MeasureCharacterRanges(
		string text, Font font,
		RectangleF layoutRect, StringFormat stringFormat)
	{
		return base.MeasureCharacterRanges(
			text, font, layoutRect, stringFormat);
	}

	#endregion

	#region IGraphics: picturing

	/// <summary>
	/// Draws the image represented by the specified Icon starting at the
	/// specified coordinates.
	/// </summary>
	/// <param name="icon">Icon to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawIcon(Icon icon, int x, int y)
	{
		// ToBitmap creates a new Bitmap on every call.
		DrawImage(icon.ToBitmap(), new Point(x, y));
	}

	/// <summary>
	/// Draws the image represented by the specified Icon at the specified
	/// location and with the specified size.
	/// </summary>
	/// <param name="icon">Icon to draw.</param>
	/// <param name="rect">Bounding rectangle.</param>
	public void DrawIcon(Icon icon, Rectangle rect)
	{
		DrawImage(icon.ToBitmap(), rect);
	}

	/// <summary>
	/// Draws the image represented by the specified Icon
	/// without scaling it.
	/// </summary>
	/// <param name="icon">Icon to draw.</param>
	/// <param name="rect">Bounding rectangle.</param>
	public void DrawIconUnstretched(Icon icon, Rectangle rect)
	{
		DrawImage(icon.ToBitmap(), rect);
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="point">Point.</param>
	public void DrawImage(Image image, PointF point)
	{
		DrawImage(image, GdiExtensions.ToPoint(point));
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImage(Image image, float x, float y)
	{
		DrawImage(image, new PointF(x, y));
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="rect">Rectangle that represents the location of
	/// the original image.</param>
	public void DrawImage(Image image, RectangleF rect)
	{
		DrawImage(image, GdiExtensions.ToRectangle(rect));
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImage(Image image,
		float x, float y, float width, float height)
	{
		DrawImage(image, new RectangleF(x, y, width, height));
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="point">Rectangle that represents the location of
	/// the original image.</param>
	public void DrawImage(Image image, Point point)
	{
		DrawImage(image, point.X, point.Y);
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImage(Image image, int x, int y)
	{
		// image.Width and image.Height are pixel counts used here as page sizes. A 64-pixel-wide
		// image drawn this way is 64 page units wide, for example 64 mm when the page unit is
		// Millimeter.
		DrawImage(image, x, y, image.Width, image.Height);
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="rect">Rectangle that represents the location of
	/// the original image.</param>
	public void DrawImage(Image image, Rectangle rect)
	{
		DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
	}

	/// <summary>
	/// Draws the specified Image at the specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImage(Image image,
		int x, int y, int width, int height)
	{
		DrawImage(image, new Rectangle(x, y, width, height),
			x, y, width, height, measureUnit.ToGraphicsUnit());
	}

	/// <summary>
	/// Draws the specified Image using this new size.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="point">Image location.</param>
	public void DrawImageUnscaled(Image image, Point point)
	{
		DrawImageUnscaled(image, point.X, point.Y,
			image.Width, image.Height);
	}

	/// <summary>
	/// Draws the specified Image using this new size.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImageUnscaled(Image image,
		int x, int y)
	{
		DrawImageUnscaled(image, x, y, image.Width, image.Height);
	}

	/// <summary>
	/// Draws the specified Image using this new size.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="rect">Image location.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImageUnscaled(Image image, Rectangle rect)
	{
		DrawImageUnscaled(image, rect.X, rect.Y,
			rect.Width, rect.Height);
	}

	/// <summary>
	/// Draws the specified Image using this new size.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	public void DrawImageUnscaled(Image image,
		int x, int y, int width, int height)
	{
		DrawImage(image, new Rectangle(x, y,
			width, height),
			x, y, width, height,
			measureUnit.ToGraphicsUnit(), null);
	}

	/// <summary>
	/// Draws the specified Image using its original physical size.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Destination rectangle.</param>
	public void DrawImage(Image image, PointF[] destPoints)
	{
		// The destination points are reduced to one integer rectangle, and the whole image from
		// (0, 0) to (Width, Height) is used as the source.
		DrawImage
		(
			image,
			GdiExtensions.ToRectangle(GdiExtensions.GetBounds(destPoints)),
			0, 0,
			image.Width, image.Height,
			measureUnit.ToGraphicsUnit(),
			null
		);
	}

	/// <summary>
	/// Draws the specified Image using its original physical size.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Destination rectangle.</param>
	public void DrawImage(Image image, Point[] destPoints)
	{
		DrawImage
		(
			image,
			GdiExtensions.ToRectangle(GdiExtensions.GetBounds(
				GdiExtensions.ToPointFs(destPoints))),
			0, 0,
			image.Width, image.Height,
			measureUnit.ToGraphicsUnit(),
			null
		);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
	{
		// The destination takes the source rectangle's size, so the portion is placed at x, y
		// without scaling.
		DrawImage
		(
			image,
			GdiExtensions.ToRectangle(new RectangleF
			(
				x, y,
				srcRect.Width, srcRect.Height
			)),
			srcRect.X, srcRect.Y,
			srcRect.Width, srcRect.Height,
			srcUnit
		);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
	{
		DrawImage
		(
			image,
			new Rectangle
			(
				x, y,
				srcRect.Width, srcRect.Height
			),
			srcRect.X, srcRect.Y,
			srcRect.Width, srcRect.Height,
			srcUnit
		);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Image location.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		RectangleF destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
	{
		DrawImage(image, GdiExtensions.ToRectangle(destPoints),
			srcRect.X, srcRect.Y,
			srcRect.Width, srcRect.Height,
			srcUnit, null);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Image location.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		Rectangle destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
	{
		DrawImage(image, destPoints,
			srcRect.X, srcRect.Y,
			srcRect.Width, srcRect.Height,
			srcUnit, null);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Image location.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
	{
		DrawImage(image, destPoints, GdiExtensions.ToRectangle(srcRect), srcUnit, null);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Image location.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	/// <param name="imageAttrs">Attribute collection for image.</param>
	public void DrawImage(Image image,
		PointF[] destPoints, RectangleF srcRect,
		GraphicsUnit srcUnit, ImageAttributes imageAttrs)
	{
		DrawImage(image,
			GdiExtensions.ToRectangle(GdiExtensions.GetBounds(destPoints)),
			srcRect.X, srcRect.Y,
			srcRect.Width, srcRect.Height,
			srcUnit, imageAttrs);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Image location.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		Point[] destPoints, Rectangle srcRect,
		GraphicsUnit srcUnit)
	{
		DrawImage(image, destPoints, srcRect, srcUnit, null);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destPoints">Image location.</param>
	/// <param name="srcRect">Portion of the object to draw.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	/// <param name="imageAttrs">Attribute collection for image.</param>
	public void DrawImage(Image image,
		Point[] destPoints, Rectangle srcRect,
		GraphicsUnit srcUnit, ImageAttributes imageAttrs)
	{
		DrawImage
		(
			image,
			GdiExtensions.ToRectangle(GdiExtensions.GetBounds(
				GdiExtensions.ToPointFs(destPoints))),
			srcRect.X, srcRect.Y,
			srcRect.Width, srcRect.Height,
			srcUnit,
			imageAttrs
		);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destRect">Image location.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		Rectangle destRect, float srcX, float srcY,
		float srcWidth, float srcHeight, GraphicsUnit srcUnit)
	{
		DrawImage(image, destRect, srcX, srcY,
			srcWidth, srcHeight, srcUnit, null);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destRect">Image location.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		Rectangle destRect, float srcX, float srcY,
		float srcWidth, float srcHeight, GraphicsUnit srcUnit,
		ImageAttributes imageAttrs)
	{
		// Every DrawImage overload ends here. This is where the image is recorded, together with
		// the current Transform, srcUnit and attributes.
		GdiExtensions.AddImage(prims, GdiExtensions.ToRectangleF(destRect), image,
			Transform, srcUnit, imageAttrs);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destRect">Image location.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	public void DrawImage(Image image,
		Rectangle destRect, int srcX, int srcY,
		int srcWidth, int srcHeight, GraphicsUnit srcUnit)
	{
		DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight,
			srcUnit, null);
	}

	/// <summary>
	/// Draws a portion of an Image at a specified location.
	/// </summary>
	/// <param name="image">Image to draw.</param>
	/// <param name="destRect">Image location.</param>
	/// <param name="srcUnit">Unit of measure of the object to draw.</param>
	/// <param name="imageAttrs">Attribute collection for image.</param>
	public void DrawImage(Image image,
		Rectangle destRect, int srcX, int srcY,
		int srcWidth, int srcHeight, GraphicsUnit srcUnit,
		ImageAttributes imageAttrs)
	{
		DrawImage(image, destRect, (float)srcX, (float)srcY, (float)srcWidth,
			(float)srcHeight, srcUnit, imageAttrs);
	}

	#endregion IGraphics: picturing

	#region Clipping management

	/// <summary>
	/// Updates the clipping region of this device's graphics context
	/// to the device context of the specified device .
	/// </summary>
	/// <param name="device">Context that contains the clipping region
	/// values used to update this graphics context.</param>
	public void SetClip(IGraphics device)
	{
		// Clipping reaches the export only through DrawString, which trims text to ClipBounds and
		// skips it when nothing is left. Lines, shapes, fills and images are recorded whatever the
		// clip.
		base.SetClip(device);
	}

	/// <summary>
	/// Combines the clipping region of the specified device
	/// with the clipping region of this device's graphics
	/// context using the specified combining mode.
	/// </summary>
	/// <param name="device">Graphics context that contains the
	/// clipping region values used to update this graphics
	/// context using the specified combining mode.</param>
	/// <param name="mode">Combining mode.</param>
	public void SetClip(IGraphics device, CombineMode mode)
	{
		base.SetClip(device, mode);
	}

	/// <summary>
	/// Combines the clipping region of this graphics context with the
	/// specified rectangle using the specified combining mode.
	/// </summary>
	/// <param name="rect">Rectangle structure to combine.</param>
	public void SetClip(Rectangle rect)
	{
		base.SetClip(rect);
	}

	/// <summary>
	/// Combines the clipping region of this graphics context with
	/// the specified rectangle using the specified combine mode.
	/// </summary>
	/// <param name="rect">Rectangle structure to combine.</param>
	/// <param name="mode">Combining mode.</param>
	public void SetClip(Rectangle rect, CombineMode mode)
	{
		base.SetClip(rect, mode);
	}

	/// <summary>
	/// Combines the clipping region of this graphics context with
	/// the specified rectangle using the specified combining mode.
	/// </summary>
	/// <param name="rect">Rectangle structure to combine.</param>
	public void SetClip(RectangleF rect)
	{
		base.SetClip(rect);
	}

	/// <summary>
	/// Combines the clipping region of this graphics context
	/// with the specified rectangle using the specified combine mode.
	/// </summary>
	/// <param name="rect">Rectangle structure to combine.</param>
	/// <param name="mode">Combining mode.</param>
	public void SetClip(RectangleF rect, CombineMode mode)
	{
		base.SetClip(rect, mode);
	}

	/// <summary>
	/// Combines the clipping region of this graphics
	/// context with the specified GraphicsPath.
	/// </summary>
	/// <param name="path">GraphicsPath to combine.</param>
	public void SetClip(GraphicsPath path)
	{
		base.SetClip(path);
	}

	/// <summary>
	/// Combines the clipping region of this graphics
	/// context with the specified GraphicsPath.
	/// </summary>
	/// <param name="path">GraphicsPath to combine.</param>
	/// <param name="mode">Combining mode.</param>
	public void SetClip(GraphicsPath path, CombineMode mode)
	{
		base.SetClip(path, mode);
	}

	/// <summary>
	/// Combines the clipping region of this graphics
	/// context with the specified Region.
	/// </summary>
	/// <param name="region">Region to combine.</param>
	/// <param name="mode">Combining mode.</param>
	public void SetClip(Region region, CombineMode mode)
	{
		base.SetClip(region, mode);
	}

	/// <summary>
	/// Updates the clip region of this graphics context by combining
	/// its current clip region with the specified Rectangle.
	/// </summary>
	/// <param name="rect">Rectangle to be intersected.</param>
	public void IntersectClip(Rectangle rect)
	{
		base.IntersectClip(rect);
	}

	/// <summary>
	/// Updates the clip region of this graphics context by combining
	/// its current clip region with a specified RectangleF structure.
	/// </summary>
	/// <param name="rect">RectangleFto be intersected.</param>
	public void IntersectClip(RectangleF rect)
	{
		base.IntersectClip(rect);
	}

	/// <summary>
	/// Updates the clip region of this graphics context by combining
	/// its current clip region with the clip region of the specified device.
	/// </summary>
	/// <param name="region">Device to be combined.</param>
	public void IntersectClip(Region region)
	{
		base.IntersectClip(region);
	}

	/// <summary>
	/// Updates the clip region of this graphics context by excluding
	/// the area specified by a specified Rectangle structure.
	/// </summary>
	/// <param name="rect">Rectangle to be excluded.</param>
	public void ExcludeClip(Rectangle rect)
	{
		base.ExcludeClip(rect);
	}

	/// <summary>
	/// Updates the clip region of this graphics context by excluding
	/// the area's specified by the specified region.
	/// </summary>
	/// <param name="region">Region to be excluded</param>
	public void ExcludeClip(Region region)
	{
		base.ExcludeClip(region);
	}

	/// <summary>
	/// Sets the clipping region of this graphics context to infinite.
	/// </summary>
	public void ResetClip()
	{
		base.ResetClip();
	}


	/// <summary>
	/// Translates the clipping region.
	/// </summary>
	/// <param name="dx"></param>
	/// <param name="dy"></param>
	public void TranslateClip(float dx, float dy)
	{
		base.TranslateClip(dx, dy);
	}

	/// <summary>
	/// Translates the clipping region.
	/// </summary>
	public void TranslateClip(int dx, int dy)
	{
		base.TranslateClip(dx, dy);
	}

	#endregion

	#region Visibility management

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <returns>True if point is within bounds, false otherwise.</returns>
	public bool IsVisible(int x, int y)
	{
		return base.IsVisible(x, y);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="point">Checked point.</param>
	/// <returns>True if point is within bounds, false otherwise.</returns>
	public bool IsVisible(Point point)
	{
		return base.IsVisible(point);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <returns>True if point is within bounds, false otherwise.</returns>
	public bool IsVisible(float x, float y)
	{
		return base.IsVisible(x, y);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="point">Checked point.</param>
	/// <returns>True if point is within bounds, false otherwise.</returns>
	public bool IsVisible(PointF point)
	{
		return base.IsVisible(point);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Rectangle width.</param>
	/// <param name="height">Rectangle height.</param>
	/// <returns>True if rectangle is within bounds, false otherwise.</returns>
	public bool IsVisible(int x, int y, int width, int height)
	{
		return base.IsVisible(x, y, width, height);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="rect">Rectangle to check.</param>
	/// <returns>True if rectangle is within bounds, false otherwise.</returns>
	public bool IsVisible(Rectangle rect)
	{
		return base.IsVisible(rect);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="x">X coordinate.</param>
	/// <param name="y">Y coordinate.</param>
	/// <param name="width">Rectangle width.</param>
	/// <param name="height">Rectangle height.</param>
	/// <returns>True if rectangle is within bounds, false otherwise.</returns>
	public bool IsVisible(float x, float y, float width, float height)
	{
		return base.IsVisible(x, y, width, height);
	}

	/// <summary>
	/// Checks whether specified point is visible.
	/// </summary>
	/// <param name="rect">Rectangle to check.</param>
	/// <returns>True if rectangle is within bounds, false otherwise.</returns>
	public bool IsVisible(RectangleF rect)
	{
		return base.IsVisible(rect);
	}

	#endregion

	#region Saving/restoring

	/// <summary>
	/// Restores this graphics to previous state.
	/// </summary>
	/// <param name="gstate">State to be restored.</param>
	public void Restore(GraphicsState gstate)
	{
		base.Restore(gstate);
	}

	/// <summary>
	/// Creates a container.
	/// </summary>
	/// <param name="dstCoord">Destination rectangle.</param>
	/// <param name="srcCoord">Source rectangle.</param>
	/// <param name="unit">Unit of measure for both rectangles.</param>
	/// <returns>A new graphics container.</returns>
	public GraphicsContainer BeginContainer(RectangleF dstCoord,
		RectangleF srcCoord, GraphicsUnit unit)
	{
		return base.BeginContainer(dstCoord, srcCoord, unit);
	}

	/// <summary>
	/// Creates a container.
	/// </summary>
	/// <returns>A new graphics container.</returns>
	public GraphicsContainer BeginContainer()
	{
		return base.BeginContainer();
	}

	/// <summary>
	/// Creates a container.
	/// </summary>
	/// <param name="carrier">The graphics container.</param>
	/// <returns>A new graphics container.</returns>
	public void EndContainer(GraphicsContainer carrier)
	{
		base.EndContainer(carrier);
	}

	/// <summary>
	/// Creates a container.
	/// </summary>
	/// <param name="dstCoord">Destination rectangle.</param>
	/// <param name="srcCoord">Source rectangle.</param>
	/// <param name="unit">Unit of measure for both rectangles.</param>
	/// <returns>A new graphics container.</returns>
	public GraphicsContainer BeginContainer(Rectangle dstCoord,
		Rectangle srcCoord, GraphicsUnit unit)
	{
		return base.BeginContainer(dstCoord, srcCoord, unit);
	}

	#endregion

	#region Metafiles

	/// <summary>
	/// Metafile comments and hyperlinks are forwarded only; none of them adds a recorded primitive.
	/// </summary>
	public void AddMetafileComment(byte[] data)
	{
		base.AddMetafileComment(data);
	}

	public void BeginHyperLink(string url, string shape)
	{
		base.BeginHyperLink(url, shape);
	}

	public void EndHyperLink()
	{
		base.EndHyperLink();
	}

	#endregion

	#region Misc.

	public bool TransformsPenWidth()
	{
		return base.TransformsPenWidth();
	}

	public bool SupportsPenWidth0()
	{
		return base.SupportsPenWidth0();
	}

	#endregion

	#endregion
}
