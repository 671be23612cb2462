using IxvoTran.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using DrawingBrush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using Margins = IxvoTran.Reporting.Margins;

/// <summary>
/// Static drawing, geometry, conversion and property-access helpers shared by the report designer.
/// </summary>
internal static class DrawingHelpers
{
  public static void DrawImageAligned(Graphics graph, Image image, RectangleF rect, ImageAlign imgAlign)
  {
	DrawImageAlignedRotated(graph, image, rect, imgAlign, 0, System.Drawing.Point.Empty);
  }

  /// <summary>
  /// Draws the image at the position chosen by imgAlign inside rect, optionally rotated by angle
  /// degrees around angleCenter; the graphics transform is rotated and then rotated back, so the
  /// caller's transform is left as it was apart from floating-point drift.
  /// </summary>
  public static void DrawImageAlignedRotated(Graphics graph, 
	Image image, RectangleF rect, ImageAlign imgAlign, float angle, 
	System.Drawing.Point angleCenter)
  {
	ImageAlign alignFlags = imgAlign;
	float x = 0;
	float y = 0;
	int repY = 0;
	int repX = 0;

	// Image size converted from its own resolution to the target device, so a 100 pixel image at
	// 200 DPI on a 96 DPI surface with PageScale 1 is drawn 48 units wide.
	RectangleF imageSize = RectangleF.FromLTRB(0, 0,
	  (image.Size.Width / image.HorizontalResolution) * graph.DpiX * graph.PageScale,
	  (image.Size.Height / image.VerticalResolution) * graph.DpiY * graph.PageScale);
	float imgWidth = imageSize.Width;
	float imgHeight = imageSize.Height;

	switch (alignFlags)
	{                                                                
	  case ImageAlign.TopLeft:
		x = rect.Left;
		y = rect.Top;
		break;
	  case ImageAlign.BottomLeft:
		x = rect.Left;
		y = rect.Bottom - imgHeight;
		break;
	  case ImageAlign.TopRight:
		x = rect.Right - imgWidth;
		y = rect.Top;
		break;
	  case ImageAlign.BottomRight:
		x = rect.Right - imgWidth;
		y = rect.Bottom - imgHeight;
		break;
	  case ImageAlign.Center:
		x = (rect.Right + rect.Left - imgWidth) / 2;
		y = (rect.Bottom + rect.Top - imgHeight) / 2;
		break;
	  case ImageAlign.TopCenter:
		x = (rect.X + rect.Width / 2) - (imgWidth / 2);
		y = rect.Y;
		break;
	  case ImageAlign.BottomCenter:
		x = (rect.X + rect.Width / 2) - (imgWidth / 2);
		y = rect.Bottom - imgHeight;
		break;
	  case ImageAlign.MiddleLeft:
		x = rect.X;
		y = rect.Y + (rect.Height / 2) - (imgHeight / 2);
		break;
	  case ImageAlign.MiddleRight:
		x = rect.Right - imgWidth;
		y = rect.Y + (rect.Height / 2) - (imgHeight / 2);
		break;
	  case ImageAlign.Fit:
		float rectHeight = rect.Bottom - rect.Top;
		float rectWidth = rect.Right - rect.Left;

		// A zero-height rect would divide by zero, so Fit then leaves x and y at 0 and keeps the
		// natural size.
		if (rectHeight != 0)
		{
		  float rectAR = rectWidth / rectHeight;
		  float imgAR = imgWidth / imgHeight;

		  // A wider rect than the image means height is the limit: the image fills the height and
		  // is centred horizontally.
		  if (rectAR > imgAR) //height is restricting resize
		  {
			// Truncated to whole units, so Fit can leave up to one unit uncovered on each axis.
			imgHeight = (int)rectHeight;
			imgWidth = (int)(imgAR * (float)imgHeight);

			y = rect.Top;
			x = (rect.Right + rect.Left - imgWidth) / 2;
		  }
		  else //width is restricting
		  {
			imgWidth = (int)rectWidth;
			// A zero image aspect ratio cannot set a height; the image is then drawn at the rect
			// width and its natural height at the origin.
			if (imgAR != 0)
			{
			  imgHeight = (int)(imgWidth / imgAR);

			  x = rect.Left;
			  y = (rect.Bottom + rect.Top - imgHeight) / 2;
			}
		  }
		}
		break;
	  case ImageAlign.Stretch:
		imgWidth = rect.Right - rect.Left;
		imgHeight = rect.Bottom - rect.Top;
		x = rect.Left;
		y = rect.Top;
		break;
	  case ImageAlign.Tile:
		x = rect.Left;
		y = rect.Top;
		// One extra tile per axis covers the partial tile at the right and bottom edges; for a 250
		// wide rect and 100 wide tiles this gives 3 tiles. Nothing clips the overflow, so the
		// caller should set a clip if the tiles must stay inside rect.
		repX = (int)((rect.Right - rect.Left)/imgWidth) + 1;
		repY = (int)((rect.Bottom - rect.Top)/imgHeight) + 1;
		break;
	}

	PointF pt = new PointF(x, y);
	x = pt.X;
	y = pt.Y;

	// Tiling is drawn separately because it repeats the image instead of drawing it once with a
	// computed size.
	if (alignFlags != ImageAlign.Tile)
	{
	  if (angle != 0)
	  {
		graph.TranslateTransform(angleCenter.X, angleCenter.Y);
		graph.RotateTransform(angle);
		graph.TranslateTransform(-angleCenter.X, -angleCenter.Y);
	  }

	  graph.DrawImage(image, x, y, imgWidth, imgHeight);

	  if (angle != 0)
	  {
		graph.TranslateTransform(angleCenter.X, angleCenter.Y);
		graph.RotateTransform(-angle);
		graph.TranslateTransform(-angleCenter.X, -angleCenter.Y);
	  }
	}
	else
	{
	  // Tile sizes are rounded up to whole units so neighbouring tiles overlap rather than leave
	  // hairline gaps.
	  RectangleF orig = RectangleF.FromLTRB(0, 0,
		(float)Math.Ceiling((image.Size.Width / image.HorizontalResolution) * graph.DpiX * graph.PageScale),
		(float)Math.Ceiling((image.Size.Height / image.VerticalResolution) * graph.DpiY * graph.PageScale));
	  float origWidth = orig.Width;
	  float origHeight = orig.Height;

	  if (angle != 0)
	  {
		graph.TranslateTransform(angleCenter.X, angleCenter.Y);
		graph.RotateTransform(angle);
		graph.TranslateTransform(-angleCenter.X, -angleCenter.Y);
	  }

	  for (int i = 0; i < repX; i++)
		for (int j = 0; j < repY; j++)
		  graph.DrawImage(image, x + i * origWidth, y + j * origHeight, origWidth, origHeight);

	  if (angle != 0)
	  {
		graph.TranslateTransform(angleCenter.X, angleCenter.Y);
		graph.RotateTransform(-angle);
		graph.TranslateTransform(-angleCenter.X, -angleCenter.Y);
	  }
	}
  }

