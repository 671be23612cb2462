using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using IxvoTran.Drawing;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Reporting;

using XmlDocument = System.Xml.XmlDocument;
using XmlNode = System.Xml.XmlNode;
using XmlElement = System.Xml.XmlElement;
using XmlNodeList = System.Xml.XmlNodeList;

/// <summary>
/// Contains static helper methods used internally by the report engine.
/// </summary>
static class Utilities2
{
    public static void DrawImageAligned(
        Graphics g, Image image, RectangleF rc, ImageAlign align)
    {
        DrawImageAlignedRotated(g, image, rc, align, 0, Point.Empty);
    }

    public static void DrawImageAlignedRotated(
        Graphics g, Image image, RectangleF rc, ImageAlign align, float angle, Point origin)
    {
        ImageAlign alignMode = align;

        float x = 0;
        float y = 0;
        int iAcrossCount = 0, iDownCount = 0;
        // The natural image size is converted from its own DPI to the target's DPI and page scale,
        // so a 96 DPI image 96 pixels wide is one inch wide on any device.
        RectangleF imgRect = RectangleF.FromLTRB(
            0, 0,
            image.Size.Width / image.HorizontalResolution * g.DpiX * g.PageScale,
            image.Size.Height / image.VerticalResolution * g.DpiY * g.PageScale);
        float imageWidth = imgRect.Width, imageHeight = imgRect.Height;
        switch (alignMode)
        {
            case ImageAlign.TopLeft:
                x = rc.Left;
                y = rc.Top;
                break;
            case ImageAlign.BottomLeft:
                x = rc.Left;
                y = rc.Bottom - imageHeight;
                break;
            case ImageAlign.TopRight:
                x = rc.Right - imageWidth;
                y = rc.Top;
                break;
            case ImageAlign.BottomRight:
                x = rc.Right - imageWidth;
                y = rc.Bottom - imageHeight;
                break;
            case ImageAlign.Center:
                // Centred positions are truncated to whole units, unlike the edge-aligned cases,
                // which keep fractional coordinates.
                x = (int)((rc.Right + rc.Left - imageWidth) / 2);
                y = (int)((rc.Bottom + rc.Top - imageHeight) / 2);
                break;
            case ImageAlign.TopCenter:
                x = (int)(rc.X + rc.Width / 2 - imageWidth / 2);
                y = rc.Y;
                break;
            case ImageAlign.BottomCenter:
                x = (int)(rc.X + rc.Width / 2 - imageWidth / 2);
                y = rc.Bottom - imageHeight;
                break;
            case ImageAlign.MiddleLeft:
                x = rc.X;
                y = (int)(rc.Y + rc.Height / 2 - imageHeight / 2);
                break;
            case ImageAlign.MiddleRight:
                x = rc.Right - imageWidth;
                y = (int)(rc.Y + rc.Height / 2 - imageHeight / 2);
                break;
            case ImageAlign.Fit:
            case ImageAlign.FitLeft:
            case ImageAlign.FitTop:
            case ImageAlign.FitRight:
            case ImageAlign.FitBottom:
                float rcHeight = rc.Bottom - rc.Top;
                float rcWidth = rc.Right - rc.Left;
                // A zero-height area skips fitting, leaving the image at its natural size at the
                // origin.
                if (rcHeight != 0)
                {
                    // The width is truncated before dividing, so the aspect ratio is slightly low
                    // for fractional widths; a 100.7 by 50 area gives 2, not 2.014.
                    float rcAspect = (int)rcWidth / rcHeight;
                    float imgAspect = (int)imageWidth / imageHeight;
                    // When the area is relatively wider than the image, height is the limiting
                    // side: the image fills the full height and is centred horizontally unless
                    // FitLeft or FitRight pins it.
                    if (rcAspect > imgAspect)
                    {
                        imageHeight = (int)rcHeight;
                        imageWidth = (int)(imageHeight * imgAspect);
                        y = rc.Top;
                        x = (int)((rc.Right + rc.Left - imageWidth) / 2);

                        if (align == ImageAlign.FitLeft)
                            x = rc.Left;
                        else if (align == ImageAlign.FitRight)
                            x = rc.Right - imageWidth;
                    }
                    else
                    {
                        // Otherwise width is the limiting side: the image fills the full width and
                        // is centred vertically unless FitTop or FitBottom pins it.
                        imageWidth = (int)rcWidth;
                        // A zero image aspect would divide by zero, so the height and position are
                        // then left as computed before the switch.
                        if (imgAspect != 0)
                        {
                            imageHeight = (int)(imageWidth / imgAspect);
                            x = rc.Left;
                            y = (int)((rc.Bottom + rc.Top - imageHeight) / 2);

                            if (align == ImageAlign.FitTop)
                                y = rc.Top;
                            else if (align == ImageAlign.FitBottom)
                                y = rc.Bottom - imageHeight;
                        }
                    }
                }
                break;
            case ImageAlign.Stretch:
                imageWidth = rc.Right - rc.Left;
                imageHeight = rc.Bottom - rc.Top;
                x = rc.Left;
                y = rc.Top;
                break;
            case ImageAlign.Tile:
                x = rc.Left;
                y = rc.Top;
                // One extra tile in each direction covers the partial tile at the right and bottom
                // edges; the excess is expected to be clipped by the caller.
                iAcrossCount = (int)((rc.Right - rc.Left) / imageWidth) + 1;
                iDownCount = (int)((rc.Bottom - rc.Top) / imageHeight) + 1;
                break;
        }

        PointF location = new PointF(x, y);
        x = location.X;
        y = location.Y;
        if (alignMode != ImageAlign.Tile)
        {
            // Rotation is applied around the origin point by translating there, rotating and
            // translating back, and is undone the same way after drawing so the caller's transform
            // is restored.
            if (angle != 0)
            {
                g.TranslateTransform(origin.X, origin.Y);
                g.RotateTransform(angle);
                g.TranslateTransform(-origin.X, -origin.Y);
            }

            g.DrawImage(image, x, y, imageWidth, imageHeight);

            if (angle != 0)
            {
                g.TranslateTransform(origin.X, origin.Y);
                g.RotateTransform(-angle);
                g.TranslateTransform(-origin.X, -origin.Y);
            }
        }
        else
        {
            // Tile sizes are rounded up to whole units so adjacent tiles overlap slightly instead
            // of leaving hairline gaps between them.
            var scaledImgRect = RectangleF.FromLTRB(
                0,
                0,
                (float)Math.Ceiling(image.Size.Width / image.HorizontalResolution * g.DpiX * g.PageScale),
                (float)Math.Ceiling(image.Size.Height / image.VerticalResolution * g.DpiY * g.PageScale));

            imageWidth = scaledImgRect.Width;
            imageHeight = scaledImgRect.Height;

            if (angle != 0)
            {
                g.TranslateTransform(origin.X, origin.Y);
                g.RotateTransform(angle);
                g.TranslateTransform(-origin.X, -origin.Y);
            }

            // Tiles are drawn column by column, each step offset by the rounded tile size.
            for (int i = 0; i < iAcrossCount; i++)
                for (int j = 0; j < iDownCount; j++)
                    g.DrawImage(image, x + i * imageWidth, y + j * imageHeight, 
                        imageWidth, imageHeight);

            if (angle != 0)
            {
                g.TranslateTransform(origin.X, origin.Y);
                g.RotateTransform(-angle);
                g.TranslateTransform(-origin.X, -origin.Y);
            }
        }
    }

