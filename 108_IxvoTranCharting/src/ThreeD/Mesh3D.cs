/*
 * Holds a 3D shape as a list of flat Polygon3D faces. The brush constructor builds one face per
 * point sequence, all sharing that brush. The internal Pen reads from the first face and writes to
 * every face.
 */
namespace IxvoTran.Charting.ThreeD {
  public class Mesh3D : Model3D {
    private System.Collections.Generic.List<Polygon3D> faces;

    public Mesh3D() {
      Faces = new System.Collections.Generic.List<Polygon3D>();
    } // Mesh3D

    public Mesh3D(System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<Point3D>> facePoints, IxvoTran.Drawing.Brush brush): base(brush) {
      Mesh3D.FaceFactory factory = new Mesh3D.FaceFactory();
      factory.brush = brush;
      Faces = new System.Collections.Generic.List<Polygon3D>((System.Linq.Enumerable.Select( facePoints, factory.CreatePolygon )));
    } // Mesh3D

    internal IxvoTran.Drawing.Pen Pen {
      get {
        // An empty mesh has no pen to report, so null is returned instead of indexing.
        if (Faces.Count == 0) {
          return null;
        }
        return Faces[0].Pen;
      }
      set {
        foreach (Polygon3D face in Faces) {
          face.Pen = value;
        }
      }
    } // Pen

    public System.Collections.Generic.List<Polygon3D> Faces {
      get {
        return faces;
      }
      set {
        faces = value;
      }
    } // Faces

    /// <summary>
    /// Carries the brush so that CreatePolygon can be passed to Select as a method group.
    /// </summary>
    private sealed class FaceFactory {
      public IxvoTran.Drawing.Brush brush;

      internal Polygon3D CreatePolygon(System.Collections.Generic.IEnumerable<Point3D> points) {
        return new Polygon3D(points, brush);
      }
    }
  }
}