  /// <summary>
  /// Rounds value to the nearest multiple of step, with ties going to the even multiple: 25 with
  /// step 10 gives 20 and 35 gives 40. A zero step returns the value unchanged.
  /// </summary>
  public static float RoundToGrid(float value, float step)
  {
	if (step == 0) return value;
	return (float)Math.Round(value / step, MidpointRounding.ToEven) * step;
  }

  public static PointF SnapPointToPixels(PointF pt, Graphics graphics)
  {
	return SnapRectangleToPixels(new RectangleF(pt, SizeF.Empty), graphics).Location;
  }

  /// <summary>
  /// Grows rc in world coordinates until its edges fall on whole device pixels, so one-pixel lines
  /// drawn along it stay crisp. The rectangle only ever grows, because the top-left corner is
  /// floored and the bottom-right corner is ceiled.
  /// </summary>
  public static RectangleF SnapRectangleToPixels(RectangleF rc, Graphics graphics)
  {
	PointF[] points = new PointF[] { 
	  new PointF(rc.Left, rc.Top),
	  new PointF(rc.Right, rc.Bottom) 
	};

	graphics.TransformPoints(
	  CoordinateSpace.Device,
	  CoordinateSpace.World,
	  points);

	// adjust points to crop at pixel borders
	points[0].X = (int)Math.Floor(points[0].X);
	points[0].Y = (int)Math.Floor(points[0].Y);

	points[1].X = (int)Math.Ceiling(points[1].X);
	points[1].Y = (int)Math.Ceiling(points[1].Y);

	graphics.TransformPoints(
	  CoordinateSpace.World,
	  CoordinateSpace.Device,
	  points);

	return new RectangleF(
	   points[0].X,
	   points[0].Y,
	   points[1].X - points[0].X,
	   points[1].Y - points[0].Y);
  }

