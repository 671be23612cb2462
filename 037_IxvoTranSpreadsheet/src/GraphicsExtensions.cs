using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Converts rectangles between the coordinate spaces of a <see cref="Graphics"/>.
	/// </summary>
	internal static class GraphicsExtensions
	{
		/// <summary>
		/// Transforms a rectangle from one coordinate space of the graphics to another, by its
		/// top-left and bottom-right corners.
		/// </summary>
		public static RectangleF TransformRect(this Rectangle rect, Graphics graphics,
			CoordinateSpace destination, CoordinateSpace source)
		{
			return TransformRect((RectangleF)rect, graphics, destination, source);
		}

		/// <summary>
		/// Transforms a rectangle from one coordinate space of the graphics to another, by its
		/// top-left and bottom-right corners.
		/// </summary>
		public static RectangleF TransformRect(this RectangleF rect, Graphics graphics,
			CoordinateSpace destination, CoordinateSpace source)
		{
			PointF[] points = { rect.Location, new PointF(rect.Right, rect.Bottom) };
			graphics.TransformPoints(destination, source, points);
			return RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
		}
	}
}
