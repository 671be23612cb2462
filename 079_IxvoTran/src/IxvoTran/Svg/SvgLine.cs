/*
 * Reads a line's x1, y1, x2 and y2 attributes as floats and turns them into a one-segment
 * GraphicsPath. It also records both endpoints in the inherited PathDescriptor, then lets the base
 * class read the shared attributes. Clone rebuilds a new line from the stored XML element under
 * new attributes. Copy duplicates property values and gives the copy its own path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Collections;
using IxvoTran.Drawing;

namespace IxvoTran.Svg {
/// <summary>
/// SvgLine - class defining a line to be drawn on SVG surface.
/// </summary>
public class SvgLine : SvgElement {
/// <summary>
/// Kept so Clone can parse the same element again and Copy can pass it on.
/// </summary>
private XmlElement xmlNode;
private float x1;
private float y1;
private float x2;
private float y2;
public SvgLine() {
}

public SvgLine(Svg parent)
: base(parent) {
}
public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlNode = xmlElement;
X1 = SvgHelper.ParseLength(xmlElement.GetAttribute("x1"));
Y1 = SvgHelper.ParseLength(xmlElement.GetAttribute("y1"));
X2 = SvgHelper.ParseLength(xmlElement.GetAttribute("x2"));
Y2 = SvgHelper.ParseLength(xmlElement.GetAttribute("y2"));
// The four coordinates must be assigned first, because CreatePath reads them through the
// properties.
Path = CreatePath();
base.LoadFromXml(xmlElement);
return true;
}
private GraphicsPath CreatePath() {
GraphicsPath gp = new GraphicsPath();
gp.AddLine(new PointF(X1, Y1), new PointF(X2, Y2));
// Both endpoints go into PathDescriptor next to the GraphicsPath, start point first.
base.PathDescriptor.Add(new PathSegment(new PointF(X1, Y1), 1));
base.PathDescriptor.Add(new PathSegment(new PointF(X2, Y2), 1));
return gp;
}
public override SvgElement Clone(Hashtable attributes) {
SvgLine lineClone = new SvgLine(this.Parent);
lineClone.CloneAttributes = attributes;
lineClone.LoadFromXml(xmlNode);
return lineClone;
}

public override SvgElement Copy() {
SvgLine rectCopy = new SvgLine();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(rectCopy, pi.GetValue(this, null), null);
}
// Reflection would leave both lines holding one GraphicsPath object, so the copy gets its own
// clone.
rectCopy.Path = (GraphicsPath)Path.Clone();
rectCopy.xmlNode = xmlNode;
return rectCopy;
}
#region Properties
public float X1 {
get { return x1; }
set { x1 = value; }
}
public float Y1 {
get { return y1; }
set { y1 = value; }
}
public float X2 {
get { return x2; }
set { x2 = value; }
}
public float Y2 {
get { return y2; }
set { y2 = value; }
}
#endregion
}
}
