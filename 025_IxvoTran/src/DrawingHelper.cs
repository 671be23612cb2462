/*
 * Wraps DrawingContext.DrawRectangle so callers can outline a rectangle with only a pen or fill it
 * with only a brush.
 */
using System.Windows;
using System.Windows.Media;

#pragma warning disable 1591


internal static class DrawingHelper
{
	public static void OutlineRect(DrawingContext dc, Pen pen, Rect rect)
	{
        OutlineRectXywh(dc, pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public static void FillRect(DrawingContext dc, Brush brush, Rect rect)
	{
		dc.DrawRectangle(brush, null, rect);
	}

    public static void OutlineRectXywh(DrawingContext dc, Pen pen, double x, double y, double width, double height)
    {
        // A null brush leaves the interior unfilled.
        dc.DrawRectangle(null, pen, new Rect(x, y, width, height));
    }
}
