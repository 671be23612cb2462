#if XAMARIN
extern alias IxvoTranCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using XFont = Xamarin.Forms.Font;
using XPoint = Xamarin.Forms.Point;
using XRectangle = Xamarin.Forms.Rectangle;
using XSize = Xamarin.Forms.Size;

// The Xamarin.Forms flavour of the diagram core: the GDI+ members that the item model's files call on
// the Xamarin.Forms color and image (../Maui/GdiNames.cs has those of the geometry, brush, path and
// matrix types, which this flavour shares with the MAUI.Graphics one).

/// <summary>
/// GDI+ color members on the Xamarin.Forms color. The empty color is the one that the Xamarin.Forms
/// flavour's IxvoTran.Extensions.IsEmpty() takes for empty: all four channels zero.
/// </summary>
internal static class GdiColorNames
{
	extension(Color)
	{
		public static Color Empty => new Color(0, 0, 0, 0);

		public static Color FromArgb(int argb) =>
			Color.FromRgba((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF, (argb >> 24) & 0xFF);

		public static Color FromArgb(int alpha, Color baseColor) =>
			new Color(baseColor.R, baseColor.G, baseColor.B, alpha / 255.0);

		public static Color FromArgb(int red, int green, int blue) =>
			Color.FromRgb(red, green, blue);

		public static Color FromArgb(int alpha, int red, int green, int blue) =>
			Color.FromRgba(red, green, blue, alpha);

		public static Color FromName(string name) =>
			(Color)new Xamarin.Forms.ColorTypeConverter().ConvertFromInvariantString(name);
	}

	extension(Color color)
	{
		public bool IsEmpty => IxvoTran.Extensions.IsEmpty(color);

		public int ToArgb() => IxvoTran.Extensions.ToArgb(color);
	}
}

// The model's files in these namespaces meet IxvoTran.Extensions' IsEmpty() method (namespace IxvoTran)
// before the property above: the property again, nearer.
namespace IxvoTran.Diagramming
{
	internal static class GdiColorNames
	{
		extension(Color color)
		{
			public bool IsEmpty => IxvoTran.Extensions.IsEmpty(color);
		}
	}
}

namespace IxvoTran.Text
{
	internal static class GdiColorNames
	{
		extension(Color color)
		{
			public bool IsEmpty => IxvoTran.Extensions.IsEmpty(color);
		}
	}
}

/// <summary>
/// The GDI+ name of the Xamarin.Forms hatch brush's style.
/// </summary>
internal static class GdiHatchBrushNames
{
	extension(HatchBrush brush)
	{
		public HatchStyle HatchStyle
		{
			get => brush.Style;
			set => brush.Style = value;
		}
	}
}

/// <summary>
/// The GDI+ stock pens that the item model names: one unit wide, in the named color.
/// </summary>
internal static class Pens
{
	public static Pen Black => new Pen(Color.Black, 1);

	public static Pen DarkBlue => new Pen(Color.DarkBlue, 1);

	public static Pen Transparent => new Pen(Color.Transparent, 1);
}

/// <summary>
/// IxvoTran.Geometry's polar conversions (the Xamarin.Forms flavour's, on Xamarin.Forms points) on
/// the MAUI points that the model and 047's engines compute with.
/// </summary>
internal static class GdiGeometryNames
{
	extension(IxvoTran.Geometry)
	{
		public static void PolarToCartesian(Point coordCenter, double a, double r, ref Point point)
		{
			XPoint result = point.ToXamarin();
			IxvoTran.Geometry.PolarToCartesian(coordCenter.ToXamarin(), a, r, ref result);
			point = new Point(result.X, result.Y);
		}

		public static void CartesianToPolar(Point coordCenter, Point point, ref double a, ref double r) =>
			IxvoTran.Geometry.CartesianToPolar(coordCenter.ToXamarin(), point.ToXamarin(), ref a, ref r);
	}
}

/// <summary>
/// IxvoTran.Common's Utilities, which this assembly's own IxvoTran.Utilities hides from the files of
/// IxvoTran.Common's MAUI flavour built here (MauiMatrix, Font).
/// </summary>
internal static class CommonUtilitiesNames
{
	extension(IxvoTran.Utilities)
	{
		public static double Radians(double angle) => IxvoTranCommon::IxvoTran.Utilities.Radians(angle);

		public static double UnitsPerInch(GraphicsUnit unit) => IxvoTranCommon::IxvoTran.Utilities.UnitsPerInch(unit);

