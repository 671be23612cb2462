/*
 * Builds a closed polygon from the points attribute: the list is normalized, split on commas and
 * read in x,y pairs. Each vertex goes into the inherited PathDescriptor, and the first vertex is
 * repeated at the end to close the ring. The GraphicsPath gets a polygon only when there are at
 * least three vertices.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Collections;
using IxvoTran.Drawing;
namespace IxvoTran.Svg {
/// <summary>
/// SvgPolygon - class defining a polygon to be drawn on SVG surface.
/// </summary>
public class SvgPolygon : SvgElement {
private XmlElement xmlNode;
public SvgPolygon() {
}

public SvgPolygon(Svg parent)
: base(parent) {
}
public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlNode = xmlElement;
Path = CreatePath(xmlElement.GetAttribute("points"));
base.LoadFromXml(xmlElement);
return true;
}

private GraphicsPath CreatePath(string dPoints) {
GraphicsPath path = new GraphicsPath();
dPoints = PathParser.Normalize(dPoints);
// The split relies on PathParser.Normalize leaving the numbers separated by commas.
string[] points = dPoints.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
string[] xy = new string[2];
// Integer division drops an unpaired trailing number: seven entries give three points.
PointF[] lstPoints = new PointF[points.Length / 2];
for (int i = 0; i < points.Length / 2; i++) {
int j = i * 2;
xy[0] = points[j];
xy[1] = points[j + 1];
PointF p = new PointF(Convert.ToSingle(xy[0]), Convert.ToSingle(xy[1]));
lstPoints[i] = p;
base.PathDescriptor.Add(new PathSegment(p, 1)); // note: i'm adding the points to the descriptor, but the path starts with MoveTo command, while descriptor line to command...
}
// Repeating the first point closes the ring in the descriptor: six entries give three points and
// four descriptor segments.
if (points.Length > 1)
base.PathDescriptor.Add(new PathSegment(new PointF(Convert.ToSingle(points[0]), Convert.ToSingle(points[1])), 1));
// With two or fewer points the path stays empty, although the descriptor already holds them.
if (lstPoints.Length > 2)
path.AddPolygon(lstPoints);
return path;

}

public override SvgElement Clone(Hashtable attributes) {
SvgPolygon polygonClone = new SvgPolygon(this.Parent);
polygonClone.CloneAttributes = attributes;
polygonClone.LoadFromXml(xmlNode);
return polygonClone;
}

public override SvgElement Copy() {
SvgPolygon polygonCopy = new SvgPolygon();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(polygonCopy, pi.GetValue(this, null), null);
}
// The path is cloned so the copy does not share the GraphicsPath that reflection assigned.
polygonCopy.Path = (GraphicsPath)Path.Clone();
polygonCopy.xmlNode = xmlNode;
return polygonCopy;
}
}
}
