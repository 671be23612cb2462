/*
 * Lays a string along a WPF path geometry as one rotated glyph geometry per character, and
 * collects the glyphs into an EZX instead of drawing them on the context. DrawText stores its
 * arguments in fields and flattens the geometry into single line segments. It then rasterises
 * those segments into whole-coordinate points one unit step apart, drops repeated neighbours, and
 * cuts the list at the given start point when that point is present. DrawTextOnPath walks the list
 * by each character's measured width, and DrawChar builds, rotates and stores each glyph. These
 * methods read the fields DrawText sets, so DrawText must run first.
 */
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using IxvoTran.Svg;

namespace A
{
    class GlyphPathBuilder
    {
        private PathFigureCollection m_gc;
        private string m_def;
        private Font m_font;
        private System.Windows.Media.Pen m_pen;
        private System.Windows.Media.Brush m_brush;
        private DrawingContext m_dc;
        private PathGeometry m_pathGeometry;
        /// <summary>
        /// Degrees subtracted from every glyph's path angle in DrawChar.
        /// </summary>
        private double m_dOffset;
        /// <summary>
        /// m_dDx and m_dDy are added to each glyph's anchor point before placement and rotation.
        /// </summary>
        private double m_dDx;
        private double m_dDy;
        private Point m_LastPoint;
        private Point m_ptPoint;
        /// <summary>
        /// Receives each glyph geometry in Paths, and the union of their bounds in Bounds.
        /// </summary>
        private EZX m_path;
        /// <summary>
        /// DrawText replaces these initial values before any layout happens.
        /// </summary>
        private TextPathAlign m_textPathAlign = TextPathAlign.Center;
        /// <summary>
        /// Percentage applied to each character width when stepping along the path; at 100 the step
        /// equals the width.
        /// </summary>
        private int m_spacingFactor = 100;
        private TextPathPosition m_textPathPosition = TextPathPosition.CenterPath;

        #region DrawText

        public void DrawText(System.Windows.Media.DrawingContext context, string text, EZX glyphPath,
            Font font, System.Windows.Media.Pen pen, System.Windows.Media.Brush brush, double dOffset,
            System.Windows.Media.PathGeometry geometry,
            Point pPoint, double dDx, double dDy)
        {
            // State is kept in fields because DrawTextOnPath, GetCharacterWidth and DrawChar read
            // it rather than taking parameters.
            m_path = glyphPath;
            m_def = text;
            m_font = font;
            m_pen = pen;
            m_brush = brush;
            m_gc = geometry.Figures;
            m_dc = context;
            m_pathGeometry = geometry;
            m_dOffset = dOffset;
            m_ptPoint = pPoint;
            m_dDx = dDx;
            m_dDy = dDy;
            m_textPathAlign = TextPathAlign.Left;
            m_textPathPosition = TextPathPosition.OverPath;
            m_spacingFactor = 100;

            Point[] arFull;
            // Buffer for the rasterised outline, with one entry per unit step, so the whole path
            // can hold at most 25001 points.
            Point[] pt = new Point[25001];
            int iPointCount = 0;

            // Flattening with an absolute tolerance of 1.0 turns curves into polylines, which are
            // split into the line segments the casts to LineSegment below rely on.
            PathGeometry newpath = SplitPolyLines(geometry.GetFlattenedPathGeometry(1.0, ToleranceType.Absolute));
            newpath.FillRule = System.Windows.Media.FillRule.EvenOdd;

            // Start point of the current figure; the last segment of each figure is rasterised
            // back to this point to close it.
            Point ptLast = newpath.Figures[0].StartPoint;
            for (int f = 0; f < newpath.Figures.Count; f++)
            {
                PathFigure subpath = newpath.Figures[f];
                for (int s = 0; s < subpath.Segments.Count; s++)
                {
                    if (s == subpath.Segments.Count - 1)
                    {
                        arFull = GetPointsOnLine((subpath.Segments[s] as LineSegment).Point, ptLast, 1);
                        Array.ConstrainedCopy(arFull, 0, pt, iPointCount, arFull.Length);
                        iPointCount++;
                        if (f + 1 < newpath.Figures.Count)
                        {
                            ptLast = newpath.Figures[f + 1].StartPoint;
                        }
                    }
                    else
                    {
                        // Each run shares its first point with the previous run's last point, so
                        // the count advances by one less than the run length and the next copy
                        // overwrites the shared point.
                        arFull = GetPointsOnLine((subpath.Segments[s] as LineSegment).Point, (subpath.Segments[s + 1] as LineSegment).Point, 1);
                        Array.ConstrainedCopy(arFull, 0, pt, iPointCount, arFull.Length);
                        iPointCount += arFull.Length - 1;
                    }
                }
            }
            arFull = new Point[iPointCount];
            Array.Copy(pt, arFull, iPointCount);
            // Consecutive equal points are dropped, and the rest keep their order.
            pt = RemoveDuplicates(arFull);

            // get where we should start
            int iPos = ((IList)pt).IndexOf(pPoint);
            // cut array
            if (iPos > 0)
            {
                Point[] arTemp = new Point[pt.Length - iPos];
                Array.ConstrainedCopy(pt, iPos, arTemp, 0, pt.Length - iPos);
                pt = arTemp;
            }
            // Highest valid index, which is used as the path length in steps.
            iPointCount = pt.Length - 1;
            DrawTextOnPath(pt, iPointCount);
        }