  /// <summary>
  /// Same as the Graphics overload, for the IGraphics abstraction.
  /// </summary>
  public static PointF SnapPointToPixels(PointF pt, IGraphics graphics)
  {
	return SnapRectangleToPixels(new RectangleF(pt, SizeF.Empty), graphics).Location;
  }

  public static RectangleF SnapRectangleToPixels(RectangleF rc, IGraphics graphics)
  {
	PointF[] points = new PointF[] { 
	  new PointF(rc.Left, rc.Top),
	  new PointF(rc.Right, rc.Bottom) 
	};

	graphics.TransformPoints(
	  CoordinateSpace.Device,
	  CoordinateSpace.World,
	  points);

	// adjust points to crop at pixel borders
	points[0].X = (int)Math.Floor(points[0].X);
	points[0].Y = (int)Math.Floor(points[0].Y);

	points[1].X = (int)Math.Ceiling(points[1].X);
	points[1].Y = (int)Math.Ceiling(points[1].Y);

	graphics.TransformPoints(
	  CoordinateSpace.World,
	  CoordinateSpace.Device,
	  points);

	return new RectangleF(
	   points[0].X,
	   points[0].Y,
	   points[1].X - points[0].X,
	   points[1].Y - points[0].Y);
  }

  /// <summary>
  /// A positive factor moves each channel toward 255 by that fraction and a negative one moves it
  /// toward 0; factors are clamped to -1..1. A factor of 0.5 turns R 100 into 177. Alpha is dropped
  /// and the result is opaque.
  /// </summary>
  public static Color AdjustBrightness(Color color, float factor)
  {
	float r = (float)color.R;
	float g = (float)color.G;
	float b = (float)color.B;

	if (factor > 0.0f)
	{
	  if (factor > 1.0f) factor = 1.0f;
	  float rdif = (255 - r) * factor;
	  float gdif = (255 - g) * factor;
	  float bdif = (255 - b) * factor;
	  return Color.FromArgb(
		(int)Math.Min(255f, r + rdif),
		(int)Math.Min(255f, g + gdif),
		(int)Math.Min(255f, b + bdif));
	}

	if (factor < -1.0f) factor = -1;
	float rlum = r * factor;
	float glum = g * factor;
	float blum = b * factor;
	return Color.FromArgb(
	  (int)Math.Max(0f, r + rlum), 
	  (int)Math.Max(0f, g + glum), 
	  (int)Math.Max(0f, b + blum));
  }

  /// <summary>
  /// Returns the executing assembly's product attribute, or an empty string when the attribute is
  /// absent.
  /// </summary>
  public static string GetProductName()
  {
	string voUnit = "";

	object[] attr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
	if (attr.Length > 0)
	{
	  if (attr[0] is AssemblyProductAttribute)
		voUnit = (attr[0] as AssemblyProductAttribute).Product;
	}

	return voUnit;
  }

  public static string GetCompanyName()
  {
	string voUnit = "";

	object[] attr = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
	if (attr.Length > 0)
	{
	  if (attr[0] is AssemblyCompanyAttribute)
		voUnit = (attr[0] as AssemblyCompanyAttribute).Company;
	}

	return voUnit;
  }

  /// <summary>
  /// Compares the edges with a 0.00001 tolerance so rounding noise from transforms does not count
  /// as a change.
  /// </summary>
  public static bool RectanglesEqual(RectangleF r1, RectangleF r2)
  {
	if (Math.Abs(r1.Left - r2.Left) < 0.00001 &&
	  Math.Abs(r1.Top - r2.Top) < 0.00001 &&
	  Math.Abs(r1.Right - r2.Right) < 0.00001 &&
	  Math.Abs(r1.Bottom - r2.Bottom) < 0.00001)
	  return true;

	return false;
  }

  public static PointF GetCenter(RectangleF rc)
  {
	return new PointF(rc.X + rc.Width / 2, rc.Y + rc.Height / 2);
  }

  /// <summary>
  /// Calculates the four points of the rectangle.
  /// </summary>
  /// <param name="rc">Source rectangle.</param>
  /// <returns>Rectangle corners in the order
  /// top-left, top-right, bottom-right, bottom-left.</returns>
  /// <remarks>This method DOES NOT modify the corners of the 
  /// source rectangle.</remarks>
  public static PointF[] GetCorners(RectangleF rc)
  {
	PointF[] points = new PointF[]
	{ 
	  new PointF(rc.Left, rc.Top), 
	  new PointF(rc.Right, rc.Top), 
	  new PointF(rc.Right, rc.Bottom),
	  new PointF(rc.Left, rc.Bottom) 
	};

	return points;
  }

