namespace IxvoTran.Charting.ThreeD {
  /// <summary>
  /// Flat polygon in 3D with its projected points, a fill and outline, and a tilt-based shading
  /// factor in the range (0, 1].
  /// </summary>
  public class Polygon3D : Projection {
    private System.Collections.Generic.List<Point3D> points;
    private object owner;
    private double zSort;
    private IxvoTran.Drawing.Brush brush;
    private IxvoTran.Drawing.Pen pen;
    private double shading = 1;

    public Polygon3D() {
      Points = new System.Collections.Generic.List<Point3D>();
#if MAUI || XAMARIN
      Brush = new IxvoTran.Drawing.SolidBrush(Color.White);
      Pen = new IxvoTran.Drawing.Pen(Color.Black);
#else
      Brush = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.White);
      Pen = new IxvoTran.Drawing.Pen(System.Drawing.Color.Black);
#endif
    } // Polygon3D

    /// <summary>
    /// No default pen here, so this constructor gives a fill with no outline until Pen is set.
    /// </summary>
    public Polygon3D(System.Collections.Generic.IEnumerable<Point3D> points, IxvoTran.Drawing.Brush brush) {
      Points = new System.Collections.Generic.List<Point3D>(points);
      Brush = brush;
    } // Polygon3D

    public void DrawAsProjection(RenderContext context) {
      IxvoTran.Drawing.IGraphics graphics = context.Graphics;
#if MAUI || XAMARIN
      PointD[] polygon = System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Select( Points, (Point3D point) => new PointD( point.X, point.Y ) ) );
      if (Brush != null)
        graphics.FillPolygon(CreateShadedBrush(Brush), polygon);
      if (Pen != null) {
        // Round joins keep sharp corners from spiking at wide pen widths.
        IxvoTran.Drawing.Pen roundPen = Pen.Clone();
        roundPen.LineJoin = IxvoTran.Drawing.LineJoin.Round;
        graphics.DrawPolygon(roundPen, polygon);
      }
#else
      // Z is dropped; points are assumed to be projected already.
      System.Drawing.PointF[] polygon = System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Select( Points, (Point3D point) => new System.Drawing.PointF( (float)point.X, (float)point.Y ) ) );
      if (Brush != null) {
        using (System.Drawing.Brush gdiBrush = CreateShadedBrush(Brush)) {
          graphics.FillPolygon(gdiBrush, polygon);
        }
      }
      if (Pen != null) {
        using (System.Drawing.Pen gdiPen = Pen.CreateGdiPen(graphics))
        {
          // Round joins keep sharp corners from spiking at wide pen widths.
          gdiPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
          graphics.DrawPolygon(gdiPen, polygon);
        }
      }
