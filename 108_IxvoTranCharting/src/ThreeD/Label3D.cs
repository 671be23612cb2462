#if !MAUI && !XAMARIN
using RectangleF = System.Drawing.RectangleF;
#endif

namespace IxvoTran.Charting.ThreeD {
  /// <summary>
  /// A text label in 3D space, placed by two corners and drawn either by default text rendering or
  /// by DrawLabel.
  /// </summary>
  public class Label3D : Model3D {
    private Point3D topRight;
    private Point3D bottomLeft;
    private string text;
#if MAUI || XAMARIN
    private Font font;
#else
    private System.Drawing.Font font;
#endif
    private float rotationAngle;

    public Point3D TopRight {
      get {
        return topRight;
      }
      set {
        topRight = value;
      }
    } // TopRight

    public Point3D BottomLeft {
      get {
        return bottomLeft;
      }
      set {
        bottomLeft = value;
      }
    } // BottomLeft

    public string Text {
      get {
        return text;
      }
      set {
        text = value;
      }
    } // Text

#if MAUI || XAMARIN
    public Font Font {
#else
    public System.Drawing.Font Font {
#endif
      get {
        return font;
      }
      set {
        font = value;
      }
    } // Font

    public float RotationAngle {
      get {
        return rotationAngle;
      }
      set {
        rotationAngle = value;
      }
    } // RotationAngle

    /// <summary>
    /// When set, replaces the built-in drawing; it receives the projected bounds, normalized so
    /// width and height are never negative.
    /// </summary>
    public Label3D.DrawLabelDelegate DrawLabel;
    public delegate void DrawLabelDelegate( RectangleF bounds );
  }
}