  /// <summary>
  /// Calculates a rectangle that encompasses four points.
  /// </summary>
  /// <param name="points">The four corners of a rectangle.</param>
  /// <returns>A rectangle that encompasses the specified points.</returns>
  public static RectangleF GetBoundsOfPoints(PointF[] points)
  {
	// Only the first four points are read; a shorter array throws and extra points are ignored.
	float left = Math.Min(points[0].X, Math.Min(points[1].X, Math.Min(points[2].X, points[3].X)));
	float top = Math.Min(points[0].Y, Math.Min(points[1].Y, Math.Min(points[2].Y, points[3].Y)));
	float right = Math.Max(points[0].X, Math.Max(points[1].X, Math.Max(points[2].X, points[3].X)));
	float bottom = Math.Max(points[0].Y, Math.Max(points[1].Y, Math.Max(points[2].Y, points[3].Y)));
	return RectangleF.FromLTRB(left, top, right, bottom);
  }

  /// <summary>
  /// Transform the values of an array of points by adding 
  /// delta X and Y values to each point.
  /// </summary>
  /// <param name="points">An array of Point structures that 
  /// represents the points to translate. </param>
  /// <param name="dx">The value to add to the x-coordinate 
  /// of the points in the array  </param>
  /// <param name="dy">The value to add to the y-coordinate 
  /// of the points in the array</param>
  public static void OffsetPoints(PointF[] points, float dx, float dy)
  {
	for (int i = 0; i < points.Length; i++)
	{
	  PointF pt = points[i];
	  pt.X += dx;
	  pt.Y += dy;
	  points[i] = pt;
	}
  }

  /// <summary>
  /// Gets rectangle that encompasses a rotated rectangle.
  /// </summary>
  /// <param name="r">Input rectangle (not rotated.)</param>
  /// <param name="angle">Rotation angle.</param>
  /// <returns>A rectangle big enough to encompass the rotated rectangle.
  /// If the rotation angle is 0 the result is the original rectangle.
  /// </returns>
  public static RectangleF RotateRectangle(
	RectangleF r, float angle)
  {
	return RotateRectangleAround(r, 
	  new PointF(r.X + r.Width/2, r.Y + r.Height/2), angle);
  }

  /// <summary>
  /// Gets rectangle that encompasses a rotated rectangle.
  /// </summary>
  /// <param name="r">Input rectangle (not rotated.)</param>
  /// <param name="angle">Rotation angle.</param>
  /// <param name="angleCenter">Rotation center.</param>
  /// <returns>A rectangle big enough to encompass the rotated rectangle.
  /// If the rotation angle is 0 the result is the original rectangle.
  /// </returns>
  public static RectangleF RotateRectangleAround(
	RectangleF r, PointF angleCenter, float angle)
  {
	// An exact zero angle returns the input unchanged; any other angle gives the axis-aligned
	// bounds of the rotated corners.
	if (angle == 0)
	  return r;

	PointF[] points = GetCorners(r);

	// rotate each point in logical coordinates
	RotatePoints(points, angleCenter, angle);

	// compute a bounding rectangle
	return GetBoundsOfPoints(points);
  }

  /// <summary>
  /// Rotate a point
  /// </summary>
  /// <param name="pt">Point to rotate</param>
  /// <param name="angleCenter">Angle center</param>
  /// <param name="angle">Angle to rotate by</param>
  /// <returns>Rotated point</returns>
  public static PointF RotatePoint(PointF pt, PointF angleCenter, float angle)
  {
	// The angle is in degrees and is applied by a GDI+ matrix, clockwise in the y-down coordinate
	// system.
	PointF[] points = new PointF[] { pt };
	using (Matrix matrix = new Matrix())
	{
	  matrix.RotateAt(angle, angleCenter);
	  matrix.TransformPoints(points);
	}

	return points[0];
  }

  /// <summary>
  /// Rotate a set of points.
  /// </summary>
  public static void RotatePoints(PointF[] points, PointF angleCenter, float angle)
  {
	using (Matrix matrix = new Matrix())
	{
	  matrix.RotateAt(angle, angleCenter);
	  matrix.TransformPoints(points);
	}
  }

  /// <summary>
  /// Pads a rectangle with a specified margin.
  /// </summary>
  /// <param name="r">Rectangle to grow</param>
  /// <param name="margin">Pad amount for each side of the rectangle.</param>
  /// <returns>Expanded rectangle.</returns>
  public static RectangleF ExpandByMargins(RectangleF r, Margins margin)
  {
	// Margins are not checked, so negative values shrink the rectangle instead of growing it.
	r.X -= margin.Left;
	r.Width += margin.Left + margin.Right;
	r.Y -= margin.Top;
	r.Height += margin.Top + margin.Bottom;

	return r;
  }

