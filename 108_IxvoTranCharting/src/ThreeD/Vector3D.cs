namespace IxvoTran.Charting.ThreeD {
  /// <summary>
  /// Direction in 3D space with double-precision components, used for the normals of polygons.
  /// </summary>
  public struct Vector3D {
    public Vector3D(double x, double y, double z) : this() {
      X = x;
      Y = y;
      Z = z;
    } // Vector3D

    /// <summary>
    /// The vector that leads from one point to another.
    /// </summary>
    public Vector3D(Point3D from, Point3D to) : this(to.X - from.X, to.Y - from.Y, to.Z - from.Z) {
    } // Vector3D

    public double X { get; set; }

    public double Y { get; set; }

    public double Z { get; set; }

    public static Vector3D CrossProduct(Vector3D v1, Vector3D v2) {
      return new Vector3D(
        v1.Y * v2.Z - v1.Z * v2.Y,
        v1.Z * v2.X - v1.X * v2.Z,
        v1.X * v2.Y - v1.Y * v2.X);
    } // CrossProduct

    public double Length() {
      return System.Math.Sqrt(X * X + Y * Y + Z * Z);
    } // Length

    public Vector3D Div(double divisor) {
      return new Vector3D(X / divisor, Y / divisor, Z / divisor);
    } // Div
  }
}
