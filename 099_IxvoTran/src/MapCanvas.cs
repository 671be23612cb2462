using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Mapping;
using System.Linq;
using Mapping = IxvoTran.Mapping;
using Drawing = IxvoTran.Drawing;

#pragma warning disable 1591

internal class MapCanvas : Mapping.ICanvasWithPalette<Color>
{
    public MapCanvas(Drawing.IGraphics graphics)
    {
        this.graphics = graphics;
    }

    public void DrawString(string text, Mapping.Point reference, Mapping.Rect bounds, string position, double angle)
    {
        if (string.IsNullOrEmpty(text))
            return;

        PointF p = new PointF((float)reference.X, (float)reference.Y);
        PointF[] points = { p };
        transform.TransformPoints(points);
        // Brings the point into device pixels, since drawing below happens with PageUnit set to
        // Pixel and an identity transform.
        graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);
        p = points[0];

        Rectangle brect = new Rectangle();
        if (bounds != null)
            brect = ToDeviceRectangle(graphics, bounds);

        var state = graphics.Save();
        var unit = graphics.PageUnit;
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.ResetTransform();

        bool draw = true;
        // Text more than 1.2 times wider than its bounds is skipped rather than overflowing them.
        if (bounds != null)
        if (graphics.MeasureString(text, CurrentFont).Width > brect.Width * 1.2)
                draw = false;

        if (draw)
            graphics.DrawString(text, CurrentFont, Brushes.Black, p,
                new StringFormat() { Alignment = (StringAlignment)alignment, LineAlignment = (StringAlignment)valignment});

