#if !MAUI && !XAMARIN
using RectangleF = System.Drawing.RectangleF;
#endif

namespace IxvoTran.Charting.ThreeD {
  /// <summary>
  /// Screen-space form of a Label3D: its two corners after projection, used for depth sorting and
  /// drawing.
  /// </summary>
  public class LabelProjection : Projection {
    private Label3D label;
    private Point3D projectionTopLeft;
    private Point3D projectionBottomRight;

    public LabelProjection(Label3D label, Point3D projTL, Point3D projBR) {
      Label = label;
      ProjectionTopLeft = projTL;
      ProjectionBottomRight = projBR;
    } // LabelProjection

    public Label3D Label {
      get {
        return label;
      }
      set {
        label = value;
      }
    } // Label

    public Point3D ProjectionTopLeft {
      get {
        return projectionTopLeft;
      }
      set {
        projectionTopLeft = value;
      }
    } // ProjectionTopLeft

    public Point3D ProjectionBottomRight {
      get {
        return projectionBottomRight;
      }
      set {
        projectionBottomRight = value;
      }
    } // ProjectionBottomRight

    /// <summary>
    /// Depth comes from the top-left corner only; assigned values are ignored.
    /// </summary>
    public double ZSort {
      get {
        return ProjectionTopLeft.Z;
      }
      set {
      }
    } // ZSort

    public Point3D MidPoint() {
      return new Point3D( ( ProjectionTopLeft.X + ProjectionBottomRight.X ) / 2, ( ProjectionTopLeft.Y + ProjectionBottomRight.Y ) / 2, ( ProjectionTopLeft.Z + ProjectionBottomRight.Z ) / 2 );
    } // MidPoint

    public void DrawAsProjection(RenderContext context) {
      Point3D topLeft = ProjectionTopLeft;
      Point3D bottomRight = ProjectionBottomRight;
      // Abs keeps the size positive when projection flips the corners, e.g. X 50 to 10 gives width
      // 40.
      float width = (float)System.Math.Abs(bottomRight.X - topLeft.X);
      float height = (float)System.Math.Abs(bottomRight.Y - topLeft.Y);
      if (Label.DrawLabel != null) {
        Label.DrawLabel(RectangleF.FromLTRB(
          (float)System.Math.Min(topLeft.X, bottomRight.X),
          (float)System.Math.Min(topLeft.Y, bottomRight.Y),
          (float)System.Math.Max(topLeft.X, bottomRight.X),
          (float)System.Math.Max(topLeft.Y, bottomRight.Y)));
        return;
      }
      IxvoTran.Drawing.IGraphics graphics = context.Graphics;
      float left = (float)System.Math.Min(topLeft.X, bottomRight.X);
      float top = (float)System.Math.Min(topLeft.Y, bottomRight.Y);
#if XAMARIN
      object state = graphics.Save();
      // The frame uses the measured text size, not the projected size, so rotation pivots around
      // the text itself; the rotation replaces the transform, as in the GDI+ flavour.
      SizeF textSize = graphics.MeasureString(Label.Text, Label.Font, width, new IxvoTran.Drawing.StringFormat());
      RectangleF frame = new RectangleF(left, top, textSize.Width, textSize.Height);
      if (Label.RotationAngle != 0f) {
        graphics.ResetTransform();
        graphics.RotateTransformAt(Label.RotationAngle, frame.Center);
      }
      graphics.DrawRectangle(new IxvoTran.Drawing.Pen(Color.Black, 2), frame);
      graphics.DrawString(Label.Text, Label.Font, Label.Brush, left, top);
      graphics.Restore(state);
#elif MAUI
      object state = graphics.Save();
      // The frame uses the measured text size, not the projected size, so rotation pivots around
      // the text itself.
      Microsoft.Maui.Graphics.Size textSize = graphics.MeasureString(Label.Text, Label.Font, width, new IxvoTran.Drawing.StringFormat());
      Microsoft.Maui.Graphics.Rect frame = new Microsoft.Maui.Graphics.Rect(left, top, textSize.Width, textSize.Height);
      if (Label.RotationAngle != 0f) {
        IxvoTran.Drawing.MauiMatrix rotation = new IxvoTran.Drawing.MauiMatrix();
        rotation.RotateAt(Label.RotationAngle, frame.Center);
        graphics.SetTransform(rotation);
      }
      graphics.DrawRectangle(new IxvoTran.Drawing.Pen(Microsoft.Maui.Graphics.Colors.Black, 2), frame);
      graphics.DrawString(Label.Text, Label.Font, Label.Brush, left, top);
      graphics.Restore(state);
#else
      // Brush origin and area follow the top-left corner, so gradients line up with the label.
      System.Drawing.Brush textBrush = Label.Brush.CreateGdiBrush(new System.Drawing.RectangleF(left, top, width, height), left, top);
      System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
      System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(new System.Drawing.PointF(left, top), new System.Drawing.SizeF(width, height));
      // Truncated to whole pixels for measuring, e.g. 40.7 by 12.9 becomes 40 by 12.
      System.Drawing.Size maxSize = new System.Drawing.Size((int)width, (int)height);
      System.Drawing.Size textSize = System.Windows.Forms.TextRenderer.MeasureText(Label.Text, Label.Font, maxSize);
      // The frame uses the measured text size, not the projected size, so rotation pivots around
      // the text itself.
      System.Drawing.RectangleF frame = new System.Drawing.RectangleF(bounds.X, bounds.Y, textSize.Width, textSize.Height);
      System.Drawing.Drawing2D.Matrix rotation = null;
      if (Label.RotationAngle != 0f) {
        System.Drawing.PointF center = ChartGeometry.GetCenter(frame);
        rotation = new System.Drawing.Drawing2D.Matrix();
        // Replaces the current transform rather than combining with it; Restore below puts the
        // previous one back.
        rotation.RotateAt(Label.RotationAngle, center);
        graphics.Transform = rotation;
      }
      using (System.Drawing.Pen framePen = new System.Drawing.Pen(System.Drawing.Color.Black, 2)) {
        graphics.DrawRectangle(framePen, frame);
      }
      graphics.DrawString(Label.Text, Label.Font, textBrush, left, top);
      graphics.Restore(state);
      textBrush.Dispose();
      if (rotation != null) {
        rotation.Dispose();
      }
#endif
    } // DrawAsProjection
  }
}
