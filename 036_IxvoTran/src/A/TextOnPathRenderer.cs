/*
 * Places a string character by character along a path and stores each glyph as rotated geometry on
 * an AFI span, rather than drawing it into the context. LayoutOnPath copies its arguments into
 * fields and flattens the path. It then rasterizes every segment into integer points with
 * GetLinePoints, drops consecutive duplicates, and crops the point list at the start point.
 * PlaceCharacters walks that list, moving an index by each character's width from CharWidth, and
 * calls DrawChar with the angle that Angle computes between the previous and the new point.
 * Because the helpers read the fields, LayoutOnPath must run first, and each call overwrites the
 * state of the one before.
 */
namespace A
{
using System;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Svg;

    using System.Windows.Media.Animation;
    internal class TextOnPathRenderer
{
    private PathFigureCollection figures;
    private String text;
    private Font font;
    private System.Windows.Media.Pen pen;
    private System.Windows.Media.Brush brush;
    private DrawingContext context;
    private PathGeometry path;
    private double rotation;
    private double offsetX;
    private double offsetY;
    /// <summary>
    /// Alignment, scale percentage and placement start with these values, but LayoutOnPath resets
    /// them to Left, 100 and OverPath on every call.
    /// </summary>
    private IxvoTran.Svg.TextPathAlign align = IxvoTran.Svg.TextPathAlign.Center;
    private int scale = 100;
    private IxvoTran.Svg.TextPathPosition placement = IxvoTran.Svg.TextPathPosition.CenterPath;
    /// <summary>
    /// Mid point of the last character placed, written by DrawChar through LastPoint.
    /// </summary>
    private System.Windows.Point lastPoint;
    private System.Windows.Point startPoint;
    /// <summary>
    /// Target span; DrawChar appends glyph geometry to its Paths and widens its Bounds.
    /// </summary>
    private AFI span;

    public TextOnPathRenderer()
    {
    }

    /// <summary>
    /// Results go only into span.Paths and span.Bounds. start must equal one of the rasterized
    /// integer points for the list to be cropped. Figures[0] throws ArgumentOutOfRangeException
    /// when the flattened path has no figures.
    /// </summary>
    public void LayoutOnPath(DrawingContext context, String text, AFI span, Font font, System.Windows.Media.Pen pen, System.Windows.Media.Brush brush, double rotation, PathGeometry path, System.Windows.Point start, double offsetX, double offsetY)
    {

        this.span = span;
        this.text = text;
        this.font = font;
        this.pen = pen;
        this.brush = brush;
        this.figures = path.Figures;
        this.context = context;
        this.path = path;
        this.rotation = rotation;
        startPoint = start;
        this.offsetX = offsetX;
        this.offsetY = offsetY;

        // Get data for text-along-path alignment, percentage scaling
        this.align = IxvoTran.Svg.TextPathAlign.Left;
        this.placement = IxvoTran.Svg.TextPathPosition.OverPath;
        this.scale = 100;

        // Create flattened Path points array
        System.Windows.Point[] points;
        // Fixed capacity of 25001 points; if the rasterized path needs more, Array.ConstrainedCopy
        // throws ArgumentException.
        System.Windows.Point[] ptBuffer = new System.Windows.Point[25001];
        int bufferPtr = 0;
        // Flattened with an absolute tolerance of 1. ExpandPolyLines turns polyline segments into
        // LineSegments because the loop casts each segment with as LineSegment, which would give
        // null for a PolyLineSegment.
        PathGeometry pathFlatten = ExpandPolyLines(path.GetFlattenedPathGeometry(1, ToleranceType.Absolute));
        pathFlatten.FillRule = FillRule.EvenOdd;
        System.Windows.Point startPolyPoint = pathFlatten.Figures[0].StartPoint;
        // Implicit polylines between the figures
        for (int f = 0; f < pathFlatten.Figures.Count; f++) {
            PathFigure figure = pathFlatten.Figures[f];
            for (int segIndex = 0; segIndex < figure.Segments.Count; segIndex++) {
                if (segIndex == figure.Segments.Count - 1) {
                    points = GetLinePoints((figure.Segments[segIndex] as LineSegment).Point, startPolyPoint, 1);
                    Array.ConstrainedCopy((System.Array)points, 0, ptBuffer, bufferPtr, points.Length);
                    // Advancing by one keeps only the closing line's first point, which equals the
                    // previous line's last point when the figure has several segments. The rest of
                    // the line is overwritten by the next copy or cut by the final truncation to
                    // bufferPtr.
                    bufferPtr++;

                    // Attention - adds polyline between the figures
                    if (f + 1 < pathFlatten.Figures.Count) {
                        startPolyPoint = pathFlatten.Figures[f + 1].StartPoint;
                    }
                }
                else {
                    points = GetLinePoints((figure.Segments[segIndex] as LineSegment).Point, (figure.Segments[segIndex + 1] as LineSegment).Point, 1);
                    Array.ConstrainedCopy((System.Array)points, 0, ptBuffer, bufferPtr, points.Length);
                    // Moving by Length - 1 lets the next line's first point overwrite this line's
                    // last one, which is the same raster point.
                    bufferPtr += points.Length - 1;
                }
            }
        }
        // Only the first bufferPtr entries are kept.
        points = new System.Windows.Point[bufferPtr];
        Array.Copy((System.Array)ptBuffer, (System.Array)points, bufferPtr);
        ptBuffer = RemoveDuplicatePoints(points);

        int PointIndex;

        // Crop array at the text start
        PointIndex = Array.IndexOf(ptBuffer, start);
        if (PointIndex > 0) {
            System.Windows.Point[] croppedArray = new System.Windows.Point[ptBuffer.Length - PointIndex];
            System.Array.ConstrainedCopy((System.Array)ptBuffer, PointIndex, (System.Array)croppedArray, 0, ptBuffer.Length - PointIndex);
            ptBuffer = croppedArray;
        }

        // Highest usable index, passed to PlaceCharacters as the bound a character must stay
        // below; an empty list gives -1.
        bufferPtr = ptBuffer.Length - 1;

        PlaceCharacters(ptBuffer, bufferPtr);

    }