    /// <summary>
    /// Rounds a value so it is divisible by the given rounder without a remainder.
    /// </summary>
    public static float RoundToMultiple(float value, float rounder)
    {
        // A zero rounder would divide by zero, so the value is returned unchanged. For example,
        // 7.3 with rounder 2 gives 8.
        if (rounder == 0)
            return value;
        else
            return ((float)Math.Round(value / rounder)) * rounder;
    }

    /// <summary>
    /// Snapping a zero-size rectangle floors the point to the device pixel at or above and to the
    /// left of it.
    /// </summary>
    public static PointF SnapPointToPixels(PointF location, System.Drawing.Graphics g)
    {
        return SnapRectToPixels(new RectangleF(
            location, SizeF.Empty), g).Location;
    }

    /// <summary>
    /// The rectangle is expanded outward to whole device pixels: the top-left corner is floored and
    /// the bottom-right corner ceiled in device space, then both are mapped back to page units, so
    /// the result always contains the input.
    /// </summary>
    public static RectangleF SnapRectToPixels(RectangleF rc, System.Drawing.Graphics g)
    {
        PointF[] pts = new PointF[] {
            new PointF(rc.Left, rc.Top),
            new PointF(rc.Right, rc.Bottom)
        };

        g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, pts);

        pts[0].X = (int)Math.Floor(pts[0].X);
        pts[0].Y = (int)Math.Floor(pts[0].Y);

