using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// A decoration represented by an image.
    /// </summary>
    public class DecorationImage : Decoration
    {
        Image _image, _highlight;

        int _pivotX, _pivotY;

        /// <summary>
        /// Gets or sets an image representing the decoration.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets or sets an image representing highlighted decoration.
        /// </summary>
        public Image HighlightImage
        {
            get { return _highlight; }
            set { _highlight = value; }
        }

        /// <summary>
        /// Gets or sets a horizontal pivot for the decoration image.
        /// </summary>
        /// <value>A horizontal pixel coordinate relatively to the image, specifying its pivot point.</value>
        /// <remarks>
        /// By default the X and Y pivots are in the center of the image.
        /// </remarks>
        public int PivotX
        {
            get { return _pivotX; }
            set { _pivotX = value; }
        }

        /// <summary>
        /// Gets or sets a vertical pivot for the decoration image.
        /// </summary>
        /// <value>A vertical pixel coordinate relatively to the image, specifying its pivot point.</value>
        public int PivotY
        {
            get { return _pivotY; }
            set { _pivotY = value; }
        }

        /// <summary>
        /// Initializes a new image decoration.
        /// </summary>
        /// <param name="image">An image representing the decoration.</param>
        /// <param name="latitude">Latitude, in degrees, of the decoration location.</param>
        /// <param name="longitude">Longitude, in degrees, of the decoration location.</param>
        public DecorationImage(Image image, double latitude, double longitude)
            : base(latitude, longitude)
        {
            Image = image;

            // By default the pivot is at the picture centre, using integer division, so a 33x33
            // image pivots at (16,16). This constructor throws if image is null.
            PivotX = image.Width / 2;
            PivotY = image.Height / 2;
        }

        /// <summary>
        /// Initializes a new image decoration.
        /// </summary>
        /// <param name="image">An image representing the decoration.</param>
        /// <param name="pivotX">Horizontal pivot of the decoration image.</param>
        /// <param name="pivotY">Vertical pivot of the decoration image.</param>
        /// <param name="latitude">Latitude, in degrees, of the decoration location.</param>
        /// <param name="longitude">Longitude, in degrees, of the decoration location.</param>
        public DecorationImage(Image image, int pivotX, int pivotY, double latitude, double longitude)
            : base(latitude, longitude)
        {
            Image = image;
            PivotX = pivotX;
            PivotY = pivotY;
        }

        /// <summary>
        /// Draws the decoration on a canvas.
        /// </summary>
        /// <param name="canvas">Canvas to draw upon.</param>
        protected override void Draw(ICanvas canvas)
        {
            DrawImage(canvas, Image);
        }

        /// <summary>
        /// Draws the highlighted decoration on a canvas.
        /// </summary>
        /// <param name="canvas">Canvas to draw upon.</param>
        protected override void Highlight(ICanvas canvas)
        {
            DrawImage(canvas, HighlightImage);
        }

        private void DrawImage(ICanvas canvas, Image image)
        {
            // A decoration with no highlight picture draws nothing when highlighted.
            if (image == null)
                return;

            // Only GDI canvases are drawn; any other canvas is silently skipped.
            GdiCanvas gdiCanvas = canvas as GdiCanvas;
            if (gdiCanvas == null)
                return;

            // Longitude is taken as world X and latitude as world Y, in that order.
            PointF pt = new PointF((float)this.Longitude, (float)this.Latitude);
            PointF[] pts = { pt };
            // The canvas transform maps degrees into world space. The Graphics world-to-device
            // step below then maps that into device pixels, so the pivot offsets are measured in
            // screen pixels.
            gdiCanvas.Transform.TransformPoints(pts);

            Graphics g = gdiCanvas.Graphics;
            g.TransformPoints(
                CoordinateSpace.Device,
                CoordinateSpace.World,
                pts);

            pt = pts[0];

            // The Graphics transform is cleared so the picture is drawn at its native pixel size
            // and is not scaled or rotated with the map. The saved state must be restored
            // afterwards, or later drawing on the same Graphics would lose the map transform.
            GraphicsState currState = g.Save();
            g.ResetTransform();

            // The pivot point of the picture lands on the geographic position. The device
            // coordinates are truncated to whole pixels.
            g.DrawImageUnscaled(image,
                (int)pt.X - PivotX,
                (int)pt.Y - PivotY);

            g.Restore(currState);
        }

        /// <summary>
        /// Draws the label of the decoration on a canvas.
        /// </summary>
        /// <param name="canvas">Canvas to draw upon.</param>
        protected override void DrawLabel(ICanvas canvas)
        {
            GdiCanvas gdiCanvas = canvas as GdiCanvas;
            if (gdiCanvas == null)
                return;

            PointF pt = new PointF((float)this.Longitude, (float)this.Latitude);
            PointF[] pts = { pt };
            gdiCanvas.Transform.TransformPoints(pts);

            Graphics g = gdiCanvas.Graphics;
            g.TransformPoints(
                CoordinateSpace.Device,
                CoordinateSpace.World,
                pts);

            // Same world-to-device mapping as DrawImage, so the caption tracks the drawn picture.
            pt = pts[0];

            GraphicsState currState = g.Save();
            g.ResetTransform();

            // The caption is centred horizontally on the picture and starts 2 pixels below its
            // bottom edge. Example: pivot (16,32) on a 32x32 image at device (100,200) puts the
            // caption anchor at (100,202). This reads Image even when only the highlight picture
            // is shown, and a null Image throws here.
            System.Drawing.Point ptLbl = new System.Drawing.Point(
                (int)pt.X - PivotX + Image.Width / 2,
                (int)pt.Y - PivotY + Image.Height + 2);

            Font font = new Font(Label.FontName, 
                (float)Label.FontSize);
            using (StringFormat format = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Near
                })
                g.DrawString(Label.Text, font, Brushes.Black,
                    ptLbl, format);

            // Each label call creates a new font, so it is disposed here to release the GDI
            // handle.
            font.Dispose();

            g.Restore(currState);
        }

        /// <summary>
        /// Determines whether a point lies over the decoration image.
        /// </summary>
        /// <param name="point">Test point.</param>
        /// <param name="transform">Transformation strategy.</param>
        /// <returns>Returns whether the test point lies over the decoration image.</returns>
        protected override bool HitTest(Point point, ITransform transform)
        {
            if (Image == null)
                return false;

            Point pt = new Point(this.Longitude, this.Latitude);
            pt = transform.WorldToDevice(pt);
            pt.X -= PivotX;
            pt.Y -= PivotY;

            // The test point is also passed through WorldToDevice, so it is expected in world
            // coordinates like the decoration position.
            Point pt2 = transform.WorldToDevice(point);

            // Edges are inclusive, so the hit area is one pixel wider and taller than the picture.
            if ((pt.X <= pt2.X && pt2.X <= pt.X + Image.Width) &&
                (pt.Y <= pt2.Y && pt2.Y <= pt.Y + Image.Height))
                return true;

            return false;
        }
    }
}