#endif
    } // DrawAsProjection

    /// <summary>
    /// Unit normal from the first three points; needs at least three points that are not collinear,
    /// or the length is zero.
    /// </summary>
    public Vector3D Normal() {
      Vector3D first = new Vector3D(Points[0], Points[1]);
      Vector3D second = new Vector3D(Points[0], Points[2]);
      Vector3D cross = Vector3D.CrossProduct(first,second);
      return cross.Div(cross.Length());
    } // Normal

    public double PointToPlaneDist(Point3D p) {
      Point3D planePoint = Points[0];
      Vector3D normal = Normal();
      double nx = normal.X;
      double ny = normal.Y;
      double nz = normal.Z;
      double d = -nx * planePoint.X - ny * planePoint.Y - nz * planePoint.Z;
      // Dividing by the length again has no effect for a unit normal but keeps the formula
      // general.
      return System.Math.Abs(nx * p.X + ny * p.Y + nz * p.Z + d) / normal.Length();
    } // PointToPlaneDist

    /// <summary>
    /// Same plane distance with any normal, e.g. a normal of (0,0,2) through the origin gives
    /// distance 3 for point (0,0,3).
    /// </summary>
    public static double PointToPlaneDist(Point3D p, Point3D planePoint, Vector3D planeNormal) {
      Point3D point = planePoint;
      Vector3D normal = planeNormal;
      double nx = normal.X;
      double ny = normal.Y;
      double nz = normal.Z;
      double d = -nx * point.X - ny * point.Y - nz * point.Z;
      return System.Math.Abs(nx * p.X + ny * p.Y + nz * p.Z + d) / normal.Length();
    } // PointToPlaneDist

    /// <summary>
    /// Vertex average, e.g. (0,0,0),(2,0,0),(2,2,0),(0,2,0) gives (1,1,0).
    /// </summary>
    public Point3D MidPoint() {
      return ( System.Linq.Enumerable.Aggregate( Points, Point3D.Add ) ).Scale(1 / (double)Points.Count);
    } // MidPoint

    /// <summary>
    /// Darkens faces by the steepest depth change along any edge, the closing edge from the last
    /// point back to the first included.
    /// </summary>
    internal void ComputeShading() {
      int steepestIndex = 0;
      double maxDepthDiff = 0;
      {
        int i = 0;
        while (i < Points.Count) {
          Point3D current = Points[i];
          Point3D next = Points[(i + 1) % Points.Count];
          double depthDiff = System.Math.Abs(current.Z - next.Z);
          if (depthDiff > maxDepthDiff) {
            steepestIndex = i;
            maxDepthDiff = depthDiff;
          }
          i++;
        }
      }
      // Faces with no depth change keep their previous shading, which starts at 1.
      if (maxDepthDiff != 0) {
        Point3D start = Points[steepestIndex];
        Point3D end = Points[(steepestIndex + 1) % Points.Count];
        double length = start.Distance(end);
        // Half the edge's depth slope, e.g. dz 3 over length 5 gives 0.3, so shading is 0.7; the
        // most that can remove is half the brightness.
        double darkening = maxDepthDiff / length / 2;
        shading = 1 - darkening;
      }
    } // ComputeShading

#if MAUI || XAMARIN
#if MAUI
    private Color Shade(Color color) {
      // Alpha is kept; only RGB is scaled.
      return new Color((float)(color.Red * shading), (float)(color.Green * shading), (float)(color.Blue * shading), color.Alpha);
    } // Shade
#else
    private Color Shade(Color color) {
      return new Color(color.R * shading, color.G * shading, color.B * shading, color.A);
    } // Shade
#endif

    private Color[] ShadeColors(Color[] colors) {
      for (int i = 0; i < colors.Length; i++)
        colors[i] = Shade(colors[i]);
      return colors;
    } // ShadeColors

    private IxvoTran.Drawing.Brush CreateShadedBrush(IxvoTran.Drawing.Brush source) {
      // Brushes are cloned before shading so the shared source brush stays unchanged; types not
      // listed here are used without shading.
      if (shading >= 1)
        return source;
      IxvoTran.Drawing.Brush result = source.Clone();
      if (result is IxvoTran.Drawing.SolidBrush solid)
        solid.Color = Shade(solid.Color);
#if MAUI
      if (result is IxvoTran.Drawing.HatchBrush hatch) {
        hatch.BackgroundColor = Shade(hatch.BackgroundColor);
        hatch.ForegroundColor = Shade(hatch.ForegroundColor);
      }
#endif
      if (result is IxvoTran.Drawing.LinearGradientBrush linear)
        linear.Colors = ShadeColors((Color[])linear.Colors.Clone());
      if (result is IxvoTran.Drawing.PathGradientBrush path)
        path.Colors = ShadeColors((Color[])path.Colors.Clone());
      return result;
    } // CreateShadedBrush
