using System.Drawing;
using System.Drawing.Drawing2D;
namespace IxvoTran.Svg {
/// <summary>
/// GdiMarker - class defining the shape used for marker.
/// </summary>
public class GdiMarker {
private SvgMarker svgMarker;
private GraphicsPath path;
private Pen pen;
private Brush brush;
private Matrix penTransform;
public GdiMarker(SvgMarker svgMarker, GraphicsPath path, Pen pen, Brush brush, Matrix penTransform) {
this.path = path;
this.pen = pen;
this.brush = brush;
this.svgMarker = svgMarker;
this.penTransform = penTransform;
}
/// <summary>
/// Gets the estimated boudns for this marker.
/// The result can be used to figure the required bounds
/// for refreshing items that use this marker as end marker.
/// </summary>
public RectangleF GetBounds() {
if (this.path == null)
return new RectangleF();
GraphicsPath clonedPath = (GraphicsPath)this.path.Clone();
clonedPath.Flatten();
RectangleF bounds = clonedPath.GetBounds();
if (!bounds.IsEmpty && this.Pen != null) {
bounds.Inflate(this.Pen.Width / 2, this.Pen.Width / 2);
}
clonedPath.Dispose();
return bounds;
}
#region Properties
public GraphicsPath Path {
get { return path; }
}
public Pen Pen {
get { return pen; }
}
public Brush Brush {
get { return brush; }
}
public SvgMarker SvgMarker {
get { return svgMarker; }
}
public Matrix PenTransform {
get { return penTransform; }
}
#endregion
}
}
