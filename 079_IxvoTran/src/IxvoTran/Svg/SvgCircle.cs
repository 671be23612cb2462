using System.Drawing;
using System.Xml;
using System.Collections;

namespace IxvoTran.Svg {
/// <summary>
/// SvgCircle - class defining a circle to be drawn on SVG surface.
/// </summary>
public class SvgCircle : SvgElement {
private XmlElement xmlNode;
private float cx;
private float cy;
private float r;
public SvgCircle() {
}

public SvgCircle(Svg parent)
: base(parent) {
}
public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlNode = xmlElement;
CX = SvgHelper.ParseLength(xmlElement.GetAttribute("cx"));
CY = SvgHelper.ParseLength(xmlElement.GetAttribute("cy"));
R = SvgHelper.ParseLength(xmlElement.GetAttribute("r"));
Path = CreatePath();
base.LoadFromXml(xmlElement);
return true;
}
private System.Drawing.Drawing2D.GraphicsPath CreatePath() {
System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
RectangleF ellipse = new RectangleF(CX - R, CY - R, R * 2, R * 2);
gp.AddEllipse(ellipse);
return gp;

}

#region Properties
/// <summary>
/// Gets or sets the X-axis center of this circle.
/// </summary>
public float CX {
get { return cx; }
set { cx = value; }
}
/// <summary>
/// Gets or sets the Y-axis center of this circle.
/// </summary>
public float CY {
get { return cy; }
set { cy = value; }
}
/// <summary>
/// Gets or sets radius of this circle.
/// </summary>
public float R {
get { return r; }
set { r = value; }
}

public override SvgElement Clone(Hashtable attributes) {
SvgCircle circleClone = new SvgCircle(this.Parent);
circleClone.CloneAttributes = attributes;
circleClone.LoadFromXml(xmlNode);
return circleClone;
}

public override SvgElement Copy() {
SvgCircle circleCopy = new SvgCircle();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(circleCopy, pi.GetValue(this, null), null);
}
circleCopy.Path = (System.Drawing.Drawing2D.GraphicsPath)Path.Clone();
circleCopy.xmlNode = xmlNode;
return circleCopy;
}
#endregion
}
}
