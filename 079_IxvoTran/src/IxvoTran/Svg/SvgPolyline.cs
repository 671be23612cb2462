/*
 * Builds an open polyline from the points attribute. The normalized list is split on commas and
 * read as x,y pairs through SvgHelper.ParseLength. The points are added to a GraphicsPath as
 * connected lines and mirrored point by point in the inherited PathDescriptor. Unlike the polygon,
 * no closing point is appended.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Collections;
using System;
using IxvoTran.Drawing;
namespace IxvoTran.Svg {
/// <summary>
/// SvgPolyline - class defining a polyline to be drawn on SVG surface.
/// </summary>
public class SvgPolyline : SvgElement {
private XmlElement xmlNode;
public SvgPolyline() {
}

public SvgPolyline(Svg parent)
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
string[] points = dPoints.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
// This is the floor of half the entry count: five entries give two points, and the fifth is
// ignored.
int numOfPoints = (int)Math.Floor((double)points.Length / 2);
PointF[] lstPoints = new PointF[numOfPoints];
// j walks the string array two entries per point, while i walks the point array one at a time.
int j = 0;
for (int i = 0; i < numOfPoints; i++) {
float x = SvgHelper.ParseLength(points[j]);
float y = SvgHelper.ParseLength(points[j + 1]);
lstPoints[i] = new PointF(x, y);
PathDescriptor.Add(new PathSegment(lstPoints[i], 1)); // note: i'm adding the points to the descriptor, but the path starts with MoveTo command, while descriptor line to command...
j += 2;
}
// All points are added as one connected figure in their original order.
path.AddLines(lstPoints);
return path;
}
public override SvgElement Clone(Hashtable attributes) {
SvgPolyline polylineClone = new SvgPolyline(this.Parent);
polylineClone.CloneAttributes = attributes;
polylineClone.LoadFromXml(xmlNode);
return polylineClone;
}

public override SvgElement Copy() {
SvgPolyline polylineCopy = new SvgPolyline();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(polylineCopy, pi.GetValue(this, null), null);
}
// Reflection would leave both objects sharing one GraphicsPath, so the copy gets its own clone.
polylineCopy.Path = (GraphicsPath)Path.Clone();
polylineCopy.xmlNode = xmlNode;
return polylineCopy;
}
}
}
