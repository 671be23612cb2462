using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

/// <summary>
/// Provides some helper methods used while designing
/// some report components.
/// </summary>
internal sealed class DrawingHelper
{
	private DrawingHelper()
	{}

	#region Draw Helper Methods

	/// <summary>
	/// Draws a pin around a certain point.
	/// </summary>
	/// <param name="g">Graphics object.</param>
	/// <param name="pt">The point to draw the pin around.</param>
	/// <param name="pinSize">The size of the pin in pixels.</param>
	/// <param name="filled">Indicates whether to draw a filled pin.</param>
	public static void DrawHandle(Graphics g, PointF pt, SizeF pinSize, bool filled, bool selected)
	{
		// Converts the point to device pixels, then back under a pixel unit and identity
		// transform, so the handle keeps a fixed pixel size at any zoom.
		PointF[] pts = new PointF[] { pt };
		g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);

		GraphicsState st = g.Save();
		g.PageUnit = GraphicsUnit.Pixel;
		g.ResetTransform();

		g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);
		pt = pts[0];

		// Truncating the corner to whole pixels keeps the one-pixel outline crisp.
		RectangleF pinRect = new RectangleF(
			(int)(pt.X - pinSize.Width / 2), (int)(pt.Y - pinSize.Height / 2), 
			pinSize.Width, pinSize.Height);

		RectangleF filledRect = pinRect;
		// Fill is inset by half a pixel so it sits inside the outline drawn along the rectangle
		// edges.
		filledRect.Inflate(-0.5f, -0.5f);
		g.FillRectangle(filled ? DrawingPalette.WhiteBrush : DrawingPalette.BlackBrush, filledRect);

		Pen pen = filled ? DrawingPalette.HairlineBlackPen : DrawingPalette.HairlineWhitePen;

		// Edges stop one pixel short of each corner, giving the handle rounded-looking corners.
		g.DrawLine(pen, pinRect.Left + 1, pinRect.Top, pinRect.Right - 1, pinRect.Top);
		g.DrawLine(pen, pinRect.Right, pinRect.Top + 1, pinRect.Right, pinRect.Bottom - 1);
		g.DrawLine(pen, pinRect.Right - 1, pinRect.Bottom, pinRect.Left + 1, pinRect.Bottom);
		g.DrawLine(pen, pinRect.Left, pinRect.Bottom - 1, pinRect.Left, pinRect.Top + 1);

		g.Restore(st);
	}

	/// <summary>
	/// Draws a border around a given rectangle in the specified color, and
	/// using the specified border style.
	/// </summary>
	/// <param name="g">Graphics object.</param>
	/// <param name="rect">The bounds of the border.</param>
	/// <param name="borderColor">The color of the border.</param>
	/// <param name="style">The style of the border.</param>
	public static void DrawBorderRectangle(Graphics g, RectangleF rect, Color borderColor, ButtonBorderStyle style)
	{
		PointF[] pts = new PointF [] {
			new PointF(rect.Left, rect.Top),
			new PointF(rect.Right, rect.Bottom)
		};
		// Both corners go to device space first so the border is drawn in whole pixels regardless
		// of page unit or transform.
		g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);

		GraphicsState st = g.Save();
		g.PageUnit = GraphicsUnit.Pixel;
		g.ResetTransform();

		g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, pts);
		Rectangle borderRect = Rectangle.FromLTRB((int)pts[0].X, (int)pts[0].Y, (int)pts[1].X, (int)pts[1].Y);

		SmoothingMode mode = g.SmoothingMode;
		// Anti-aliasing is off so the border lines stay one pixel sharp.
		g.SmoothingMode = SmoothingMode.None;
		ControlPaint.DrawBorder(g, borderRect, borderColor, style);
		g.SmoothingMode = mode;
		g.Restore(st);
	}

	#endregion
}
