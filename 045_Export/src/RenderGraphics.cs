/*
 * Records pen, fill and text drawing calls as ExportShape items while still painting them onto a
 * Skia bitmap canvas, so the same drawing can later be written out as XML shapes. Pen calls extend
 * the shared penPath and record it. Fill calls record a path built from their arguments, and text
 * calls record the layout rectangle; each item is tagged with the current Transform. After
 * drawing, the ApplyXml methods and RenderContents filter the recorded list, pass each element to
 * an exporter supplied by the caller, and append the XML it returns under the root's Shapes child.
 * Instances subscribe to a static ExportShape event, so Dispose must be called to release them.
 */
extern alias Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using Microsoft.Maui.Graphics;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using Font = IxvoTran.Drawing.Font;
using Point = Microsoft.Maui.Graphics.Point;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;
using SizeF = Microsoft.Maui.Graphics.SizeF;
using IImage = Microsoft.Maui.Graphics.IImage;

internal class RenderGraphics : MauiGraphics, IGraphics, IDisposable
{
    static internal readonly string XmlNamespace = "http://schemas.microsoft.com/office/visio/2012/main";
    static internal XmlNamespaceManager NamespaceManager = null;
    static readonly CultureInfo Culture = CultureInfo.InvariantCulture;
    static internal GraphicsUnit TextUnit = GraphicsUnit.Millimeter;
    /// <summary>
    /// Read once when the type is first initialised and shared by all instances.
    /// </summary>
    static internal readonly long DisplayDpi = GraphicsExtensions.GetDefaultDpi();
    static internal int maxItems = 1000;

    /// <summary>
    /// Source unit for every conversion below; the constructor sets it to inches, so incoming
    /// values are treated as inches.
    /// </summary>
    private readonly MeasureUnit inchUnits;

    /// <summary>
    /// Stays false until NamespaceManager is assigned, because it starts as null.
    /// </summary>
    public static bool HasNamespaceManager => !GraphicsExtensions.IsNull(NamespaceManager);

    /// <summary>
    /// Converts value from the unit held in inchUnits into inches.
    /// </summary>
    internal double ToInches(double value)
    {
        return (double)inchUnits.Convert(value, MeasureUnit.Inch, null);
    }

    /// <summary>
    /// Maps a GraphicsUnit to a MeasureUnit and converts value from inchUnits into that unit.
    /// </summary>
    internal double ToMeasureUnit(double value, GraphicsUnit unit)
    {
        var u = MeasureUnit.FromGraphicsUnit(unit);
        return (double)inchUnits.Convert(value, u, null);
    }

    /// <summary>
    /// Converts each edge separately and rebuilds the rect from left, top, right and bottom, so
    /// width and height come from the converted edges.
    /// </summary>
    internal Rect ConvertRect(Rect value, GraphicsUnit unit)
    {
        return Rect.FromLTRB(
            ToMeasureUnit(value.Left, unit),
            ToMeasureUnit(value.Top, unit),
            ToMeasureUnit(value.Right, unit),
            ToMeasureUnit(value.Bottom, unit));
    }

    /// <summary>
    /// Builds a NURBS formula string. Each point after the first becomes an offset from pts[0] in
    /// inches, with the Y difference negated, followed by a 0 or 1 flag and a 1. The flag is 1 once
    /// i reaches lastControl / 2 - 1. For six points that threshold is 2, so point 1 gets 0, points
    /// 2 to 5 get 1, and the header reads NURBS(6, 5 , 1, 1, ...).
    /// </summary>
    string NurbsPath(Point[] pts)
    {
        var sb = new StringBuilder();
        var last = pts.Length - 1;
        var lastControl = pts.Length;
        for (int i = 1; i < pts.Length; i++)
        {
            var x = ToInches(pts[i].X - pts[0].X);
            var y = ToInches(pts[0].Y - pts[i].Y);
            // The invariant culture keeps a period as the decimal separator on any locale, and
            // each coordinate gets seven fixed decimals; no comma follows the last entry.
            sb.AppendFormat(Culture, "{0:0.0000000}, {1:0.0000000} ,{2},1{3}", x, y, i >= (lastControl / 2) - 1 ? 1 : 0, i < last ? "," : "");
        }
        return $"NURBS({lastControl}, {last} , 1, 1, {sb.ToString()})";
    }

