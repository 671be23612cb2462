/*
 * Draws a map decoration as a bitmap fixed to a latitude and longitude, with its pivot pixel
 * placed on that point. Draw and Highlight both go through DrawImageAt, with the normal and the
 * highlight image respectively. DrawLabel centres the label text just below the image. HitTest
 * checks whether a point falls inside the image rectangle in device pixels. Drawing only happens
 * on a GdiCanvas and is skipped on other canvases.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Mapping;
using IxvoTran.Mapping.WinForms;

namespace IxvoTran.Mapping.WinForms
{
  public class DecorationImage : Decoration
  {
    private System.Drawing.Image image;
    private System.Drawing.Image highlightImage;
    private int pivotX;
    private int pivotY;

    public DecorationImage(System.Drawing.Image image, double latitude, double longitude)
      : base(latitude, longitude)
    {
      Image = image;
      // Integer division puts the default pivot at the image centre; a 32×24 image gives pivot
      // (16,12).
      PivotX = image.Width / 2;
      PivotY = image.Height / 2;
    }

    public DecorationImage(
      System.Drawing.Image image,
      int pivotX,
      int pivotY,
      double latitude,
      double longitude)
      : base(latitude, longitude)
    {
      Image = image;
      PivotX = pivotX;
      PivotY = pivotY;
    }

    protected override void Draw(ICanvas canvas) => DrawImageAt(canvas, Image);

    protected override void Highlight(ICanvas canvas) => DrawImageAt(canvas, HighlightImage);

    private void DrawImageAt(ICanvas canvas, System.Drawing.Image img)
    {
      // Nothing is drawn when the chosen image is null, which is the case for HighlightImage until
      // it is set.
      if (img == null || !(canvas is GdiCanvas gdiCanvas))
        return;
      // Longitude serves as X and latitude as Y.
      System.Drawing.PointF worldPoint = new System.Drawing.PointF((float) Longitude, (float) Latitude);
      System.Drawing.PointF[] points = new System.Drawing.PointF[1]
      {
        worldPoint
      };
      // The point passes first through the canvas's own transform, then through the Graphics
      // world-to-device transform, ending in pixel coordinates.
      gdiCanvas.Transform.TransformPoints(points);
      Graphics graphics = gdiCanvas.Graphics;
      graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);
      System.Drawing.PointF pixelPoint = points[0];
      // Resetting the transform makes the image draw at its pixel size. Restore then puts the map
      // transform back for whatever is drawn next.
      GraphicsState gstate = graphics.Save();
      graphics.ResetTransform();
      // Offsetting by the pivot lands the pivot pixel on the point: a point at (100,50) with pivot
      // (16,12) draws the image's top-left at (84,38).
      graphics.DrawImageUnscaled(img, (int) pixelPoint.X - PivotX, (int) pixelPoint.Y - PivotY);
      graphics.Restore(gstate);
    }

    protected override void DrawLabel(ICanvas canvas)
    {
      if (!(canvas is GdiCanvas gcanvas))
        return;
      System.Drawing.PointF worldPoint = new System.Drawing.PointF((float) Longitude, (float) Latitude);
      System.Drawing.PointF[] points = new System.Drawing.PointF[1]
      {
        worldPoint
      };
      gcanvas.Transform.TransformPoints(points);
      Graphics graphics = gcanvas.Graphics;
      graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);
      System.Drawing.PointF pixelPoint = points[0];
      GraphicsState gstate = graphics.Save();
      graphics.ResetTransform();
      // The label anchor sits at the image's horizontal centre, 2 pixels below its bottom edge,
      // whatever the pivot is.
      System.Drawing.Point p = new System.Drawing.Point((int) pixelPoint.X - PivotX + Image.Width / 2, (int) pixelPoint.Y - PivotY + Image.Height + 2);
      System.Drawing.Font font = new System.Drawing.Font(Label.FontName, (float) Label.FontSize);
      StringFormat format = new StringFormat()
      {
        Alignment = StringAlignment.Center,
        LineAlignment = StringAlignment.Near
      };
      graphics.DrawString(Label.Text, font, Brushes.Black, (System.Drawing.PointF) p, format);
      // A new font and format are created on every draw, so they are disposed here.
      format.Dispose();
      font.Dispose();
      graphics.Restore(gstate);
    }

    protected override bool HitTest(Point point, ITransform transform)
    {
      if (Image == null)
        return false;
      // Both the anchor and the queried point are converted to device coordinates. The edges are
      // inclusive, so with origin (84,38) and a 32×24 image, x 84..116 and y 38..62 count as hits.
      Point origin = new Point(Longitude, Latitude);
      origin = transform.WorldToDevice(origin);
      origin.X -= PivotX;
      origin.Y -= PivotY;
      Point device = transform.WorldToDevice(point);
      return origin.X <= device.X && device.X <= origin.X + Image.Width
        && origin.Y <= device.Y && device.Y <= origin.Y + Image.Height;
    }

    public System.Drawing.Image Image
    {
      get => image;
      set => image = value;
    }

    public System.Drawing.Image HighlightImage
    {
      get => highlightImage;
      set => highlightImage = value;
    }

    public int PivotX
    {
      get => pivotX;
      set => pivotX = value;
    }

    public int PivotY
    {
      get => pivotY;
      set => pivotY = value;
    }
  }
}
