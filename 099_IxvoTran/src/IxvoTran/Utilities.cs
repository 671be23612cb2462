using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
#if !MAUI
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif

namespace IxvoTran
{
	// The GDI+ helpers joined from 081_IxvoTran/src/IxvoTran/Utilities.cs (the reporting assembly's
	// copy: NewPen, DocToDevice, DeviceToDoc, Distance, DrawImage); the members after them are
	// written from the diagram core's callers.
	/// <summary>
	/// Drawing helpers shared by the diagram items: pens sized in document units and conversions
	/// between document (world) and device coordinates of a graphics.
	/// </summary>
#if XAMARIN
	// The Xamarin.Forms platforms' renderers, which reference IxvoTran.Common too, mean Common's
	// IxvoTran.Utilities (its Xamarin.Forms conversions) by this name.
	internal static partial class Utilities
#else
	public static partial class Utilities
#endif
	{
		/// <summary>
		/// Creates a pen of the given width in document units. A width that would be thinner than
		/// one device pixel gives a one-pixel pen (width 0), so thin lines stay visible when zoomed
		/// out.
		/// </summary>
		public static Pen NewPen(Color color, float width, IGraphics graphics)
		{
			return new Pen(color, PenWidth(width, graphics));
		}

		/// <summary>
		/// Creates a pen that strokes with a brush, of the given width in document units, with
		/// the same thin-line rule as the color overload. Written from its caller MapCanvas, which
		/// outlines map shapes with its override brush.
		/// </summary>
		public static Pen NewPen(Brush brush, float width, IGraphics graphics)
		{
			return new Pen(brush, PenWidth(width, graphics));
		}

		/// <summary>
		/// Returns the pen width for a width in document units: 0 (one pixel) where it would be
		/// thinner than one device pixel.
		/// </summary>
		private static float PenWidth(float width, IGraphics graphics)
		{
			if (width > 0)
			{
				PointF[] pts = new PointF[] { new PointF(0, 0), new PointF(width, 0) };
				graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
				float deviceWidth = Math.Abs(pts[1].X - pts[0].X);
				if (deviceWidth < 1)
					width = 0;
			}

			return width;
		}

		/// <summary>
		/// Converts a point in document units to device pixels, rounded to whole pixels.
		/// </summary>
		public static Point DocToDevice(IGraphics graphics, PointF point)
		{
			PointF[] pts = new PointF[] { point };
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
#if MAUI
			return Point.Round(new System.Drawing.PointF(pts[0].X, pts[0].Y));
#else
			return Point.Round(pts[0]);
#endif
		}

		/// <summary>
		/// Converts a rectangle in document units to device pixels, rounded to whole pixels.
		/// </summary>
		public static Rectangle DocToDevice(IGraphics graphics, RectangleF rect)
		{
			PointF[] pts = new PointF[] { rect.Location, new PointF(rect.Right, rect.Bottom) };
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
#if MAUI
			return Rectangle.Round(System.Drawing.RectangleF.FromLTRB(
				Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y),
				Math.Max(pts[0].X, pts[1].X), Math.Max(pts[0].Y, pts[1].Y)));
#else
			return Rectangle.Round(RectangleF.FromLTRB(
				Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y),
				Math.Max(pts[0].X, pts[1].X), Math.Max(pts[0].Y, pts[1].Y)));
#endif
		}

		/// <summary>
		/// The distance between two points.
		/// </summary>
		public static float Distance(PointF a, PointF b)
		{
			float dx = a.X - b.X, dy = a.Y - b.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Converts a point in device pixels to document units.
		/// </summary>
		public static PointF DeviceToDoc(IGraphics graphics, PointF point)
		{
			PointF[] pts = new PointF[] { point };
			graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);
			return pts[0];
		}

		/// <summary>
		/// Converts a rectangle in device pixels to document units.
		/// </summary>
		public static RectangleF DeviceToDoc(IGraphics graphics, RectangleF rect)
		{
			PointF[] pts = new PointF[] { rect.Location, new PointF(rect.Right, rect.Bottom) };
			graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);
			return RectangleF.FromLTRB(
				Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y),
				Math.Max(pts[0].X, pts[1].X), Math.Max(pts[0].Y, pts[1].Y));
		}

		/// <summary>
		/// Draws an image in a rectangle: at its natural size placed by the alignment, fitted
		/// keeping its aspect ratio, stretched, or tiled.
		/// </summary>
		public static void DrawImage(IGraphics graphics, Image image, RectangleF rect, ImageAlign align)
		{
			// The natural size of the image in document units.
			SizeF size = DeviceToDoc(graphics, new RectangleF(0, 0,
#if MAUI
				image.Width / image.HorizontalResolution * (float)graphics.DpiX,
#else
				image.Width / image.HorizontalResolution * graphics.DpiX,
#endif
#if MAUI
				image.Height / image.VerticalResolution * (float)graphics.DpiY)).Size;
#else
				image.Height / image.VerticalResolution * graphics.DpiY)).Size;