    public IMatrix Transform => base.Transform;

    public double DpiX => base.DpiX;

    public double DpiY => base.DpiY;

    public IGraphicsPath Clip => base.Clip;

    /// <summary>
    /// Yields Rect.Zero when no clip is set, rather than dereferencing a null clip.
    /// </summary>
    public Rect ClipBounds => base.Clip != null ? base.Clip.GetBounds() : Rect.Zero;

    public object Save()
    {
        return base.Save();
    }

    /// <summary>
    /// Builds a Skia bitmap export context from the truncated width and height, at 72 dpi with the
    /// shared point scale, and wraps its canvas. Any exception during creation returns null, so
    /// callers must check the result.
    /// </summary>
    public static RenderGraphics Create(Rect bounds)
    {
        try
        {
            var ctx = new SkiaBitmapExportContextEx((int)bounds.Width, (int)bounds.Height, (float)Common::IxvoTran.Utilities.MauiPointScale, 72, true, true);
            return new RenderGraphics(((BitmapExportContext)ctx).Canvas, ctx);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    RenderGraphics(ICanvas canvas, SkiaBitmapExportContextEx ctx)
        : base(canvas, ctx)
    {
        inchUnits = MeasureUnit.Inch;
        // One path shared by all pen calls; each call adds its figure to it before recording.
        penPath = GraphicsFactory.CreatePath();
        // The event is static, so it keeps this instance reachable until Dispose(true) removes the
        // handler.
        ExportShape.IdProviderChanged += NextElementId;
        elements = new List<ExportShape>();
    }

    private short elementId = 0;

    /// <summary>
    /// Returns the next id for this instance, starting at 1, whenever the static event asks for
    /// one.
    /// </summary>
    private short NextElementId()
    {
        return ++elementId;
    }

    /// <summary>
    /// Passes false, so the finalizer does no managed cleanup and only sets the disposed flag.
    /// </summary>
    ~RenderGraphics()
    {
        Dispose(false);
    }

    bool disposed = false;

    /// <summary>
    /// Managed cleanup runs only when disposing is true. It detaches the id provider, disposes
    /// penPath and every non-null recorded element, then empties the list. The disposed flag makes
    /// repeated calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                ExportShape.IdProviderChanged -= NextElementId;
                if (penPath != null)
                {
                    penPath.Dispose();
                }
               if (elements != null)
               {
                   elements.ForEach(
                       element =>
                       {
                           if (element != null)
                           {
                               element.Dispose();
                           };
                       });
                    elements.Clear();
               }
            }
            disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Cleanup has already run, so the finalizer is suppressed.
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Appends one XML fragment under the root's Shapes child, created if absent, for each recorded
    /// element that passes filter, in list order. The markup returned by each exporter is parsed
    /// into a new fragment of root's document. Malformed markup makes the InnerXml setter throw and
    /// stops the loop.
    /// </summary>
    internal void ApplyXmlToMatching(Func<ExportShape, bool> filter, XmlElement root, Rect bounds, int page, params Func<XmlElement, Rect, int, ExportShape, string>[] pageElementExporters)
    {
        XmlDocumentFragment fragment = null;
        XmlElement xmlParent = null;
        var shapes = GraphicsExtensions.GetOrCreateChild(root, "Shapes");

        GraphicsExtensions.ForEachItem(
            elements.Where(filter),
            (element) =>
            {
                fragment = root.OwnerDocument.CreateDocumentFragment();
                // With one exporter the index is fixed at the PenPath value. With several, the
                // element's Source selects the exporter, so the array must be ordered by
                // ShapeSource values and cover every Source present.
                fragment.InnerXml = pageElementExporters[
                    (int)(pageElementExporters.Length == 1
                    ? ShapeSource.PenPath
                    : element.Source)
                ](root, bounds, page, element);
                xmlParent = (XmlElement)shapes.AppendChild(fragment);
            });
    }

    /// <summary>
    /// Limits export to one ShapeSource and passes a single exporter, which takes the
    /// single-exporter branch of ApplyXmlToMatching.
    /// </summary>
    internal void ApplyXmlForKind(ShapeSource kind, XmlElement root, Rect bounds, int page, Func<XmlElement, Rect, int, ExportShape, string> pageElementExporter)
    {
        ApplyXmlToMatching(
            (ExportShape e) => e.Source == kind,
            root, bounds, page, pageElementExporter
            );
    }

    /// <summary>
    /// Exports every recorded element in drawing order; pass one exporter per ShapeSource value or
    /// a single exporter for all of them.
    /// </summary>
    internal void RenderContents(XmlElement root, Rect bounds, int page, params Func<XmlElement, Rect, int, ExportShape, string>[] pageElementExporters)
    {
        ApplyXmlToMatching(
            (ExportShape e) => true,
            root, bounds, page, pageElementExporters
            );
    }

    /// <summary>
    /// Adapts the ten-argument text callback to the generic exporter for BrushText elements. It
    /// passes the element's bounds mapped through its own recorded transform, followed by the page
    /// bounds and page number.
    /// </summary>
    internal void ApplyTextXml(XmlElement root, Rect bounds, int page, GraphicsExtensions.ResultCallback10<XmlElement, Brush, Rect, string, Font, IMatrix, StringFormat, Rect, int, ExportShape, string> pageElementExporter)
    {
        ApplyXmlForKind(ShapeSource.BrushText,
            root, bounds, page,
            (r, b, p, element) =>
            {
                return pageElementExporter(
                    root,
                    element.Brush,
                    GraphicsExtensions.TransformRect(element.Bounds, element.Transform),
                    element.Text,
                    element.Font,
                    element.Transform,
                    element.Format,
                    bounds, page, element);
            });
    }

    /// <summary>
    /// Same pattern for ImageRect elements: the callback gets the image, page bounds and page, then
    /// the transformed element bounds.
    /// </summary>
    internal void ApplyImageXml(XmlElement root, Rect bounds, int page, GraphicsExtensions.ResultCallback5<IImage, Rect, int, Rect, ExportShape, string> pageElementExporter)
    {
        ApplyXmlForKind(ShapeSource.ImageRect,
            root, bounds, page,
            (r, b, p, element) =>
            {
                return pageElementExporter(
                    element.Image,
                    bounds, page,
                    GraphicsExtensions.TransformRect(element.Bounds, element.Transform),
                  element);
            });
    }

    /// <summary>
    /// Runs two passes with the same callback: all BrushPath elements, then all PenPath elements.
    /// Within Shapes every fill therefore comes before every stroke, whatever order they were drawn
    /// in.
    /// </summary>
    internal void ApplyPathXml(XmlElement root, Rect bounds, int page, GraphicsExtensions.ResultCallback9<XmlElement, Brush, Pen, IGraphicsPath, Rect, IMatrix, Rect, int, ExportShape, string> pageElementExporter)
    {
        ApplyXmlForKind(ShapeSource.BrushPath,
            root, bounds, page,
            (r, b, p, element) =>
            {
                return pageElementExporter(
                    root,
                    element.Brush,
                    element.Pen,
                    element.Path,
                    GraphicsExtensions.TransformRect(element.Bounds, element.Transform),
                    element.Transform,
                    bounds, page, element);
            });

        ApplyXmlForKind(ShapeSource.PenPath,
            root, bounds, page,
            (r, b, p, element) =>
            {
                return pageElementExporter(
                    root,
                    element.Brush,
                    element.Pen,
                    element.Path,
                    GraphicsExtensions.TransformRect(element.Bounds, element.Transform),
                    element.Transform,
                    bounds, page, element);
            });
    }

    /// <summary>
    /// Items are recorded with the Transform current at each draw call, so set transforms before
    /// drawing the figures they should affect.
    /// </summary>
    public void ResetTransform()
    {
        base.ResetTransform();
    }

    public void MultiplyTransform(IMatrix matrix, MatrixOrder order)
    {
        base.MultiplyTransform(matrix, order);
    }

    public void TranslateTransform(double dx, double dy)
    {
        base.TranslateTransform(dx, dy);
    }

    public void ScaleTransform(double sx, double sy)
    {
        base.ScaleTransform(sx, sy);
    }

    public void RotateTransform(double angle)
    {
        base.RotateTransform(angle);
    }

    IGraphicsPath penPath;
    /// <summary>
    /// Recorded shapes in drawing order; this instance disposes them in Dispose.
    /// </summary>
    List<ExportShape> elements;

    /// <summary>
    /// The line overloads for doubles, Points and ints all become two-point polylines in
    /// DrawPolyline.
    /// </summary>
    public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
    {
        DrawPolyline(pen, [
            new Point(x1, y1),
            new Point(x2, y2)
        ]);
    }

    public void DrawLine(Pen pen, Point pt1, Point pt2)
    {
        DrawPolyline(pen, [pt1, pt2]);
    }

    /// <summary>
    /// Adds the points to penPath as connected lines, records a PenPath item with the current
    /// Transform, then strokes the same points on the canvas.
    /// </summary>
    public void DrawPolyline(Pen pen, Point[] points)
    {
        penPath.AddLines(points);
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        base.DrawLines(pen, points);
    }

    public void DrawLineInt(Pen pen, int x1, int y1, int x2, int y2)
    {
        DrawPolyline(pen, [
            new Point(x1, y1),
            new Point(x2, y2)
        ]);
    }

    /// <summary>
    /// The arc overloads for coordinates and ints build a Rect and pass the angles unchanged to
    /// both the path and the canvas.
    /// </summary>
    public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double endAngle)
    {
        DrawArc(pen, new Rect(x, y, width, height), startAngle, endAngle);
    }

