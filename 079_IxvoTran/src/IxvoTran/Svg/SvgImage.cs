using System.IO;
using System.Net;
using System.Drawing;
using System.Xml;
using System;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
namespace IxvoTran.Svg {
public class SvgImage : SvgElement {
private float x;
private float y;
private float width;
private float height;
private string xlink;
private bool useHttp;
private bool isBase64;
private Image image;
#region Constructor
public SvgImage(Svg parent)
: base(parent) {
}
#endregion
#region Methods
/// <summary>
/// Initializes this image from an XmlNode.
/// </summary>
/// <param name="xmlElement">XmlElement containing the image's data</param>
public virtual bool LoadFromXml(XmlElement xmlElement) {
X = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("x"), 0);
Y = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("y"), 0);
Width = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("width"), 0);
Height = SvgHelper.ParseLengthOrDefault(xmlElement.GetAttribute("height"), 0);
if (xmlElement.HasAttribute("xlink:href"))
XLink = xmlElement.GetAttribute("xlink:href");
else
XLink = xmlElement.GetAttribute("href");
useHttp = XLink.IndexOf("http") == 0;
isBase64 = XLink.IndexOf("data:image") == 0;
if (XLink.Substring(XLink.LastIndexOf('.') + 1) != "svg") {
if (isBase64)
image = GetBase64Image(XLink);
else if (useHttp)
image = DownloadImage(XLink);
else if (File.Exists(XLink))
image = Image.FromFile(XLink);
}
base.LoadFromXml(xmlElement);
return true;
}
/// <summary>
/// Gets the bounds of the <see cref="SvgImage"/>.
/// </summary>
public override RectangleF GetBounds() {
return new RectangleF(x, y, width, height);
}
/// <summary>
/// Downloads an image from the specified URL.
/// </summary>
/// <param name="_URL">Specifies the link to the image.</param>
private Image DownloadImage(string _URL) {
Image _tmpImage = null;
try {
// Open a connection
HttpWebRequest _HttpWebRequest = (HttpWebRequest)WebRequest.Create(_URL);
_HttpWebRequest.AllowWriteStreamBuffering = true;
_HttpWebRequest.Timeout = 30000;
using (HttpWebResponse _HttpWebResponse = (HttpWebResponse)_HttpWebRequest.GetResponse()) {
// Request response:
Stream _Stream = _HttpWebResponse.GetResponseStream();
MemoryStream _Memory = new MemoryStream();
_Stream.CopyTo(_Memory);
// Create a new bitmap from the response
_tmpImage = Image.FromStream(_Memory);
_HttpWebResponse.Close();
}
} catch {
return null;
}
return _tmpImage;
}
/// <summary>
/// Draws this image.
/// </summary>
/// <param name="g">The graphics used to draw this image.</param>
internal void DrawImage(IxvoTran.Drawing.IGraphics g) {
if (image != null) {
GraphicsState state = g.Save();
Matrix m = TransformHelper.SvgMatrix(this, true, false);
m.Multiply(g.Transform, MatrixOrder.Append);
g.Transform = m;
g.DrawImage(image, X, Y, Width, Height);
g.Restore(state);
}
}
private Image GetBase64Image(string str) {
string imageStr = "base64,";
string tmpStr = str;
int i = str.IndexOf(imageStr);
if (i > -1)
tmpStr = tmpStr.Substring(i + imageStr.Length);
try {
MemoryStream mem = new MemoryStream(System.Convert.FromBase64String(tmpStr), false); //parse from string to memStream.
Image image = Image.FromStream(mem); //parse from memStream to image.
return image;
} catch {
return null;
}
}
#endregion
#region Properties
/// <summary>
/// Gets or sets the X-ordinate of  this image's bounding rectangle's upper-left corner.
/// </summary>
public float X {
get { return x; }
set { x = value; }
}
/// <summary>
/// Gets or sets the Y-ordinate of this image's bounding rectangle's upper-left corner.
/// </summary>
public float Y {
get { return y; }
set { y = value; }
}
/// <summary>
/// Gets or sets the width of this image's bounding rectangle.
/// </summary>
public float Width {
get { return width; }
set { width = value; }
}
/// <summary>
/// Gets or sets the height of this image's bounding rectangle.
/// </summary>
public float Height {
get { return height; }
set { height = value; }
}
/// <summary>
/// Gets or sets a fully qualified or relative to the SVG file URI reference to an external resource.
/// </summary>
public string XLink {
get { return xlink; }
set { xlink = value; }
}
#endregion
}
}
