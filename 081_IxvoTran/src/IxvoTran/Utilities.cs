using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran
{
	/// <summary>
	/// Drawing helpers shared by the report items: pens sized in document units and conversions
	/// between document (world) and device coordinates of a graphics.
	/// </summary>
	internal static class Utilities
	{
		/// <summary>
		/// Creates a pen of the given width in document units. A width that would be thinner than
		/// one device pixel gives a one-pixel pen (width 0), so thin lines stay visible when zoomed
		/// out.
		/// </summary>
		public static System.Drawing.Pen NewPen(Color color, float width, IGraphics graphics)
		{
			if (width > 0)
			{
				PointF[] pts = new PointF[] { new PointF(0, 0), new PointF(width, 0) };
				graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
				float deviceWidth = Math.Abs(pts[1].X - pts[0].X);
				if (deviceWidth < 1)
					width = 0;
			}

			return new System.Drawing.Pen(color, width);
		}

		/// <summary>
		/// Converts a point in document units to device pixels, rounded to whole pixels.
		/// </summary>
		public static Point DocToDevice(IGraphics graphics, PointF point)
		{
			PointF[] pts = new PointF[] { point };
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
			return Point.Round(pts[0]);
		}

		/// <summary>
		/// Converts a rectangle in document units to device pixels, rounded to whole pixels.
		/// </summary>
		public static Rectangle DocToDevice(IGraphics graphics, RectangleF rect)
		{
			PointF[] pts = new PointF[] { rect.Location, new PointF(rect.Right, rect.Bottom) };
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
			return Rectangle.Round(RectangleF.FromLTRB(
				Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y),
				Math.Max(pts[0].X, pts[1].X), Math.Max(pts[0].Y, pts[1].Y)));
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
				image.Width / image.HorizontalResolution * graphics.DpiX,
				image.Height / image.VerticalResolution * graphics.DpiY)).Size;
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
	}
}
