#if MAUI
using System.Collections.Generic;
using System.IO;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
#if !XAMARIN
using Microsoft.Maui.Graphics.Skia;
#endif

// The MAUI.Graphics flavour of the diagram core: the item model's files call the GDI+ members of
// the geometry and color types their names stand for in this flavour (Maui/GlobalUsings.cs).
// These extension members give the MAUI.Graphics types those members, with the GDI+ meaning.

/// <summary>
/// The coordinate spaces of the GDI+ TransformPoints call that the item model makes.
/// </summary>
internal enum CoordinateSpace
{
	World = 0,
	Page = 1,
	Device = 2
}

#if !XAMARIN
/// <summary>
/// GDI+ color members on the MAUI.Graphics color. A MAUI color is a class: the empty color is null.
/// </summary>
internal static class GdiColorNames
{
	extension(Color)
	{
		public static Color Empty => null;

		public static Color Black => Colors.Black;
		public static Color Brown => Colors.Brown;
		public static Color DarkGray => Colors.DarkGray;
		public static Color DarkSalmon => Colors.DarkSalmon;
		public static Color Fuchsia => Colors.Fuchsia;
		public static Color Gainsboro => Colors.Gainsboro;
		public static Color Gray => Colors.Gray;
		public static Color LightBlue => Colors.LightBlue;
		public static Color LightGray => Colors.LightGray;
		public static Color LightGreen => Colors.LightGreen;
		public static Color LightPink => Colors.LightPink;
		public static Color LightSalmon => Colors.LightSalmon;
		public static Color LightSkyBlue => Colors.LightSkyBlue;
		public static Color LimeGreen => Colors.LimeGreen;
		public static Color Maroon => Colors.Maroon;
		public static Color Pink => Colors.Pink;
		public static Color Plum => Colors.Plum;
		public static Color Transparent => Colors.Transparent;
		public static Color White => Colors.White;

		public static Color FromArgb(int argb) =>
			Color.FromRgba((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF, (argb >> 24) & 0xFF);

		public static Color FromArgb(int alpha, Color baseColor) =>
			baseColor.WithAlpha(alpha / 255f);

		public static Color FromArgb(int red, int green, int blue) =>
			Color.FromRgba(red, green, blue, 255);

		public static Color FromArgb(int alpha, int red, int green, int blue) =>
			Color.FromRgba(red, green, blue, alpha);

		public static Color FromName(string name) => Color.Parse(name);
	}

	extension(Color color)
	{
		public bool IsEmpty => color is null;

		public byte A => ToByte(color.Alpha);

		public byte R => ToByte(color.Red);

		public byte G => ToByte(color.Green);

		public byte B => ToByte(color.Blue);

		public int ToArgb() => (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
	}

	static byte ToByte(float component) => (byte)(component * 255 + 0.5f);
}

#endif
/// <summary>
/// GDI+ members on the MAUI.Graphics float point, and the float point lists that the MAUI
/// drawing calls take as double ones.
/// </summary>
internal static class GdiPointNames
{
	extension(PointF)
	{
		public static PointF Empty => PointF.Zero;
	}

	internal static PointF[] ToPointFs(List<Point> points)
	{
		var result = new PointF[points.Count];
		for (int i = 0; i < result.Length; i++)
			result[i] = points[i];
		return result;
	}

	internal static List<Point> ToPoints(IEnumerable<PointF> points)
	{
		var result = new List<Point>();
		foreach (PointF point in points)
			result.Add(point);
		return result;
	}

}

/// <summary>
/// GDI+ members on the MAUI.Graphics float size.
/// </summary>
internal static class GdiSizeNames
{
	extension(SizeF)
	{
		public static SizeF Empty => SizeF.Zero;
	}

	extension(SizeF size)
	{
		public bool IsEmpty => size.IsZero;
	}

}

/// <summary>
/// GDI+ members on the MAUI.Graphics float rectangle.
/// </summary>
internal static class GdiRectangleNames
{
	extension(RectF)
	{
		public static RectF Empty => RectF.Zero;
	}

}

#if !XAMARIN
/// <summary>
/// GDI+ image members on the MAUI.Graphics image, decoded by Skia. A MAUI image keeps no format of
/// its own source: it is written back as PNG.
/// </summary>
internal static class GdiImageNames
{
	extension(IImage)
	{
		public static IImage FromStream(Stream stream) => SkiaImage.FromStream(stream);

		public static IImage FromFile(string path)
		{
			using (Stream stream = File.OpenRead(path))
				return SkiaImage.FromStream(stream);
		}
	}

	extension(IImage image)
	{
		public ImageFormat RawFormat => ImageFormat.Png;

		// Nor a resolution: GDI+'s screen resolution is taken.
		public float HorizontalResolution => 96f;

		public float VerticalResolution => 96f;
	}
}

/// <summary>
/// The GDI+ stock pens that the item model names: one unit wide, in the named color.
/// </summary>
internal static class Pens
{
	public static Pen Black => new Pen(Colors.Black, 1);

