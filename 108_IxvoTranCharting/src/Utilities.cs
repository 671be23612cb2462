using System;
using System.Drawing;

using IxvoTran.Drawing;

namespace IxvoTran
{
	/// <summary>
	/// Geometry and image helpers on GDI+ types for hit testing and drawing chart components.
	/// </summary>
	internal static class Utilities
	{
		/// <summary>
		/// Determines the distance between two points.
		/// </summary>
		public static float Distance(PointF pt1, PointF pt2)
		{
			var dx = pt1.X - pt2.X;
			var dy = pt1.Y - pt2.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Determines the distance from a point to the nearest point of a rectangle; zero when the
		/// point lies inside it.
		/// </summary>
		public static float DistToRect(PointF point, RectangleF rect)
		{
			var dx = Math.Max(Math.Max(rect.Left - point.X, 0), point.X - rect.Right);
			var dy = Math.Max(Math.Max(rect.Top - point.Y, 0), point.Y - rect.Bottom);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Determines whether a point lies inside or on the ellipse inscribed in a rectangle.
		/// </summary>
		public static bool PointInEllipse(PointF point, RectangleF rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return false;

			double rx = rect.Width / 2.0;
			double ry = rect.Height / 2.0;
			double dx = (point.X - (rect.X + rx)) / rx;
			double dy = (point.Y - (rect.Y + ry)) / ry;
			return dx * dx + dy * dy <= 1;
		}

		/// <summary>
		/// Determines whether a point lies inside or on a rectangle.
		/// </summary>
		public static bool PointInRect(PointF point, RectangleF rect)
		{
			return point.X >= rect.Left && point.X <= rect.Right &&
				point.Y >= rect.Top && point.Y <= rect.Bottom;
		}

		/// <summary>
		/// Determines whether a point lies inside a polygon (even-odd rule).
		/// </summary>
		public static bool PointInPolygon(PointF[] polygon, PointF point)
		{
			bool inside = false;
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
			{
				if ((polygon[i].Y > point.Y) != (polygon[j].Y > point.Y) &&
					point.X < (polygon[j].X - polygon[i].X) * (point.Y - polygon[i].Y) /
						(polygon[j].Y - polygon[i].Y) + polygon[i].X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Draws an image in a rectangle, placed as the alignment says.
		/// </summary>
#if !MAUI && !XAMARIN
		public static void DrawImage(IGraphics graphics, Image image, Rectangle rect, ImageAlign align)
		{
			float w = image.Width;
			float h = image.Height;
			float x = rect.X + (rect.Width - w) / 2;
			float y = rect.Y + (rect.Height - h) / 2;

			switch (align)
			{
				case ImageAlign.TopLeft: x = rect.Left; y = rect.Top; break;
				case ImageAlign.BottomLeft: x = rect.Left; y = rect.Bottom - h; break;
				case ImageAlign.TopRight: x = rect.Right - w; y = rect.Top; break;
				case ImageAlign.BottomRight: x = rect.Right - w; y = rect.Bottom - h; break;
				case ImageAlign.TopCenter: y = rect.Top; break;
				case ImageAlign.BottomCenter: y = rect.Bottom - h; break;
				case ImageAlign.MiddleLeft: x = rect.Left; break;
				case ImageAlign.MiddleRight: x = rect.Right - w; break;
				case ImageAlign.Stretch:
					x = rect.X; y = rect.Y; w = rect.Width; h = rect.Height;
					break;
				case ImageAlign.Fit:
				case ImageAlign.FitLeft:
				case ImageAlign.FitTop:
				case ImageAlign.FitRight:
				case ImageAlign.FitBottom:
					if (w <= 0 || h <= 0 || rect.Width <= 0 || rect.Height <= 0)
						return;
					float scale = Math.Min(rect.Width / w, rect.Height / h);
					w *= scale;
					h *= scale;
					x = rect.X + (rect.Width - w) / 2;
					y = rect.Y + (rect.Height - h) / 2;
					if (align == ImageAlign.FitLeft) x = rect.Left;
					else if (align == ImageAlign.FitRight) x = rect.Right - w;
					else if (align == ImageAlign.FitTop) y = rect.Top;
					else if (align == ImageAlign.FitBottom) y = rect.Bottom - h;
					break;
				case ImageAlign.Tile:
					if (w <= 0 || h <= 0)
						return;
					for (float ty = rect.Top; ty < rect.Bottom; ty += h)
						for (float tx = rect.Left; tx < rect.Right; tx += w)
							graphics.DrawImage(image, tx, ty, w, h);
					return;
			}

			graphics.DrawImage(image, x, y, w, h);
		}
#endif
	}
}
