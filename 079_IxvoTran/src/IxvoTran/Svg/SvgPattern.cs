using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System;
using IxvoTran.Drawing;
namespace IxvoTran.Svg {
public class SvgPattern : SvgContainer {
private string patternUnits;
private string patternContentUnits;
private float x;
private float y;
private float width;
private float height;
private string xlink;
private RectangleF viewBox;
#region Constructor
public SvgPattern(Svg parent)
: base(parent) {
}
#endregion
#region Methods
/// <summary>
/// Initializes this SvgPattern from an XmlNode.
/// </summary>
/// <param name="xmlElement">XmlElement containing the pattern's data.</param>
public virtual bool LoadFromXml(XmlElement xmlElement) {
Id = xmlElement.GetAttribute("id");
PatternUnits = xmlElement.GetAttribute("patternUnits") != "" ? xmlElement.GetAttribute("patternUnits") : "objectBoundingBox";
PatternContentUnits = xmlElement.GetAttribute("patternContentUnits") != "" ? xmlElement.GetAttribute("patternContentUnits") : "userSpaceOnUse";
X = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("x"), 0);
Y =  SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("y"), 0);
Width = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("width"), 0);
Height = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("height"), 0);
if (xmlElement.HasAttribute("xlink:href"))
XLink = xmlElement.GetAttribute("xlink:href");
else
XLink = xmlElement.GetAttribute("href");
string viewBox = xmlElement.GetAttribute("viewBox");
if (viewBox != "") {
viewBox = viewBox.Replace("-", ",-");
string[] viewBoxArray = viewBox.Split(new char[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
ViewBox = new RectangleF(Convert.ToSingle(viewBoxArray[0]), Convert.ToSingle(viewBoxArray[1]), Convert.ToSingle(viewBoxArray[2]), Convert.ToSingle(viewBoxArray[3]));
}
this.Visible = false;
base.LoadFromXml(xmlElement);

TransformHelper creator = new TransformHelper(this);
creator.ParseTransformation(xmlElement.GetAttribute("patternTransform"));

return CopyFromXLink();
}
public bool CopyFromXLink() {
if (XLink != "") {
string href = XLink.Remove(0, 1);
SvgElement referenceElement = Parent.GetElementById(href);
if (referenceElement == null) {
return false;
}
PatternUnits = ((SvgPattern)referenceElement).PatternUnits;
PatternContentUnits = ((SvgPattern)referenceElement).PatternContentUnits;
X = ((SvgPattern)referenceElement).X;
Y = ((SvgPattern)referenceElement).Y;
Width = ((SvgPattern)referenceElement).Width;
Height = ((SvgPattern)referenceElement).Height;
if (TransformCommands.Count == 0) {
TransformCommands.AddRange(((SvgPattern)referenceElement).TransformCommands);
}
return true;
}
return true;
}
public void CopyElementsFromXLink() {
List<SvgElement> elements = new List<SvgElement>();
Elements.AddRange(GetElementsFromXLink(this, elements));
}
public List<SvgElement> GetElementsFromXLink(SvgPattern pattern, List<SvgElement>elements) {
if (XLink != "") {
string href = XLink.Remove(0, 1);
SvgElement referenceElement = Parent.GetElementById(href);
if (referenceElement == null) {
return elements;
}
elements.AddRange(((SvgPattern)referenceElement).Elements);
((SvgPattern)referenceElement).GetElementsFromXLink((SvgPattern)referenceElement, elements);
}
return elements;
}
#endregion
#region Properties
/// <summary>
/// Gets or sets value specifying the pattern coordinate system.
/// </summary>
public string PatternUnits {
get { return patternUnits; }
set { patternUnits = value; }
}
/// <summary>
/// Gets or sets value specifying the pattern content coordinate system.
/// </summary>
public string PatternContentUnits {
get { return patternContentUnits; }
set { patternContentUnits = value; }
}
/// <summary>
/// Gets or sets the X-ordinate of this pattern's bounding rectangle's upper-left corner.
/// </summary>
public float X {
get { return x; }
set { x = value; }
}
/// <summary>
/// Gets or sets the Y-ordinate of this pattern's bounding rectangle's upper-left corner.
/// </summary>
public float Y {
get { return y; }
set { y = value; }
}
/// <summary>
/// Gets or sets the width of this pattern's bounding rectangle.
/// </summary>
public float Width {
get { return width; }
set { width = value; }
}
/// <summary>
/// Gets or sets the height of this pattern's bounding rectangle.
/// </summary>
public float Height {
get { return height; }
set { height = value; }
}
/// <summary>
/// Gets or sets a fully qualified or relative to the SVG file URI reference to an SvgPattern element.
/// </summary>
public string XLink {
get { return xlink; }
set { xlink = value; }
}
public RectangleF ViewBox {
get { return viewBox; }
set { viewBox = value; }
}
#endregion
}
}