		// The Xamarin.Forms view (DiagramView) converts its own points and rectangles.
		public static XPoint DocToDevice(IGraphics graphics, XPoint point) => IxvoTranCommon::IxvoTran.Utilities.DocToDevice(graphics, point);

		public static XPoint DeviceToDoc(IGraphics graphics, XPoint point) => IxvoTranCommon::IxvoTran.Utilities.DeviceToDoc(graphics, point);

		public static XRectangle DocToDevice(IGraphics graphics, XRectangle rect) => IxvoTranCommon::IxvoTran.Utilities.DocToDevice(graphics, rect);

		public static XRectangle DeviceToDoc(IGraphics graphics, XRectangle rect) => IxvoTranCommon::IxvoTran.Utilities.DeviceToDoc(graphics, rect);
	}
}

/// <summary>
/// The line spacing of the model's font, as the platform's graphics (GraphicsFactory) measures it.
/// </summary>
internal static class GdiFontNames
{
	extension(Font font)
	{
		public float GetHeight(double dpi) =>
			(float)(GraphicsFactory.CreateGraphics().GetFontHeight(font.ToXamarin()) * dpi / 72);
	}
}

/// <summary>
/// GDI+ image members on the Xamarin.Forms image source. Its size is the platform's
/// (IxvoTran.PlatformProvider.GetImageSize); only a stream source holds encoded data to save.
/// </summary>
internal static class GdiImageNames
{
	extension(Image)
	{
		// The stream is read at once: an image source opens its stream each time it loads.
		public static Image FromStream(Stream stream)
		{
			var buffer = new MemoryStream();
			stream.CopyTo(buffer);
			byte[] bytes = buffer.ToArray();
			return Image.FromStream(() => new MemoryStream(bytes));
		}
	}

	extension(Image image)
	{
		public float Width => (float)IxvoTran.PlatformProvider.GetImageSize(image).Width;

		public float Height => (float)IxvoTran.PlatformProvider.GetImageSize(image).Height;

		public ImageFormat RawFormat => ImageFormat.Png;

		// No resolution either: GDI+'s screen resolution is taken.
		public float HorizontalResolution => 96f;

		public float VerticalResolution => 96f;

		public void Save(Stream stream, ImageFormat format)
		{
			if (!(image is Xamarin.Forms.StreamImageSource source))
				throw new NotSupportedException("Only a stream image source holds encoded image data.");
			using (Stream data = source.Stream(System.Threading.CancellationToken.None).Result)
				data.CopyTo(stream);
		}
	}
}

/// <summary>
/// The model's float geometry, font and path as the Xamarin.Forms IGraphics and the platform's
/// paths take them.
/// </summary>
internal static class XamarinForms
{
	public static XPoint ToXamarin(this PointF point) => new XPoint(point.X, point.Y);

	public static XPoint ToXamarin(this Point point) => new XPoint(point.X, point.Y);

	public static PointF ToPointF(this XPoint point) => new PointF((float)point.X, (float)point.Y);

	public static XRectangle ToXamarin(this RectF rect) => new XRectangle(rect.X, rect.Y, rect.Width, rect.Height);

	public static SizeF ToSizeF(this XSize size) => new SizeF((float)size.Width, (float)size.Height);

	public static RectF ToRectF(this XRectangle rect) => new RectF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);

	public static List<XPoint> ToXamarin(IEnumerable<PointF> points)
	{
		var result = new List<XPoint>();
		foreach (PointF point in points)
			result.Add(point.ToXamarin());
		return result;
	}

	/// <summary>
	/// The Xamarin.Forms font of the model's font: its family and style, and its size in points.
	/// </summary>
	public static XFont ToXamarin(this Font font)
	{
		var attributes = Xamarin.Forms.FontAttributes.None;
		if (font.Bold)
			attributes |= Xamarin.Forms.FontAttributes.Bold;
		if (font.Italic)
			attributes |= Xamarin.Forms.FontAttributes.Italic;
		return XFont.OfSize(font.Name, font.SizeInPoints).WithAttributes(attributes);
	}

