/*
 * Parses a marker element: its reference point, its size (3 by 3 when absent), its units
 * (strokeWidth when absent), its orientation text and an optional viewBox. It then folds its
 * supported child shapes into the single GraphicsPath held in Path. Each child is parsed by its
 * own shape class, and only that child's geometry is kept.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace IxvoTran.Svg {
/// <summary>
/// SvgMarker - class used for defining the color and shape of line of compound path enlisted
/// in <see cref="SvgMarker"/> class.
/// </summary>
public class SvgMarker : SvgElement {
private XmlElement xmlMarker;
private string markerUnits;
private float refX;
private float refY;
private float markerWidth;
private float markerHeight;
private string orient;
private RectangleF viewBox;

public SvgMarker() {
}

public SvgMarker(Svg parent)
: base(parent) {
}

public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlMarker = xmlElement;
// Path starts empty here and is filled by the child loop below, after the base attributes are
// read.
this.Path = new GraphicsPath();
RefX = SvgHelper.ParseLength(xmlElement.GetAttribute("refX"));
RefY = SvgHelper.ParseLength(xmlElement.GetAttribute("refY"));
MarkerWidth = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("markerWidth"), 3);
MarkerHeight = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("markerHeight"), 3);
MarkerUnits = xmlElement.GetAttribute("markerUnits");
if (MarkerUnits == String.Empty)
MarkerUnits = "strokeWidth";
Orient = xmlElement.GetAttribute("orient");
string viewBox = xmlElement.GetAttribute("viewBox");
if (viewBox != String.Empty) {
// A comma before each minus sign separates numbers written without a gap: "0-5 10 10" becomes
// "0,-5 10 10", which splits into 0, -5, 10, 10. A leading minus only adds an empty entry, which
// RemoveEmptyEntries drops.
viewBox = viewBox.Replace("-", ",-");
string[] viewBoxArray = viewBox.Split(new char[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
// Only the first four entries are read, so the attribute needs at least four numbers.
ViewBox = new RectangleF(Convert.ToSingle(viewBoxArray[0]), Convert.ToSingle(viewBoxArray[1]), Convert.ToSingle(viewBoxArray[2]), Convert.ToSingle(viewBoxArray[3]));
}
base.LoadFromXml(xmlElement);
// Child nodes with any other name, including text and comment nodes, are skipped.
foreach (XmlNode xn in xmlElement.ChildNodes) {
if (xn.Name == "path") {
// Children are built without a parent; only their Path is used afterwards.
SvgPath newPath = new SvgPath();
newPath.LoadFromXml((XmlElement)xn);
// With connect set to true, the child's first figure is joined to the last figure already in Path.
this.Path.AddPath(newPath.Path, true);
}
if (xn.Name == "line") {
SvgLine newLine = new SvgLine();
newLine.LoadFromXml((XmlElement)xn);
this.Path.AddPath(newLine.Path, true);
}
if (xn.Name == "rect") {
SvgRect newRect = new SvgRect();
newRect.LoadFromXml((XmlElement)xn);
this.Path.AddPath(newRect.Path, true);
}
if (xn.Name == "circle") {
SvgCircle newCircle = new SvgCircle();
newCircle.LoadFromXml((XmlElement)xn);
this.Path.AddPath(newCircle.Path, true);
}
if (xn.Name == "ellipse") {
SvgEllipse newEllipse = new SvgEllipse();
newEllipse.LoadFromXml((XmlElement)xn);
this.Path.AddPath(newEllipse.Path, true);
}
if (xn.Name == "polyline") {
SvgPolyline newPolyline = new SvgPolyline();
newPolyline.LoadFromXml((XmlElement)xn);
this.Path.AddPath(newPolyline.Path, true);
}
if (xn.Name == "polygon") {
SvgPolygon newPolygon = new SvgPolygon();
newPolygon.LoadFromXml((XmlElement)xn);
this.Path.AddPath(newPolygon.Path, true);
}
}
return true;
}
#region Properties
public string MarkerUnits {
get { return markerUnits; }
set { markerUnits = value; }
}
public float RefX {
get { return refX; }
set { refX = value; }
}

public float RefY {
get { return refY; }
set { refY = value; }
}

public float MarkerWidth {
get { return markerWidth; }
set { markerWidth = value; }
}

public float MarkerHeight {
get { return markerHeight; }
set { markerHeight = value; }
}

public string Orient {
get { return orient; }
set { orient = value; }
}
public RectangleF ViewBox {
get { return viewBox; }
set { viewBox = value; }
}
#endregion
}
}