    /// <summary>
    /// Splits polyline segments into single line segments so that each segment holds one point.
    /// </summary>
    private static PathGeometry ExpandPolyLines(PathGeometry source)
    {
        PathGeometry result = new PathGeometry();
        result.FillRule = source.FillRule;
        foreach (PathFigure figure in source.Figures) {
            PathFigure copy = new PathFigure();
            copy.StartPoint = figure.StartPoint;
            copy.IsClosed = figure.IsClosed;
            foreach (PathSegment segment in figure.Segments) {
                // Non-polyline segments are cloned unchanged. Each new LineSegment keeps the
                // polyline's stroke flag, and the copied figure keeps its start point and closed
                // flag.
                PolyLineSegment poly = segment as PolyLineSegment;
                if (poly != null) {
                    foreach (System.Windows.Point p in poly.Points) {
                        copy.Segments.Add(new LineSegment(p, poly.IsStroked));
                    }
                }
                else {
                    copy.Segments.Add(segment.Clone());
                }
            }
            result.Figures.Add(copy);
        }
        return result;
    }

    /// <summary>
    /// Removes only consecutive repeats and always keeps the first point. Example: (1,1), (1,1),
    /// (2,1), (1,1) becomes (1,1), (2,1), (1,1); an empty input gives an empty array.
    /// </summary>
    private static System.Windows.Point[] RemoveDuplicatePoints(System.Windows.Point[] source)
    {

        int i;

        System.Windows.Point[] points = new System.Windows.Point[source.Length + 1];
        System.Windows.Point previous = new System.Windows.Point();
        int pointsPtrEnd = 0;

        for (i = 0; i <= source.Length - 1; i++) {
            if ((i == 0) | !(source[i].X == previous.X) | !(source[i].Y == previous.Y)) {
                points[pointsPtrEnd] = source[i];
                pointsPtrEnd++;
            }
            previous = source[i];
        }


        // Crop
        source = new System.Windows.Point[pointsPtrEnd];
        Array.Copy((System.Array)points, (System.Array)source, pointsPtrEnd);
        return source;
    }