	/// <summary>
	/// The platform's path (GraphicsFactory) holding the figures of the model's path: its lines and
	/// curves as they are, its arcs as lines.
	/// </summary>
	public static IGraphicsPath ToXamarin(this MauiGraphicsPath path)
	{
		IGraphicsPath result = GraphicsFactory.CreatePath(path.FillMode);
		PathF source = path.MauiPath;
		PointF current = default;
		int point = 0, arc = 0;
		foreach (PathOperation operation in source.SegmentTypes)
		{
			switch (operation)
			{
				case PathOperation.Move:
					result.StartFigure();
					current = source[point++];
					break;
				case PathOperation.Line:
					result.AddLine(current.ToXamarin(), source[point].ToXamarin());
					current = source[point++];
					break;
				case PathOperation.Quad:
				{
					// The quadratic curve as the cubic one that it is.
					PointF control = source[point], end = source[point + 1];
					result.AddBezier(current.ToXamarin(),
						new XPoint(current.X + 2 * (control.X - current.X) / 3, current.Y + 2 * (control.Y - current.Y) / 3),
						new XPoint(end.X + 2 * (control.X - end.X) / 3, end.Y + 2 * (control.Y - end.Y) / 3),
						end.ToXamarin());
					current = end;
					point += 2;
					break;
				}
				case PathOperation.Cubic:
					result.AddBezier(current.ToXamarin(), source[point].ToXamarin(), source[point + 1].ToXamarin(), source[point + 2].ToXamarin());
					current = source[point + 2];
					point += 3;
					break;
				case PathOperation.Arc:
				{
					var arcPath = new PathF(current);
					arcPath.AddArc(source[point], source[point + 1], source.GetArcAngle(arc * 2),
						source.GetArcAngle(arc * 2 + 1), source.GetArcClockwise(arc));
					PathF lines = arcPath.GetFlattenedPath(0.25f, false);
					for (int i = 1; i < lines.Count; i++)
						result.AddLine(lines[i - 1].ToXamarin(), lines[i].ToXamarin());
					if (lines.Count > 0)
						current = lines.LastPoint;
					point += 2;
					arc++;
					break;
				}
				case PathOperation.Close:
					result.CloseFigure();
					break;
			}
		}
		return result;
	}
}

/// <summary>
/// The GDI+ members that the model calls on its graphics, on the Xamarin.Forms IGraphics: the
/// model's float geometry, font and paths converted (XamarinForms), polygons and curves drawn as
/// the platform's paths. The page unit and scale, smoothing and opacity that the Xamarin.Forms
/// graphics does not have are kept with it and read back.
/// </summary>
internal static class GdiGraphicsNames
{
	private class Settings
	{
		public GraphicsUnit PageUnit = GraphicsUnit.Display;
		public double PageScale = 1;
		public SmoothingMode SmoothingMode = SmoothingMode.Default;
		public Stack<double> Opacity = new Stack<double>();
	}

	private static readonly ConditionalWeakTable<IGraphics, Settings> settings = new ConditionalWeakTable<IGraphics, Settings>();

	private static Settings Of(IGraphics graphics) => settings.GetOrCreateValue(graphics);

	extension(IGraphics graphics)
	{
		public GraphicsUnit PageUnit
		{
			get => Of(graphics).PageUnit;
			set => Of(graphics).PageUnit = value;
		}

		public double PageScale
		{
			get => Of(graphics).PageScale;
			set => Of(graphics).PageScale = value;
		}

		public SmoothingMode SmoothingMode
		{
			get => Of(graphics).SmoothingMode;
			set => Of(graphics).SmoothingMode = value;
		}

		public void PushOpacity(double opacity) => Of(graphics).Opacity.Push(opacity);

		public void PopOpacity() => Of(graphics).Opacity.Pop();

		// The Xamarin.Forms graphics has no unclipped state of its own: the clip is widened to the
		// whole plane that a float rectangle spans.
		public void ResetClip() =>
			graphics.SetClip(new XRectangle(-float.MaxValue / 2, -float.MaxValue / 2, float.MaxValue, float.MaxValue), CombineMode.Replace);

		public void SetClip(RectF rect) => graphics.SetClip(rect.ToXamarin());

		public void SetClip(RectF rect, CombineMode mode) => graphics.SetClip(rect.ToXamarin(), mode);

		public void SetClip(MauiGraphicsPath path, CombineMode mode) => graphics.SetClip(path.ToXamarin(), mode);

		public void IntersectClip(RectF rect) => graphics.SetClip(rect.ToXamarin(), CombineMode.Intersect);

		// The Xamarin.Forms graphics keeps one transform, from world (document) to device
		// coordinates; GDI+'s page space is folded into it.
		public void TransformPoints(CoordinateSpace destination, CoordinateSpace source, PointF[] points)
		{
			if (destination == source)
				return;
			IMatrix matrix = destination == CoordinateSpace.World ? graphics.Transform.Inverse() : graphics.Transform;
			for (int i = 0; i < points.Length; i++)
			{
				XPoint point = matrix.TransformPoint(points[i].ToXamarin());
				points[i] = new PointF((float)point.X, (float)point.Y);
			}
		}