  /// <summary>
  /// Shrink the given rectangle by the given margins.
  /// </summary>
  /// <param name="r">Rectangle to shrink</param>
  /// <param name="margin">Shrink amount for each side of the rectangle.</param>
  /// <returns>Shrinken rectangle.</returns>
  public static RectangleF ShrinkByMargins(RectangleF r, Margins margin)
  {
	r.X += margin.Left;
	// The width and height can go negative when the margins exceed the size.
	r.Width -= margin.Left + margin.Right;
	r.Y += margin.Top;
	r.Height -= margin.Top + margin.Bottom;

	return r;
  }

  /// <summary>
  /// Return true if the given object's [Browsable] properties
  /// should be serialized.
  /// </summary>
  /// <param name="o">Object to check</param>
  /// <returns>True if o should be serialized, false otherwise.</returns>
  public static bool ShouldSerializeComplex(Object o)
  {
	PropertyDescriptorCollection propSet =
	  TypeDescriptor.GetProperties(o);

	bool result = false;
	// Returns true as soon as any browsable property reports a non-default value.
	foreach (PropertyDescriptor property in propSet)
	{
	  if (!property.IsBrowsable)
		continue;

	  if (!property.ShouldSerializeValue(o))
		continue;

	  result = true;
	  break;
	}

	return result;
  }

  /// <summary>
  /// Reset the given object's [Browsable] properties.
  /// </summary>
  /// <param name="o">Object whose properties must be reset.</param>
  public static void ResetComplex(Object o)
  {
	PropertyDescriptorCollection propSet =
	  TypeDescriptor.GetProperties(o);

	foreach (PropertyDescriptor property in propSet)
	{
	  if (!property.IsBrowsable)
		continue;

	  if (property.CanResetValue(o))
		property.ResetValue(o);
	}
  }

  /// <summary>
  /// Get the first node that matches a given XPath expression.
  /// </summary>
  /// <param name="node">Starting point.</param>
  /// <param name="xpath">XPath expression.</param>
  /// <returns>First node that matches the XPath expression.</returns>
  public static XmlElement SelectXmlElement(XmlNode node, string xpath)
  {
	return node.SelectSingleNode(xpath) as XmlElement;
  }

  /// <summary>
  /// Get a list of nodes that matches a given XPath expression.
  /// </summary>
  /// <param name="node">Starting point.</param>
  /// <param name="xpath">XPath expression.</param>
  /// <returns>List of nodes that match the expression.</returns>
  public static XmlNodeList SelectXmlNodes(XmlNode node, string xpath)
  {
	return node.SelectNodes(xpath);
  }

  /// <summary>
  /// Determine if the value of a property of the given object
  /// should be serialized.
  /// </summary>
  /// <param name="o">Object.</param>
  /// <param name="propertyName">Name of the property.</param>
  /// <returns>False if the property does not exist or if its
  /// value should not be serialized, true otherwise.</returns>
  public static bool ShouldSerializeProperty(object o, string propertyName)
  {
	PropertyDescriptor propOffsetX = TypeDescriptor.GetProperties(o)[propertyName];
	if (propOffsetX == null)
	  return false;
	return propOffsetX.ShouldSerializeValue(o);
  }

  /// <summary>
  /// Get the value of a property of the given object.
  /// </summary>
  /// <typeparam name="T">Property type.</typeparam>
  /// <param name="o">Object whose property is requested.</param>
  /// <param name="propertyName">Property name.</param>
  /// <param name="value">Receives the property value.</param>
  /// <returns>False if the property does not exist.</returns>
  public static bool TryGetProperty<T>(object o, string propertyName, out T value)
  { 
	PropertyDescriptor prop = TypeDescriptor.GetProperties(o)[propertyName];
	if (prop == null)
	{
	  value = default(T);
	  return false;
	}

	// The cast throws if the stored value is not of type T, and it throws for null when T is a
	// non-nullable value type.
	value = (T)prop.GetValue(o);
	return true;
  }

