using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Implements a helper class for drawing report designer adornments.
    /// </summary>
    internal sealed class ControlPaintEx
    {
        private ControlPaintEx()
        {
        }

        /// <summary>
        /// Draws a grab handle used by items to indicate selection.
        /// </summary>
        public static void DrawGrabHandle(Graphics graphics, 
            PointF position, SizeF size, bool primary, bool enabled)
        {
            // note: this method is based on ControlPaint.DrawGrabHandle
            // and implements the same logic as this method
            PointF[] points = new PointF[] { position };
            // The point is mapped to device pixels with the current transform before that
            // transform is reset. After the reset it is mapped back, which gives the same position
            // in plain pixel units.
            graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                System.Drawing.Drawing2D.CoordinateSpace.World,
                points);

            // The state is saved so that the unit and transform change applies only to this handle
            // and is undone by the Restore call at the end.
            System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.ResetTransform();
            
            graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.World,
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                points);

            position = points[0];
            // Casting to int snaps the handle's corner to a whole pixel so its edges stay sharp.
            // For example, a center of 10.7 and a width of 7 give a left edge at (int)7.2, which
            // is 7.
            RectangleF bounds = new RectangleF(
                (int)(position.X - size.Width / 2),
                (int)(position.Y - size.Height / 2),
                size.Width, size.Height);

            RectangleF inner = bounds;
            // The fill is shrunk by half a pixel so it stays inside the outline drawn below.
            inner.Inflate(-0.5f, -0.5f);
            graphics.FillRectangle(
                primary ? GdiObjects.WhiteBrush : GdiObjects.BlackBrush, inner);

            Pen pen = primary ? GdiObjects.BlackPen0 : GdiObjects.WhitePen0;
            // Each side stops one pixel short of the corners, so the handle is drawn with its
            // corners cut off.
            graphics.DrawLine(pen, bounds.Left + 1, bounds.Top, bounds.Right - 1, bounds.Top);
            graphics.DrawLine(pen, bounds.Right, bounds.Top + 1, bounds.Right, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Bottom, bounds.Left + 1, bounds.Bottom);
            graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top + 1);
            
            graphics.Restore(state);
        }

        /// <summary>
        /// Draws an etched border.
        /// </summary>
        public static void DrawBorder(
            Graphics graphics, RectangleF bounds, 
            Color color, ButtonBorderStyle style)
        {
            // note: this method is based on ControlPaint.DrawBorder and implements
            // the same logic as this method with special handling of the
            // solid border. Having a single pixel wide border looks bad
            // in this case.

            PointF[] points = new PointF[]
            {
                new PointF(bounds.Left, bounds.Top),
                new PointF(bounds.Right, bounds.Bottom)
            };

            // Both corners go through the same device, world, device round trip as in
            // DrawGrabHandle, so ControlPaint, which works in whole pixels, gets integer pixel
            // bounds.
            graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                System.Drawing.Drawing2D.CoordinateSpace.World,
                points);

            System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.ResetTransform();

            graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.World,
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                points);

            Rectangle rect = Rectangle.FromLTRB(
                (int)points[0].X, (int)points[0].Y,
                (int)points[1].X, (int)points[1].Y);

            System.Drawing.Drawing2D.SmoothingMode old = graphics.SmoothingMode;
            // Anti-aliasing is turned off so the pixel-aligned border lines come out crisp and are
            // not blurred over neighbouring pixels.
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            ControlPaint.DrawBorder(graphics, rect, color, style);
            graphics.SmoothingMode = old;

            graphics.Restore(state);
        }

    }
}