        #endregion

        #region RemoveDuplicates/DrawTextOnPath

        /// <summary>
        /// Copies the geometry figure by figure, keeping each figure's start point and closed flag.
        /// Each PolyLineSegment becomes one LineSegment per point with its stroke flag kept, and
        /// other segments are cloned, so a flattened path turns into a list of single line
        /// segments.
        /// </summary>
        private static PathGeometry SplitPolyLines(PathGeometry geometry)
        {
            PathGeometry result = new PathGeometry();
            result.FillRule = geometry.FillRule;
            foreach (PathFigure figure in geometry.Figures)
            {
                PathFigure split = new PathFigure();
                split.StartPoint = figure.StartPoint;
                split.IsClosed = figure.IsClosed;
                foreach (PathSegment segment in figure.Segments)
                {
                    PolyLineSegment poly = segment as PolyLineSegment;
                    if (poly != null)
                    {
                        foreach (Point p in poly.Points)
                        {
                            split.Segments.Add(new LineSegment(p, poly.IsStroked));
                        }
                    }
                    else
                    {
                        split.Segments.Add(segment.Clone());
                    }
                }
                result.Figures.Add(split);
            }
            return result;
        }

        static Point[] RemoveDuplicates(Point[] pFirst)
        {
            int iCount = 0;
            Point[] pt = new Point[pFirst.Length + 1];
            Point ptLast = new Point();
            for (int i = 0; i < pFirst.Length; i++)
            {
                // A point is kept when it differs from the one just before it, and the first point
                // is always kept; so (1,1),(1,1),(2,1),(1,1) becomes (1,1),(2,1),(1,1).
                if (i == 0 | pFirst[i].X != ptLast.X | pFirst[i].Y != ptLast.Y)
                {
                    pt[iCount] = pFirst[i];
                    iCount++;
                }
                ptLast = pFirst[i];
            }
            pFirst = new Point[iCount];
            Array.Copy(pt, pFirst, iCount);
            return pFirst;
        }


        /// <summary>
        /// Positions are indices into pPoints. Neighbouring points are one unit apart along their
        /// major axis, so an index difference stands in for a distance in the same units as the
        /// character widths.
        /// </summary>
        private void DrawTextOnPath(Point[] pPoints, int iPoints)
        {
            DrawingContext context = m_dc;
            int iPos = 0;

            Point ptLast = new Point();

            double dTotalLength = 0;

            // Total width is the sum of per-character widths, each measured at the font's size.
            for (int i = 0; i <= m_def.Length - 1; i++)
            {
                dTotalLength += GetCharacterWidth(context, i);
            }
            switch (m_textPathAlign)
            {
                case TextPathAlign.Left:
                    ptLast = pPoints[0];
                    iPos = 0;
                    break;
                case TextPathAlign.Center:
                    // stepping along
                    iPos = (int)((iPoints - dTotalLength) / 2);
                    if (iPos > 0)
                    {
                        ptLast = pPoints[iPos];
                    }
                    else
                    {
                        ptLast = pPoints[0];
                    }
                    break;
                case TextPathAlign.Right:
                    // Subtracts the total width and one more scaled width of the last character:
                    // iPoints 300, total 100 and last width 10 give index 190.
                    iPos = (int)(iPoints - dTotalLength - GetCharacterWidth(context, m_def.Length - 1) * m_spacingFactor / 100);

                    if (iPos > 0)
                    {
                        ptLast = pPoints[iPos];
                    }
                    else
                    {
                        ptLast = pPoints[0];
                    }
                    break;
                // Any other alignment starts at index 0, with the previous point left at the
                // origin.
                default:
                    break;
            }

            for (int i = 0; i <= m_def.Length - 1; i++)
            {
                // Stepping along path
                int iStep = (int)(GetCharacterWidth(context, i) * m_spacingFactor / 100);

                // A character is placed only when about its midpoint index is not negative and its
                // end stays below iPoints. Otherwise the position still advances, so later
                // characters keep their spacing.
                if (iPos + (iStep / 2) < 0 | !(iPos + iStep < iPoints))
                {
                    // Do not draw
                    iPos += iStep;
                }
                else
                {
                    iPos += iStep;
                    Point pt = pPoints[iPos];
                    // The glyph is anchored at the middle of its span and rotated by the chord
                    // from the previous end to this end. Starting at index 0 with a step of 12,
                    // the chord runs from point 0 to point 12 and the anchor is point 6.
                    Point pc = pPoints[iPos - (iStep / 2)];
                    double dAngle = GetAngle(ptLast, pt);
                    DrawChar(context, m_def[i].ToString(), (float)dAngle, pc);
                    ptLast = pPoints[iPos];
                }
            }
        }
        #endregion

