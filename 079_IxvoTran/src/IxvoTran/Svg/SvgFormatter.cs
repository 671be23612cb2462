/*
 * Turns GDI+ drawing values into text for SVG output and supplies the helpers that work out those
 * values. An instance is both IFormatProvider and ICustomFormatter, so a String.Format call given
 * it sends each placeholder to Format. Format scales numbers by UnitScale and factor, and appends
 * a unit suffix when the unit has one. Colors, pens, brushes and alignments are reduced to short
 * strings. Static helpers convert GraphicsUnit values through inches using a dpi read by native
 * calls, fill an XML hatch pattern, place an image inside bounds, and encode images as base64.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using IxvoTran.Drawing;
using IxvoTran.Svg;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace IxvoTran.Svg
{
internal sealed class  SvgFormatter: ICustomFormatter, IFormatProvider
{
		/// <summary>
		/// Built in the second constructor with only the decimal separator changed. Every numeric
		/// result of Format except pen widths uses it, so the separator passed in is what appears
		/// in the output text.
		/// </summary>
		public NumberFormatInfo  NumberFormat;
		/// <summary>
		/// Within this class these imports serve GetScreenDpi; GetActiveWindow also feeds the
		/// Graphics created in GetImageBounds.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint="GetDeviceCaps", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
		[return: 
		MarshalAsAttribute(UnmanagedType.I4)]
		public static extern int  GetDeviceCaps(IntPtr  hdc, [MarshalAsAttribute(UnmanagedType.I4)] int  index);
		[DllImport("User32.DLL", EntryPoint="GetActiveWindow", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
		[return: 
		MarshalAsAttribute(UnmanagedType.SysInt)]
		public static extern IntPtr  GetActiveWindow();
		[DllImport("User32.DLL", EntryPoint="GetDC", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
		[return: 
		MarshalAsAttribute(UnmanagedType.SysInt)]
		public static extern IntPtr  GetDC([MarshalAsAttribute(UnmanagedType.SysInt)] IntPtr  hwnd);
		[DllImport("user32.dll", EntryPoint="ReleaseDC", ExactSpelling=true, SetLastError=true, CallingConvention=CallingConvention.StdCall)]
		[return: 
		MarshalAsAttribute(UnmanagedType.I4)]
		internal static extern int  ReleaseDC([MarshalAsAttribute(UnmanagedType.SysInt)] IntPtr  hwnd, [MarshalAsAttribute(UnmanagedType.SysInt)] IntPtr  hdc);
/// <summary>
/// UnitScale becomes the size of one `unit` in pixels times the page scale. For example, Millimeter
/// at 96 dpi with PageScale 1 gives 96 / 25.4 ≈ 3.78. The decimal separator comes from YQM.U(1572)
/// and factor is 1.
/// </summary>
public  SvgFormatter(System.Drawing.Graphics  graphics, System.Drawing.GraphicsUnit  unit): this(GetUnitRatio(unit, System.Drawing.GraphicsUnit.Pixel) * graphics.PageScale, YQM.U(1572), unit, 1f)
{
}
/// <summary>
/// Format uses it to multiply numbers when the unit has no suffix, and FontScale uses it when the
/// unit has one. Both constructors assign it.
/// </summary>
public  float UnitScale = 1f / 12f;
/// <summary>
/// Multiplies the suffixed length output in Format and FontScale, and divides the fallback width
/// for zero-width pens.
/// </summary>
private  float  factor = 1f;
/// <summary>
/// NextId increments before returning, so a new instance hands out 257 first.
/// </summary>
private  long nextId = 256L;
/// <summary>
/// Chooses between two paths: units with a suffix get the suffix appended, and the others are
/// scaled by UnitScale instead.
/// </summary>
private  System.Drawing.GraphicsUnit  unit = System.Drawing.GraphicsUnit.Millimeter;
public  SvgFormatter(float unitScale, string decimalSeparator, System.Drawing.GraphicsUnit  unit, float factor)
{
this.UnitScale = unitScale;
this.unit = unit;
this.factor = factor;
this.NumberFormat = new NumberFormatInfo();
this.NumberFormat.NumberDecimalSeparator = decimalSeparator;
}
public static float DefaultSpacing = 5f;
/// <summary>
/// Measures a string of 100 copies of a fixed piece and one of 50 copies. It subtracts twice the
/// short width from the long width so that any fixed padding the measurement adds cancels out. The
/// leftover is spread over shortText.Length - 1. For example, widths 520 and 262 with
/// shortText.Length 50 give |520 - 524| / 49 ≈ 0.08. Any exception yields 0.
/// </summary>
public static float MeasureSpacing(GdiGraphics graphics, System.Drawing.Font  font)
{
string  longText = "";
string  shortText = "";
float functionReturnValue;
// A float, so the second loop's bound count / 2f is exactly 50.
float count = 100f;
try
{
int i = 0;
while (i < count)
{
longText += YQM.U(1251);
i++;
}
int j = 0;
while (j < count / 2f)
{
shortText += YQM.U(1251);
j++;
}
System.Drawing.SizeF  longSize = graphics.MeasureString(longText, font);
System.Drawing.SizeF  shortSize = graphics.MeasureString(shortText, font);
// Math.Abs keeps the result non-negative whichever string measures wider than the ratio predicts.
functionReturnValue = Math.Abs(longSize.Width - shortSize.Width * 2f) / (shortText.Length - 1);
}
catch (Exception)
{
functionReturnValue = 0f;
}
return functionReturnValue;
}
/// <summary>
/// Half the measured width of one fixed string, or 0 when measuring throws.
/// </summary>
public static float MeasureHalfTextWidth(GdiGraphics graphics, System.Drawing.Font  font)
{
float functionReturnValue;
try
{
functionReturnValue = graphics.MeasureString(YQM.U(196), font).Width / 2f;
}
catch (Exception)
{
functionReturnValue = 0f;
}
return functionReturnValue;
}
/// <summary>
/// True exactly when GetUnitSuffix yields non-empty text. Display, Document and World always yield
/// "", so they are false.
/// </summary>
public static bool HasUnitSuffix(System.Drawing.GraphicsUnit  unit)
{
return GetUnitSuffix(unit) != "";
}
/// <summary>
/// Display, Document, World and any value without a case return "", so HasUnitSuffix is false for
/// them.
/// </summary>
public static string GetUnitSuffix(System.Drawing.GraphicsUnit  unit)
{
string functionReturnValue = "";
switch (unit)
{
case System.Drawing.GraphicsUnit.Display:
{
functionReturnValue = "";
break;
}
case System.Drawing.GraphicsUnit.Document:
{
functionReturnValue = "";
break;
}
case System.Drawing.GraphicsUnit.Inch:
{
functionReturnValue = YQM.U(4683);
break;
}
case System.Drawing.GraphicsUnit.Millimeter:
{
functionReturnValue = YQM.U(4673);
break;
}
case System.Drawing.GraphicsUnit.Pixel:
{
functionReturnValue = YQM.U(4658);
break;
}
case System.Drawing.GraphicsUnit.Point:
{
functionReturnValue = YQM.U(4663);
break;
}
case System.Drawing.GraphicsUnit.World:
{
functionReturnValue = "";
break;
}
}
return functionReturnValue;
}
/// <summary>
/// Reads the dpi through native calls on every call.
/// </summary>
public static double  ConvertUnits(double  value, System.Drawing.GraphicsUnit  from, System.Drawing.GraphicsUnit  to, System.Drawing.GraphicsUnit  worldUnit)
{
return ConvertUnits(value, from, to, worldUnit, GetScreenDpi());
}
/// <summary>
/// Converts in two steps: first `from` to inches, then inches to `to`. For example, 10 mm is 10 /
/// 25.4 ≈ 0.394 in, which is × 72 ≈ 28.35 points. Pixels use dpi, so 48 px at 96 dpi is 0.5 in, or
/// 12.7 mm. A unit with no case leaves 0, and an exception is traced and also returns 0.
/// </summary>
public static double  ConvertUnits(double  value, System.Drawing.GraphicsUnit  from, System.Drawing.GraphicsUnit  to, System.Drawing.GraphicsUnit  worldUnit, float  dpi)
{
double functionReturnValue = 0d;
double inches = 0d;
try
{
// World is swapped for worldUnit before the equality test, so World and worldUnit count as the
// same unit and the value passes through unchanged.
from = from == System.Drawing.GraphicsUnit.World ? worldUnit : from;
to = to == System.Drawing.GraphicsUnit.World ? worldUnit : to;
if (to != from)
{
switch (from)
{
case System.Drawing.GraphicsUnit.Display:
{
inches = value / 75d;
break;
}
case System.Drawing.GraphicsUnit.Document:
{
inches = value / 300d;
break;
}
case System.Drawing.GraphicsUnit.Inch:
{
inches = value;
break;
}
case System.Drawing.GraphicsUnit.Millimeter:
{
inches = value / 25.4;
break;
}
case System.Drawing.GraphicsUnit.Pixel:
{
inches = value / dpi;
break;
}
case System.Drawing.GraphicsUnit.Point:
{
inches = value / 72d;
break;
}
}
switch (to) 
{
case System.Drawing.GraphicsUnit.Display:
{
functionReturnValue = inches * 75d;
break;
}
case System.Drawing.GraphicsUnit.Document:
{
functionReturnValue = inches * 300d;
break;
}
case System.Drawing.GraphicsUnit.Inch:
{
functionReturnValue = inches;
break;
}
case System.Drawing.GraphicsUnit.Millimeter:
{
functionReturnValue = inches * 25.4;
break;
}
case System.Drawing.GraphicsUnit.Pixel:
{
functionReturnValue = inches * dpi;
break;
}
case System.Drawing.GraphicsUnit.Point:
{
functionReturnValue = inches * 72d;
break;
}
}
}
else
{
functionReturnValue = value;
}
}
catch (Exception ex)
{
System.Diagnostics.Trace.WriteLine(ex.Message);
}
return functionReturnValue;
}
/// <summary>
/// The result starts as a fixed string, which is kept if formatting throws. System.Drawing's Color
/// equality also compares name and state, so an unnamed colour with zero alpha does not match
/// Color.Transparent here. It takes the R, G, B path, where alpha is not used.
/// </summary>
public static string  ColorToString(System.Drawing.Color  color)
{
 string functionReturnValue = YQM.U(5748);
try
{
if (color == System.Drawing.Color.Transparent)
{
functionReturnValue = YQM.U(511);
}
else
{
functionReturnValue = string.Format(YQM.U(5763), color.R, color.G, color.B);
}
}
catch (Exception ex)
{
System.Diagnostics.Trace.WriteLine(string.Format(YQM.U(2915), YQM.U(5802), ex.Message));
}
// Runs after the try, so it also sees the initial string. Only when the result equals this fixed
// text and alpha is zero is the text replaced.
if (functionReturnValue == YQM.U(5843)) 
{
if (color.A == 0)
{
functionReturnValue = YQM.U(511);
}
}
return functionReturnValue;
}
/// <summary>
/// Center, Far and Near each map to a fixed string; any other value gives "".
/// </summary>
public static string  AlignmentToString(System.Drawing.StringAlignment  alignment)
{
string functionReturnValue = "";
switch (alignment)
{
case System.Drawing.StringAlignment.Center:
{
functionReturnValue = YQM.U(5858);
break;
}
case System.Drawing.StringAlignment.Far:
{
functionReturnValue = YQM.U(5895);
break;
}
case System.Drawing.StringAlignment.Near:
{
functionReturnValue = YQM.U(5926);
break;
}
}
return functionReturnValue;
}
/// <summary>
/// First chooses path data, and for dashed and dotted styles a style string, all scaled by size.
/// Then, only when both pattern and document are non-null, it writes stroke and fill attributes on
/// the pattern and reuses or appends a child element whose data and style it sets. It returns that
/// child, or null when pattern or document is null. The ref parameter is never reassigned.
/// </summary>
public static  XmlNode CreateHatchPattern(System.Drawing.Drawing2D.HatchStyle  style, float  size, ref XmlNode pattern, XmlDocument  document, string  namespaceUri)
{
// All numbers are formatted with InvariantCulture, so the XML gets '.' as the decimal point
// whatever NumberFormat says. Stroke and fill both start at size; only HorizontalBrick changes
// fill.
string  pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(5961), size);
string  stroke = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(2462), size);
string  fill = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(2462), size);
string  pathStyle = "";
XmlNode pathNode = null;
switch (style)
{
case System.Drawing.Drawing2D.HatchStyle.Cross:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(5961), size);
break;
}
case System.Drawing.Drawing2D.HatchStyle.DashedHorizontal:
{
// Dash and gap are each a third of size, so size 9 gives 3 and 3.
pathStyle = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6028), size / 3f, size / 3f);
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6047), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.Horizontal:
case System.Drawing.Drawing2D.HatchStyle.LightHorizontal:
case System.Drawing.Drawing2D.HatchStyle.DarkHorizontal:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6047), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.HorizontalBrick:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6082), size, size / 2f);
stroke = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(2462), size);
fill = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(2462), size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.DashedVertical:
{
pathStyle = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6028), size / 3f, size / 3f);
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6149), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.Vertical:
case System.Drawing.Drawing2D.HatchStyle.LightVertical:
case System.Drawing.Drawing2D.HatchStyle.DarkVertical:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6149), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal:
case System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6184), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal:
{
pathStyle = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6028), size / 3f, size / 3f);
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6184), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal:
{
pathStyle = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6028), size / 3f, size / 3f);
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6215), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal:
case System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6215), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6244), size);
break;
}
case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6275), size);
break;
}
case System.Drawing.Drawing2D.HatchStyle.DiagonalCross:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6337), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.DottedGrid:
{
// Only the style is set, using three values of size / 5; the path data keeps the value from its
// declaration.
pathStyle = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6306), size / 5f, size / 5f, size / 5f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.Plaid:
case System.Drawing.Drawing2D.HatchStyle.Weave:
case System.Drawing.Drawing2D.HatchStyle.Sphere:
case System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal:
case System.Drawing.Drawing2D.HatchStyle.NarrowVertical:
case System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal:
case System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal:
case System.Drawing.Drawing2D.HatchStyle.Percent90:
case System.Drawing.Drawing2D.HatchStyle.Percent80:
case System.Drawing.Drawing2D.HatchStyle.Percent75:
case System.Drawing.Drawing2D.HatchStyle.Percent70:
case System.Drawing.Drawing2D.HatchStyle.Percent60:
case System.Drawing.Drawing2D.HatchStyle.Percent50:
case System.Drawing.Drawing2D.HatchStyle.Percent40:
case System.Drawing.Drawing2D.HatchStyle.Percent30:
case System.Drawing.Drawing2D.HatchStyle.Percent25:
case System.Drawing.Drawing2D.HatchStyle.Percent20:
case System.Drawing.Drawing2D.HatchStyle.Percent10:
// The order of arms in a C# switch does not affect matching, so Percent05 still reaches its own
// case below rather than this default.
default:
{
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(5961), size, size / 2f);
break;
}
case System.Drawing.Drawing2D.HatchStyle.Percent05:
{
// Uses the points at 0.4, 0.5, 0.6 and 0.5 of size, so size 10 gives 4, 5, 6 and 5.
pathData = string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(6400), size * 0.4f, size / 2f, size * 0.6f, size / 2f);
break;
}
}
if (pattern != null && document != null)
{
// Each attribute is created only when missing, so calling again on the same pattern overwrites
// values instead of adding duplicates.
if (pattern.Attributes[YQM.U(1257)] == null)
{
pattern.Attributes.Append(document.CreateAttribute(YQM.U(1257)));
}
pattern.Attributes[YQM.U(1257)].Value = stroke;
if (pattern.Attributes[YQM.U(1268)] == null)
{
pattern.Attributes.Append(document.CreateAttribute(YQM.U(1268)));
}
pattern.Attributes[YQM.U(1268)].Value = fill;
// The first child with the matching name is reused. Only when none exists is a new element in
// namespaceUri inserted after the last child.
foreach (XmlNode child in pattern.ChildNodes)
{
if (child.Name == YQM.U(2240))
{
pathNode = child;
break;
}
}
pathNode = pathNode == null ? pattern.InsertAfter(document.CreateNode(XmlNodeType.Element, YQM.U(2240), namespaceUri), pattern.LastChild) : pathNode;
if (pathNode != null)
{
if (pathNode.Attributes[YQM.U(2249)] == null)
{
pathNode.Attributes.Append(document.CreateAttribute(YQM.U(2249)));
}
pathNode.Attributes[YQM.U(2249)].Value = pathData;
// When pathStyle is empty, a style attribute already on a reused node is left as it was.
if (pathStyle != "")
{
if (pathNode.Attributes[YQM.U(478)] == null)
{
pathNode.Attributes.Append(document.CreateAttribute(YQM.U(478)));
}
pathNode.Attributes[YQM.U(478)].Value = pathStyle;
}
}
}
return pathNode;
}
/// <summary>
/// Gives the size of one `from` in `to` units, with World read as Pixel and the screen dpi used for
/// pixels. For example, Millimeter to Pixel at 96 dpi gives about 3.78, and equal units give 1
/// without any native call.
/// </summary>
public static float  GetUnitRatio(System.Drawing.GraphicsUnit  from, System.Drawing.GraphicsUnit  to)
{
if (from != to)
{
return (float)ConvertUnits((double)1, from, to, System.Drawing.GraphicsUnit.Pixel, GetScreenDpi());
}
else
{
return 1;
}
}
/// <summary>
/// Takes the device context of the active window and uses the GetDeviceCaps value for index 88 as
/// the dpi. It releases the context before returning. When the thread has no active window, hwnd is
/// zero and GetDC returns the screen's context.
/// </summary>
public static float  GetScreenDpi()
{
IntPtr  hwnd = GetActiveWindow();
IntPtr  hdc = GetDC(hwnd);
float dpi = GetDeviceCaps(hdc, 88);
int released = ReleaseDC(hwnd, hdc);
return dpi;
}
/// <summary>
/// Starts from factor and multiplies by UnitScale only when the unit has a suffix, the opposite
/// choice from the plain numeric scaling in Format.
/// </summary>
internal float  FontScale
{
get
{
float scale = factor;
if (HasUnitSuffix(this.unit))
{
scale *= this.UnitScale;
}
return scale;
}
}
/// <summary>
/// Works out the image's natural size on the screen, then positions it, or resizes it for Fit and
/// Stretch, inside bounds according to align. Results go out through the ref parameters. It returns
/// false for empty bounds, an align without a case, or any exception; on empty bounds the refs are
/// left untouched. The Graphics made here is disposed in finally on every path.
/// </summary>
public static bool  GetImageBounds(System.Drawing.Image  image, System.Drawing.RectangleF bounds, ImageAlign  align, ref float  width, ref float  height, ref float  x, ref float  y)
{
System.Drawing.Graphics  graphics = null;
try
{
if (bounds.Equals(System.Drawing.RectangleF.Empty))
{
return false;
}
x = 0f;
y = 0f;
graphics = System.Drawing.Graphics.FromHwnd(GetActiveWindow());
PrepareGraphics(graphics);
// Pixels divided by the image resolution give inches, and those are scaled to screen pixels. For
// example, 300 px at 150 dpi on a 96 dpi screen is 2 in, giving 192.
System.Drawing.RectangleF  imageRect = System.Drawing.RectangleF.FromLTRB(0f, 0f, image.Size.Width / image.HorizontalResolution * graphics.DpiX * graphics.PageScale, image.Size.Height / image.VerticalResolution * graphics.DpiY * graphics.PageScale);
System.Drawing.RectangleF  deviceRect = TransformToDevice(graphics, imageRect);
width = deviceRect.Width;
height = deviceRect.Height;
switch (align)
{
case ImageAlign.TopLeft:
{
x = bounds.Left;
y = bounds.Top;
break;
}
case ImageAlign.BottomLeft:
{
x = bounds.Left;
y = bounds.Bottom - height;
break;
}
case ImageAlign.TopRight:
{
x = bounds.Right - width;
y = bounds.Top;
break;
}
case ImageAlign.BottomRight:
{
x = bounds.Right - width;
y = bounds.Bottom - height;
break;
}
case ImageAlign.Center:
{
// For example, bounds from 0 to 100 with width 40 gives x = 30.
x = (bounds.Right + bounds.Left - width) / 2f;
y = (bounds.Bottom + bounds.Top - height) / 2f;
break;
}
case ImageAlign.TopCenter:
{
x = (float)(bounds.X + bounds.Width / 2f - width / 2f);
y = bounds.Y;
break;
}
case ImageAlign.BottomCenter:
{
x = (float)(bounds.X + bounds.Width / 2f - width / 2f);
y = bounds.Bottom - height;
break;
}
case ImageAlign.MiddleLeft:
{
x = bounds.X;
y = bounds.Y + bounds.Height / 2f - height / 2f;
break;
}
case ImageAlign.MiddleRight:
{
x = bounds.Right - width;
y = bounds.Y + bounds.Height / 2f - height / 2f;
break;
}
// Compares aspect ratios. When the bounds are relatively wider, the image takes the full height
// and is centred across. Otherwise it takes the full width and is centred down. For example,
// 200×100 bounds with a 50×50 image give 100×100 at x = 50, y = top. Zero-height bounds keep the
// natural size at 0, 0.
case ImageAlign.Fit:
{
float boundsHeight = bounds.Bottom - bounds.Top;
float boundsWidth = bounds.Right - bounds.Left;
if (boundsHeight != 0f)
{
float ratio1 = boundsWidth / boundsHeight;
float ratio2 = width / height;
if (ratio1 > ratio2)
{
height = boundsHeight;
width = ratio2 * height;
y = bounds.Top;
x = (bounds.Right + bounds.Left - width) / 2f;
}
else
{
width = boundsWidth;
// With a zero-width image only the width changes, and x and y stay at 0.
if (ratio2 != 0f)
{
height = width / ratio2;
x = bounds.Left;
y = (bounds.Bottom + bounds.Top - height) / 2f;
}
}
}
break;
}
case ImageAlign.Stretch:
{
width = bounds.Right - bounds.Left;
height = bounds.Bottom - bounds.Top;
x = bounds.Left;
y = bounds.Top;
break;
}
// Keeps the natural size and anchors it at the top-left corner.
case ImageAlign.Tile:
{
x = bounds.Left;
y = bounds.Top;
break;
}
default:
{
return false;
}
}
return true;
}
catch (Exception ex)
{
System.Diagnostics.Trace.WriteLine(string.Format(YQM.U(2915), YQM.U(6439), ex.Message));
return false;
}
finally
{
if (graphics != null)
{
graphics.Dispose();
}
}
}
public static void  PrepareGraphics(System.Drawing.Graphics  graphics)
{
}
/// <summary>
/// Maps all four corners from world to device space, but only corners 0 and 2 define the returned
/// rectangle.
/// </summary>
public static System.Drawing.RectangleF  TransformToDevice(System.Drawing.Graphics  graphics, System.Drawing.RectangleF  rect)
{
System.Drawing.PointF[] points = new System.Drawing.PointF[]{new System.Drawing.PointF(rect.Left, rect.Top), new System.Drawing.PointF(rect.Right, rect.Top), new System.Drawing.PointF(rect.Right, rect.Bottom), new System.Drawing.PointF(rect.Left, rect.Bottom)};
graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.World, System.Drawing.Drawing2D.CoordinateSpace.Device, points);
return System.Drawing.RectangleF.FromLTRB(points[0].X, points[0].Y, points[2].X, points[2].Y);
}
/// <summary>
/// Saves the image as PNG to memory and returns those bytes as base64. A null image, or one that
/// fails to save, gives null, and the failure is traced.
/// </summary>
public static string  ImageToBase64(System.Drawing.Image  image)
{
if (image == null)
{
return null;
}
try
{
System.IO.MemoryStream  stream = new System.IO.MemoryStream();
image.Save(stream, ImageFormat.Png);
return Convert.ToBase64String(stream.ToArray());
}
catch (Exception ex)
{
System.Diagnostics.Trace.WriteLine(string.Format(YQM.U(2915), YQM.U(6484), ex.Message));
return null;
}
}
/// <summary>
/// The int casts truncate toward zero, so (2.7, -1.5) becomes (2, -1).
/// </summary>
public static System.Drawing.Point[] ToPoints(System.Drawing.PointF[] points)
{
System.Collections.ArrayList  list = new System.Collections.ArrayList();
foreach (System.Drawing.PointF point in points)
{
int index = list.Add(new System.Drawing.Point((int)point.X, (int)point.Y));
}
return list.ToArray(typeof(System.Drawing.Point)) as System.Drawing.Point[];
}
/// <summary>
/// Each int converts exactly to float. A null array throws at foreach.
/// </summary>
public static System.Drawing.PointF[] ToPointsF(System.Drawing.Point[] points)
{
System.Collections.ArrayList  list = new System.Collections.ArrayList();
foreach (System.Drawing.Point point in points)
{
int index = list.Add(new System.Drawing.PointF(point.X, point.Y));
}
return list.ToArray(typeof(System.Drawing.PointF)) as System.Drawing.PointF[];
}
/// <summary>
/// Matches exact types only, so decimal, bool and enum types return false while char counts as
/// numeric.
/// </summary>
public static bool  IsNumericType(System.Type  type)
{
if (type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong) || type == typeof(short) || type == typeof(ushort) || type == typeof(byte) || type == typeof(sbyte) || type == typeof(char) || type == typeof(float) || type == typeof(double))
{
return true;
}
return false;
}
/// <summary>
/// A null pen gives Transparent, and a pen with a brush takes that brush's colour. Any exception,
/// including GetBrushColor's rejection of other brush types, is traced and yields Transparent.
/// </summary>
public static System.Drawing.Color  GetPenColor(System.Drawing.Pen  pen)
{
System.Drawing.Color functionReturnValue = System.Drawing.Color.Transparent;
try
{
if (pen != null)
{
functionReturnValue = pen.Brush == null ? pen.Color : GetBrushColor(pen.Brush);
}
}
catch (Exception ex)
{
functionReturnValue = System.Drawing.Color.Transparent;
System.Diagnostics.Trace.WriteLine(ex.Message);
}
return functionReturnValue;
}
/// <summary>
/// Reduces each brush to one colour. A solid brush gives its colour, a linear gradient its first
/// interpolation or end colour, a hatch its background, and a path gradient its centre. A texture
/// brush gives white, and any other brush throws ArgumentException.
/// </summary>
public static System.Drawing.Color  GetBrushColor(System.Drawing.Brush  brush)
{
System.Drawing.Color functionReturnValue;
if (brush is System.Drawing.SolidBrush)
{
functionReturnValue = (brush as System.Drawing.SolidBrush).Color;
}
else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
{
bool hasInterpolationColors = false;
try
{
// Reading InterpolationColors can throw, so a failure here falls back to LinearColors.
hasInterpolationColors = !(((System.Drawing.Drawing2D.LinearGradientBrush)brush).InterpolationColors == null);
}
catch (Exception)
{
hasInterpolationColors = false;
}
if (hasInterpolationColors)
{
functionReturnValue = (brush as System.Drawing.Drawing2D.LinearGradientBrush).InterpolationColors.Colors[0];
}
else
{
functionReturnValue = (brush as System.Drawing.Drawing2D.LinearGradientBrush).LinearColors[0];
}
}
else if (brush is System.Drawing.Drawing2D.HatchBrush)
{
functionReturnValue = (brush as System.Drawing.Drawing2D.HatchBrush).BackgroundColor;
}
else if (brush is System.Drawing.Drawing2D.PathGradientBrush)
{
functionReturnValue = (brush as System.Drawing.Drawing2D.PathGradientBrush).CenterColor;
}
else if (brush is System.Drawing.TextureBrush)
{
functionReturnValue = System.Drawing.Color.White;
}
else
{
throw new ArgumentException(YQM.U(6509));
}
return functionReturnValue;
}
/// <summary>
/// Tests bit 128 of the last point type; a path with no points fails on the index.
/// </summary>
public static bool  IsClosed(System.Drawing.Drawing2D.GraphicsPath  path)
{
return (path.PathTypes[path.PathTypes.Length - 1] & 128) != 0;
}
/// <summary>
/// Increments before returning, so after ResetID the next id is 1.
/// </summary>
public long  NextId()
{
return this.nextId = this.nextId + 1;
}
public void  ResetID()
{
this.nextId = 0;
}
/// <summary>
/// Returning this for ICustomFormatter is what routes every placeholder of a String.Format call
/// into Format. All other requests go to the current culture.
/// </summary>
public object  GetFormat(Type  argType)
{
if (argType == typeof(ICustomFormatter))
{
return this;
}
return System.Globalization.CultureInfo.CurrentCulture.GetFormat(argType);
}
/// <summary>
/// A trimmed format string is first matched against six fixed names, each handling one argument
/// type and falling back to ToString. Numeric arguments then go to double and may be scaled by two
/// further names. Other IFormattable values use their own ToString. Every path dereferences the
/// argument, so a null argument throws.
/// </summary>
public string  Format(string  formatString, object  argToBeFormatted, IFormatProvider  provider)
{
if (formatString != null)
{
if (formatString.Trim() == YQM.U(6570))
{
if (IsNumericType(argToBeFormatted.GetType()))
{
return string.Format(YQM.U(6575), argToBeFormatted);
}
else
{
return argToBeFormatted.ToString();
}
}
else if (formatString.Trim() == YQM.U(6588))
{
if (argToBeFormatted is System.Drawing.StringAlignment)
{
return string.Format(YQM.U(2462), AlignmentToString((System.Drawing.StringAlignment)argToBeFormatted));
}
else
{
return argToBeFormatted.ToString();
}
}
else if (formatString.Trim() == YQM.U(6595))
{
if (argToBeFormatted is System.Drawing.Color)
{
return string.Format(YQM.U(2462), ColorToString((System.Drawing.Color)argToBeFormatted));
}
else
{
return argToBeFormatted.ToString();
}
}
else if (formatString.Trim() == YQM.U(6602))
{
if (argToBeFormatted is System.Drawing.Pen)
{
return string.Format(YQM.U(2462), ColorToString(GetPenColor(argToBeFormatted as System.Drawing.Pen)));
}
else
{
return argToBeFormatted.ToString();
}
}
else if (formatString.Trim() == YQM.U(6611))
{
if (argToBeFormatted is System.Drawing.Brush)
{
return string.Format(YQM.U(2462), ColorToString(GetBrushColor(argToBeFormatted as System.Drawing.Brush)));
}
else
{
return argToBeFormatted.ToString();
}
}
else if (formatString.Trim() == YQM.U(6620))
{
if (argToBeFormatted is System.Drawing.Pen)
{
// A zero-width pen gets 1 / UnitScale / factor when the unit has a suffix, so with UnitScale 4 and
// factor 1 the result is 0.25; otherwise it gets 1. InvariantCulture is used here, not
// NumberFormat.
return string.Format(System.Globalization.CultureInfo.InvariantCulture, YQM.U(2462), (argToBeFormatted as System.Drawing.Pen).Width == 0f ? HasUnitSuffix(unit) ? 1f / this.UnitScale / factor : 1f : (argToBeFormatted as System.Drawing.Pen).Width);
}
else
{
return argToBeFormatted.ToString();
}
}
}
// Stays 0 if the conversion below throws, so a failed conversion still formats as zero.
double  number = 0d;
if (IsNumericType(argToBeFormatted.GetType()))
{
try
{
if (argToBeFormatted is float)
{
number = (float)argToBeFormatted;
}
else if (argToBeFormatted is double)
{
number = (double)argToBeFormatted;
}
else if (argToBeFormatted is long)
{
number = (long)argToBeFormatted;
}
else
{
// Numeric types other than float, double and long are converted to double.
number = argToBeFormatted is char ? (char)argToBeFormatted : Convert.ToDouble(argToBeFormatted);
}
}
catch (Exception ex)
{
System.Diagnostics.Trace.WriteLine(ex.Message);
}
if (formatString != null)
{
if (formatString.Trim() == YQM.U(6629))
{
// Scales by UnitScale only for units without a suffix, and factor is not applied. For example, 10
// with UnitScale 0.5 gives 5.
return string.Format(NumberFormat, YQM.U(2462), number * (HasUnitSuffix(unit) ? 1f : UnitScale));
}
else if (formatString.Trim() == YQM.U(6632))
{
// Multiplies by factor, and also by UnitScale when there is no suffix, then appends the suffix
// when there is one. For example, 3 with factor 2 in a suffixed unit gives 6 followed by the
// suffix.
return string.Format(NumberFormat, YQM.U(6637), number * factor * (HasUnitSuffix(unit) ? 1f : UnitScale), HasUnitSuffix(unit) ? GetUnitSuffix(unit) : "");
}
}
// Reached for a null or unmatched format string, and writes the number unscaled.
return string.Format(NumberFormat, YQM.U(2462), number);
}
else if (argToBeFormatted is IFormattable)
{
// Non-numeric formattables such as decimal or DateTime keep the caller's format and provider.
return (argToBeFormatted as IFormattable).ToString(formatString, provider);
}
else
{
return argToBeFormatted.ToString();
}
}
}

}