        // Restore brings back the saved transform. PageUnit is then set back separately to the
        // value stored before drawing.
        graphics.Restore(state);
        graphics.PageUnit = unit;
    }

    protected void GetPointAtLength(float fraction, PointF[] points, out PointF pt, out double lineAngle)
    {
        double targetLength = fraction * PolylineLength(points);
        double findLength = 0;
        for (int i = 0; i < points.Length - 1; i++)
        {
            PointF pt1 = points[i];
            PointF pt2 = points[i + 1];
            double lineLen = SegmentLength(pt1, pt2);
            // Stops at the first segment whose end passes the target length; the point is then
            // interpolated inside that segment.
            if (findLength + lineLen > targetLength)
            {
                double dx = (pt2.X - pt1.X) / lineLen;
                double dy = (pt2.Y - pt1.Y) / lineLen;
                double restLen = targetLength - findLength;

                pt = new PointF((float)(pt1.X + dx * restLen), (float)(pt1.Y + dy * restLen));
                // The arguments are passed in reverse order (pt2, pt1), so the angle is measured
                // against the segment's direction; SegmentAngle then folds it into a readable
                // range.
                lineAngle = SegmentAngle(pt2, pt1);
                return;
            }
            findLength += lineLen;
        }
        // Reached when the polyline has fewer than two points or the target length is never
        // passed; the label then falls back to the first point with no rotation.
        pt = points[0];
        lineAngle = 0;
    }

    private double PolylineLength(PointF[] points)
    {
        double length = 0;
        for (int i = 0; i < points.Length - 1; i++)
        {
            PointF pt1 = points[i];
            PointF pt2 = points[i + 1];
            length += SegmentLength(pt1, pt2);
        }
        return length;
    }

    public double SegmentLength(PointF pt1, PointF pt2)
    {
        return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
    }

    public double SegmentAngle(PointF pt1, PointF pt2)
    {
        double dx = pt2.X - pt1.X;
        double angle = Math.Atan2(pt2.Y - pt1.Y, dx) * 180 / Math.PI;
        // Flips the angle to match the y-down screen axis and the negated rotation in DrawLabel.
        // Angles between 90 and 270 have 180 taken off, so the text is never drawn upside down.
        angle = 180 - angle;
        if (angle > 90 && angle < 270)
            angle = angle - 180;
        return angle;
    }

    private IEnumerable<Mapping.Point> NearestPoints(Mapping.Point startPoint, Mapping.Vector step, Mapping.Point endPoint, int stepCount)
    {
        var refPoint = new Mapping.Point(0, 0);
        // Yields stepCount + 1 points, starting at startPoint and advancing by step each time.
        for (int i=0;i<=stepCount;i++)
        {
            yield return startPoint;
            refPoint = startPoint;
            startPoint = step + startPoint;
        }
        // Reference comparison, not value comparison: the last stepped point is a new object, so
        // the end point is normally yielded as well, even when it falls on the same spot.
        if (!ReferenceEquals(refPoint, endPoint))
            yield return endPoint;
    }

    private double LabelSigmasq(Label label, List<Mapping.Rect> avoid, Mapping.Point proposedLoc, double distCoef)
    {
        Mapping.Rect rect = label.BoundingBox.Clone();
        rect.SetCenter(proposedLoc);
        if (label.Rotate)
            rect = GetRotatedBounds(rect, (float)label.RotationAngle);

        double area = 0;

        foreach (Mapping.Rect r in avoid)
        {
            if (rect.Intersects(r))
            {
                Mapping.Rect isect = rect.Intersect(r);
                double isectArea = isect.Width * isect.Height;
                area = Math.Max(area, isectArea);
                // Each overlapping rectangle adds 999999 on top of the largest single overlap, so
                // any collision outweighs any distance term and the total grows with the number of
                // rectangles hit.
                area += 999999.0;
            }
        }

        return area + distCoef;
    }

    public bool ArrangeLabel(Shape shape, List<Mapping.Rect> avoid)
    {
        var label = ((Mapping.MapElement)shape).Label;

        Mapping.Rect bounds0 = label.BoundingBox.Clone();

        // Starting from float.MaxValue means the first candidate with a finite cost always wins.
        double mincost = 0d + float.MaxValue;

        double stepLen = 4;
        Mapping.Point proposedCenter = new Mapping.Point(bounds0.XMin + bounds0.Width / 2, bounds0.YMin + bounds0.Height / 2);
        Mapping.Point referenceCenter = proposedCenter;

        PointF[] refPoints = ToPointFArray(shape.GetPoints());
        transform.TransformPoints(refPoints);
        var wayPoints = new List<Mapping.Point>();
        foreach (PointF pt in refPoints)
            wayPoints.Add(new Mapping.Point(pt.X, pt.Y));

        // For a shape with ZIndex 0 the single reference point is replaced by a vertical segment
        // one font size above and below it, so candidates are searched along that segment.
        if (shape.ZIndex == 0)
        {
            wayPoints.Add(new Mapping.Point(wayPoints[0].X, wayPoints[0].Y - label.FontSize));
            wayPoints.Add(new Mapping.Point(wayPoints[0].X, wayPoints[0].Y + label.FontSize));
            wayPoints.Remove(wayPoints.First());
        }

        for (int i = 0; i < wayPoints.Count - 1; i++)
        {
            Mapping.Point p0 = wayPoints[i];
            Mapping.Point p1 = wayPoints[i + 1];

            var way = new Mapping.Vector(p0, p1);

            // Candidates are spaced stepLen (4) units apart; a 10-unit segment gives stepCount 2,
            // so points at 0, 4 and 8, plus the end point.
            int stepCount = (int)(way.Length / stepLen);
            // A zero-length segment makes way.Length zero here, so the scaled step is computed by
            // dividing by zero.
            way = way * (stepLen / way.Length);

            foreach (Mapping.Point p in NearestPoints(p0, way, p1, stepCount))
            {
                // The distance from the label's current centre is added to the overlap cost, so
                // among equally free positions the closest one is chosen.
                double d = LabelSigmasq(label, avoid, p, p.Distance(referenceCenter));
                if (d < mincost)
                {
                    proposedCenter = p;
                    mincost = d;
                }
            }
        }

        label.BoundingBox.SetCenter(proposedCenter);

        // True only when the best candidate hit no rectangle in avoid; the label is still moved to
        // the best candidate even when this returns false.
        return mincost < 999999;
    }

    public Mapping.Rect GetRotatedBounds(Mapping.Rect bounds, float angle)
    {
        if (angle == 0) return bounds;
        PointF[] points = new PointF[]{
            new PointF((float)bounds.XMin, (float)bounds.YMin),
            new PointF((float)bounds.XMax, (float)bounds.YMin), 
            new PointF((float)bounds.XMax, (float)bounds.YMax), 
            new PointF((float)bounds.XMin, (float)bounds.YMax) };
        RotatePoints(points, ToPointF(bounds.GetCenter()), angle);

        double xmin = Math.Min(points[0].X, Math.Min(points[1].X, Math.Min(points[2].X, points[3].X)));
        double ymin = Math.Min(points[0].Y, Math.Min(points[1].Y, Math.Min(points[2].Y, points[3].Y)));
        double xmax = Math.Max(points[0].X, Math.Max(points[1].X, Math.Max(points[2].X, points[3].X)));
        double ymax = Math.Max(points[0].Y, Math.Max(points[1].Y, Math.Max(points[2].Y, points[3].Y)));

        return new Mapping.Rect(xmin, ymin, xmax, ymax);
    }

    private SizeF GetCommentBounds(string text, Font font, StringFormat format)
    {
        string[] tokens = text.Split(new char[] { ' ' });

#if MAUI
        SizeF result = new SizeF(0, 0);
#else
        SizeF result = new Size(0, 0);
#endif
        SizeF lres = result;
        
        List<string> toks = GetCommentTokens(text);
        foreach (string token in toks)
        {
            lres = graphics.MeasureString(token, font, int.MaxValue, format);
            result.Width = Math.Max(result.Width, lres.Width);
        }
        // Height is the last token's line height times the line count, which assumes every wrapped
        // line has the same height.
        result.Height = lres.Height * toks.Count;
        
        return result;
    }

    private List<string> GetCommentTokens(string text)
    {
        string[] tokens = text.Split(new char[] { ' ' });
        var res = new List<string>();
        var lastToken = string.Empty;
        foreach (var token in tokens)
        {
            // Tokens shorter than 4 characters are carried forward and joined, with a space, to
            // the next longer token. Short tokens at the end of the text, after the last long
            // token, form a last line of their own.
            if (token.Length < 4)
            {
                lastToken = (lastToken + " " + token).Trim();
                continue;
            }
            else
            {
                res.Add((lastToken + " " + token).Trim());
                lastToken = string.Empty;
                continue;
            }
        }
        if (lastToken.Length > 0)
            res.Add(lastToken);
        return res;
    }

    private static void RotatePoints(PointF[] points, PointF center, float angle)
    {
        Matrix matrix = new Matrix();
        matrix.RotateAt(angle, center);
        matrix.TransformPoints(points);
        matrix.Dispose();
    }

    public Mapping.Rect UpdateLabel(Shape shape)
    {
        var label = ((Mapping.MapElement)shape).Label;

        // The bounding box is computed once and cached on the label. ArrangeLabel moves it later,
        // so recomputing here would undo that placement.
        if (label.BoundingBox != null)
            return label.BoundingBox;

        PointF position = new PointF(0, 0);
        double actualAngle = 0;
        // ZIndex 1 shapes are placed at the midpoint of their polyline length and rotated to match
        // it; other shapes use their centre.
        var refPoints = shape.ZIndex == 1 ? ToPointFArray(shape.GetPoints()) : new PointF[] { ToPointF(shape.GetCenter()) };

        transform.TransformPoints(refPoints);

        if (shape.ZIndex == 1)
        {
            GetPointAtLength(0.5f, refPoints, out position, out actualAngle);
            label.RotationAngle = actualAngle;
        }
        else
            position = refPoints[0];

        var point = new PointF((float)position.X, (float)position.Y);

        StringFormat format = new StringFormat();

        if (shape is Mapping.Point)
            format.LineAlignment = format.Alignment = StringAlignment.Near;
        else
            format.LineAlignment = format.Alignment = StringAlignment.Center;

        Font lfont = new Font(label.FontName, (float)label.FontSize);

        SizeF textSize = new SizeF(0, 0);
        if (label.WordWrap)
            textSize = GetCommentBounds(label.Text, lfont, format);
        else
            textSize = graphics.MeasureString(label.Text, lfont, int.MaxValue, format);
        lfont.Dispose();

        double left = 0;
        switch (format.Alignment)
        {
            case StringAlignment.Near:
                left = point.X; break;
            case StringAlignment.Center:
                left = point.X - textSize.Width / 2; break;
            case StringAlignment.Far:
                left = point.X - textSize.Width; break;
        }

        double top = 0;
        switch (format.LineAlignment)
        {
            case StringAlignment.Near:
                top = point.Y; break;
            case StringAlignment.Center:
                top = point.Y - textSize.Height / 2; break;
            case StringAlignment.Far:
                top = point.Y - textSize.Height; break;
        }

        format.Dispose();
        var bounds = new RectangleF((float)left, (float)top, textSize.Width, textSize.Height);
        label.BoundingBox = new Mapping.Rect(bounds.X, bounds.Y, bounds.Right, bounds.Bottom);

        return label.BoundingBox;
    }

    public void DrawLabel(Label label)
    {
        float markerSize = 0;

        if (string.IsNullOrEmpty(label.Text))
            return;

        if (!label.Visible)
            return;

        // Zoom is rounded to the nearest half and capped at 1, so labels never grow beyond their
        // base font size. A zoom below 0.25 rounds to 0 and hides the label.
        double scale = Math.Round(zoom * 2, MidpointRounding.AwayFromZero) / 2;
        scale = Math.Min(scale, 1);
        markerSize = (float)label.FontSize * (float)scale;

        if (markerSize == 0)
            return;

        Font lfont = new Font(label.FontName, (float)markerSize);

        var g = graphics.Save();

        PointF point = ToPointF(label.BoundingBox.GetLocation());
        var center = ToPointF(label.BoundingBox.GetCenter());
        if (label.Rotate)
        {
            // Rotates about the box centre by translating there, rotating, and translating back.
            graphics.TranslateTransform(center.X, center.Y);
            graphics.RotateTransform(-(float)label.RotationAngle);
            graphics.TranslateTransform(-center.X, -center.Y);
        }

        var textBrush = new SolidBrush(textPen.Color);
        var textFormat = new StringFormat() { Alignment = (StringAlignment)alignment, LineAlignment = (StringAlignment)valignment };

        if (label.WordWrap)
        {
            var tokens = GetCommentTokens(label.Text);

            foreach (var token in tokens)
            {
                graphics.DrawString(token, lfont, textBrush, point, textFormat);

                // Each wrapped line is moved down by the font's line height, matching the per-line
                // height used in GetCommentBounds.
                point.Y += lfont.Height;
            }
        }
        else
        {
            graphics.DrawString(label.Text, lfont, textBrush, point, textFormat);
        }

        graphics.Restore(g);
        lfont.Dispose();
        textBrush.Dispose();
        textFormat.Dispose();
    }

    public void DrawPoint(Mapping.Point mousePt)
    {
        PointF p = ToPointF(mousePt);

        PointF[] points = { p };
        transform.TransformPoints(points);
        p = points[0];

        float s = (float)(GetPixelSize() * 2);
        Pen pen = IxvoTran.Utilities.NewPen(textPen != null ? textPen.Color : lineColor, 0, graphics);
        graphics.DrawEllipse(pen, p.X - s, p.Y - s, 2 * s, 2 * s);
        pen.Dispose();
    }

    public void DrawPolyline(IList<Mapping.Point> points)
    {
        PointF[] lpoints = ToPointFArray(points);
        transform.TransformPoints(lpoints);

        // Line widths follow zoom in half steps, capped at 2.
        double scale = Math.Round(zoom * 2, MidpointRounding.AwayFromZero) / 2;
        scale = Math.Min(scale, 2);
        if (textPen != null)
        {
            float penWidth = 0;
            if (textPen.Width > 0)
            {
                // When the rounded scale is 0 but the true scaled width is still over one unit,
                // the width is rounded to the nearest quarter so the line is not dropped.
                if (scale == 0 && textPen.Width * zoom > 1)
                    penWidth = (float)(Math.Round(textPen.Width * zoom * 4, MidpointRounding.AwayFromZero) / 4d);
                else
                    penWidth = (float)(textPen.Width * (float)scale);

                // A pen width that comes out as zero means the line is hidden at this zoom. A pen
                // whose own width is zero is still drawn, as a hairline.
                if (penWidth == 0)
                    return;
            }

            // The width is multiplied by the pixel size, so it stays the same number of device
            // pixels at any zoom.
            var pen = IxvoTran.Utilities.NewPen(textPen.Color, (float)(penWidth * GetPixelSize()), graphics);
            pen.DashStyle = textPen.DashStyle;
            graphics.DrawLines(pen, lpoints);
            pen.Dispose();
            return;
        }

        if (lineColor.IsEmpty || lineColor == Color.Transparent)
            return;

        // A width of 0 gives a one-pixel hairline.
        var lineWidth = 0;
        Pen brush = OverrideBrush != null ? IxvoTran.Utilities.NewPen(OverrideBrush, lineWidth, graphics) : IxvoTran.Utilities.NewPen(lineColor, lineWidth, graphics);
        graphics.DrawLines(brush, lpoints);
        brush.Dispose();
    }

    public void FillPolygon(IList<Mapping.Point> points)
    {
        PointF[] lpoints = ToPointFArray(points);
        transform.TransformPoints(lpoints);

        if (OverrideBrush != null)
        {
            graphics.FillPolygon(OverrideBrush, lpoints);
        }
        else
        {
            // A new SolidBrush is disposed after use; the one held in fillBrush is kept until
            // SetBrush replaces it.
            var brush = fillBrush ?? new SolidBrush(fillColor);
            graphics.FillPolygon(brush, lpoints);
            if (brush != fillBrush)
                brush.Dispose();
        }
    }

    public void ClipExclude(IList<Mapping.Point> holePoints)
    {
        GraphicsPath holePath = new GraphicsPath();
        holePath.AddPolygon(ToPointFArray(holePoints));
        // Exclude removes each hole from the current clip, so a fill drawn afterwards leaves the
        // holes empty until ResetClip is called.
        graphics.SetClip(holePath, CombineMode.Exclude);
        holePath.Dispose();
    }

    public void ClipExclude(List<IList<Mapping.Point>> holes)
    {
        if (holes.Count == 0)
            return;

        GraphicsPath holePath = new GraphicsPath();
        foreach (IList<Mapping.Point> ll in holes)
            holePath.AddPolygon(ToPointFArray(ll));

        graphics.SetClip(holePath, CombineMode.Exclude);
        holePath.Dispose();
    }

    public void ResetClip()
    {
        graphics.ResetClip();
    }

    public void SetFillColor(int fillColor)
    {
        // A palette index past the end of FillColors falls back to LightGray instead of throwing.
        this.fillColor = fillColor < Palette.FillColors.Length ? Palette.FillColors[fillColor] : Color.LightGray;
    }

    public void SetLineColor()
    {
        this.lineColor = Palette.LineColor;
    }

    public void SetHighlightColor()
    {
        this.fillColor = this.lineColor = Palette.HighlightColor;
    }

    public void SetTextAlignment(Mapping.TextAlignment horizontalAlignment, Mapping.TextAlignment verticalAlignment)
    {
        alignment = horizontalAlignment;
        valignment = verticalAlignment;
    }

    public void SetPen(Mapping.MapFeature feature, bool altColor)
    {
        textPen = IxvoTran.Diagramming.MapContent.CreatePen(feature, altColor);
    }

    public void SetBrush(Mapping.MapFeature feature)
    {
        if (fillBrush != null)
            fillBrush.Dispose();
        fillBrush = IxvoTran.Diagramming.MapContent.CreateBrush(feature);
    }

    public double GetPixelSize()
    {
        // Cached after the first call; later changes to the graphics transform are not picked up.
        if (!double.IsNaN(pixelSize))
            return pixelSize;

        PointF[] points = 
        {
            new PointF(0, 0), new PointF(1, 0)
        };
        // The width of one device pixel in world units, found by mapping two device points one
        // pixel apart.
        graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);
        pixelSize = points[1].X - points[0].X;

        // Hit-test tolerance is set as a side effect: 4 device pixels expressed in world units.
        Shape.HitTestDistance = 4 * pixelSize;

        return pixelSize;
    }

    /// <summary>
    /// Converts rectangle from map's coordinates to 
    /// device coordinates.
    /// </summary>
    public System.Drawing.Rectangle ToDeviceRectangle(Drawing.IGraphics g, IxvoTran.Mapping.Rect rect)
    {
        PointF p1 = new PointF((float)rect.XMin, (float)rect.YMin);
        PointF p2 = new PointF((float)rect.XMax, (float)rect.YMax);

        PointF[] points = new PointF[] { p1, p2 };
        transform.TransformPoints(points);
        g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);

        p1 = points[0];
        p2 = points[1];

        return Rectangle.FromLTRB((int)p1.X, (int)p1.Y, (int)p2.X, (int)p2.Y);
    }


    public Mapping.Rect ToMapRect(RectangleF rect)
    {
        PointF p1 = new PointF(rect.Left, rect.Top);
        PointF p2 = new PointF(rect.Right, rect.Bottom);

        PointF[] points = new PointF[] { p1, p2 };
#if MAUI
        Matrix matrix = (Matrix)transform.Clone();
#else
        Matrix matrix = transform.Clone();
#endif
        // The inverse of the map-to-screen transform turns a screen rectangle back into map
        // coordinates. The clone keeps the shared transform unchanged.
        matrix.Invert();
        matrix.TransformPoints(points);

        p1 = points[0];
        p2 = points[1];

        return new Mapping.Rect(ToMapPoint(p1), ToMapPoint(p2));
    }

    internal static PointF ToPointF(Mapping.Point p)
    {
        return new PointF((float)p.X, (float)p.Y);
    }

    internal static Mapping.Point ToMapPoint(PointF p)
    {
        return new Mapping.Point(p.X, p.Y);
    }

    internal static PointF[] ToPointFArray(IList<Mapping.Point> points)
    {
        PointF[] lpoints = new PointF[points.Count];
        for (int i = 0; i < points.Count; i++)
            lpoints[i] = ToPointF(points[i]);
        return lpoints;
    }

    public IxvoTran.Mapping.IPalette<Color> Palette
    {
        get { return colorPalette; }
        set { colorPalette = value; }
    }
    public Font CurrentFont { get; set; }
    public Mapping.IPalette<Color> colorPalette = new ColorPalette();
    public IxvoTran.Drawing.IGraphics graphics;
    private Pen textPen;
    private SolidBrush fillBrush;
    public double zoom;

    private Color fillColor = Color.White;
    private Color lineColor = Color.Black;
    private double pixelSize = double.NaN;

    Mapping.TextAlignment alignment = Mapping.TextAlignment.Center;
    Mapping.TextAlignment valignment = Mapping.TextAlignment.Center;

    internal Brush OverrideBrush { get; set; }

    public Matrix transform;
}