    /// <summary>
    /// Indexes count raster steps, so a character of width w advances (int)(w * scale / 100)
    /// points. Along a diagonal each step is longer than one unit, so characters sit farther apart
    /// there than on a horizontal run.
    /// </summary>
    private void PlaceCharacters(System.Windows.Point[] points, int lastIndex)
    {
        // Paint at all points
        //
        System.Windows.Media.DrawingContext _Grp = context;
        int ptr = 0;
        double txtLength = 0;
        System.Windows.Point cur = new System.Windows.Point();

        int i = 0;

        // Calculate text width needed
        //
        for (i = 0; i <= this.text.Length - 1; i++) {
            // txtLength is the sum of unscaled character widths and matters only to the Center and
            // Right cases.
            txtLength = txtLength + CharWidth(_Grp, i);
        }

        switch (align) {
            case IxvoTran.Svg.TextPathAlign.Left:
                cur = points[0];
                ptr = 0;
                break;
            case IxvoTran.Svg.TextPathAlign.Center:
                // Example: lastIndex 200 and txtLength 60 start at index 70. A negative result
                // keeps ptr negative while cur falls back to points[0], so leading characters are
                // skipped until ptr + charWidth / 2 reaches 0.
                ptr = (int)((lastIndex - txtLength) / 2);
                if (ptr > 0) {
                    cur = points[ptr];
                }
                else {
                    cur = points[0];
                }
                break;
            case IxvoTran.Svg.TextPathAlign.Right:
                // Right alignment also subtracts the scaled width of the last character.
                ptr = (int)(lastIndex - txtLength - (CharWidth(_Grp, this.text.Length - 1) * scale / 100d));
                if (ptr > 0) {
                    cur = points[ptr];
                }
                else {
                    cur = points[0];
                }
                break;
        }

        for (i = 0; i <= this.text.Length - 1; i++) {
            int charWidth = (int)(this.CharWidth(_Grp, i) * this.scale / 100d);
            // A character is drawn only if its half-width index is not negative and its end index
            // stays below lastIndex; otherwise ptr still advances, so characters that run past the
            // path end are dropped. Example: ptr 0 and charWidth 8 move ptr to 8, take the angle
            // from points[0] to points[8] and draw at points[4].
            if (ptr + charWidth / 2 >= 0 & ptr + charWidth < lastIndex) {
                ptr = ptr + charWidth;
                System.Windows.Point current = points[ptr];
                System.Windows.Point mid = points[ptr - charWidth / 2];
                double r = Angle(cur, current);
                this.DrawChar(_Grp, this.text[i].ToString(), (float)r, mid);
                // The next character's angle starts where this one ended.
                cur = points[ptr];
            }
            else {
                ptr = ptr + charWidth;
            }

        }
    }

    /// <summary>
    /// Measures the character at the given index at the font's size.
    /// </summary>
    private double CharWidth(DrawingContext dc, int index)
    {
        double fontsize = this.font.FontSize;

        System.Windows.Media.FormattedText ft = new System.Windows.Media.FormattedText(this.text, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(font.FontFamily.Source), fontsize, brush);

        System.Windows.Size letterbox = new System.Windows.Size(ft.Width, ft.Height);


        double width;

        bool isSpace = (this.text.Substring(index, 1) == KSI.I(149)) ? true : false;

        System.Windows.Media.FormattedText textSpaceReal = new System.Windows.Media.FormattedText(this.text.Substring(index, 1), System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(font.FontFamily.Source), fontsize, brush);
        // WidthIncludingTrailingWhitespace gives a lone space a nonzero width, which
        // FormattedText.Width would not. Substring throws ArgumentOutOfRangeException for an index
        // outside the text, and scale is applied by the caller, not here.
        width = textSpaceReal.WidthIncludingTrailingWhitespace;

        return width;
    }

    /// <summary>
    /// Returns the direction from start to end in degrees, with Y growing downward and 0 for
    /// coincident points. Example: (0,0) to (10,10) gives 45; leftward, (10,10) to (0,0) gives
    /// asin(10 / 14.14) - 180 = -135.
    /// </summary>
    private static double Angle(System.Windows.Point start, System.Windows.Point end)
    {

        double Distance = System.Math.Sqrt(System.Math.Pow(end.X - start.X, 2) + System.Math.Pow(end.Y - start.Y, 2));
        if (Distance == 0)
            return 0;
        else if (start.X > end.X) // 2nd and 3rd quadrant
            return System.Math.Asin((start.Y - end.Y) / Distance) * 180 / System.Math.PI - 180;
        else // 1st and 4th
            return System.Math.Asin((end.Y - start.Y) / Distance) * 180 / System.Math.PI;
    }