        pts[1].X = (int)Math.Ceiling(pts[1].X);
        pts[1].Y = (int)Math.Ceiling(pts[1].Y);

        g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, pts);

        return new RectangleF(
            pts[0].X, pts[0].Y,
            pts[1].X - pts[0].X,
            pts[1].Y - pts[0].Y);
    }

    /// <summary>
    /// Same snapping as SnapPointToPixels, for the IGraphics abstraction.
    /// </summary>
    public static PointF SnapPointToDevicePixels(PointF location, IGraphics g)
    {
        return SnapRectToDevicePixels(new RectangleF(
            location, SizeF.Empty), g).Location;
    }

    /// <summary>
    /// Same outward snapping as SnapRectToPixels, through the IGraphics transform.
    /// </summary>
    public static RectangleF SnapRectToDevicePixels(RectangleF rc, IGraphics g)
    {
        PointF[] pts = new PointF[] {
            new PointF(rc.Left, rc.Top),
            new PointF(rc.Right, rc.Bottom)
        };

        g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, pts);

        pts[0].X = (int)Math.Floor(pts[0].X);
        pts[0].Y = (int)Math.Floor(pts[0].Y);

        pts[1].X = (int)Math.Ceiling(pts[1].X);
        pts[1].Y = (int)Math.Ceiling(pts[1].Y);

        g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, pts);

        return new RectangleF(
            pts[0].X, pts[0].Y,
            pts[1].X - pts[0].X,
            pts[1].Y - pts[0].Y);
    }

	/// <summary>
	/// Slightly darkens or lightens the color.
	/// </summary>
	/// <param name="c">The base color.</param>
	/// <param name="coef">The change. Positive values lighten the color, negative - darken. Valid range is [-1, 1].</param>
	public static Color ShadeColor(Color c, float coef)
	{
		float r = c.R;
		float g = c.G;
		float b = c.B;

		// Lightening moves each channel toward 255 by the given fraction, so 100 with coef 0.5
		// becomes 177; darkening scales toward 0, so 100 with coef -0.5 becomes 50. Out-of-range
		// coefficients are clamped to [-1, 1], and alpha is always reset to opaque.
		if (coef > 0)
		{
			if (coef > 1)
				coef = 1;

			float rd = (255 - r) * coef;
			float gd = (255 - g) * coef;
			float bd = (255 - b) * coef;

			return Color.FromArgb(
				(int)Math.Min(255, r + rd),
				(int)Math.Min(255, g + gd),
				(int)Math.Min(255, b + bd));
		}
		else
		{
			if (coef < -1)
				coef = -1;

			float rd = r * coef;
			float gd = g * coef;
			float bd = b * coef;

			return Color.FromArgb(
				(int)Math.Max(0, r + rd),
				(int)Math.Max(0, g + gd),
				(int)Math.Max(0, b + bd));
		}
	}

    /// <summary>
    /// Returns product name from assmebly attribute.
    /// </summary>
    public static string GetProductName()
    {
        // Get all Product attributes on this assembly
        object[] attributes = 
            Assembly.GetExecutingAssembly().GetCustomAttributes(
                typeof(AssemblyProductAttribute), false);

        // Fallback used when the assembly carries no product attribute.
        string ensure = "IxvoTran";

        if (attributes.Length != 0)
        {
            AssemblyProductAttribute product = 
                attributes[0] as AssemblyProductAttribute;
            if (product != null)
                ensure = product.Product;
        }

        return ensure;
    }

    /// <summary>
    /// Returns company name from assmebly attribute.
    /// </summary>
    public static string GetCompanyName()
    {
        // Get all Company attributes on this assembly
        object[] attributes = 
            Assembly.GetExecutingAssembly().GetCustomAttributes(
                typeof(AssemblyCompanyAttribute), false);

        // Fallback used when the assembly carries no company attribute.
        string ensure = "IxvoTran.NET";

        if (attributes.Length != 0)
        {
            AssemblyCompanyAttribute company = 
                attributes[0] as AssemblyCompanyAttribute;
            if (company != null)
                ensure = company.Company;
        }

        return ensure;
    }

    /// <summary>
    /// Rectangle by value comparer.
    /// </summary>
    public static bool RectanglesEqual(RectangleF rc1, RectangleF rc2)
    {
        // Edges are compared with a small tolerance so floating-point rounding does not make equal
        // rectangles differ.
        return (Math.Abs(rc1.Left - rc2.Left) < 0.00001 &&
            Math.Abs(rc1.Top - rc2.Top) < 0.00001 &&
            Math.Abs(rc1.Right - rc2.Right) < 0.00001 &&
            Math.Abs(rc1.Bottom - rc2.Bottom) < 0.00001);
    }

    public static PointF GetCenter(RectangleF rect)
    {
        return new PointF(
            rect.X + rect.Width / 2,
            rect.Y + rect.Height / 2);
    }

    public static PointF[] GetCorners(RectangleF rc)
    {
        return new PointF[] {
            new PointF(rc.Left, rc.Top),
            new PointF(rc.Right, rc.Top),
            new PointF(rc.Right, rc.Bottom),
            new PointF(rc.Left, rc.Bottom)
        };
    }

    /// <summary>
    /// Exactly four points are read; fewer throws and any beyond the fourth are ignored.
    /// </summary>
    public static RectangleF GetBoundsOfPoints(PointF[] vs)
    {
        float left = (float)Math.Min(vs[0].X, Math.Min(vs[1].X, Math.Min(vs[2].X, vs[3].X)));
        float top = (float)Math.Min(vs[0].Y, Math.Min(vs[1].Y, Math.Min(vs[2].Y, vs[3].Y)));
        float right = (float)Math.Max(vs[0].X, Math.Max(vs[1].X, Math.Max(vs[2].X, vs[3].X)));
        float bottom = (float)Math.Max(vs[0].Y, Math.Max(vs[1].Y, Math.Max(vs[2].Y, vs[3].Y)));

        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    public static void OffsetPoints(PointF[] pts, float offsetX, float offsetY)
    {
        for (int i = 0; i < pts.Length; i++)
        {
            // PointF is a struct, so the modified copy must be written back into the array.
            PointF pt = pts[i];
            pt.X += offsetX;
            pt.Y += offsetY;
            pts[i] = pt;
        }
    }

    public static RectangleF RotateRectangle(RectangleF rc, float angle)
    {
        return RotateRectangleAround(rc, GetCenter(rc), angle);
    }

    public static RectangleF RotateRectangleAround(RectangleF rc, PointF center, float angle)
    {
        // Zero angle returns the rectangle as is; otherwise the result is the axis-aligned
        // bounding box of the rotated corners, which is larger than the input for any angle other
        // than multiples of 90 degrees.
        if (angle == 0) return rc;

        PointF[] corners = GetCorners(rc);
        RotatePoints(corners, center, angle);
        return GetBoundsOfPoints(corners);
    }

    public static PointF RotatePoint(PointF pt, PointF center, float angle)
    {
        PointF[] points = new PointF[] { pt };

        using (Matrix m = new Matrix())
        {
            m.RotateAt(angle, center);
            m.TransformPoints(points);
        }

        return points[0];
    }

    public static void RotatePoints(PointF[] points, PointF center, float angle)
    {
        using (Matrix m = new Matrix())
        {
            m.RotateAt(angle, center);
            m.TransformPoints(points);
        }
    }

    public static RectangleF ExpandByMargins(RectangleF rc, Margins margins)
    {
        // Width and height grow by both opposite margins because the origin also moves out by the
        // left and top margins.
        rc.X -= margins.Left;
        rc.Width += margins.Left + margins.Right;
        rc.Y -= margins.Top;
        rc.Height += margins.Top + margins.Bottom;
        return rc;
    }

    public static RectangleF ShrinkByMargins(RectangleF rc, Margins margins)
    {
        // Large margins can leave a negative width or height, which is not clamped.
        rc.X += margins.Left;
        rc.Width -= margins.Left + margins.Right;
        rc.Y += margins.Top;
        rc.Height -= margins.Top + margins.Bottom;
        return rc;
    }

    /// <summary>
    /// Checks whether any of the properties of an object should be serialized.
    /// </summary>
    /// <param name="o">Object which properties to serialize.</param>
    public static bool ShouldSerializeComplex(object o)
    {
        PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(o);
        bool result = false;

        foreach (PropertyDescriptor property in properties)
        {
            // Only browsable properties count, so hidden properties never make the object
            // serializable.
            if (property.IsBrowsable && property.ShouldSerializeValue(o))
            {
                result = true;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Resets all resetable properties of an object.
    /// </summary>
    public static void ResetComplex(object o)
    {
        PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(o);

        foreach (PropertyDescriptor property in properties)
        {
            if (property.IsBrowsable && property.CanResetValue(o))
                property.ResetValue(o);
        }
    }

    /// <summary>
    /// Returns the element from the node that matches a XPath expression.
    /// </summary>
    public static XmlElement SelectSingleElement(
        XmlNode n, string xmlPath)
    {
        return n.SelectSingleNode(xmlPath) as XmlElement;
    }

    /// <summary>
    /// Returns all nodes from the node that match a XPath expression.
    /// </summary>
    public static XmlNodeList SelectNodeList(
        XmlNode n, string xmlPath)
    {
        return n.SelectNodes(xmlPath);
    }

    /// <summary>
    /// Checks whether a property should be serialized.
    /// </summary>
    /// <param name="o">An instance of an object.</param>
    /// <param name="name">Property name.</param>
    public static bool ShouldSerializeProperty(
        object o, string name)
    {
        PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(o);
        PropertyDescriptor property = properties[name];
        if (property == null)
            return false;
        else
            return property.ShouldSerializeValue(o);
    }

    /// <summary>
    /// Gets the value of a property.
    /// </summary>
    /// <param name="o">An instance of an object.</param>
    /// <param name="name">Property name.</param>
    /// <param name="value">When this function returns,
    /// contains the value of the requested property if it was found.</param>
    /// <returns>True if the property was found; false otherwise.</returns>
    public static bool TryGetPropertyValue<T>(
        object o, string name, out T value)
    {
        PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(o);
        PropertyDescriptor property = properties[name];
        if (property == null)
        {
            value = default(T);
            return false;
        }
        else
        {
            // The cast throws if the stored value is not a T, and a null value throws when T is a
            // non-nullable value type.
            value = (T)property.GetValue(o);
            return true;
        }
    }

    /// <summary>
    /// Sets the value of a property.
    /// </summary>
    /// <param name="o">An instance of an object.</param>
    /// <param name="name">Property name.</param>
    /// <param name="value">Value to set.</param>
    /// <returns>True if the property was found; false otherwise.</returns>
    public static bool TrySetPropertyValue<T>(object o, string name, T value)
    {
        PropertyDescriptorCollection properties =
            TypeDescriptor.GetProperties(o);
        PropertyDescriptor property = properties[name];
        if (property == null)
            return false;
        else
        {
            // The descriptor may throw if the value is of the wrong type or the property is
            // read-only.
            property.SetValue(o, value);
            return true;
        }
    }

    /// <summary>
    /// Checks whether an object is convertible to <see cref="double"/>.
    /// </summary>
    public static bool CanConvertToDouble(object value)
    {
        // Conversion is tried rather than type-checked, so a numeric string passes and a
        // non-numeric string fails through the caught exception.
        if (value is IConvertible)
        {
            try
            {
                ((IConvertible)value).ToDouble(CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Projects each element of list into a new list.
    /// </summary>
    /// <typeparam name="T">The value type of the result sequence.</typeparam>
    /// <param name="list">A list of values to invoke a transform function on.</param>
    /// <param name="selector">Transform function to apply to each element.</param>
    /// <returns>An <see cref="IEnumerable{T}"/> containing transformed
    /// elements from the input sequence.</returns>
    public static IEnumerable<T> MapObjects<T>(this IList list, Func<object, T> selector)
    {
        // Evaluation is deferred; the selector runs only as the result is enumerated.
        foreach (object value in list)
            yield return selector(value);
    }

    /// <summary>
    /// Projects elements of a list into a list of double values.
    /// </summary>
    /// <param name="list">An <see cref="IList"/> to invoke a
    /// transform function on.</param>
    /// <returns>An <see cref="IList{double}"/> that contains
    /// the projected <see cref="double"/> values.</returns>
    public static IList<double> ToDoubleList(this IList list)
    {
        if (list == null)
            return null;

        // Throws for any element that does not implement IConvertible or cannot convert, including
        // null.
        return list.MapObjects(o => ConvertToDouble(o)).ToList();
    }

    /// <summary>
    /// Projects elements of a list into a list of strings.
    /// </summary>
    /// <param name="list">An <see cref="IList"/> to invoke a
    /// transform function on.</param>
    /// <returns>An <see cref="IList{string}"/> that contains
    /// the projected <see cref="string"/> values.</returns>
    public static IList<string> ToStringList(this IList list)
    {
        if (list == null)
            return null;
        
        return list.MapObjects(o => ObjectToString(o)).ToList();
    }

    /// <summary>
    /// Converts an object to its <see cref="double"/> value.
    /// </summary>
    public static double ConvertToDouble(object value)
    {
        // A null or non-IConvertible value throws here; use CanConvertToDouble first when the
        // input is uncertain.
        return ((IConvertible)value).ToDouble(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts an object to its <see cref="float"/> value.
    /// </summary>
    public static float ConvertToSingle(object value)
    {
        return ((IConvertible)value).ToSingle(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns string representation for a given object.
    /// </summary>
    /// <param name="value">An object for which to return the string 
    /// representation.</param>
    public static string ObjectToString(object value)
    {
        if (value == null)
            return null;
        else
            return value.ToString();
    }

    /// <summary>
    /// Gets a color that characterizes a brush.
    /// </summary>
    public static Color GetBrushColor(IxvoTran.Drawing.Brush brush)
    {
        var sb = brush as IxvoTran.Drawing.SolidBrush;
        if (sb != null)
            return sb.Color;

        var lb = brush as IxvoTran.Drawing.LinearGradientBrush;
        if (lb != null)
        {
            // With no blend, the first interpolation colour stands for the brush; otherwise the
            // first linear colour.
            if (lb.Blend == null)
                return lb.InterpolationColors.Colors[0];
            return lb.LinearColors[0];
        }

        var hb = brush as IxvoTran.Drawing.HatchBrush;
        if (hb != null)
            return hb.BackgroundColor;

        var pb = brush as IxvoTran.Drawing.PathGradientBrush;
        if (pb != null)
            return pb.CenterColor;

        // Black is the fallback for null or any other brush type.
        return Color.Black;
    }
}
