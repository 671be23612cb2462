using Microsoft.Maui.Graphics;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Single-precision forms of the MAUI primitives, as the canvas takes them.
	/// </summary>
	internal static class PrimitiveExtensions
	{
		public static PointF GetPointF(this Point point)
		{
			return new PointF((float)point.X, (float)point.Y);
		}

		public static Point ToMauiPoint(this PointF point)
		{
			return new Point(point.X, point.Y);
		}

		public static RectF GetRectF(this Rect rect)
		{
			return new RectF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
		}
	}
}
