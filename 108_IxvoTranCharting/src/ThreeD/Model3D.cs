namespace IxvoTran.Charting.ThreeD {
  /// <summary>
  /// Base for 3D models; a white solid brush is the default fill.
  /// </summary>
  public class Model3D {
    private IxvoTran.Drawing.Brush brush;

    public Model3D() {
#if MAUI || XAMARIN
      Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
#else
      Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.White);
#endif
    } // Model3D

    public Model3D(IxvoTran.Drawing.Brush brush) {
      Brush = brush;
    } // Model3D

    internal IxvoTran.Drawing.Brush Brush {
      get {
        return brush;
      }
      set {
        brush = value;
      }
    } // Brush
  }
}
