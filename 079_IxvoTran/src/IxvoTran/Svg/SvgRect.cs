/*
 * Loads a rect element's position, size and corner radii. It settles the radii, scales percentage
 * sizes against the parent and builds either a plain rectangle or a rounded outline. The rounded
 * case is written as SVG path commands and parsed by PathParser, so both shapes end up in Path.
 * LoadFromXml writes the radius fields directly, so the RX and RY fallbacks apply only to outside
 * callers such as Copy's reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Collections;
using System.Globalization;
using IxvoTran.Drawing;
namespace IxvoTran.Svg {
/// <summary>
/// SvgRect - class defining a rectangle to be drawn on SVG surface.
/// </summary>
public class SvgRect : SvgElement {
private XmlElement xmlNode;
private float x;
private float y;
private float width;
private float height;
private float rx;
private float ry;
public SvgRect() {
}

public SvgRect(Svg parent)
: base(parent) {
}
public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlNode = xmlElement;
X = SvgHelper.ParseLength(xmlElement.GetAttribute("x"));
Y = SvgHelper.ParseLength(xmlElement.GetAttribute("y"));
Width = SvgHelper.ParseLength(xmlElement.GetAttribute("width"));
Height = SvgHelper.ParseLength(xmlElement.GetAttribute("height"));
// Nullable radii tell an absent attribute apart from an explicit 0.
float? rx = null;
float? ry = null;
if (xmlElement.HasAttribute("rx"))
rx = (float?)SvgHelper.ParseLength(xmlElement.GetAttribute("rx"));
if (xmlElement.HasAttribute("ry"))
ry = (float?)SvgHelper.ParseLength(xmlElement.GetAttribute("ry"));
// A missing radius takes the value of the other one; if neither is given, both become 0.
if (rx == null)
rx = ry;
if (ry == null)
ry = rx;
if (rx == null && ry == null) {
rx = new float?(0);
ry = new float?(0);
}
this.rx = rx.Value;
this.ry = ry.Value;
// A zero in either radius makes both zero, giving square corners: rx 0 with ry 5 ends as 0 and 0.
if (this.rx == 0) this.ry = 0;
if (this.ry == 0) this.rx = 0;
// A percentage width is scaled by the parent's width only when the element is outside any
// container: a parsed 0.5 with a Parent.Width of 800 gives 400.
if (xmlElement.GetAttribute("width").IndexOf('%') > 0 && Container == null && Parent.Width > 1)
Width = Parent.Width * Width;
if (xmlElement.GetAttribute("height").IndexOf('%') > 0 && Container == null && Parent.Height > 1)
Height = Parent.Height * Height;
// Radii are capped at half the final size, so this step must follow the percentage scaling: a
// width of 10 with rx 8 gives rx 5.
if (this.rx > Width / 2) this.rx = Width / 2;
if (this.ry > Height / 2) this.ry = Height / 2;
Path = CreatePath();
base.LoadFromXml(xmlElement);
return true;
}
private GraphicsPath CreatePath() {
// Only when both radii are zero is the plain rectangle built; any other case takes the arc outline
// below.
if (RX == 0)
if (RY == 0) {
GraphicsPath gp1 = new GraphicsPath();
RectangleF rc1 = new RectangleF(X, Y, Width, Height);
gp1.AddRectangle(rc1);
return gp1;
}
List<string> commands = new List<string>();
// The outline runs clockwise from the top edge, with a sweep flag of 1 on each arc.
// InvariantCulture keeps a dot as the decimal separator in the text given to the parser. For x 0,
// y 0, width 100, height 50 and radii 10, it starts M 10,0, H 90, A 10,10 0 0 1 100,10, then V 40.
commands.Add(string.Format(CultureInfo.InvariantCulture, "M {0},{1}", x + rx, y));
commands.Add(string.Format(CultureInfo.InvariantCulture, "H {0}", x + width - rx));
commands.Add(string.Format(CultureInfo.InvariantCulture, "A {0},{1} 0 0 1 {2},{3}", rx, ry, x + width, y + ry));
commands.Add(string.Format(CultureInfo.InvariantCulture, "V {0}", y + height - ry));
commands.Add(string.Format(CultureInfo.InvariantCulture, "A {0},{1} 0 0 1 {2},{3}", rx, ry, x + width - rx, y + height));
commands.Add(string.Format(CultureInfo.InvariantCulture, "H {0}", x + rx));
commands.Add(string.Format(CultureInfo.InvariantCulture, "A {0},{1} 0 0 1 {2},{3}", rx, ry, x, y + height - ry));
commands.Add(string.Format(CultureInfo.InvariantCulture, "V {0}", y + ry));
commands.Add(string.Format(CultureInfo.InvariantCulture, "A {0},{1} 0 0 1 {2},{3}", rx, ry, x + rx, y));
PathParser creator = new PathParser();
return creator.Parse(commands.ToArray(), this);
}
public override SvgElement Clone(Hashtable attributes) {
SvgRect rectClone = new SvgRect(this.Parent);
rectClone.CloneAttributes = attributes;
rectClone.LoadFromXml(xmlNode);
return rectClone;
}

public override SvgElement Copy() {
SvgRect rectCopy = new SvgRect();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(rectCopy, pi.GetValue(this, null), null);
}
rectCopy.Path = (GraphicsPath)Path.Clone();
rectCopy.xmlNode = xmlNode;
return rectCopy;
}
#region Properties
public float X {
get { return x; }
set { x = value; }
}
public float Y {
get { return y; }
set { y = value; }
}
public float Width {
get { return width; }
set { width = value; }
}
public float Height {
get { return height; }
set { height = value; }
}
public float RX {
get { return rx; }
set {
// Zero falls back to the other radius, so setting 0 while ry is 4 leaves rx at 4.
if (value != 0) rx = value;
else if (ry != 0) rx = ry;
else rx = 0;
}
}
public float RY {
get { return ry; }
set {
// Mirrors the RX setter: zero takes the current rx, or stays 0 when rx is also 0.
if (value != 0) ry = value;
else if (rx != 0) ry = rx;
else ry = 0;
}
}
#endregion
}
}