  /// <summary>
  /// Set the value of a property of the given object.
  /// </summary>
  /// <typeparam name="T">Property type.</typeparam>
  /// <param name="o">Object whose property must be set.</param>
  /// <param name="propertyName">Property name.</param>
  /// <param name="value">Property value.</param>
  /// <returns>False if the property does not exist.</returns>
  public static bool TrySetProperty<T>(object o, string propertyName, T value)
  {
	PropertyDescriptor prop = TypeDescriptor.GetProperties(o)[propertyName];
	if (prop == null)
	  return false;

	prop.SetValue(o, value);
	return true;
  }

  /// <summary>
  /// Check if an object is convertible to double.
  /// </summary>
  /// <param name="rhs">Object to check.</param>
  /// <returns>False if the object is not convertible
  /// to double.</returns>
  public static bool IsNumeric(object rhs)
  {
	// Strings are IConvertible too, so "3.5" counts as numeric under the invariant culture while
	// "abc" does not.
	if (rhs is IConvertible)
	  try
	  {
		((IConvertible)rhs).ToDouble(CultureInfo.InvariantCulture);
		return true;
	  }
	  catch { }

	return false;
  }

  /// <summary>
  /// Get an enumeration that projects an arbitrary
  /// non-generic list to a generic list.
  /// </summary>
  /// <typeparam name="T">Type of enumeration items.</typeparam>
  /// <param name="list">List to convert to generic.</param>
  /// <param name="selector">Function that defines
  /// the conversion.</param>
  /// <returns>Enumeration that represents the items from
  /// the source list after the conversion.</returns>
  public static IEnumerable<T> SelectAs<T>(this IList list, Func<object, T> selector)
  {
	// A null list yields an empty sequence. Projection is deferred until the result is enumerated.
	if (list != null)
	  foreach (object item in list)
		yield return selector(item);
  }

  /// <summary>
  /// Convert an arbitrary non-generic list of numbers to a
  /// generic list of double values.
  /// </summary>
  /// <param name="list">List to convert to generic.</param>
  /// <returns>Generic list of double values based
  /// on the source list.</returns>
  public static IList<double> ToDoubleList(this IList list)
  {
	if (list == null)
	  return null;

	return list.SelectAs(o => ToDouble2(o)).ToList();
  }

  /// <summary>
  /// Convert an arbitrary non-generic list to a generic
  /// list of strings.
  /// </summary>
  /// <param name="list">List to convert to a string list.</param>
  /// <returns>Generic string list based on the source list.</returns>
  public static IList<string> ToStringList(this IList list)
  {
	if (list == null)
	  return null;

	return list.SelectAs(o => ToText(o)).ToList();
  }

  /// <summary>
  /// Convert an IConvertible object to a double value.
  /// </summary>
  /// <param name="o">Object to convert to double.</param>
  /// <returns>Converted value.</returns>
  public static double ToDouble2(object o)
  {
	return ((IConvertible)o).ToDouble(CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Convert an IConvertible object to a single precision floating
  /// point number.
  /// </summary>
  /// <param name="o">Object to convert.</param>
  /// <returns>Float value based on the supplied object.</returns>
  public static float ToSingle2(object o)
  {
	return ((IConvertible)o).ToSingle(CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Get the string representation of an object.
  /// </summary>
  /// <param name="o">Object to convert to string.</param>
  /// <returns>String representation of the specified object,
  /// or null if the supplied reference was null.</returns>
  public static string ToText(object o)
  {
	return o == null ? null : o.ToString();
  }

  /// <summary>
  /// Returns a single colour representing the brush: the first gradient colour, the hatch
  /// background or the centre colour. Black is used for null or unknown brush types.
  /// </summary>
  public static Color GetBrushColor(IxvoTran.Drawing.Brush brush)
  {
	if (brush is IxvoTran.Drawing.SolidBrush)
	  return (brush as IxvoTran.Drawing.SolidBrush).Color;

	if (brush is IxvoTran.Drawing.LinearGradientBrush)
	{
	  // A null Blend means multi-colour interpolation is in use, so the first interpolation colour
	  // represents the brush.
	  if ((brush as IxvoTran.Drawing.LinearGradientBrush).Blend == null)
		return (brush as IxvoTran.Drawing.LinearGradientBrush).InterpolationColors.Colors[0];
	  else
		return (brush as IxvoTran.Drawing.LinearGradientBrush).LinearColors[0];
	}

	if (brush is IxvoTran.Drawing.HatchBrush)
	  return (brush as IxvoTran.Drawing.HatchBrush).BackgroundColor;

	if (brush is IxvoTran.Drawing.PathGradientBrush)
	  return (brush as IxvoTran.Drawing.PathGradientBrush).CenterColor;

	return Color.Black;
  }
}
