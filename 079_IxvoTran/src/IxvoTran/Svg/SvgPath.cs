/*
 * Turns the d attribute of a path element into a GraphicsPath. It splits the text into one string
 * per command and hands the pieces to PathParser together with this element. Clone parses the
 * stored XML element again under new attributes. Copy duplicates public property values, starts
 * the copy from a clone of InitPath and gives it an empty transform list.
 */
using System;
using System.Text;
using System.Xml;
using System.Drawing.Drawing2D;
using System.Collections;
using IxvoTran.Drawing;
namespace IxvoTran.Svg {
/// <summary>
/// SvgPath - class defining a path to be drawn on SVG surface.
/// </summary>
public class SvgPath : SvgElement {
private XmlElement xmlNode;
public SvgPath() {
}

public SvgPath(Svg parent, SvgElement prototype)
: base(parent) {
// The prototype's attributes become clone attributes, so they are in place when LoadFromXml runs
// later.
this.CloneAttributes = prototype.Attributes;
}

public SvgPath(Svg parent)
: base(parent) {
}
public override bool LoadFromXml(XmlElement xmlElement) {
this.xmlNode = xmlElement;
Path = CreatePath(xmlElement.GetAttribute("d"));
base.LoadFromXml(xmlElement);
return true;
}
public override SvgElement Clone(Hashtable attributes) {
SvgPath pathClone = new SvgPath(this.Parent);
// This shared reference is replaced as soon as LoadFromXml builds a new path from the d attribute.
pathClone.Path = Path;
pathClone.CloneAttributes = attributes;
pathClone.LoadFromXml(xmlNode);
return pathClone;
}

public override SvgElement Copy() {
SvgPath pathCopy = new SvgPath();
foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties()) {
pi.SetValue(pathCopy, pi.GetValue(this, null), null);
}
// The copy gets its own path object, taken from InitPath rather than Path, and a fresh transform
// list not shared with this element.
pathCopy.Path = (GraphicsPath)InitPath.Clone();
pathCopy.xmlNode = xmlNode;
pathCopy.TransformCommands = new ArrayList();
return pathCopy;
}
private GraphicsPath CreatePath(string d) {
System.Text.StringBuilder sb = new System.Text.StringBuilder(d);
// Exponent letters are rewritten to the *~* token before splitting, so no e or E reaches
// PathParser.
sb.Replace("e-", "*~*");
sb.Replace("E-", "*~*");
sb.Replace("e", "*~*");
sb.Replace("E", "*~*");
string[] commandStrings = new string[] {
" m", " M", " l", " L", " v", " V", " h", " H", " C", " c",
" s", " S", "Q", " q", " t", " T", " A", " a", " z", " Z" };
// A colon is put before each listed command, together with its leading space, and the split below
// cuts on it: "M 0 0 L 10 10" becomes "M 0 0" and " L 10 10".
foreach (string commandString in commandStrings) {
sb.Replace(commandString, ":" + commandString);
}
string[] commands = sb.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
PathParser pathCreator = new PathParser();
return pathCreator.Parse(commands, this);
}
}
}
