#if XAMARIN
using System;
using System.Collections.Generic;
using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Charting
{
	/// <summary>
	/// The GDI+ members that the engine's files call on the types that stand for the GDI+ ones in
	/// the Xamarin.Forms flavour (see GlobalUsings.cs), and the drawing calls that the
	/// Xamarin.Forms IGraphics and IGraphicsPath make of paths.
	/// </summary>
	internal static class GdiNames
	{
		extension(Color)
		{
			/// <summary>The unset color (GDI+'s Color.Empty).</summary>
			public static Color Empty => Color.Default;

			public static Color FromArgb(int red, int green, int blue) => Color.FromRgb(red, green, blue);

			public static Color FromArgb(int alpha, int red, int green, int blue) => Color.FromRgba(red, green, blue, alpha);

			public static Color FromArgb(int alpha, Color baseColor) => new Color(baseColor.R, baseColor.G, baseColor.B, alpha / 255.0);
		}

		extension(Color color)
		{
			public bool IsEmpty => color.IsDefault;
			public double Alpha => color.A;
			public Color WithAlpha(float alpha) => new Color(color.R, color.G, color.B, alpha);
		}

		extension(ImageSource)
		{
			/// <summary>An image source over the stream's bytes (read again at each load).</summary>
			public static ImageSource FromStream(System.IO.Stream stream)
			{
				var buffer = new System.IO.MemoryStream();
				stream.CopyTo(buffer);
				byte[] bytes = buffer.ToArray();
				return ImageSource.FromStream(() => new System.IO.MemoryStream(bytes));
			}
		}

		extension(ImageSource image)
		{
			public double Width => PlatformProvider.GetImageSize(image).Width;
			public double Height => PlatformProvider.GetImageSize(image).Height;

			/// <summary>Writes the encoded image of a stream image source.</summary>
			public void Save(System.IO.Stream stream)
			{
				if (!(image is StreamImageSource source))
					throw new NotSupportedException("Only a stream image source holds encoded image data.");
				using (var data = source.Stream(System.Threading.CancellationToken.None).Result)
					data.CopyTo(stream);
			}
		}

		extension(StringFormat)
		{
			public static StringFormat GenericTypographic => new StringFormat();
		}

		extension(Font font)
		{
			public string Name => font.FontFamily;
			public double Size => font.FontSize;
			/// <summary>The line height: the em size (the platform measures the real one).</summary>
			public int Height => (int)Math.Ceiling(font.FontSize);
			public GraphicsUnit Unit => GraphicsUnit.Point;
			public bool Bold => (font.FontAttributes & FontAttributes.Bold) != 0;
			public bool Italic => (font.FontAttributes & FontAttributes.Italic) != 0;
			public bool Underline => false;
			public bool Strikeout => false;
			public FontStyle Style => ToFontStyle(font.FontAttributes);
			public void Dispose() { }
		}

		/// <summary>The font of a GDI+ family name, size and style.</summary>
		public static Font CreateFont(string name, double size, FontStyle style) =>
			Font.OfSize(name, size).WithAttributes(ToFontAttributes(style));

		public static FontAttributes ToFontAttributes(FontStyle style) =>
			((style & FontStyle.Bold) != 0 ? FontAttributes.Bold : FontAttributes.None) |
			((style & FontStyle.Italic) != 0 ? FontAttributes.Italic : FontAttributes.None);

		public static FontStyle ToFontStyle(FontAttributes attributes) =>
			((attributes & FontAttributes.Bold) != 0 ? FontStyle.Bold : FontStyle.Regular) |
			((attributes & FontAttributes.Italic) != 0 ? FontStyle.Italic : FontStyle.Regular);

		public static FontAttributes? ToFontAttributes(FontStyle? style) =>
			style.HasValue ? ToFontAttributes(style.Value) : (FontAttributes?)null;

		public static FontStyle? ToFontStyle(FontAttributes? attributes) =>
			attributes.HasValue ? ToFontStyle(attributes.Value) : (FontStyle?)null;

		// GDI+ fonts, pens, formats and paths hold native handles that their users release; these
		// hold none.
		public static void Dispose(this Pen pen) { }
		public static void Dispose(this StringFormat format) { }
		public static void Dispose(this IGraphicsPath path) { }

		public static Size MeasureString(this IGraphics graphics, string text, Font font, int width) =>
			graphics.MeasureString(text, font, width, new StringFormat());

		public static Size MeasureString(this IGraphics graphics, string text, Font font, Size layoutArea, StringFormat format) =>
			graphics.MeasureString(text, font, layoutArea.Width, format);

		public static Size MeasureString(this IGraphics graphics, string text, Font font, Point origin, StringFormat format) =>
			graphics.MeasureString(text, font, 32767, format);

		public static void DrawString(this IGraphics graphics, string text, Font font, Brush brush, Point point) =>
			graphics.DrawString(text, font, brush, point.X, point.Y);

		public static void DrawString(this IGraphics graphics, string text, Font font, Brush brush, double x, double y, StringFormat format) =>
			graphics.DrawString(text, font, brush, new Point(x, y), format);

		/// <summary>
		/// RectD.Intersects of the GDI+ flavour: rectangles that only touch do not intersect.
		/// </summary>
		public static bool Intersects(this Rectangle rect, Rectangle other) => rect.IntersectsWith(other);

		public static void FillPolygon(this IGraphics graphics, Brush brush, IList<Point> points)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddPolygon(points);
			graphics.FillPath(brush, path);
		}

		public static void DrawPolygon(this IGraphics graphics, Pen pen, IList<Point> points)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddPolygon(points);
			graphics.DrawPath(pen, path);
		}

		public static void DrawCurve(this IGraphics graphics, Pen pen, Point[] points)
		{
			var path = GraphicsFactory.CreatePath();
			path.AddCurve(points);
			graphics.DrawPath(pen, path);
		}

		/// <summary>Adds a cardinal spline through the points.</summary>
		public static void AddCurve(this IGraphicsPath path, Point[] points) =>
			new CardinalSpline(new List<Point>(points)).AddToPath(path);

		/// <summary>
		/// Adds a pie: a line from the centre to the arc, the arc, and back to the centre.
		/// </summary>
		public static void AddPie(this IGraphicsPath path, double x, double y,
			double width, double height, double startAngle, double sweepAngle)
		{
			double centerX = x + width / 2;
			double centerY = y + height / 2;
			path.StartFigure();
			path.AddLine(centerX, centerY, centerX, centerY);
			path.AddArc(x, y, width, height, startAngle, sweepAngle);
			path.CloseFigure();
		}

		/// <summary>
		/// Gives the graphics the matrix as its transform. The Xamarin.Forms IGraphics composes
		/// its transform from translations, rotations and scalings, so the matrix is taken apart
		/// into those (a shear is lost).
		/// </summary>
		public static void SetTransform(this IGraphics graphics, IMatrix matrix)
		{
			Decompose(Elements(matrix), out double dx, out double dy, out double angle, out double sx, out double sy);
			graphics.ResetTransform();
			graphics.TranslateTransform(dx, dy);
			graphics.RotateTransform(angle);
			graphics.ScaleTransform(sx, sy);
		}

		/// <summary>Multiplies the matrix by another, in the given order (as GDI+'s Matrix.Multiply).</summary>
		public static void Multiply(this IMatrix matrix, IMatrix other, MatrixOrder order)
		{
			double[] a = Elements(matrix), b = Elements(other);
			if (order == MatrixOrder.Prepend)
			{
				double[] t = a; a = b; b = t;
			}
			// Row vectors: p * a * b.
			double[] p =
			{
				a[0] * b[0] + a[1] * b[2], a[0] * b[1] + a[1] * b[3],
				a[2] * b[0] + a[3] * b[2], a[2] * b[1] + a[3] * b[3],
				a[4] * b[0] + a[5] * b[2] + b[4], a[4] * b[1] + a[5] * b[3] + b[5],
			};
			Decompose(p, out double dx, out double dy, out double angle, out double sx, out double sy);
			matrix.Reset();
			matrix.Translate(dx, dy);
			matrix.RotateAt(angle);
			matrix.Scale(sx, sy);
		}

		// m11, m12, m21, m22, dx, dy of the matrix, read from the points it maps.
		static double[] Elements(IMatrix matrix)
		{
			Point o = matrix.TransformPoint(new Point(0, 0));
			Point x = matrix.TransformPoint(new Point(1, 0));
			Point y = matrix.TransformPoint(new Point(0, 1));
			return new[] { x.X - o.X, x.Y - o.Y, y.X - o.X, y.Y - o.Y, o.X, o.Y };
		}

		// The matrix as a scaling, then a rotation (degrees), then a translation.
		static void Decompose(double[] m, out double dx, out double dy, out double angle, out double sx, out double sy)
		{
			sx = Math.Sqrt(m[0] * m[0] + m[1] * m[1]);
			angle = Math.Atan2(m[1], m[0]) * 180 / Math.PI;
			sy = sx == 0 ? 0 : (m[0] * m[3] - m[1] * m[2]) / sx;
			dx = m[4];
			dy = m[5];
		}

		/// <summary>Prepends a rotation about a point to the graphics transform.</summary>
		public static void RotateTransformAt(this IGraphics graphics, double angle, Point point)
		{
			graphics.TranslateTransform(point.X, point.Y);
			graphics.RotateTransform(angle);
			graphics.TranslateTransform(-point.X, -point.Y);
		}
	}
}
#endif