        #region GetAngle/GetCharacterWidth/DrawChar/GetPointsOnLine

        /// <summary>
        /// Width is measured at the font's own size; the formatted
        /// whole string and size computed first do not affect the result.
        /// </summary>
        private double GetCharacterWidth(DrawingContext context, int i)
        {
            double fontSize = m_font.FontSize;

            FormattedText formatted = new FormattedText(
                m_def, 
                System.Globalization.CultureInfo.InvariantCulture,
                System.Windows.FlowDirection.LeftToRight, 
                new System.Windows.Media.Typeface(m_font.FontFamily.Source), 
                fontSize, 
                m_brush);

            Size size = new Size(formatted.Width, formatted.Height);
            string ch = m_def.Substring(i, 1);
            // A character equal to PZX.I(1) is measured as PZX.I(4) instead.
            if (ch == PZX.I(1))
            {
                ch = PZX.I(4);
            }

            formatted = new FormattedText(
                ch, 
                System.Globalization.CultureInfo.InvariantCulture,
                System.Windows.FlowDirection.LeftToRight, 
                new System.Windows.Media.Typeface(m_font.FontFamily.Source), 
                fontSize, 
                m_brush);

            // Width of that single character with the font family's typeface at m_font.FontSize.
            return formatted.Width;
        }

        static double GetAngle(Point pPoint, Point pPointOut)
        {
            // Returns degrees in a y-down plane. (0,0) to (10,10) gives 45, (0,10) to (0,0) gives
            // -90, and (10,0) to (0,0) takes the right-to-left branch and gives -180.
            double dLength = Math.Sqrt(Math.Pow(pPointOut.X - pPoint.X, 2) + Math.Pow(pPointOut.Y - pPoint.Y, 2));

            // Coincident points have no direction, so they give 0 and avoid dividing by zero.
            if (dLength == 0)
            {
                return 0;
            }
            else if (pPoint.X > pPointOut.X)
            {
                // Line going from right to left
                return (Math.Asin((pPoint.Y - pPointOut.Y) / dLength) * 180 / Math.PI - 180);
            }
            else
            {
                return Math.Asin((pPointOut.Y - pPoint.Y) / dLength) * 180 / Math.PI;
            }
        }


        private void DrawChar(DrawingContext context, string pPath, double dAngle, Point pPC)
        {

            // Every glyph's angle is reduced by the same m_dOffset.
            dAngle -= m_dOffset;

            PathGeometry pPathGeometry = new PathGeometry();
            pPathGeometry.FillRule = System.Windows.Media.FillRule.EvenOdd;

            // The anchor is the path point shifted by m_dDx and m_dDy; it serves both as the glyph
            // origin and as the rotation centre.
            double m_dDxx = pPC.X + m_dDx;
            double m_dDyy = pPC.Y + m_dDy;
            FormattedText text = new FormattedText(pPath, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight,
                new System.Windows.Media.Typeface(m_font.FontFamily.Source), m_font.FontSize, m_brush);
            // BuildGeometry takes the top-left of the text box. OverPath therefore lifts the glyph
            // a full font size so it sits above the anchor, CenterPath lifts it by half that
            // (truncated to whole units), and UnderPath hangs it below.
            switch (m_textPathPosition)
            {
                case TextPathPosition.OverPath:
                    pPathGeometry.AddGeometry(text.BuildGeometry(new Point(m_dDxx, m_dDyy - m_font.FontSize)));
                    break;
                case TextPathPosition.CenterPath:
                    pPathGeometry.AddGeometry(text.BuildGeometry(new Point(m_dDxx, (int)(m_dDyy - (m_font.FontSize / 2)))));
                    break;
                case TextPathPosition.UnderPath:
                    pPathGeometry.AddGeometry(text.BuildGeometry(new Point(m_dDxx, m_dDyy)));
                    break;
            }
            pPathGeometry.Transform = new RotateTransform(dAngle, m_dDxx, m_dDyy);

            // A clone goes into Paths. The first glyph sets Bounds, and later glyphs grow it by
            // union.
            int dd = m_path.Paths.Add(pPathGeometry.Clone());
            Rect bounds = pPathGeometry.Bounds;
            if (m_path.Bounds.IsEmpty)
            {
                m_path.Bounds = bounds;
            }
            else
            {
                m_path.Bounds = Rect.Union(m_path.Bounds, bounds);
            }
            // Holds the path point of the latest glyph, without the m_dDx/m_dDy shift.
            LastPoint = pPC;
        }
        #endregion

