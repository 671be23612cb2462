using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using IxvoTran.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Helpers of the gauge elements: brushes and pens made from colors and gradient stops, the
	/// saving and restoring of a surface's transform, and point and path arithmetic.
	/// </summary>
	internal static class Utils
	{
		/// <summary>
		/// The unit square: the brush bounds of a path drawn in relative coordinates.
		/// </summary>
		internal static readonly RectangleF UnitSquare = new RectangleF(0, 0, 1, 1);

		/// <summary>
		/// The space an arc area lays itself out in when it uses relative coordinates.
		/// </summary>
		internal static readonly SizeF s_Size100x100 = new SizeF(100, 100);

		/// <summary>
		/// Returns the size an element asks for: its own width and height where they are set,
		/// the constraint's where they are not (NaN).
		/// </summary>
		internal static SizeF DesiredSizeOf(SizeF size, SizeF constraint)
		{
			return new SizeF(
				float.IsNaN(size.Width) ? constraint.Width : size.Width,
				float.IsNaN(size.Height) ? constraint.Height : size.Height);
		}

		/// <summary>
		/// Returns the point moved by dx and dy.
		/// </summary>
		internal static PointF Offset(PointF point, float dx, float dy)
		{
			return new PointF(point.X + dx, point.Y + dy);
		}

		/// <summary>
		/// Returns a copy of the surface's current transform, to be given back to <see cref="RestoreTransform"/>.
		/// </summary>
		internal static Matrix SaveTransform(IGraphics graphics)
		{
			return graphics.Transform;
		}

		/// <summary>
		/// Sets the surface's transform back to one saved by <see cref="SaveTransform"/>.
		/// </summary>
		internal static void RestoreTransform(IGraphics graphics, Matrix saved)
		{
			graphics.Transform = saved;
		}

		/// <summary>
		/// Returns the rectangle of the specified size at the origin.
		/// </summary>
		internal static RectangleF ToRectangleF(SizeF size)
		{
			return new RectangleF(PointF.Empty, size);
		}

		/// <summary>
		/// Returns the point transformed by the matrix.
		/// </summary>
		internal static PointF Transform(Matrix matrix, PointF point)
		{
			PointF[] points = new PointF[] { point };
			matrix.TransformPoints(points);
			return points[0];
		}

		/// <summary>
		/// Stretches a path given in relative units over a box of the specified size at the
		/// origin: its bounds become the box. A path without width or height is centered across
		/// that direction. The path passed in is changed and returned.
		/// </summary>
		internal static GraphicsPath Relativize(GraphicsPath path, SizeF size)
		{
			if (path.PointCount == 0)
				return path;
			RectangleF bounds = path.GetBounds();
			using (Matrix fit = new Matrix())
			{
				fit.Translate(bounds.Width > 0 ? 0 : size.Width / 2, bounds.Height > 0 ? 0 : size.Height / 2);
				fit.Scale(bounds.Width > 0 ? size.Width / bounds.Width : 1, bounds.Height > 0 ? size.Height / bounds.Height : 1);
				fit.Translate(-bounds.X, -bounds.Y);
				path.Transform(fit);
			}
			return path;
		}

		/// <summary>
		/// Reads a color given as #RRGGBB, #AARRGGBB or a color name.
		/// </summary>
		internal static System.Drawing.Color Color(string text)
		{
			text = text.Trim();
			if (text.StartsWith("#"))
			{
				uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				if (text.Length <= 7)
					argb |= 0xFF000000;
				return System.Drawing.Color.FromArgb((int)argb);
			}
			return System.Drawing.Color.FromName(text);
		}

		internal static IxvoTran.Drawing.Brush SolidFill(string color)
		{
			return SolidFill(Color(color));
		}

		internal static IxvoTran.Drawing.Brush SolidFill(System.Drawing.Color color)
		{
			return new IxvoTran.Drawing.SolidBrush(color);
		}

		internal static IxvoTran.Drawing.Pen Stroke(string color)
		{
			return CreateStroke(color, 1f);
		}

		internal static IxvoTran.Drawing.Pen CreateStroke(string color, float width)
		{
			return CreateStroke(Color(color), width);
		}

		internal static IxvoTran.Drawing.Pen CreateStroke(System.Drawing.Color color, float width)
		{
			return new IxvoTran.Drawing.Pen(color, width);
		}

		internal static IxvoTran.Drawing.Pen CreateStroke(IxvoTran.Drawing.Brush brush, float width)
		{
			return new IxvoTran.Drawing.Pen(brush, width);
		}

		/// <summary>
		/// A linear gradient at the specified angle (degrees, clockwise from the x axis) through
		/// stops given as offset (0 to 1) and color pairs, e.g. 0.3f, Color.Black, 0.7f,
		/// Color.White. Before the first stop the first color holds, after the last the last one.
		/// </summary>
		internal static IxvoTran.Drawing.Brush LinearGradient(float angle, params object[] stops)
		{
			ColorBlend blend = CreateBlend(stops, false);
			IxvoTran.Drawing.LinearGradientBrush brush = new IxvoTran.Drawing.LinearGradientBrush(
				blend.Colors[0], blend.Colors[blend.Colors.Length - 1], angle);
			brush.InterpolationColors = blend;
			return brush;
		}

		/// <summary>
		/// A radial gradient from the middle of the filled area to its edge, through stops given
		/// as offset (0 at the center, 1 at the edge) and color pairs.
		/// </summary>
		internal static IxvoTran.Drawing.Brush RadialGradient(params object[] stops)
		{
			return RadialGradient(new PointF(0.5f, 0.5f), stops);
		}

		/// <summary>
		/// A radial gradient from the specified center, relative to the filled area ((0.5, 0.5)
		/// is its middle), to its edge, through stops given as offset (0 at the center, 1 at the
		/// edge) and color pairs.
		/// </summary>
		internal static IxvoTran.Drawing.Brush RadialGradient(PointF center, params object[] stops)
		{
			// A path gradient counts its blend positions from the edge (0) to the center (1).
			ColorBlend blend = CreateBlend(stops, true);
			IxvoTran.Drawing.PathGradientBrush brush = new IxvoTran.Drawing.PathGradientBrush(
				blend.Colors[0], blend.Colors[blend.Colors.Length - 1]);
			brush.CenterPoint = center;
			brush.InterpolationColors = blend;
			return brush;
		}

		/// <summary>
		/// Makes a GDI+ color blend of offset and color pairs, with stops added at 0 and 1 where
		/// the pairs leave them out; reversed, the offsets are counted from the other end.
		/// </summary>
		private static ColorBlend CreateBlend(object[] stops, bool reversed)
		{
			List<KeyValuePair<float, System.Drawing.Color>> list = new List<KeyValuePair<float, System.Drawing.Color>>();
			for (int i = 0; i + 1 < stops.Length; i += 2)
			{
				float offset = Convert.ToSingle(stops[i], CultureInfo.InvariantCulture);
				list.Add(new KeyValuePair<float, System.Drawing.Color>(reversed ? 1 - offset : offset, (System.Drawing.Color)stops[i + 1]));
			}
			if (reversed)
				list.Reverse();
			if (list[0].Key > 0)
				list.Insert(0, new KeyValuePair<float, System.Drawing.Color>(0, list[0].Value));
			if (list[list.Count - 1].Key < 1)
				list.Add(new KeyValuePair<float, System.Drawing.Color>(1, list[list.Count - 1].Value));

			ColorBlend blend = new ColorBlend(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				blend.Positions[i] = list[i].Key;
				blend.Colors[i] = list[i].Value;
			}
			return blend;
		}
	}
}
