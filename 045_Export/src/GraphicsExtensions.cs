/*
 * Static extension helpers for an export path. They place image rectangles inside bounds, take
 * bounding boxes of point sets and transformed rectangles, and convert fonts, pens, brushes and
 * string formats into numbers or attribute strings filled from ExportShape format templates. Other
 * helpers add ExportShape entries to a list and sort it with a single shared comparer. The XML
 * helpers find or create child elements and build name/value elements in the namespace held by
 * RenderGraphics. Brush colours come from GetGradientStops, whose first and last stop colours are
 * averaged by BlendColors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Graphics;
using System.Text;
using System.Globalization;
using System.Xml;
using IxvoTran.Drawing;
using Color = Microsoft.Maui.Graphics.Color;
using Font = IxvoTran.Drawing.Font;
using IImage = Microsoft.Maui.Graphics.IImage;

internal static class GraphicsExtensions
{

    /// <summary>
    /// Replaces each '&lt;' and '&gt;' with a numeric character reference and leaves every other
    /// character as it is. A null text appends nothing, so the result is an empty string.
    /// </summary>
    internal static string EscapeMarkup(this string text)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(text);
        builder.Replace("<", "&#60;");
        builder.Replace(">", "&#62;");
        return builder.ToString();
    }

    internal static string ColorToHex(Microsoft.Maui.Graphics.Color color)
    {
        return color.ToHex();
    }

    /// <summary>
    /// Delegate types for callbacks with up to ten parameters; the ResultCallback forms return a
    /// TResult.
    /// </summary>
    public delegate void VoidCallback9<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9);
    public delegate TResult ResultCallback5<T1, T2, T3, T4, T5, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
    public delegate TResult ResultCallback6<T1, T2, T3, T4, T5, T6, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);
    public delegate TResult ResultCallback7<T1, T2, T3, T4, T5, T6, T7, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7);
    public delegate TResult ResultCallback8<T1, T2, T3, T4, T5, T6, T7, T8, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8);
    public delegate TResult ResultCallback9<T1, T2, T3, T4, T5, T6, T7, T8, T9, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9);
    public delegate TResult ResultCallback10<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9, T10 arg10);

    /// <summary>
    /// Computes where an image of imageSize goes inside bounds. The corner, edge and centre modes
    /// keep the image size and only move it. Fit modes scale it to fill one dimension while keeping
    /// its aspect ratio. Stretch takes the bounds exactly, and Tile keeps the size at the top-left
    /// corner. Any value without a case gives the image size at (0,0).
    /// </summary>
    public static Rect AlignImageRect(ImageAlign align, Rect bounds, Size imageSize)
    {
        double x = 0;
        double y = 0;
        double width = imageSize.Width;
        double height = imageSize.Height;
        switch (align)
        {
            case ImageAlign.TopLeft:
                x = bounds.Left;
                y = bounds.Top;
                break;

            case ImageAlign.BottomLeft:
                x = bounds.Left;
                y = bounds.Bottom - height;
                break;

            case ImageAlign.TopRight:
                x = bounds.Right - width;
                y = bounds.Top;
                break;

            case ImageAlign.BottomRight:
                x = bounds.Right - width;
                y = bounds.Bottom - height;
                break;

            case ImageAlign.Center:
                // (Right + Left - width) / 2 equals Left + (boundsWidth - width) / 2; e.g. bounds
                // 10..110 and width 40 give x = 40, which leaves 30 on each side.
                x = (bounds.Right + bounds.Left - width) / 2;
                y = (bounds.Bottom + bounds.Top - height) / 2;
                break;

            case ImageAlign.TopCenter:
                x = (bounds.X + (bounds.Width / 2) - width / 2);
                y = (bounds.Y);
                break;

            case ImageAlign.BottomCenter:
                x = (bounds.X + (bounds.Width / 2) - width / 2);
                y = (bounds.Bottom - height);
                break;

            case ImageAlign.MiddleLeft:
                x = (bounds.X);
                y = (bounds.Y + (bounds.Height / 2) - height / 2);
                break;

            case ImageAlign.MiddleRight:
                x = (bounds.Right - width);
                y = (bounds.Y + (bounds.Height / 2) - height / 2);
                break;

            case ImageAlign.Fit:
            case ImageAlign.FitLeft:
            case ImageAlign.FitTop:
            case ImageAlign.FitRight:
            case ImageAlign.FitBottom:
                double boundsWidth = bounds.Right - bounds.Left;
                double boundsHeight = bounds.Bottom - bounds.Top;
                // With zero bounds height no ratio can be taken, so x and y stay 0 and the image
                // keeps its own size.
                if (boundsHeight != 0)
                {
                    double boundsRatio = boundsWidth / boundsHeight;
                    double imageRatio = width / height;

                    // Bounds wider than the image: the height fills the bounds and the width
                    // follows the ratio. Example: bounds 200x100 at (0,0) and a 50x50 image give a
                    // 100x100 result at x = 50, x = 0 for FitLeft and x = 100 for FitRight. FitTop
                    // and FitBottom have no effect in this branch.
                    if (boundsRatio > imageRatio)
                    {
                        height = boundsHeight;
                        width = imageRatio * height;
                        y = bounds.Top;
                        x = (bounds.Right + bounds.Left - width) / 2;
                        if (align == ImageAlign.FitLeft)
                            x = bounds.Left;
                        if (align == ImageAlign.FitRight)
                            x = bounds.Right - width;
                    }
                    else
                    {
                        // Bounds taller than the image: the width fills the bounds. Example:
                        // bounds 100x200 at (0,0) and a 50x50 image give 100x100 at y = 50, or y =
                        // 0 for FitTop and y = 100 for FitBottom. A zero image ratio keeps the
                        // original height at (0,0).
                        width = boundsWidth;
                        if (imageRatio != 0)
                        {
                            height = width / imageRatio;
                            x = bounds.Left;
                            y = (bounds.Bottom + bounds.Top - height) / 2;
                            if (align == ImageAlign.FitTop)
                                y = bounds.Top;
                            if (align == ImageAlign.FitBottom)
                                y = bounds.Bottom - height;
                        }
                    }
                }
                break;
            case ImageAlign.Stretch:
                width = bounds.Right - bounds.Left;
                height = bounds.Bottom - bounds.Top;
                x = bounds.Left;
                y = bounds.Top;
                break;
            // Tile only anchors one image-sized cell at the top-left corner.
            case ImageAlign.Tile:
                x = bounds.Left;
                y = bounds.Top;
                break;
        }
        return new Rect(x, y, width, height);
    }

    /// <summary>
    /// Works on any object. A boxed value type is never null, so for value types it returns false.
    /// </summary>
    public static bool IsNull(this System.Object value)
    {
        return (value == null);
    }

    /// <summary>
    /// Calls action on each item in enumeration order. A null sequence throws when the foreach
    /// starts.
    /// </summary>
    public static void ForEachItem<T>(this IEnumerable<T> items, Action<T> action) { foreach (T item in items) { action(item); } }

    /// <summary>
    /// Axis-aligned box enclosing all points, e.g. (1,5), (4,2) and (3,9) give X=1, Y=2, width 3,
    /// height 7. Min and Max throw InvalidOperationException for an empty array.
    /// </summary>
    public static Rect GetBounds(this Point[] points)
    {
        double minX = points.Min(point => point.X);
        double minY = points.Min(point => point.Y);
        double maxX = points.Max(point => point.X);
        double maxY = points.Max(point => point.Y);
        return new Rect(new Point(minX, minY), new Size(maxX - minX, maxY - minY));
    }

    /// <summary>
    /// A null or identity matrix returns the rectangle unchanged. Otherwise a rotation or skew
    /// gives the enclosing box of the rotated shape, which can be larger than the input.
    /// </summary>
    public static Rect TransformRect(this Rect rect, IMatrix matrix)
    {
        if (matrix == null || matrix.IsIdentity)
        {
            return rect;
        }

        // All four corners are transformed and the box around them becomes the new rectangle.
        Point[] corners = new Point[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
        matrix.TransformPoints(corners);
        return corners.GetBounds();
    }

    /// <summary>
    /// Returns the font size in inches. Each divisor matches its unit's size per inch (72 for
    /// points, 25.4 for millimetres, 300 for Document, the display DPI for pixels). A null font
    /// gives 0. Example: a 12-point font gives 12 / 72 ≈ 0.1667.
    /// </summary>
    public static double ConvertFontSize(this Font font, IxvoTran.Drawing.GraphicsUnit unit)
    {
        double size = 0.0;
        IxvoTran.Drawing.GraphicsUnit fontUnit = unit;
        if (font == null)
            return size;

        // A font measured in World units takes the caller's unit instead. If that is also World,
        // or a unit without a case, the size stays 0.
        fontUnit = font.Unit == IxvoTran.Drawing.GraphicsUnit.World ? unit : font.Unit;

        switch (fontUnit)
        {
            case IxvoTran.Drawing.GraphicsUnit.Display:
                size = font.Size / 72.0;
                break;

            case IxvoTran.Drawing.GraphicsUnit.Document:
                size = font.Size / 300.0;
                break;

            case IxvoTran.Drawing.GraphicsUnit.Inch:
                size = font.Size;
                break;

            case IxvoTran.Drawing.GraphicsUnit.Millimeter:
                size = font.Size / 25.4;
                break;

            case IxvoTran.Drawing.GraphicsUnit.Pixel:
                size = font.Size / RenderGraphics.DisplayDpi;
                break;

            case IxvoTran.Drawing.GraphicsUnit.Point:
                size = font.Size / 72.0;
                break;
        }

        return size;
    }

    /// <summary>
    /// Bit flags: bold adds 1, italic 2 and underline 4, so bold underline gives 5. A null font
    /// throws.
    /// </summary>
    public static long GetFontStyleFlags(this Font font)
    {
        long flags = 0;
        if (font.Bold)
            flags += 1;

        if (font.Italic)
            flags += 2;

        if (font.Underline)
            flags += 4;
        return flags;
    }

    internal static long GetDefaultDpi()
    {
        return 96;
    }

    public static IGraphicsPath RectanglesToPath(this Rect[] rects)
    {
        IGraphicsPath path = GraphicsFactory.CreatePath();
        foreach (Rect rect in rects)
        {
            path.AddRectangle(rect);
        }

        return path;
    }

    public static IGraphicsPath PolygonToPath(this Point[] points)
    {
        IGraphicsPath path = GraphicsFactory.CreatePath();
        path.AddPolygon(points);
        return path;
    }

    public static IGraphicsPath RectangleToPath(this Rect rect)
    {
        var rects = new Rect[] { rect };
        return rects.RectanglesToPath();
    }

    public static IGraphicsPath EllipseToPath(this Rect rect)
    {
        IGraphicsPath path = GraphicsFactory.CreatePath();
        path.AddEllipse(rect);
        return path;
    }

    /// <summary>
    /// Appends each item followed by a space, so {1, 2} gives "1 2 " with a trailing space. An
    /// empty array gives "".
    /// </summary>
    internal static string JoinWithSpaces<T>(this T[] items)
    {
        StringBuilder builder = new StringBuilder();
        items.ToList<T>().ForEach(delegate (T item) { builder.Append(item); builder.Append(" "); });
        return builder.ToString();
    }

    /// <summary>
    /// Returns an empty string for a null pen or a Transparent colour. Otherwise it fills the line
    /// template with the hex colour, the width passed through convertWidth and one minus the
    /// colour's alpha.
    /// </summary>
    internal static string PenToSvgStroke(this Pen pen, Func<double, double> convertWidth)
    {
        string result = string.Empty;
        if (!pen.IsNull() && pen.Color != global::Microsoft.Maui.Graphics.Colors.Transparent)
        {
            result = string.Format(CultureInfo.InvariantCulture, ExportShape.LineCellsXml,
                GraphicsExtensions.ColorToHex(pen.Color), convertWidth.Invoke(pen.Width), 1d - pen.Color.Alpha);
        }
        return result;
    }

    /// <summary>
    /// Fills the fill template with the brush's derived colour, one minus its alpha, and "0" when
    /// that alpha is exactly 0 or "1" otherwise. GetBrushColor runs once per argument. A null brush
    /// gives an empty string.
    /// </summary>
    internal static string BrushToSvgFill(this Brush brush)
    {
        if (!brush.IsNull())
        {
            return string.Format(CultureInfo.InvariantCulture, ExportShape.FillCellsXml,
                GraphicsExtensions.ColorToHex(brush.GetBrushColor()), 1d - brush.GetBrushColor().Alpha, brush.GetBrushColor().Alpha == 0 ? "0" : "1");
        }

        return string.Empty;
    }

    /// <summary>
    /// Averages each channel including alpha; red (1,0,0,1) and blue (0,0,1,1) give (0.5,0,0.5,1).
    /// </summary>
    internal static Color BlendColors(Color first, Color second)
    {
        return new Color(
            (first.Red + second.Red) / 2f,
            (first.Green + second.Green) / 2f,
            (first.Blue + second.Blue) / 2f,
            (first.Alpha + second.Alpha) / 2f
        );
    }

    /// <summary>
    /// Returns the colours that describe a brush, or null for a null brush or a type with no case
    /// here. Solid, path-gradient and hatch brushes give a one-element array: the solid colour, the
    /// first path colour, or the hatch background. gradientColors, positions and factors are always
    /// set to null.
    /// </summary>
    internal static Color[] GetGradientStops(this Brush brush, out double angle, out Color[] gradientColors, out double[] positions, out double[] factors)
    {
        Color[] colors = null;
        positions = null;
        factors = null;
        gradientColors = null;
        angle = 90;
        if (brush != null)
        {
            if (brush is global::IxvoTran.Drawing.SolidBrush)
            {
                colors = new global::Microsoft.Maui.Graphics.Color[] { (brush as global::IxvoTran.Drawing.SolidBrush).Color };
                return colors;
            }

            if (brush is global::IxvoTran.Drawing.LinearGradientBrush)
            {
                // Only a linear brush with a non-identity transform changes angle, to the absolute
                // Atan2 of matrix elements 2 and 0. Every other case leaves the starting 90.
                if (!(brush as global::IxvoTran.Drawing.LinearGradientBrush).Transform.IsNull() && !(brush as global::IxvoTran.Drawing.LinearGradientBrush).Transform.IsIdentity)
                {
                    angle = Math.Abs(Math.Atan2((brush as global::IxvoTran.Drawing.LinearGradientBrush).Transform.Elements[2], (brush as global::IxvoTran.Drawing.LinearGradientBrush).Transform.Elements[0]));
                }
                colors = (brush as global::IxvoTran.Drawing.LinearGradientBrush).Colors;
                return colors;
            }

            if (brush is global::IxvoTran.Drawing.PathGradientBrush)
            {
                colors = new global::Microsoft.Maui.Graphics.Color[] { (brush as global::IxvoTran.Drawing.PathGradientBrush).Colors[0] };
                return colors;
            }

            if (brush is global::IxvoTran.Drawing.HatchBrush)
            {
                colors = new global::Microsoft.Maui.Graphics.Color[] { (brush as global::IxvoTran.Drawing.HatchBrush).BackgroundColor };
                return colors;
            }
        }
        return colors;
    }

    internal static Color GetBrushColor(this Brush brush)
    {
        return brush.GetBrushColorOrDefault(global::Microsoft.Maui.Graphics.Colors.Blue);
    }

    /// <summary>
    /// Averages the first and last colours from GetGradientStops. A one-colour array is blended
    /// with itself, so a solid brush returns its own colour. When no colours are found,
    /// defaultColor is returned, and GetBrushColor passes Blue.
    /// </summary>
    internal static Color GetBrushColorOrDefault(this Brush brush, Color defaultColor)
    {
        double[] positions = null;
        double[] factors = null;
        Color[] gradientColors = null;
        double angle = 0;
        Color[] colors = brush.GetGradientStops(out angle, out gradientColors, out positions, out factors);
        if (!colors.IsNull())
        {
            return BlendColors(colors[0], colors[colors.Length - 1]);
        }

        return defaultColor;
    }

    public static string FormatToSvgAttributes(this StringFormat format)
    {
        string result = string.Empty;
        if (!format.IsNull())
        {
            // The anchor code from GetTextAnchor is the only value put into the paragraph
            // template.
            result = string.Format(CultureInfo.InvariantCulture, ExportShape.ParagraphXml, format.GetTextAnchor());
        }

        return result;
    }

    /// <summary>
    /// Maps the alignment to a code string: Near "0", Center "1", Far "2". A null format or any
    /// other alignment keeps "0".
    /// </summary>
    public static string GetTextAnchor(this StringFormat format)
    {
        string anchor = "0";
        if (!format.IsNull())
        {
            if (format.Alignment == StringAlignment.Near)
                anchor = "0";
            else if (format.Alignment == StringAlignment.Far)
                anchor = "2";
            else if (format.Alignment == StringAlignment.Center)
                anchor = "1";
        }

        return anchor;
    }

    public static string WriteSortedLayers(this SortedList<int, LayerItem> layers, Func<Point[], string> formatPoints, Func<double, bool, double> convertX, Func<double, bool, double> convertY)
    {
        return "";
    }

    public static string PathToSvg(this IGraphicsPath path, Func<Point[], string> formatPoints, Func<double, bool, double> convertX, Func<double, bool, double> convertY)
    {
        return "";
    }

    /// <summary>
    /// One comparer instance shared by every SortRenderItems call.
    /// </summary>
    internal static ItemComparer DefaultComparer = new ItemComparer();

    /// <summary>
    /// List.Sort is not stable, so items the comparer rates equal may change their relative order.
    /// </summary>
    internal static void SortRenderItems(this List<ExportShape> items)
    {
        items.Sort(GraphicsExtensions.DefaultComparer);
    }

    /// <summary>
    /// The Add*Item helpers append one ExportShape each through a matching constructor overload, so
    /// the list keeps the order of the calls until it is sorted.
    /// </summary>
    internal static void AddTextItem(this List<ExportShape> items, Brush brush, Rect bounds, string text, Font font, IMatrix transform, StringFormat format)
    {
        items.Add(new ExportShape(brush, bounds, text, font, transform, format));
    }

    internal static void AddPenPathItem(this List<ExportShape> items, Pen pen, IGraphicsPath path, IMatrix transform)
    {
        items.Add(new ExportShape(pen, path, transform));
    }

    internal static void AddBrushPathItem(this List<ExportShape> items, Brush brush, IGraphicsPath path, IMatrix transform)
    {
        items.Add(new ExportShape(brush, path, transform));
    }

    internal static void AddImageItem(this List<ExportShape> items, Rect bounds, IImage image, IMatrix transform, IxvoTran.Drawing.GraphicsUnit unit)
    {
        items.Add(new ExportShape(bounds, image, transform, unit));
    }

    public static XmlElement GetOrCreateChild(this XmlElement parent, string name)
    {
        return GetOrCreateChildElement(parent, name, RenderGraphics.XmlNamespace, RenderGraphics.NamespaceManager);
    }

    /// <summary>
    /// The lookup uses the "v:" prefix, so namespaceManager must map "v" for an existing child to
    /// be found. If none is found, a new element in namespaceUri is created in the parent's
    /// document and appended. Repeated calls therefore return the same child.
    /// </summary>
    public static XmlElement GetOrCreateChildElement(this XmlElement parent, string name, string namespaceUri, XmlNamespaceManager namespaceManager)
    {
        XmlElement child = (XmlElement)parent.SelectSingleNode("v:" + name, namespaceManager);
        if (child.IsNull())
        {
            child = parent.OwnerDocument.CreateElement(name, namespaceUri);
            parent.AppendChild(child);
        }
        return child;
    }

    public static XmlElement AppendElementWithAttributes(this XmlElement parent, string name, string[] attributeNames, string[] attributeValues)
    {
        return CreateElementWithAttributes(parent, name, attributeNames, attributeValues, RenderGraphics.XmlNamespace);
    }

    /// <summary>
    /// Both arrays must be non-null, non-empty and equal in length; otherwise ArgumentNullException
    /// or ArgumentOutOfRangeException is thrown before anything is created. The element is created
    /// in the parent's document and returned without being attached to the parent.
    /// </summary>
    public static XmlElement CreateElementWithAttributes(this XmlElement parent, string name, string[] attributeNames, string[] attributeValues, string namespaceUri)
    {
        if (attributeNames == null || attributeValues == null)
        {
            throw new System.ArgumentNullException("Attributes names and values counts are empty");
        }

        if (attributeNames.Length != attributeValues.Length || attributeValues.Length == 0 || attributeNames.Length == 0)
        {
            throw new System.ArgumentOutOfRangeException("Attributes names and values counts are different");
        }

        XmlElement element = parent.OwnerDocument.CreateElement(name, namespaceUri);
        if (!element.IsNull())
        {
            for (int index = 0; index < attributeNames.Length; index++)
            {
                // Each attribute is added first and then looked up by name to set its value. If a
                // name repeats, the later value lands on the attribute found by that name.
                element.Attributes.Append((XmlAttribute)parent.OwnerDocument.CreateAttribute(attributeNames[index]));
                element.Attributes[attributeNames[index]].Value = attributeValues[index];
            }
        }

        return element;
    }

    public static XmlElement AppendNameValue(this XmlElement parent, string name, string attributeName, string attributeValue)
    {
        return CreateNameValue(parent, name, attributeName, attributeValue, RenderGraphics.XmlNamespace);
    }

    /// <summary>
    /// Builds an element with attributes N and V; e.g. name "Prop", attributeName "Width" and
    /// attributeValue "3" give a Prop element with N="Width" and V="3".
    /// </summary>
    public static XmlElement CreateNameValue(this XmlElement parent, string name, string attributeName, string attributeValue, string namespaceUri)
    {
        return CreateElementWithAttributes(parent, name, new string[] { "N", "V" }, new string[] { attributeName, attributeValue }, namespaceUri);
    }
}