	public static Pen DarkBlue => new Pen(Colors.DarkBlue, 1);

	public static Pen Transparent => new Pen(Colors.Transparent, 1);
}

#endif
/// <summary>
/// The GDI+ flavour draws with GDI+ brushes and pens made from IxvoTran.Drawing's; MauiGraphics
/// draws with IxvoTran.Drawing's own, so each hands back itself. The IGraphics and path calls that
/// take GDI+ float point arrays take them here as well.
/// </summary>
internal static class GdiDrawingNames
{
	extension(Brush brush)
	{
		public Brush CreateGdiBrush(RectF bounds) => brush;
	}

	extension(Pen pen)
	{
		public Pen CreateGdiPen() => pen;

		public Pen CreateGdiPen(IGraphics graphics) => pen;

		public Pen CreateGdiPen(IGraphics graphics, RectF bounds) => pen;
	}

#if !XAMARIN
	extension(IGraphics graphics)
	{
		public void IntersectClip(RectF rect) => graphics.SetClip(rect, CombineMode.Intersect);

		// The MAUI graphics keeps one transform, from world (document) to device coordinates;
		// GDI+'s page space is folded into it.
		public void TransformPoints(CoordinateSpace destination, CoordinateSpace source, PointF[] points)
		{
			if (destination == source)
				return;
			IMatrix matrix = destination == CoordinateSpace.World ? graphics.Transform.Inverse() : graphics.Transform;
			for (int i = 0; i < points.Length; i++)
				points[i] = matrix.TransformPoint(points[i]);
		}

		public void DrawLines(Pen pen, PointF[] points) => graphics.DrawLines(pen, GdiPointNames.ToPoints(points));

		public void DrawPolygon(Pen pen, PointF[] points) => graphics.DrawPolygon(pen, GdiPointNames.ToPoints(points));

		public void DrawBeziers(Pen pen, PointF[] points) => graphics.DrawBeziers(pen, GdiPointNames.ToPoints(points));

		public void FillPolygon(Brush brush, PointF[] points) => graphics.FillPolygon(brush, GdiPointNames.ToPoints(points));

		public void DrawCurve(Pen pen, PointF[] points) => graphics.DrawCurve(pen, GdiPointNames.ToPoints(points).ToArray());

		public void DrawString(string text, Font font, Brush brush, PointF point) => graphics.DrawString(text, font, brush, point.X, point.Y);

		public SizeF MeasureString(string text, Font font, SizeF layoutArea) => graphics.MeasureString(text, font, layoutArea.Width, new StringFormat());
	}

#endif
	extension(MauiMatrix matrix)
	{
		public void Rotate(float angle) => matrix.RotateAt(angle);

		public void RotateAt(float angle, PointF point, MatrixOrder order)
		{
			var rotation = new MauiMatrix();
			rotation.RotateAt(angle, point);
			matrix.Multiply(rotation, order);
		}

		// GDI+ inverts a matrix in place; the MAUI matrix hands back its inverse.
		public void Invert()
		{
			var inverse = matrix.Inverse();
			matrix.Reset();
			matrix.Multiply(inverse, MatrixOrder.Prepend);
		}

		public void TransformPoints(PointF[] points)
		{
			for (int i = 0; i < points.Length; i++)
				points[i] = matrix.TransformPoint(points[i]);
		}
	}

	extension(MauiGraphicsPath path)
	{
		public void AddCurve(PointF[] points) => path.AddCurve(GdiPointNames.ToPoints(points));

		public void AddLines(PointF[] points) => path.AddLines(GdiPointNames.ToPoints(points));

		public void AddBeziers(PointF[] points) => path.AddBeziers(GdiPointNames.ToPoints(points));

		public void AddPolygon(PointF[] points) => path.AddPolygon(GdiPointNames.ToPoints(points));
	}
}
/// <summary>
/// The GDI+ flavour's polar conversions (IxvoTran.Geometry.Geometry2D.Convert) on the float points of
/// this flavour, through IxvoTran.Geometry's double ones (in this flavour IxvoTran.Geometry is that class).
/// </summary>
internal static class GdiGeometry2D
{
	public static void PolarToCartesian(PointF coordCenter, float angle, float radius, ref PointF cartesian)
	{
		Point point = default;
		IxvoTran.Geometry.PolarToCartesian(coordCenter, angle, radius, ref point);
		cartesian = point;
	}

	public static void CartesianToPolar(PointF coordCenter, PointF point, ref float angle, ref float radius)
	{
		double a = 0, r = 0;
		IxvoTran.Geometry.CartesianToPolar(coordCenter, point, ref a, ref r);
		angle = (float)a;
		radius = (float)r;
	}
}
/// <summary>
/// The GDI+ system font that the model falls back on, in this flavour's font type.
/// </summary>
internal static class SystemFonts
{
	public static Font DefaultFont => new Font(FontFamily.GenericSansSerif.Name, 8.25);
}
#endif
