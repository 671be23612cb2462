/*
 * Lays text out along a path by turning the path into a chain of points about one unit apart and
 * placing one glyph outline per character along that chain. DrawStringAlongPath flattens the
 * geometry and rasterizes its segments with GetLinePoints. It then drops repeated points with
 * RemoveClones and cuts the chain so it starts at the previous location. LineOnPoints walks the
 * chain by each character's measured width, and OutPrint builds, rotates and stores each glyph on
 * the span. Each call's inputs are held in fields that the helpers read.
 */
using System;
using System.Collections;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;


using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Svg
{
	/// <summary>
	/// Draws text in a specified path.
	/// </summary>
	internal class SvgTextPath
	{
        PathFigureCollection figures;
        string _text;
        Font _font;
        System.Windows.Media.Pen StringPen;
        Brush StringBrush;

        System.Windows.Media.DrawingContext textContext;
        System.Windows.Media.PathGeometry pathGeometry;

        /// <summary>
        /// xOffset and yOffset shift each glyph's anchor in OutPrint; offset is a rotation in
        /// degrees that is subtracted from each glyph's path angle.
        /// </summary>
        double xOffset;
        double yOffset;
        double offset;

        Point origin;
        Point lastPoint;

        /// <summary>
        /// align picks where text starts on the chain, side picks which side of the path it sits
        /// on, and spacing scales each advance: 100 steps exactly the character width, while 150
        /// would step one and a half widths.
        /// </summary>
        TextPathAlign align = TextPathAlign.Center;
        int spacing = 100;  // as %
        TextPathPosition side = TextPathPosition.CenterPath;

        /// <summary>
        /// Span that receives each glyph outline and the growing bounds.
        /// </summary>
        SvgTspan current_tspan;

		/// <summary>
		/// Initializes a new instance of the <see cref="SvgTextPath"/> class.
		/// </summary>
		public SvgTextPath()
		{
		}

        /// <summary>
        /// Arguments are copied into fields first, because LineOnPoints, OutPrint and GetCharWidth
        /// read them rather than taking parameters.
        /// </summary>
        public void DrawStringAlongPath(DrawingContext context, string text, SvgTspan tspan, Font drawingFont, Pen drawingPen, Brush drawingBrush,
            double drawingAngle, PathGeometry drawingPath, Point prevLocation, double xOffset, double yOffset)
        {
            current_tspan = tspan;
            _text = text;
            _font = drawingFont;
            StringPen = drawingPen;
            StringBrush = drawingBrush;

            figures = drawingPath.Figures;
            textContext = context;
            pathGeometry = drawingPath;

            offset = drawingAngle;

            this.xOffset = xOffset;
            this.yOffset = yOffset;
            origin = prevLocation;

            // These are reset on every call, so path text here always starts at the first chain
            // point, sits over the path and advances by plain widths.
            align = TextPathAlign.Left;
            side = TextPathPosition.OverPath;
            spacing = 100;

            // Buffer for the whole chain; pointCount marks how much of it is filled.
            Point[] points = new Point[25001];

            int pointCount = 0;

            // Curves become polylines within 1 unit of the original, which matches the one-unit
            // raster steps below.
            PathGeometry flattenedGeo = drawingPath.GetFlattenedPathGeometry(1.0f, System.Windows.Media.ToleranceType.Absolute);
            flattenedGeo.FillRule = System.Windows.Media.FillRule.EvenOdd;
            // Flattening gives polylines; each of their points becomes a line segment for the
            // casts below.
            foreach (PathFigure fig in flattenedGeo.Figures)
            {
                PathSegmentCollection lines = new PathSegmentCollection();
                foreach (PathSegment seg in fig.Segments)
                {
                    PolyLineSegment poly = seg as PolyLineSegment;
                    if (poly == null)
                        lines.Add(seg);
                    else
                        foreach (Point pt in poly.Points)
                            lines.Add(new LineSegment(pt, poly.IsStroked));
                }
                fig.Segments = lines;
            }
            // start is the point that each figure's closing line runs to: first the first figure's
            // start point, then each following figure's start point once the previous figure is
            // done. At least one figure is required.
            PathFigure figure1 = flattenedGeo.Figures[0];
            Point start = figure1.StartPoint;
            for (int i = 0; i < flattenedGeo.Figures.Count; i++)
            {

                PathFigure figure = flattenedGeo.Figures[i];
                for (int j = 0; j < figure.Segments.Count; j++)
                {
                    // The closing line is rasterized, but pointCount grows by only one, so only
                    // its first point (the segment's end point) is kept and the rest is
                    // overwritten by the next copy.
                    if (j == figure.Segments.Count - 1)
                    {
                        LineSegment end = (LineSegment)figure.Segments[j];
                        Point[] pts = GetLinePoints(end.Point, start, 1);
                        Array.ConstrainedCopy(pts, 0, points, pointCount, pts.Length);
                        pointCount++;
                        if (i + 1 < flattenedGeo.Figures.Count)
                            start = flattenedGeo.Figures[i + 1].StartPoint;
                    }
                    else
                    {
                        // Consecutive segment end points are joined. pointCount grows by the line
                        // length minus one so that the shared end point is written once. For
                        // example, lines of 5 and 3 points add 4 and then 2.
                        LineSegment startL = (LineSegment)figure.Segments[j];
                        LineSegment end = (LineSegment)figure.Segments[j + 1];
                        Point[] pts = GetLinePoints(startL.Point, end.Point, 1);
                        Array.ConstrainedCopy(pts, 0, points, pointCount, pts.Length);
                        pointCount = pointCount + pts.Length - 1;
                    }
                }
            }

            Point[] usedPoints = new Point[pointCount];
            Array.Copy(points, usedPoints, pointCount);
            points = RemoveClones(usedPoints);

            // This uses exact Point equality on integer chain points. Drawing resumes at
            // prevLocation only when it lies on the chain; a result of -1 or 0 keeps the whole
            // chain.
            int start_point_on_curve_index = ((IList<Point>)points).IndexOf(prevLocation);

            if (start_point_on_curve_index > 0)
            {
                Point[] spoints = new Point[points.Length - start_point_on_curve_index];
                Array.ConstrainedCopy(points, start_point_on_curve_index, spoints, 0, points.Length - start_point_on_curve_index);
                points = spoints;
            }

            // count is the last usable index, which is the chain length in steps.
            pointCount = points.Length - 1;
            LineOnPoints(points, pointCount);
        }

        /// <summary>
        /// Keeps the first point and every point that differs from the one before it, so
        /// (1,1),(1,1),(2,1) gives (1,1),(2,1). The j == 0 test keeps a first point at (0,0), which
        /// would otherwise match the default oldPoint.
        /// </summary>
        private static Point[] RemoveClones(Point[] points)
        {
            int j, dst;
            Point oldPoint;
            Point[] purgedPoints = new Point[points.Length + 1];
            dst = 0;
            oldPoint = new Point();

            for (j = 0; j <= points.Length - 1; j++)
            {
                if ((j == 0) | (points[j].X != oldPoint.X) | (points[j].Y != oldPoint.Y))
                {
                    purgedPoints[dst] = points[j];
                    dst++;
                }

                oldPoint = points[j];
            }

            points = new Point[dst];
            Array.Copy(purgedPoints, points, dst);

            return points;
        }

        /// <summary>
        /// Treats each chain index as one unit of length, so an advance of w units moves w indexes.
        /// A character is drawn only when its midpoint index is not negative and its end index is
        /// below count. Otherwise varLeft still advances so that later characters keep their
        /// places.
        /// </summary>
        private void LineOnPoints(Point[] Pts, int count)
        {
            int varLeft, i, split;
            double charWidth, alpha, charSize;
            Point nextPoint, prevPoint, midPoint;

            // Total text width, which the Center and Right cases use to find where the text
            // starts.
            charSize = 0;
            for (int j = 0; j <= _text.Length - 1; j++)
            {
                charSize += GetCharWidth(j);
            }

            varLeft = 0;
            prevPoint = new Point();

            switch (align)
            {
                case TextPathAlign.Left:
                    prevPoint = Pts[0];
                    varLeft = 0;
                    break;
                case TextPathAlign.Center:
                    // For example, 200 steps and 80 units of text give a split of 60. A negative
                    // split still takes Pts[0] as the first angle point, but varLeft stays
                    // negative, so leading characters are skipped until their midpoint reaches the
                    // chain.
                    split = (int)((count - charSize) / 2);
                    if (split > 0)
                        prevPoint = Pts[split];
                    else
                        prevPoint = Pts[0];
                    varLeft = split;
                    break;
                case TextPathAlign.Right:
                    split = (int)(count - charSize - GetCharWidth(_text.Length - 1) * spacing / 100);
                    if (split > 0)
                    {
                        prevPoint = Pts[split];
                    }
                    else
                    {
                        prevPoint = Pts[0];
                    }
                    varLeft = split;
                    break;
            }

            for (i = 0; i <= _text.Length - 1; i++)
            {
                charWidth = GetCharWidth(i);
                // The advance is truncated to whole indexes: a 10.6-unit character moves 10
                // indexes and is anchored at midPoint, 5 indexes back. Its angle comes from the
                // chord between the previous index and the new one.
                int gap = (int)(charWidth * spacing / 100);
                if ((varLeft + gap/2) >= 0 && (varLeft + gap < count))
                {
                    varLeft = varLeft + gap;
                    nextPoint = Pts[varLeft];
                    midPoint = Pts[varLeft - (gap/2)];

                    alpha = GetAlpha(prevPoint, nextPoint);
                    OutPrint(_text.Substring(i, 1), (float)alpha, midPoint);
                    prevPoint = Pts[varLeft];
                }
                else
                {
                    varLeft = varLeft + gap;
                }
            }
        }

        /// <summary>
        /// Returns the chord direction in degrees, in WPF's y-down sense. For example, (0,0) to
        /// (3,4) gives asin(0.8) ≈ 53.13. For leftward chords 180 is subtracted, so (3,4) to (0,0)
        /// gives −126.87. Coincident points give 0.
        /// </summary>
        private static double GetAlpha(Point start, Point end)
        {
            double distance = Math.Sqrt(Math.Pow(end.X - start.X, 2) + Math.Pow(end.Y - start.Y, 2));
            if (distance == 0)
                return 0;

            if (start.X > end.X)
                return Math.Asin((start.Y - end.Y) / distance) * 180 / Math.PI - 180;

            return Math.Asin((end.Y - start.Y) / distance) * 180 / Math.PI;
        }

        /// <summary>
        /// Places the character's top-left corner a full font size above the anchor (over the
        /// path), half a font size above it with truncation (centered), or at the anchor itself
        /// (under the path). The glyph is then rotated about the offset anchor (x, y).
        /// </summary>
        private void OutPrint(string aChar, float anAlpha, Point aPoint)
        {
            double angle = anAlpha - offset;

            PathGeometry charOutPath = new PathGeometry();
            charOutPath.FillRule = System.Windows.Media.FillRule.EvenOdd;

            double x = aPoint.X + xOffset;
            double y = aPoint.Y + yOffset;

            System.Windows.Media.FormattedText _DrawingString = new System.Windows.Media.FormattedText(
                    aChar,
                    System.Globalization.CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(_font.FontFamily.Source),
                    _font.FontSize,
                    this.StringBrush);

            switch (side)
            {
                case TextPathPosition.OverPath:
                    Geometry contour1 = _DrawingString.BuildGeometry(new Point(x, y - _font.FontSize));
                    charOutPath.AddGeometry(contour1);
                    break;

                case TextPathPosition.CenterPath:
                    Geometry contour2 = _DrawingString.BuildGeometry(new Point(x, (int)(y - _font.FontSize / 2)));
                    charOutPath.AddGeometry(contour2);
                    break;

                case TextPathPosition.UnderPath:
                    Geometry contour3 = _DrawingString.BuildGeometry(new Point(x, y));
                    charOutPath.AddGeometry(contour3);
                    break;
            }

            RotateTransform rotTransform = new RotateTransform(angle, x, y);
            charOutPath.Transform = rotTransform;

            current_tspan.Paths.Add(charOutPath.Clone());

            // Rect.Empty is replaced rather than unioned, so the first glyph alone sets the span's
            // bounds.
            Rect bounds = charOutPath.Bounds;
            if (current_tspan.Bounds.IsEmpty)
                current_tspan.Bounds = bounds;
            else
                current_tspan.Bounds = Rect.Union(current_tspan.Bounds, bounds);

            // Records the anchor without the x and y offsets.
            LastPoint = aPoint;
        }

        /// <summary>
        /// Measures the character at the given index at the font's size.
        /// </summary>
        double GetCharWidth(int index)
        {
            double char_height = _font.FontSize;

            System.Windows.Media.FormattedText formatedChar = new System.Windows.Media.FormattedText(_text.Substring(index, 1), System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(_font.FontFamily.Source), char_height, StringBrush);

            // WidthIncludingTrailingWhitespace gives a space its advance; Width leaves out
            // trailing whitespace, so a lone space would measure zero.
            return formatedChar.WidthIncludingTrailingWhitespace;
        }

        /// <summary>
        /// Bresenham rasterization between the two points with coordinates truncated to integers.
        /// It yields one point per unit step along the longer axis, including both ends. For
        /// example, (0,0) to (4,2) gives (0,0),(1,0),(2,1),(3,1),(4,2). Because skip starts equal
        /// to diff, every step is recorded.
        /// </summary>
        public Point[] GetLinePoints(Point p1, Point p2, int diff)
        {
            int ii = 0;
            Point[] points = new Point[10001];

            long sx, sy;
            int ax, ay;

            int skip = diff;

            p1.X = (int)p1.X;
            p1.Y = (int)p1.Y;
            p2.X = (int)p2.X;
            p2.Y = (int)p2.Y;

            long dx = (long)(p2.X - p1.X);
            long dy = (long)(p2.Y - p1.Y);
            long d = 0;

            if (dx < 0)
            {
                dx = -dx;
                sx = -1;
            }
            else
            {
                sx = 1;
            }

            if (dy < 0)
            {
                dy = -dy;
                sy = -1;
            }
            else
            {
                sy = 1;
            }

            // The longer axis drives the loop. d gains twice the minor difference on each step;
            // once it exceeds the major difference, the minor coordinate moves and d drops by
            // twice the major difference.
            if (dx > dy)
            {
                ax = (int)(dx + dx);
                ay = (int)(dy + dy);
                for (; ; )
                {
                    if (skip == diff)
                    {
                        points[ii].X = p1.X;
                        points[ii].Y = p1.Y;
                        ii++;
                    }
                    else skip += diff;
                    // The loop exits only after the end point has been recorded.
                    if ((int)p1.X == (int)p2.X) break;
                    p1.X = p1.X + sx;
                    d += ay;
                    if (d > dx)
                    {
                        p1.Y = p1.Y + sy;
                        d -= ax;
                    }
                }
            }
            else
            {
                ay = (int)(dy + dy);
                ax = (int)(dx + dx);
                for (; ; )
                {
                    if (skip == diff)
                    {
                        points[ii].X = p1.X;
                        points[ii].Y = p1.Y;
                        ii++;
                    }
                    else
                        skip = skip + diff;

                    if ((int)p1.Y == (int)p2.Y) break;

                    p1.Y = p1.Y + sy;
                    d += ax;
                    if (d > dy)
                    {
                        p1.X = p1.X + sx;
                        d -= ay;
                    }
                }
            }
            Point[] result = new Point[ii];
            Array.Copy(points, result, ii);
            return result;
        }

        public Point LastPoint
        {
            get { return lastPoint; }
            set { lastPoint = value; }
        }
	}
}
