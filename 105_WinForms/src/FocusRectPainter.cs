/*
 * Draws a dotted focus outline inset inside a rectangle. The outline uses a 50%
 * black-and-transparent hatch pen, and its pattern is anchored to the outline's corner so the dots
 * line up the same way wherever it is drawn.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;

internal static class FocusRectPainter
{
    public static void DrawFocusRectangle(Graphics g, Rectangle rect)
    {
        DrawHatchRectangle(g, rect, 3);
    }

    /// <summary>
    /// The rectangle first shrinks by one pixel, because DrawRectangle covers Width+1 by Height+1
    /// pixels, and then by size on every side; for example (0,0,20,10) with size 3 becomes
    /// (3,3,13,3).
    /// </summary>
    public static void DrawHatchRectangle(Graphics g, Rectangle rect, int size)
    {
        Rectangle r = rect;
        r.Width -= 1;
        r.Height -= 1;
        r.Inflate(-size, -size);

        HatchBrush hatchBrush = new HatchBrush(
            System.Drawing.Drawing2D.HatchStyle.Percent50, 
            System.Drawing.Color.Black,
            System.Drawing.Color.Transparent);

        // A width of 0 gives a one-pixel line at any scale.
        Pen pen = new Pen(hatchBrush, 0f);

        Point rc = g.RenderingOrigin;
        // Moving the rendering origin to the outline's corner anchors the hatch to it; the old
        // origin is put back so later hatch fills on the same Graphics are not shifted.
        g.RenderingOrigin = r.Location;
        g.DrawRectangle(pen, r);
        g.RenderingOrigin = rc;

        pen.Dispose();
        hatchBrush.Dispose();
    }
}
