using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Defines a bubble drawn on a maps.
    /// </summary>
    public class DecorationBubble : Decoration
    {
        /// <summary>
        /// Radius is in device pixels. Latitude and longitude are passed to the base class as the
        /// world position.
        /// </summary>
        public DecorationBubble(
          int radius,
          Color fillColor, Color borderColor,
          double latitude, double longitude)
          : base(latitude, longitude)
        {
            Radius = radius;
            FillColor = fillColor;
            BorderColor = borderColor;
        }

        /// <summary>
        /// Defines how to draw the bubble on the map.
        /// </summary>
        protected override void Draw(ICanvas canvas)
        {
            GdiCanvas gdiCanvas = canvas as GdiCanvas;
            if (gdiCanvas == null) return;

            PointF point = ToDevicePoint(gdiCanvas);
            Graphics g = gdiCanvas.Graphics;

            // The state is saved and the transform reset so that the ellipse is drawn in raw
            // pixels. This keeps the bubble the same size at any zoom. Restore puts the caller's
            // transform back.
            GraphicsState state = g.Save();
            g.ResetTransform();

            SolidBrush brush = new SolidBrush(FillColor);
            // A width of 0 draws a one-pixel line whatever the transform.
            Pen pen = new Pen(BorderColor, 0.0f);
            
            // The center is truncated to whole pixels before the radius is applied. For example, a
            // center at (100.7, 50.2) with Radius 5 gives the box (95, 45, 10, 10).
            g.FillEllipse(brush,
              (int)point.X - Radius, (int)point.Y - Radius,
              2 * Radius, 2 * Radius);

            g.DrawEllipse(pen,
              (int)point.X - Radius, (int)point.Y - Radius,
              2 * Radius, 2 * Radius);

            // The pen and brush are disposed before Restore. An exception while drawing would skip
            // this and the Restore.
            pen.Dispose();
            brush.Dispose();

            g.Restore(state);
        }

        /// <summary>
        /// Defines how to draw the bubble label on the map.
        /// </summary>
        protected override void DrawLabel(ICanvas canvas)
        {
            GdiCanvas gdiCanvas = canvas as GdiCanvas;
            if (gdiCanvas == null) return;

            PointF point = ToDevicePoint(gdiCanvas);
            Graphics g = gdiCanvas.Graphics;

            GraphicsState state = g.Save();
            g.ResetTransform();

            // The label is centered horizontally on the point and starts 2 pixels below the
            // bubble's lower edge. For example, Y 50 with Radius 5 places the top of the text at
            // 57.
            System.Drawing.Point offset = new System.Drawing.Point((int)point.X, (int)point.Y + Radius + 2);
            // This font is built from Label on every draw and disposed afterwards. Label must not
            // be null here.
            Font font = new Font(Label.FontName, (float)Label.FontSize);

            // Brushes.Black is a shared system brush, so it must not be disposed. The StringFormat
            // is created per call and disposed with the font.
            StringFormat format = new StringFormat()
                {
                  Alignment = StringAlignment.Center,
                  LineAlignment = StringAlignment.Near
                };
            g.DrawString(
                Label.Text, font, Brushes.Black,
                offset, format);

            format.Dispose();
            font.Dispose();

            g.Restore(state);
        }

        /// <summary>
        /// Defines how to highlight the decoration on the map.
        /// </summary>
        protected override void Highlight(ICanvas canvas)
        {
            GdiCanvas gdiCanvas = canvas as GdiCanvas;
            if (gdiCanvas == null) return;

            PointF point = ToDevicePoint(gdiCanvas);
            Graphics g = gdiCanvas.Graphics;

            GraphicsState state = g.Save();
            g.ResetTransform();

            // This is a white overlay with alpha 180 out of 255, drawn over the bubble's area to
            // lighten it.
            SolidBrush brush = new SolidBrush(Color.FromArgb(180, Color.White));

            g.FillEllipse(brush,
              (int)point.X - Radius, (int)point.Y - Radius,
              2 * Radius, 2 * Radius);

            brush.Dispose();

            g.Restore(state);
        }

        /// <summary>
        /// Maps the bubble center to device pixels. Both the canvas projection and the Graphics
        /// world transform are applied.
        /// </summary>
        private PointF ToDevicePoint(GdiCanvas gdiCanvas)
        {
            // X is longitude and Y is latitude, which matches the world space the canvas transform
            // expects.
            PointF[] points = new PointF[] { new PointF((float)Longitude, (float)Latitude) };
            gdiCanvas.Transform.TransformPoints(points);
            gdiCanvas.Graphics.TransformPoints(
                CoordinateSpace.Device,
                CoordinateSpace.World,
                points);
            return points[0];
        }

        /// <summary>
        /// Tests if the decoration is on the specified location.
        /// </summary>
        /// <param name="point">The location to test.</param>
        /// <returns>True if the decoration is on the specified location.</returns>
        protected override bool HitTest(Point point, ITransform transform)
        {
            // Both points are mapped to device space so that the distance can be compared with
            // Radius, which is in pixels.
            Point pos = new Point(Longitude, Latitude);
            pos = transform.WorldToDevice(pos);
            point = transform.WorldToDevice(point);
            // The boundary counts as a hit. A Radius of 0 matches only the exact center pixel.
            return (pos.Distance(point) <= Radius);
        }

        private int radius;
        /// <summary>
        /// Gets or sets the bubble radius.
        /// </summary>
        public int Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        private Color borderColor;
        /// <summary>
        /// Gets or sets the bubble border color.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        private Color fillColor;
        /// <summary>
        /// Gets or sets the bubble fill color.
        /// </summary>
        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }
    }
}
