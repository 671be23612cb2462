using System.Drawing;
using System.Xml;
using System.Collections;

namespace IxvoTran.Svg {
/// <summary>
/// SvgEllipse - class defining an ellipse to be drawn on SVG surface.
/// </summary>
public class SvgEllipse : SvgElement {
private XmlElement xmlNode;
private float cx;
private float cy;
private float rx;
private float ry;
public SvgEllipse() {
}

public SvgEllipse(Svg parent)
: base(parent) {
}
public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlNode = xmlElement;
CX = SvgHelper.ParseLength(xmlElement.GetAttribute("cx"));
CY = SvgHelper.ParseLength(xmlElement.GetAttribute("cy"));
RX = SvgHelper.ParseLength(xmlElement.GetAttribute("rx"));
RY = SvgHelper.ParseLength(xmlElement.GetAttribute("ry"));
Path = CreatePath();
base.LoadFromXml(xmlElement);
return true;
}
private System.Drawing.Drawing2D.GraphicsPath CreatePath() {
System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
RectangleF ellipse = new RectangleF(CX - RX, CY - RY, RX * 2, RY * 2);
gp.AddEllipse(ellipse);
return gp;

}

#region Properties
/// <summary>
/// Gets or sets the X-axis center of this ellipse.
/// </summary>
public float CX {
get { return cx; }
set { cx = value; }
}
/// <summary>
/// Gets or sets the Y-axis center of this ellipse.
/// </summary>
public float CY {
get { return cy; }
set { cy = value; }
}
/// <summary>
/// Gets or sets x-axis radius for this ellipse.
/// </summary>
public float RX {
get { return rx; }
set { rx = value; }
}
/// <summary>
/// Gets or sets y-axis radius for this ellipse.
/// </summary>
public float RY {
get { return ry; }
set { ry = value; }
}

public override SvgElement Clone(Hashtable attributes) {
SvgEllipse ellipseClone = new SvgEllipse(this.Parent);
ellipseClone.CloneAttributes = attributes;
ellipseClone.LoadFromXml(xmlNode);
return ellipseClone;
}

public override SvgElement Copy() {
SvgEllipse ellipseCopy = new SvgEllipse();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(ellipseCopy, pi.GetValue(this, null), null);
}
ellipseCopy.Path = (System.Drawing.Drawing2D.GraphicsPath)Path.Clone();
ellipseCopy.xmlNode = xmlNode;
return ellipseCopy;
}
#endregion
}
}