#else
    private System.Drawing.Color Shade(System.Drawing.Color color) {
      // Alpha is kept; only RGB is scaled.
      return System.Drawing.Color.FromArgb((int)color.A, (int)(color.R * shading), (int)(color.G * shading), (int)(color.B * shading));
    } // Shade

    private System.Drawing.Color[] ShadeColors(System.Drawing.Color[] colors) {
      {
        int i = 0;
        while (i < colors.Length) {
          // Changes the array passed in.
          colors[i] = Shade(colors[i]);
          i++;
        }
      }
      return colors;
    } // ShadeColors

    private System.Drawing.Brush CreateShadedBrush(IxvoTran.Drawing.Brush source) {
      IxvoTran.Drawing.Brush result = source;
      System.Drawing.RectangleF bounds;
      if (shading < 1) {
        // Brushes are cloned before shading so the shared source brush stays unchanged; types not
        // listed here are used without shading.
        if (source is IxvoTran.Drawing.SolidBrush) {
          IxvoTran.Drawing.SolidBrush solid = (IxvoTran.Drawing.SolidBrush)((IxvoTran.Drawing.GraphicObject)source).Clone();
          solid.Color = Shade(solid.Color);
          result = solid;
        }
        if (source is IxvoTran.Drawing.HatchBrush) {
          IxvoTran.Drawing.HatchBrush hatch = (IxvoTran.Drawing.HatchBrush)((IxvoTran.Drawing.GraphicObject)source).Clone();
          hatch.BackgroundColor = Shade(hatch.BackgroundColor);
          hatch.ForegroundColor = Shade(hatch.ForegroundColor);
          result = hatch;
        }
        if (source is IxvoTran.Drawing.LinearGradientBrush) {
          IxvoTran.Drawing.LinearGradientBrush linear = (IxvoTran.Drawing.LinearGradientBrush)((IxvoTran.Drawing.GraphicObject)source).Clone();
          linear.LinearColors = ShadeColors(linear.LinearColors);
          result = linear;
        }
        if (source is IxvoTran.Drawing.PathGradientBrush) {
          IxvoTran.Drawing.PathGradientBrush path = (IxvoTran.Drawing.PathGradientBrush)((IxvoTran.Drawing.GraphicObject)source).Clone();
          path.CenterColor = Shade(path.CenterColor);
          path.SurroundingColor = Shade(path.SurroundingColor);
          path.InterpolationColors.Colors = ShadeColors(path.InterpolationColors.Colors);
          result = path;
        }
      }
      // Starts at MaxValue so the first point always lowers X and Y.
      bounds = new System.Drawing.RectangleF(new System.Drawing.PointF(float.MaxValue, float.MaxValue), default(System.Drawing.SizeF));
      {
        int i = 0;
        while (i < Points.Count) {
          Point3D point = Points[i];
          bounds.X = (float)System.Math.Min( (float)point.X, bounds.X );
          bounds.Y = (float)System.Math.Min( (float)point.Y, bounds.Y );
          i++;
        }
      }
      {
        int j = 0;
        while (j < Points.Count) {
          Point3D point = Points[j];
          // Second pass grows width and height to reach every point that is outside the box so
          // far.
          if (!bounds.Contains(new System.Drawing.PointF((float)point.X, (float)point.Y))) {
            bounds.Width = (float)System.Math.Max( point.X - bounds.X, bounds.Width );
            bounds.Height = (float)System.Math.Max( point.Y - bounds.Y, bounds.Height );
          }
          j++;
        }
      }
      return result.CreateGdiBrush(bounds);
    } // CreateShadedBrush
#endif

    public System.Collections.Generic.List<Point3D> Points {
      get {
        return points;
      }
      set {
        points = value;
      }
    } // Points

    internal object Owner {
      get {
        return owner;
      }
      set {
        owner = value;
      }
    } // Owner

    public double ZSort {
      get {
        return zSort;
      }
      set {
        zSort = value;
      }
    } // ZSort

    internal IxvoTran.Drawing.Brush Brush {
      get {
        return brush;
      }
      set {
        brush = value;
      }
    } // Brush

    internal IxvoTran.Drawing.Pen Pen {
      get {
        return pen;
      }
      set {
        pen = value;
      }
    } // Pen
  }
}