    public void DrawArc(Pen pen, Rect rect, double startAngle, double endAngle)
    {
        penPath.AddArc(rect, startAngle, endAngle);
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        base.DrawArc(pen, rect, startAngle, endAngle);
    }

    public void DrawArcInt(Pen pen, int x, int y, int width, int height, int startAngle, int endAngle)
    {
        DrawArc(pen, new Rect(x, y, width, height), startAngle, endAngle);
    }

    /// <summary>
    /// The coordinate and Point overloads both build a four-point array for DrawBezierPoints.
    /// </summary>
    public void DrawBezierCoords(Pen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
    {
        DrawBezierPoints(pen, [
            new Point(x1, y1),
            new Point(x2, y2),
            new Point(x3, y3),
            new Point(x4, y4)
        ]);
    }

    public void DrawBezier(Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
    {
        DrawBezierPoints(pen, [pt1, pt2, pt3, pt4]);
    }

    public void DrawBezierPoints(Pen pen, Point[] points)
    {
        penPath.AddBeziers(points);
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        base.DrawBeziers(pen, points);
    }

    /// <summary>
    /// All rectangle overloads go through DrawRects with a one-element array.
    /// </summary>
    public void DrawRect(Pen pen, Microsoft.Maui.Graphics.Rect rect)
    {
        DrawRects(pen, [rect]);
    }

    public void DrawRectCoords(Pen pen, double x, double y, double width, double height)
    {
        DrawRects(pen, [
            new Rect(x, y, width, height)
        ]);
    }

    /// <summary>
    /// All rects join penPath before one item is recorded for the whole batch, and then each rect
    /// is stroked separately. An empty array still records an item for the current penPath.
    /// </summary>
    public void DrawRects(Pen pen, Microsoft.Maui.Graphics.Rect[] rects)
    {
        foreach (var rect in rects)
        {
            penPath.AddRectangle(rect);
        }
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        foreach (var rect in rects)
        {
            base.DrawRectangle(pen, rect);
        }
    }

    public void DrawRectInts(Pen pen, int x, int y, int width, int height)
    {
        DrawRects(pen, [
            new Rect(x, y, width, height)
        ]);
    }

    /// <summary>
    /// The coordinate and int overloads build a Rect and end here.
    /// </summary>
    public void DrawEllipse(Pen pen, Microsoft.Maui.Graphics.Rect rect)
    {
        penPath.AddEllipse(rect);
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        base.DrawEllipse(pen, rect);
    }

    public void DrawEllipse(Pen pen, double x, double y, double width, double height)
    {
        DrawEllipse(pen, new Rect(x, y, width, height));
    }

    public void DrawEllipseInts(Pen pen, int x, int y, int width, int height)
    {
        DrawEllipse(pen, new Rect(x, y, width, height));
    }

    public void DrawPolygonPoints(Pen pen, Point[] points)
    {
        penPath.AddPolygon(points);
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        base.DrawPolygon(pen, points);
    }

    /// <summary>
    /// Appends the caller's path to penPath without connecting it to the previous figure, while the
    /// canvas strokes only the caller's path.
    /// </summary>
    public void DrawPath(Pen pen, IGraphicsPath path)
    {
        penPath.AddPath(path, false);
        GraphicsExtensions.AddPenPathItem(elements, pen, penPath, Transform);
        base.DrawPath(pen, path);
    }

    public void FillRect(Brush brush, Microsoft.Maui.Graphics.Rect rect)
    {
        FillRects(brush, [rect]);
    }

    public void FillRectCoords(Brush brush, double x, double y, double width, double height)
    {
        FillRect(brush, new Rect(x, y, width, height));
    }

    /// <summary>
    /// Fills record a new path built from the rects rather than penPath, so fill outlines do not
    /// build up across calls; one item covers all the rects.
    /// </summary>
    public void FillRects(Brush brush, Microsoft.Maui.Graphics.Rect[] rects)
    {
        GraphicsExtensions.AddBrushPathItem(elements, brush, GraphicsExtensions.RectanglesToPath(rects), Transform);
        foreach (var rect in rects)
        {
            base.FillRectangle(brush, rect);
        }
    }

    public void FillRectInts(Brush brush, int x, int y, int width, int height)
    {
        FillRect(brush, new Rect(x, y, width, height));
    }

    /// <summary>
    /// Records a new path built from the ellipse, independent of penPath.
    /// </summary>
    public void FillEllipse(Brush brush, Microsoft.Maui.Graphics.Rect rect)
    {
        GraphicsExtensions.AddBrushPathItem(elements, brush, GraphicsExtensions.EllipseToPath(rect), Transform);
        base.FillEllipse(brush, rect);
    }

    public void FillEllipse(Brush brush, double x, double y, double width, double height)
    {
        FillEllipse(brush, new Rect(x, y, width, height));
    }

    public void FillEllipseInts(Brush brush, int x, int y, int width, int height)
    {
        FillEllipse(brush, new Rect(x, y, width, height));
    }

    /// <summary>
    /// Records the caller's own path object.
    /// </summary>
    public void FillPath(Brush brush, IGraphicsPath path)
    {
        GraphicsExtensions.AddBrushPathItem(elements, brush, path, Transform);
        base.FillPath(brush, path);
    }

    /// <summary>
    /// Each text overload ends in the layout-rect DrawString, using StringFormat.Default unless a
    /// format is given.
    /// </summary>
    public void DrawString(string s, Font font, Brush brush, double x, double y)
    {
        DrawStringAtCoords(s, font, brush, x, y, StringFormat.Default);
    }

    public void DrawStringAtPoint(string s, Font font, Brush brush, Point point)
    {
        DrawString(s, font, brush, point, StringFormat.Default);
    }

    public void DrawStringAtCoords(string s, Font font, Brush brush, double x, double y, StringFormat format)
    {
        DrawString(s, font, brush, new Point(x, y), format);
    }

    /// <summary>
    /// Without a layout size, the rect takes the measured size of the string at the point. For
    /// example, text measuring 40 by 12 drawn at (5, 5) gets Rect(5, 5, 40, 12).
    /// </summary>
    public void DrawString(string s, Font font, Brush brush, Point point, StringFormat format)
    {
        DrawString(s, font, brush, new Rect(point, (Size)MeasureText(s, font)), format);
    }

    public void DrawString(string s, Font font, Brush brush, Microsoft.Maui.Graphics.Rect layoutRect)
    {
        DrawString(s, font, brush, layoutRect, StringFormat.Default);
    }

    /// <summary>
    /// A text item is recorded only when the layout rect is not empty; the canvas draws the string
    /// in either case.
    /// </summary>
    public void DrawString(string s, Font font, Brush brush, Microsoft.Maui.Graphics.Rect layoutRect, StringFormat format)
    {
        layoutRect.Intersect(ClipBounds);
        if (!layoutRect.IsEmpty)
        {
            GraphicsExtensions.AddTextItem(elements, brush, layoutRect, s, font, Transform, format);
        }
        base.DrawString(s, font, brush, layoutRect, format);
    }

    /// <summary>
    /// Measures text within size and reports through the out parameters how many characters and
    /// lines fit.
    /// </summary>
    public Microsoft.Maui.Graphics.SizeF MeasureStringIn(string text, Font font, Microsoft.Maui.Graphics.SizeF size, StringFormat format, out int charsFitted, out int linesFilled)
    {
        return (SizeF)base.MeasureString(text, font, (Size)size, format, out charsFitted, out linesFilled);
    }

    public Microsoft.Maui.Graphics.SizeF MeasureText(string text, Font font)
    {
        return (SizeF)base.MeasureString(text, font);
    }

    public double GetFontHeight(Font font)
    {
        return base.GetFontHeight(font);
    }

    /// <summary>
    /// All image overloads end in base.DrawImage and add nothing to elements. The overloads taking
    /// a point or ints use the image's own width and height.
    /// </summary>
    public void DrawImage(Microsoft.Maui.Graphics.IImage image, double x, double y)
    {
        DrawImageAtPoint(image, new Point(x, y));
    }

    public void DrawImageAt(Microsoft.Maui.Graphics.IImage image, double x, double y, double width, double height)
    {
        DrawImage(image, new Rect(x, y, width, height));
    }

    public void DrawImageAtPoint(Microsoft.Maui.Graphics.IImage image, Microsoft.Maui.Graphics.Point point)
    {
        DrawImageAt(image, point.X, point.Y, image.Width, image.Height);
    }

    public void DrawImageAtInts(Microsoft.Maui.Graphics.IImage image, int x, int y)
    {
        DrawImageAt(image, x, y, image.Width, image.Height);
    }

    public void DrawImage(Microsoft.Maui.Graphics.IImage image, Microsoft.Maui.Graphics.Rect rect)
    {
        base.DrawImage(image, rect);
    }

    /// <summary>
    /// Clip changes feed ClipBounds, which returns Rect.Zero again once no clip is set.
    /// </summary>
    public void SetClip(Microsoft.Maui.Graphics.Rect rect)
    {
        base.SetClip(rect);
    }

    public void SetClip(Microsoft.Maui.Graphics.Rect rect, CombineMode mode)
    {
        base.SetClip(rect, mode);
    }

    public void SetClip(IGraphicsPath path)
    {
        base.SetClip(path);
    }

    public void SetClip(IGraphicsPath path, CombineMode mode)
    {
        base.SetClip(path, mode);
    }

    /// <summary>
    /// Expects a state object previously returned by Save.
    /// </summary>
    public void Restore(object state)
    {
        base.Restore(state);
    }

    /// <summary>
    /// Hyperlink regions go to the base only and are not recorded as shapes.
    /// </summary>
    public void BeginHyperLink(string caption, string target)
    {
        base.BeginHyperLink(caption, target);
    }

    public void EndHyperLink()
    {
        base.EndHyperLink();
    }
}