#endif
			float w = size.Width, h = size.Height;

			switch (align)
			{
				case ImageAlign.Stretch:
					graphics.DrawImage(image, rect);
					return;
				case ImageAlign.Fit:
					if (w <= 0 || h <= 0)
						return;
					float scale = Math.Min(rect.Width / w, rect.Height / h);
					w *= scale;
					h *= scale;
					graphics.DrawImage(image, new RectangleF(
						rect.X + (rect.Width - w) / 2, rect.Y + (rect.Height - h) / 2, w, h));
					return;
				case ImageAlign.Tile:
					if (w <= 0 || h <= 0)
						return;
					for (float x = rect.Left; x < rect.Right; x += w)
						for (float y = rect.Top; y < rect.Bottom; y += h)
							graphics.DrawImage(image, new RectangleF(x, y, w, h));
					return;
			}

			float left = rect.X + (rect.Width - w) / 2;
			float top = rect.Y + (rect.Height - h) / 2;
			switch (align)
			{
				case ImageAlign.TopLeft: left = rect.Left; top = rect.Top; break;
				case ImageAlign.BottomLeft: left = rect.Left; top = rect.Bottom - h; break;
				case ImageAlign.TopRight: left = rect.Right - w; top = rect.Top; break;
				case ImageAlign.BottomRight: left = rect.Right - w; top = rect.Bottom - h; break;
				case ImageAlign.TopCenter: top = rect.Top; break;
				case ImageAlign.BottomCenter: top = rect.Bottom - h; break;
				case ImageAlign.MiddleLeft: left = rect.Left; break;
				case ImageAlign.MiddleRight: left = rect.Right - w; break;
			}

			graphics.DrawImage(image, new RectangleF(left, top, w, h));
		}

		/// <summary>
		/// Converts a point in device pixels to document coordinates.
		/// </summary>
		public static PointF DeviceToDoc(IGraphics graphics, int x, int y)
		{
			return DeviceToDoc(graphics, new PointF(x, y));
		}

		/// <summary>
		/// Draws an image rotated by the specified angle (degrees) about the specified point; with
		/// a zero angle it is DrawImage without rotation.
		/// </summary>
		public static void DrawImage(IGraphics graphics, Image image, RectangleF rect, ImageAlign align,
			int rotationAngle, PointF pivot)
		{
			if (rotationAngle == 0)
			{
				DrawImage(graphics, image, rect, align);
				return;
			}

			var state = graphics.Save();
			graphics.TranslateTransform(pivot.X, pivot.Y);
			graphics.RotateTransform(rotationAngle);
			graphics.TranslateTransform(-pivot.X, -pivot.Y);
			DrawImage(graphics, image, rect, align);
			graphics.Restore(state);
		}

		/// <summary>
		/// Returns true when the segments a1-a2 and b1-b2 cross or touch.
		/// </summary>
		public static bool Intersect(PointF a1, PointF a2, PointF b1, PointF b2)
		{
			double d1 = Cross(b1, b2, a1), d2 = Cross(b1, b2, a2);
			double d3 = Cross(a1, a2, b1), d4 = Cross(a1, a2, b2);

			if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) &&
				((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
				return true;

			return (d1 == 0 && OnSegment(b1, b2, a1)) || (d2 == 0 && OnSegment(b1, b2, a2)) ||
				(d3 == 0 && OnSegment(a1, a2, b1)) || (d4 == 0 && OnSegment(a1, a2, b2));
		}

		private static double Cross(PointF o, PointF a, PointF b)
		{
			return (double)(a.X - o.X) * (b.Y - o.Y) - (double)(a.Y - o.Y) * (b.X - o.X);
		}

		private static bool OnSegment(PointF a, PointF b, PointF p)
		{
			return Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) &&
				Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);
		}

		/// <summary>
		/// Returns true when the point lies inside the rectangle or on its border.
		/// </summary>
		public static bool PointInRect(PointF point, RectangleF rect)
		{
			return point.X >= rect.Left && point.X <= rect.Right &&
				point.Y >= rect.Top && point.Y <= rect.Bottom;
		}

		/// <summary>
		/// Returns true when a point or a segment of the polyline lies in the rectangle.
		/// </summary>
		public static bool PolylineIntersectsRect(RectangleF rect, IList<PointF> polyline)
		{
			for (int i = 0; i < polyline.Count; i++)
				if (PointInRect(polyline[i], rect))
					return true;

			PointF tl = new PointF(rect.Left, rect.Top), tr = new PointF(rect.Right, rect.Top);
			PointF br = new PointF(rect.Right, rect.Bottom), bl = new PointF(rect.Left, rect.Bottom);
			for (int i = 0; i < polyline.Count - 1; i++)
			{
				PointF p = polyline[i], q = polyline[i + 1];
				if (Intersect(p, q, tl, tr) || Intersect(p, q, tr, br) ||
					Intersect(p, q, br, bl) || Intersect(p, q, bl, tl))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the rectangle with a non-negative width and height that covers the same area.
		/// </summary>
		public static RectangleF NormalizeRect(RectangleF rect)
		{
			return RectangleF.FromLTRB(
				Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom),
				Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
		}

		/// <summary>
		/// Returns the point at parameter t (0..1) of the Bézier segment number
		/// <paramref name="segment"/> of a curve whose segments share their end points (points
		/// 3*segment .. 3*segment+3).
		/// </summary>
		public static PointF GetBezierPt(PointCollection points, int segment, float t)
		{
			int i = segment * 3;
			return BezierPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t);
		}

		internal static PointF BezierPoint(PointF p0, PointF p1, PointF p2, PointF p3, float t)
		{
			float u = 1 - t;
			float a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
			return new PointF(
				a * p0.X + b * p1.X + c * p2.X + d * p3.X,
				a * p0.Y + b * p1.Y + c * p2.Y + d * p3.Y);
		}

		/// <summary>
		/// Returns <paramref name="steps"/> + 1 points along the Bézier segment that starts at
		/// index <paramref name="start"/> of the control points.
		/// </summary>
		public static PointF[] ApproxBezier(PointF[] points, int start, int steps)
		{
			PointF[] result = new PointF[steps + 1];
			for (int i = 0; i <= steps; i++)
				result[i] = BezierPoint(points[start], points[start + 1], points[start + 2],
					points[start + 3], (float)i / steps);
			return result;
		}

		/// <summary>
		/// Returns the distance from a point to a curve made of Bézier segments (the first
		/// <paramref name="count"/> control points).
		/// </summary>
		public static float DistToBezier(PointF point, PointCollection points, int count)
		{
			return DistToBezier(point, points.GetArray(), count);
		}

		/// <summary>
		/// Returns the distance from a point to a curve made of Bézier segments (the first
		/// <paramref name="count"/> control points).
		/// </summary>
		public static float DistToBezier(PointF point, PointF[] points, int count)
		{
			float best = float.MaxValue;
			for (int start = 0; start + 3 < count; start += 3)
			{
				PointF[] approx = ApproxBezier(points, start, 30);
				for (int i = 0; i < approx.Length - 1; i++)
					best = Math.Min(best, DistToSegment(point, approx[i], approx[i + 1]));
			}
			return best;
		}

		/// <summary>
		/// Returns the distance from a point to the segment a-b.
		/// </summary>
		internal static float DistToSegment(PointF p, PointF a, PointF b)
		{
			float dx = b.X - a.X, dy = b.Y - a.Y;
			float len2 = dx * dx + dy * dy;
			if (len2 == 0)
				return Distance(p, a);
			float t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2;
			t = Math.Max(0, Math.Min(1, t));
			return Distance(p, new PointF(a.X + t * dx, a.Y + t * dy));
		}

		/// <summary>
		/// Returns the text without its styled-text markup (ShapeNode.PlainText,
		/// TableNode.CaptionPlainText, TableNode.Cell.PlainText).
		/// </summary>
		internal static string GetPlainText(string text, Font font)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			IxvoTran.Text.StyledText styledText = new IxvoTran.Text.StyledText();
			IGraphics graphics = Diagram.CreateGraphics(MeasureUnit.Pixel);
			try
			{
				styledText.Setup(text, graphics, font);
			}
			finally
			{
				graphics.Dispose();
			}
			return styledText.PlainText;
		}

		/// <summary>
		/// Frees the memory of images and other large objects that were just released.
		/// </summary>
		public static void CollectGarbage()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