		public SizeF MeasureString(string text, Font font) =>
			graphics.MeasureString(text, font.ToXamarin()).ToSizeF();

		public SizeF MeasureString(string text, Font font, double maxWidth, StringFormat format) =>
			graphics.MeasureString(text, font.ToXamarin(), maxWidth, format).ToSizeF();

		public SizeF MeasureString(string text, Font font, SizeF layoutArea) =>
			graphics.MeasureString(text, font.ToXamarin(), layoutArea.Width, new StringFormat()).ToSizeF();

		public double GetFontHeight(Font font) => graphics.GetFontHeight(font.ToXamarin());

		/// <summary>
		/// The bounds of each measurable character range of the format, on one line: a range starts
		/// where the text before it ends.
		/// </summary>
		public RectF[] MeasureCharacterRanges(string text, Font font, RectF layoutRect, StringFormat format)
		{
			XFont xfont = font.ToXamarin();
			CharacterRange[] ranges = format.GetMeasurableCharacterRanges();
			var result = new RectF[ranges.Length];
			for (int i = 0; i < ranges.Length; i++)
			{
				XSize before = graphics.MeasureString(text.Substring(0, ranges[i].First), xfont);
				XSize range = graphics.MeasureString(text.Substring(ranges[i].First, ranges[i].Length), xfont);
				result[i] = new RectF(layoutRect.X + (float)before.Width, layoutRect.Y, (float)range.Width, (float)range.Height);
			}
			return result;
		}

		public void FillRectangle(Brush brush, RectF rect) => graphics.FillRectangle(brush, rect.ToXamarin());

		public void FillPath(Brush brush, MauiGraphicsPath path) => graphics.FillPath(brush, path.ToXamarin());

		public void FillPolygon(Brush brush, PointF[] points)
		{
			IGraphicsPath path = GraphicsFactory.CreatePath();
			path.AddPolygon(XamarinForms.ToXamarin(points));
			graphics.FillPath(brush, path);
		}

		public void DrawRectangle(Pen pen, RectF rect) => graphics.DrawRectangle(pen, rect.ToXamarin());

		public void DrawEllipse(Pen pen, RectF rect) => graphics.DrawEllipse(pen, rect.ToXamarin());

		public void DrawArc(Pen pen, RectF rect, double startAngle, double sweepAngle) =>
			graphics.DrawArc(pen, rect.ToXamarin(), startAngle, sweepAngle);

		public void DrawLine(Pen pen, PointF p1, PointF p2) => graphics.DrawLine(pen, p1.ToXamarin(), p2.ToXamarin());

		public void DrawLines(Pen pen, PointF[] points) => graphics.DrawLines(pen, XamarinForms.ToXamarin(points));

		public void DrawBezier(Pen pen, PointF p1, PointF p2, PointF p3, PointF p4) =>
			graphics.DrawBezier(pen, p1.ToXamarin(), p2.ToXamarin(), p3.ToXamarin(), p4.ToXamarin());

		public void DrawBeziers(Pen pen, PointF[] points) => graphics.DrawBeziers(pen, XamarinForms.ToXamarin(points));

		public void DrawPath(Pen pen, MauiGraphicsPath path) => graphics.DrawPath(pen, path.ToXamarin());

		public void DrawPolygon(Pen pen, PointF[] points)
		{
			IGraphicsPath path = GraphicsFactory.CreatePath();
			path.AddPolygon(XamarinForms.ToXamarin(points));
			graphics.DrawPath(pen, path);
		}

		public void DrawCurve(Pen pen, PointF[] points) =>
			new CardinalSpline(XamarinForms.ToXamarin(points)).Draw(graphics, pen);

		public void DrawString(string text, Font font, Brush brush, PointF point) =>
			graphics.DrawString(text, font.ToXamarin(), brush, point.X, point.Y);

		public void DrawString(string text, Font font, Brush brush, PointF point, StringFormat format) =>
			graphics.DrawString(text, font.ToXamarin(), brush, point.ToXamarin(), format);

		public void DrawString(string text, Font font, Brush brush, RectF rect) =>
			graphics.DrawString(text, font.ToXamarin(), brush, rect.ToXamarin());

		public void DrawString(string text, Font font, Brush brush, RectF rect, StringFormat format) =>
			graphics.DrawString(text, font.ToXamarin(), brush, rect.ToXamarin(), format);

		public void DrawImage(Image image, RectF rect) => graphics.DrawImage(image, rect.ToXamarin());
	}
}
#endif
