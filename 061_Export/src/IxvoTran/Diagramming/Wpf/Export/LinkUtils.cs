/*
 * Computes where a link's label goes and at what angle, and measures the segments of a link drawn
 * as a polyline, cascading or Bezier path. The static GetTextRect picks an anchor point and a
 * rotation from the point list according to the text style, and returns a rectangle sized from the
 * diagram's text measurement. GetMillimeter supplies a padding factor for each unit. An instance
 * holds a copied point list with its shape and segment count; GetLongestSegment scans
 * GetSegmentLength over every segment, and GetSegmentCenter gives a segment's midpoint. For Bezier
 * links, segment i uses the four points starting at i * 3.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Convert = IxvoTran.Geometry2D.Convert;

namespace IxvoTran.Diagramming.Wpf.Export
{
    internal class LinkUtils
    {
        private readonly LinkShape style;
        private readonly PointCollection points;

        private readonly int segmentCount;
        public LinkUtils(LinkShape pstyle, PointCollection pPoints, int segcount)
        {
            // Works on its own clone, so later edits to the caller's collection do not change the
            // lengths or centers measured here.
            points = pPoints.Clone();
            style = pstyle;
            segmentCount = segcount;
        }

        /// <summary>
        /// The angle comes back through a, which is reset to 0 first and stays 0 unless the style
        /// is Rotate. For Follow or any other style x and y stay 0, so the rectangle is placed
        /// around the origin.
        /// </summary>
        public static Rect GetTextRect(Diagram diagram,
            LinkShape style, LinkTextStyle textStyle, PointCollection points,
            Color textColor, int segmentCount, string text, ITextAttributes textAttributes,
            Rect rect, ref double a)
        {
            double x = 0;
            double y = 0;

            a = 0;

            Size textSize = diagram.MeasureString(text, textAttributes, 0);

            if (textStyle == LinkTextStyle.Rotate)
            {
                int start, step, indexLongest;

                // The search starts at the segment just before the middle point; with 6 points,
                // start is 2.
                start = points.Count / 2 - 1;
                step = 1;
                indexLongest = start;
                double currLen = 0;
                double longestLen = 0;

				// A polyline with an odd segment count is handled as cascading, so the label sits
				// on a whole segment. An even count goes to default and puts the label on the
				// middle vertex.
				switch (style)
				{
					case LinkShape.Polyline:
						if (segmentCount % 2 == 1)
							goto case LinkShape.Cascading;
						goto default;

					case LinkShape.Cascading:
					    do
					    {
					        Convert.CartesianToPolar(points[start], points[start + 1],
					                                        ref a, ref currLen);

					        if (currLen > longestLen)
					        {
					            longestLen = currLen;
					            indexLongest = start;
					        }

					        start = start + step;
					        // Step alternates its sign and grows by one, so the visited start
					        // values fan out from the middle: starting at 2 they go 2, 3, 1, 4, 0.
					        step = -Math.Sign(step) * (Math.Abs(step) + 1);
					    }
					    // The scan stops at either end of the list, or as soon as a segment is at
					    // least as wide as the text.
					    while (start >= 0 && start < points.Count - 1 &&
					        textSize.Width > currLen);

					    // The label is centered on the longest segment visited, which is the last
					    // one checked only when that segment is long enough for the text.
					    start = indexLongest;
					    x = (points[start].X + points[start + 1].X) / 2;
					    y = (points[start].Y + points[start + 1].Y) / 2;
                        break;
                    case LinkShape.Bezier:
                        if (segmentCount % 2 == 1)
                        {
                            // Turns the point index into a Bezier segment index, since each
                            // segment adds three points; with 7 points, start 2 becomes 0.
                            start = (start + 1) / 4;
                            Point bz = Utilities.GetBezierPt(points, start, 0.5f);

                            x = bz.X;
                            y = bz.Y;
                        }
                        else
                        {
                            start = (start + 1) / 4;
                            // With an even count the label goes on the end point shared by segment
                            // start and the next one; for start 0 that is points[3].
                            x = points[(start + 1) * 3].X;
                            y = points[(start + 1) * 3].Y;
                        }
                        break;
                    default:
                        // Moves to the middle vertex, points[Count / 2].
                        start++;
                        x = points[start].X;
                        y = points[start].Y;
                        break;
                }

                // A second pass takes the angle at the chosen anchor, routing the cases the same
                // way as the first switch.
                switch (style)
                {
                    case LinkShape.Polyline:
                        if (segmentCount % 2 == 1)
                            goto case LinkShape.Cascading;
                        goto default;
                    case LinkShape.Cascading:
                        Point p = points[start];
                        Point s = points[start + 1];
                        Convert.CartesianToPolar(p, s, ref a, ref currLen);
                        break;
                    case LinkShape.Bezier:
                        if (segmentCount % 2 == 1)
                        {
                            // In the odd case the direction is the chord between t = 0.45 and t =
                            // 0.55, around the curve's middle.
                            Point b = Utilities.GetBezierPt(points,
                                start, .45f);
                            Point e = Utilities.GetBezierPt(points,
                                start, .55f);
                            Convert.CartesianToPolar(
                                b, e, ref a, ref currLen);
                        }
                        else
                        {
                            // In the even case the chord spans the joint, from near the end of one
                            // segment to near the start of the next.
                            Point b = Utilities.GetBezierPt(points,
                                start, .95f);
                            Point e = Utilities.GetBezierPt(points,
                                start + 1, .05f);
                            Convert.CartesianToPolar(
                                b, e, ref a, ref currLen);
                        }
                        break;
                    default:
                        double ang2 = 0;
                        double c2 = 0;
                        Convert.CartesianToPolar(
                            points[start - 1], points[start],
                            ref a, ref currLen);
                        Convert.CartesianToPolar(
                            points[start], points[start + 1],
                            ref ang2, ref c2);
                        // A vertex label takes the mean of the angles of the two segments that
                        // meet at it.
                        a = (a + ang2) / 2;
                        break;
                }



                // Reverses the angle, then turns anything between 90 and 270 by half a turn so the
                // text never reads upside down; for example 30 becomes 150, then -30.
                a = 180 - a;
                if (a > 90 && a < 270)
                    a -= 180;
            }
            else if (textStyle == LinkTextStyle.Center)
            {
                // An odd count has a single middle point. An even count averages the two middle
                // points, e.g. points[1] and points[2] of four.
                if (points.Count % 2 == 1)
                {
                    x = points[points.Count / 2].X;
                    y = points[points.Count / 2].Y;
                }
                else
                {
                    x = points[points.Count / 2 - 1].X + points[points.Count / 2].X;
                    y = points[points.Count / 2 - 1].Y + points[points.Count / 2].Y;

                    x /= 2;
                    y /= 2;
                }
            }
            else if (textStyle == LinkTextStyle.Follow)
            {
                Size size = diagram.MeasureString(text, textAttributes, 0);

                size.Width += GetMillimeter(diagram.MeasureUnit);
                size.Height += GetMillimeter(diagram.MeasureUnit);

            }

            // Centers the measured text on (x, y), then shifts it left by half the text height and
            // up by a quarter of it; 40 by 10 text at (100, 50) gives a rectangle starting at (75,
            // 42.5).
            Rect textRect = new Rect(x - textSize.Width * 0.5,
                y - textSize.Height * 0.5, textSize.Width,
                textSize.Height);

            textRect.X -= textSize.Height * 0.5;
            textRect.Y -= textSize.Height * 0.25;

            return textRect;
        }

        public double GetSegmentLength(int index)
        {
            switch (style)
            {
                case LinkShape.Polyline:
                    return Utilities.Distance(points[index], points[index + 1]);
                case LinkShape.Cascading:
                    return Utilities.Distance(points[index], points[index + 1]);
                case LinkShape.Bezier:
                    // Bezier segment index uses four consecutive points starting at index * 3; its
                    // last point is shared with the next segment.
                    int offset = index * 3;
                    Point[] bzpts = new Point[]{
                        points[offset++],points[offset++],
                        points[offset++],points[offset]};

                    PointCollection appr = new PointCollection(Utilities.ApproxBezier(bzpts, 0, 30));

                    double len = 0;

                    // The length is the sum of the chord lengths along the polyline that
                    // ApproxBezier returns for those four points.
                    for (int i = 0; i < appr.Count - 1; i++)
                    {
                        Point p1 = appr[i];
                        Point p2 = appr[i + 1];
                        double dx = p1.X - p2.X;
                        double dy = p1.Y - p2.Y;

                        len += Math.Sqrt(dx * dx + dy * dy);
                    }

                    return (float)len;
            }

            // Any other shape yields a length of 0.
            return 0;
        }

        /// <summary>
        /// Gets the number of the point in the points array after which
        /// is the biggest distance between two sequential points.
        /// </summary>
        public int GetLongestSegment()
        {
            int index = 0;
            double longestLen = 0;

            // Only a strictly longer segment replaces the current one, so ties keep the lowest
            // index. Zero segments, or lengths that are all zero, give 0.
            for (int i = 0; i < segmentCount; i++)
            {
                double currLen = GetSegmentLength(i);

                if (currLen > longestLen)
                {
                    longestLen = currLen;
                    index = i;
                }
            }

            return index;
        }

        public Point GetSegmentCenter(int index)
        {
            if (style == LinkShape.Bezier)
            {
                int offset = index * 3;

                double x1 = points[offset].X;
                double y1 = points[offset].Y;

                double x2 = points[offset + 1].X;
                double y2 = points[offset + 1].Y;

                double x3 = points[offset + 2].X;
                double y3 = points[offset + 2].Y;

                double x4 = points[offset + 3].X;
                double y4 = points[offset + 3].Y;

                // The weights 1/8, 3/8, 3/8 and 1/8 are the cubic Bernstein values at t = 0.5, so
                // this is the curve's parametric midpoint.
                double x = 0.125 * x1 + 0.375 * x2 + 0.375 * x3 + 0.125 * x4;
                double y = 0.125 * y1 + 0.375 * y2 + 0.375 * y3 + 0.125 * y4;
                return new Point((float)x, (float)y);
            }
            else
            {
                // Other shapes use the midpoint of points[index] and points[index + 1].
                Point p1 = points[index];
                Point p2 = points[index + 1];

                return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
            }
        }

        /// <summary>
        /// Returns a fixed padding factor for each listed unit, and 1 for any other unit.
        /// </summary>
        public static double GetMillimeter(GraphicsUnit currUnit)
        {
            if (currUnit == GraphicsUnit.Millimeter)
                return 1f;
            if (currUnit == GraphicsUnit.Inch)
                return 1f / 12f;
            if (currUnit == GraphicsUnit.Point)
                return 6f;
            if (currUnit == GraphicsUnit.Pixel)
                return 3f;
            if (currUnit == GraphicsUnit.WpfPoint)
                return 8f;

            return 1;
        }
    }
}