        #region Property: LastPoint

        public Point LastPoint
        {
            get { return m_LastPoint; }
            set { m_LastPoint = value; }
        }

        #endregion
        /// <summary>
        /// Rasterises the line from pPointOut to pPoint in whole steps and returns both end points.
        /// The count is the larger of the x and y differences plus one, so at most 10001 points
        /// fit.
        /// </summary>
        public Point[] GetPointsOnLine(Point pPointOut, Point pPoint, int iGap)
        {
            int iPointCount = 0;
            Point[] ptsArr = new Point[10001];

            // Coordinates are truncated toward zero first, so every returned point is whole.
            pPointOut.X = (int)(pPointOut.X);
            pPointOut.Y = (int)(pPointOut.Y);
            pPoint.X = (int)(pPoint.X);
            pPoint.Y = (int)(pPoint.Y);
            // Bresenham's Line algorithm adapted to small floating point values
            long diffx = (long)(pPoint.X - pPointOut.X);
            long diffy = (long)(pPoint.Y - pPointOut.Y);
            long e = 0;
            long incx, incy, inc1, inc2;

            if (diffx < 0L)
            {
                diffx = -diffx;
                incx = -1L;
            }
            else
            {
                incx = 1L;
            }

            if (diffy < 0L)
            {
                diffy = -diffy;
                incy = -1L;
            }
            else
            {
                incy = 1L;
            }

            // j starts equal to iGap and changes only in the else branch, which that equality
            // never reaches, so a point is recorded at every step.
            int j = iGap;
            // Steps along the longer axis, and equal differences take the y-major branch. Tracing
            // (0,0) to (3,1): inc1 is 6 and inc2 is 2, and e goes 2, then 4 (over 3, so y rises
            // and e becomes -2), then 0, giving (0,0),(1,0),(2,1),(3,1).
            if (diffx > diffy)
            {
                inc1 = (int)(diffx + diffx);
                inc2 = (int)(diffy + diffy);
                while (true)
                {
                    if (j == iGap)
                    {
                        ptsArr[iPointCount].X = pPointOut.X;
                        ptsArr[iPointCount].Y = pPointOut.Y;
                        iPointCount++;
                    }
                    else
                    {
                        j += iGap;
                    }

                    // The end test compares whole values, which the ±1 steps from a whole start
                    // always reach exactly.
                    if ((int)pPointOut.X == (int)pPoint.X)
                    {
                        break;
                    }

                    pPointOut.X = pPointOut.X + incx;
                    e += inc2;
                    if (e > diffx)
                    {
                        pPointOut.Y = pPointOut.Y + incy;
                        e -= inc1;
                    }
                }
            }
            else
            {
                inc1 = (int)(diffy + diffy);
                inc2 = (int)(diffx + diffx);
                while (true)
                {
                    if (j == iGap)
                    {
                        ptsArr[iPointCount].X = pPointOut.X;
                        ptsArr[iPointCount].Y = pPointOut.Y;
                        iPointCount++;
                    }
                    else
                    {
                        j += iGap;
                    }

                    // Same end test for the y-major walk, on the Y coordinate.
                    if ((int)pPointOut.Y == (int)pPoint.Y)
                    {
                        break;
                    }

                    pPointOut.Y = pPointOut.Y + incy;
                    e += inc2;
                    if (e > diffy)
                    {
                        pPointOut.X = pPointOut.X + incx;
                        e -= inc1;
                    }
                }
            }

            Point[] array = new Point[iPointCount];
            Array.Copy(ptsArr, array, iPointCount);
            return array;
        }
    }
}