    private void DrawChar(DrawingContext dc, String character, double angle, System.Windows.Point point)
    {

        // The element's rotate value is subtracted from the path angle.
        angle = angle - this.rotation;


        PathGeometry pathGeometry = new PathGeometry();
        pathGeometry.FillRule = FillRule.EvenOdd;

        double X = point.X + this.offsetX;
        double Y = point.Y + this.offsetY;
        FormattedText formatted = new FormattedText(character,   System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(this.font.FontFamily.Source),   this.font.FontSize, brush );
        // BuildGeometry takes the top-left of the text box. OverPath puts that box one font size
        // above the point, CenterPath half a font size above with Y truncated to an integer, and
        // UnderPath starts it at the point.
        switch (this.placement) {
            case IxvoTran.Svg.TextPathPosition.OverPath:
                pathGeometry.AddGeometry(formatted.BuildGeometry(new System.Windows.Point(X, Y - this.font.FontSize)));
                break;
            case IxvoTran.Svg.TextPathPosition.CenterPath:
                pathGeometry.AddGeometry(formatted.BuildGeometry(new System.Windows.Point(X, (int)(Y - this.font.FontSize / 2))));

                break;
            case IxvoTran.Svg.TextPathPosition.UnderPath:
                pathGeometry.AddGeometry(formatted.BuildGeometry(new System.Windows.Point(X, Y)));

                break;
        }

        // The rotation pivots on the path point plus offsets, so each placement turns around the
        // same spot on the path.
        pathGeometry.Transform = new RotateTransform(angle, X, Y);

        // A clone is stored, so later changes to pathGeometry do not reach span.Paths.
        int r = span.Paths.Add(pathGeometry.Clone());




        Rect Bounds1 = pathGeometry.Bounds;
        if (span.Bounds.IsEmpty) {
            span.Bounds = Bounds1;
        }
        else {
            span.Bounds = Rect.Union(span.Bounds, Bounds1);
        }

        LastPoint = point;
    }


    /// <summary>
    /// Rasterizes the line between two points.
    /// </summary>
    /// <param name="start">The first point.</param>
    /// <param name="end">The second point.</param>
    /// <param name="step">The step between stored points.</param>
    /// <returns>The Bresenham line</returns>
    public System.Windows.Point[] GetLinePoints(System.Windows.Point start, System.Windows.Point end, int step) {
        int ptr = 0;
        // Room for 10001 points; a line whose longer axis spans more than 10000 units writes past
        // the array and throws IndexOutOfRangeException.
        System.Windows.Point[] points = new System.Windows.Point[10000 + 1];
        long dx;
        long dy;
        int incr1;
        int incr2;
        // distToGo starts equal to step, and only the other branch changes it, so every raster
        // point from start to end is stored.
        int distToGo = step;
       
        // Casting truncates toward zero, so 3.9 becomes 3 and -1.7 becomes -1.
        start.X = (int)(start.X);
        start.Y = (int)(start.Y);
        end.X = (int)(end.X);
        end.Y = (int)(end.Y);

        long w = (long)(end.X - start.X);
        long h = (long)(end.Y - start.Y);
        long d = 0;

        if (w < 0) {
            w = -w;
            dx = -1;
        }
        else
            dx = 1;
        if (h < 0) {
            h = -h;
            dy = -1;
        }
        else {
            dy = 1;
        }

        // The longer axis drives the loop one unit per step, and ties use the second branch.
        // Example: (0,0) to (4,2) gives (0,0), (1,0), (2,1), (3,1), (4,2), with both ends
        // included.
        if (w > h) {
            incr1 = (int)(h + h);
            incr2 = (int)(w + w);

            while (true) {
                if (distToGo == step) {
                    points[ptr].X = start.X;
                    points[ptr].Y = start.Y;
                    ptr++;
                }
                else
                    distToGo += step;

                // The loop always ends because the major coordinate moves by exactly one from one
                // integer toward the integer end value.
                if (((int)(start.X)) == ((int)(end.X)))
                    break;
                else {
                    start.X = (start.X + dx);
                    // d gathers twice the minor extent each step. Once it exceeds the major
                    // extent, the minor coordinate steps and twice the major extent is taken back.
                    d += incr1;
                    if (d > w) {
                        start.Y = (start.Y + dy);
                        d -= incr2;
                    }
                }
            }

        }
        else {
            incr1 = (int)(w + w);
            incr2 = (int)(h + h);

            while (true) {
                if (distToGo == step) {
                    points[ptr].X = start.X;
                    points[ptr].Y = start.Y;
                    ptr++;
                }
                else
                    distToGo += step;

                if (((int)(start.Y)) == ((int)(end.Y)))
                    break;
                else {
                    start.Y = (start.Y + dy);
                    d += incr1;
                    if (d > h) {
                        start.X = (start.X + dx);
                        d -= incr2;
                    }
                }
            }
        }
        System.Windows.Point[] retPoints = new System.Windows.Point[ptr];
        Array.Copy((System.Array)points, (System.Array)retPoints, ptr);
        return retPoints;
    }

    public System.Windows.Point LastPoint {
        get {
            return lastPoint;
        }
        set {
            lastPoint = value;
        }
    }

}

}
