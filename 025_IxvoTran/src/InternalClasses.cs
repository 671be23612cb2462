/*
 * Cubic Bezier geometry for diagram links, in which every control point list is laid out as end
 * point, handle, handle, end point, and neighbouring segments share an end point. An index with
 * index % 3 == 0 is a segment end point, and any other index is a handle. BezierLinkRouter edits,
 * draws, hit-tests and measures links in place through link.ControlPoints or link.Points, and it
 * notifies link.SubordinateGroup whenever it inserts or removes points. SplineCurve builds a
 * smooth curve through given points and emits it as a PathFigure of cubic segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using PointCollection = IxvoTran.Diagramming.Wpf.PointCollection;
using Utilities = IxvoTran.Utilities;
using Constants = IxvoTran.Diagramming.Wpf.Constants;


#region LinkRoute
/// <summary>
/// Holds current engine state.
/// </summary>
/// <exclude/>
internal class LinkRoute
{
    /// <summary>
	/// Control points of current path.
	/// </summary>
	public PointCollection ControlPoints;

	public bool IsModified;
}
#endregion

#region BezierLinkRouter
/// <summary>
/// Proxy for DiagramLink methods affected by routing.
/// </summary>
/// <exclude/>
internal class BezierLinkRouter : LinkRouter2
{
    public override void MovePoint(DiagramLink link, int index, Point pos, InteractionState ops)
    {
        PointCollection p = link.ControlPoints;

        // A handle that sits just before an end point, such as index 5 before end point 6,
        // recomputes the handle on the far side of that end point (7) through
        // InternalUtils.Symmetric, so the joint stays smooth; the last segment has no far side.
        if ((index + 1) % 3 == 0)
        {
            if (index < p.Count - 3)
                p[index + 2] = InternalUtils.Symmetric(p[index], p[index + 1]);
        }
        // A handle that sits just after an end point, such as index 4 after end point 3,
        // recomputes the handle before it (2); index 1 is excluded because its end point is the
        // link start.
        if ((index - 1) % 3 == 0 && index > 3)
            p[index - 2] = InternalUtils.Symmetric(p[index], p[index - 1]);

        // When an interior end point moves, both of its handles are shifted by link.deltaX and
        // link.deltaY so they travel with it; pos is not read here.
        if (index % 3 == 0 && index > 0 && index < p.Count - 1)
        {
            p[index - 1] = new Point(p[index - 1].X + link.deltaX, p[index - 1].Y + link.deltaY);
            p[index + 1] = new Point(p[index + 1].X + link.deltaX, p[index + 1].Y + link.deltaY);
        }
    }

    public override bool TryRemovePoint(DiagramLink link, int index)
    {
        // Removal merges two segments by dropping a joint, but only when the handle at index lies
        // on its own end point. For index 4 (rem 1), the points at 2, 3 and 4 are removed; for
        // index 5 (rem 2), the points at 5, 6 and 7 are removed. Either way, the 3n+1 layout is
        // kept.
        int rem = index % 3;

        if (link.SegmentCount > 1)
        {
            // This excludes the first handle (1) and the last one (Count - 2), whose end points
            // are the link ends.
            if (rem != 0 && index > 1 && index < link.ControlPoints.Count - 2)
            {
                PointCollection pc = link.Points;
                Point control = pc[index];
                int adjacent = rem == 1 ? index - 1 : index + 1;
                int remove = rem == 1 ? index - 2 : index;
                if (link.Parent.IsEqual(control, pc[adjacent]))
                {
                    pc.RemoveAt(remove);
                    pc.RemoveAt(remove);
                    pc.RemoveAt(remove);

                    // The same ChangeTo call with true follows an insertion in InsertPoint.
                    if (link.SubordinateGroup != null)
                        link.SubordinateGroup.ChangeTo(false, remove, 3);

                    return true;
                }
            }
        }

        return false;
    }

    public override int InsertPoint(DiagramLink link, int index, Point pos)
    {
        // This takes the four points of segment index, starting at index * 3.
        Point[] segment =
            link.ControlPoints.GetArray().Skip(index * 3).
            Take(4).ToArray();

        // Dividing by one millimetre expressed in link units gives the segment length in
        // millimetres.
        double dim = GetSegmentLength(link, index) /
            GraphicsUnit.Millimeter.Convert(1, link.MeasureUnit);
        // The value is truncated and floored at 5; 12.7 mm gives 12, and 3 mm gives 5.
        double maxSpace = Math.Max(5, (int)dim);
		Point[][] p = Utilities.Split(segment, Utilities.GetCut(segment, pos, (int)maxSpace));

        int i = index * 3;

        var half1 = p[0];
        var half2 = p[1];

        PointCollection points = link.ControlPoints;
        // The segment's old end point is saved before slot i + 3 is overwritten by pos.
        Point refP = points[i + 3];

        // After the inserts, the sequence reads i, half1[1], half1[2], pos, half2[1], half2[2],
        // old end, so the segment becomes two segments that meet at pos.
        points[i + 1] = half1[1];
        points[i + 2] = half1[2];
        points[i + 3] = pos;

        points.Insert(i + 4, half2[1]);
        points.Insert(i + 5, half2[2]);
        points.Insert(i + 6, refP);


        // The handle after pos is recomputed from the handle before it so the new joint is smooth.
        // If another segment follows, the handle before the old end is also matched to that
        // segment's first handle.
        points[i + 4] = InternalUtils.Symmetric(points[i + 2], points[i + 3]);
        if (i + 7 < points.Count)
            points[i + 5] = InternalUtils.Symmetric(points[i + 7], points[i + 6]);

		if (link.SubordinateGroup != null)
			link.SubordinateGroup.ChangeTo(true, i + 4, 3);

        // This returns the index of the new joint. For index 1, i is 3 and 6 is returned, with
        // three points added at 7 to 9.
        return i + 3;
    }

    public override void DrawLink(DiagramLink link, PointCollection points,
        DrawingContext dc, Pen pen)
    {
        DrawingHelpers.DrawBezierPath(dc, pen, points.GetArray());
    }

    public override void DrawSegmentArrowhead(DrawingContext dc, Shape hs, double size, DiagramLink link,
        PointCollection points, int segment, Pen pen, Brush fill)
    {
        // The point at t = 0.45 just before the midpoint gives the arrowhead its direction along
        // the curve.
        Point ep = Utilities.GetBezierPt(points, segment, 0.5);
        Point pr = Utilities.GetBezierPt(points, segment, 0.45);
        DiagramLink.DrawArrowhead(dc, pen, fill, hs, new Point(50, 0), ep, pr, size);
    }

    public override void DrawHighlight(DrawingContext dc, Brush fill, Pen pen, Rect rect, int index)
    {
        // Handles are highlighted as rectangles and segment end points as ellipses.
        if (index % 3 > 0)
            DrawingHelpers.DrawRectangleRect(dc, fill, pen, rect);
        else
            DrawingHelpers.DrawEllipseInRect(dc, fill, pen, rect);
    }

    public override double DistanceToLink(DiagramLink link, Point p)
    {
        PointCollection pc = link.ControlPoints;
        return Utilities.DistToBezier(p, pc, pc.Count);
    }

    public override double DistanceToLink(DiagramLink link, Point p, ref int segment)
    {
        PointCollection pc = link.ControlPoints;
        return Utilities.DistToBezier(p, pc, out segment);
    }

    public override PointCollection GetFlattenedPoints(DiagramLink link)
    {
        // The flattening tolerance is 0.75 mm, converted to the link's measure unit.
        double helperPointDistance = 0.75 * Constants.GetMillimeter(link.MeasureUnit);

        Point[] all = link.Points.GetArray();
        var geom = DrawingHelpers.CreateDefaultPathGeometry();
        PathFigure pf2 = new PathFigure();

        DrawingHelpers.AddBezierSegmentsFromPoints(pf2, all);
        geom.Figures.Add(pf2);

        PathGeometry flattenedGeometry = geom.GetFlattenedPathGeometry(helperPointDistance, ToleranceType.Absolute);

        // Only the first figure is read, because exactly one figure was added.
        return new PointCollection(DrawingHelpers.GetFigurePoints(flattenedGeometry.Figures[0]));
    }

    public override PointCollection GetSegmentPoints(DiagramLink link, int segment)
    {
        PointCollection segmentCp = new PointCollection(0);
        // This samples the segment that starts at point segment * 3, at a resolution of 30.
        Point[] result = Utilities.ApproxBezier(link.Points.GetArray(), segment * 3, 30);

        segmentCp.AddRange(result);
        return segmentCp;
    }

    public override double GetSegmentLength(DiagramLink link, int segment)
    {
        PointCollection pc = link.Points;

        // Segment k uses points 3k to 3k + 3, so segment 2 reads points 6 to 9.
        int index = segment * 3;

        Point[] controlPoints = new Point[]
        {
            pc[index++],
            pc[index++],
            pc[index++],
            pc[index]
        };

        int resolution = 30;
        PointCollection appPoints = InternalUtils.ApproxBezier(controlPoints, 0, resolution);
        double length = 0;

        // The length is the sum of chords between the sampled points, which is a polyline estimate
        // of the arc length.
        for (int i = 0; i < appPoints.Count - 1; ++i)
        {
            length += Utilities.Distance(appPoints[i], appPoints[i + 1]);
        }

        return length;
    }

    public override Point GetSegmentMidpoint(DiagramLink link, int segment)
    {
        PointCollection cacs = link.Points;

        int start = segment * 3;

        double p0x = cacs[start + 0].X;
        double p0y = cacs[start + 0].Y;
        double p1x = cacs[start + 1].X;
        double p1y = cacs[start + 1].Y;
        double p2x = cacs[start + 2].X;
        double p2y = cacs[start + 2].Y;
        double p3x = cacs[start + 3].X;
        double p3y = cacs[start + 3].Y;

        double t = 0.5;

        // These are the cubic Bernstein weights at t = 0.5, namely 0.125, 0.375, 0.375 and 0.125,
        // so the result is (P0 + 3P1 + 3P2 + P3) / 8.
        double c0 = ((1 - t) * ((1 - t) * (1 - t)));
        double c1 = (3 * t * ((1 - t) * (1 - t)));
        double c2 = (3 * ((t * t) * (1 - t)));
        double c3 = (t * (t * t));

        double bpx = c0 * p0x + c1 * p1x + c2 * p2x + c3 * p3x;
        double bpy = c0 * p0y + c1 * p1y + c2 * p2y + c3 * p3y;

        return new Point(bpx, bpy);
    }

    /// <summary>
    /// This turns a polyline of n points (n &gt;= 2) into 3n - 2 Bezier points, with corners
    /// rounded and n - 1 segments; three points give seven.
    /// </summary>
    internal override void SetPoints(DiagramLink link, PointCollection points, double space)
    {
        // Overwrite previous optimized points.
        PointCollection newPoints = new PointCollection(0);

        newPoints.Add(points[0]);

        var start = points[1] - points[0];
        Vector optimal = new Vector(start.X, start.Y);
        // A zero-length first leg leaves the handle on the start point instead of normalizing a
        // zero vector.
        if (optimal.Length > 0)
        {
            optimal.Normalize();
            optimal *= space;
        }

        newPoints.Add(points[0] + optimal);

        for (int i = 0; i < points.Count - 2; ++i)
        {
            var e1 = points[i];
            var mid = points[i + 1];
            var e2 = points[i + 2];
            var first = e1 - mid;
            var second = e2 - mid;

            var a = new Vector(first.X, first.Y);
            var b = new Vector(second.X, second.Y);

            double optimalDistance = space;

            // The rounding radius is capped at a quarter of each leg. With legs of 40 and 100 and
            // a space of 20 it is 10, which puts the handles 20 from the corner along each leg.
            optimalDistance = Math.Min(optimalDistance, a.Length / 4);
            optimalDistance = Math.Min(optimalDistance, b.Length / 4);

            if (a.Length > 0)
            {
                a.Normalize();
                a *= optimalDistance;
            }

            if (b.Length > 0)
            {
                b.Normalize();
                b *= optimalDistance;
            }

            // The new end point lies inside the corner, at the corner plus both scaled leg
            // directions.
            var prevPoint = mid + a + b;
            var control1 = mid + 2 * a;
            var control2 = mid + 2 * b;

            newPoints.Add(control1);
            newPoints.Add(prevPoint);
            newPoints.Add(control2);
        }

        var index = points.Count - 1;
        var end = points[index - 1] - points[index];
        Vector optimalEnd = new Vector(end.X, end.Y);
        if (optimalEnd.Length > 0)
        {
            optimalEnd.Normalize();
            optimalEnd *= space;
        }

        newPoints.Add(points[index] + optimalEnd);
        newPoints.Add(points[index]);

        // The generated points replace link.Points before UpdateFromPoints is called.
        link.Points = newPoints;
        link.UpdateFromPoints(false);
    }

    /// <summary>
    /// This is a single shared router instance.
    /// </summary>
    static public BezierLinkRouter Instance = new BezierLinkRouter();
}
#endregion

#region Bezier
/// <summary>
/// Geometry utility class.
/// </summary>
/// <exclude/>
internal class SplineCurve
{
    /// <summary>
    /// After construction, this holds the final sequence: the start point, then a handle, a handle
    /// and an end point for each span.
    /// </summary>
    private List<Point> controlPoints;

    /// <exclude/>
    public SplineCurve(IList<Point> points)
        : this(points, null, null)
    {
    }

    /// <exclude/>
    public SplineCurve(IList<Point> points, Point? a, Point? b)
    {
        // If the outer guide points are omitted, they are extrapolated by reflecting the
        // neighbouring point through the end point.
        if (a == null)
            a = CalcControlPt(points[1], points[0]);

        if (b == null)
            b = CalcControlPt(points[points.Count - 2], points[points.Count - 1]);

        controlPoints = new List<Point>(points);
        controlPoints.Insert(0, a.Value);
        controlPoints.Add(b.Value);

        // FillWCenter3DArea drops the two guides from the output again, so the curve starts and
        // ends at the original first and last points.
        controlPoints = FillWCenter3DArea(controlPoints.ToArray(), 0.5);
    }

    private Point CalcControlPt(Point a, Point b)
	{
		Point t = new Point(0, 0);
		double dx = a.X - b.X;
		double dy = a.Y - b.Y;

        // The result is 2b - a. For example, a = (10,0) and b = (0,0) give (-10,0).
        t.X = b.X - dx;
        t.Y = b.Y - dy;

		return t;
	}

	/// <exclude/>
	public void Draw(DrawingContext dc, Pen pen)
    {
        PathGeometry path = new PathGeometry();
        path.Figures.Add(CreateFigure());

        // The curve is stroked only, with no fill.
        dc.DrawGeometry(null, pen, path);
    }

    /// <exclude/>
    public PathFigure CreateFigure()
    {
        List<Point> points = controlPoints;

        PathFigure pf = new PathFigure();

        pf.StartPoint = points[0];

        // Points are consumed in groups of three after the start, so this needs a 3k + 1 count,
        // which FillWCenter3DArea produces.
        for (int i = 0; i < points.Count - 1; i += 3)
        {
            pf.Segments.Add(new BezierSegment(points[i + 1], points[i + 2], points[i + 3], true));
        }

        return pf;
    }

    private List<Point> FillWCenter3DArea(Point[] points, double t)
    {
        List<Point> newPoints = new List<Point>();

        int s = 1;
        // Each iteration handles the span from points[i] to points[i + 1], skipping the guides at
        // both ends. With this range, the modulo and wrap-around index expressions never take
        // effect.
        for (int i = s, len = points.Length - 2; i < len; i++)
        {

            int i1 = (i + 1) % points.Length;
            int i2 = (i1 + 1) % points.Length;
            int l = i - 1 < 0 ? points.Length - 1 : i - 1;
            Vector b1 = (Vector)points[l];
            Vector b2 = (Vector)points[i];
            Vector b3 = (Vector)points[i1];
            Vector b4 = (Vector)points[i2];
            // The lengths of the previous span, the current span and the next span weight the two
            // handles. With t = 0.5, Pow(d, 2t) is d and Pow(d, t) is sqrt(d).
            var _all_B_1 = Vector.Subtract(b2, b1).Length;
            double _all_B_2 = Vector.Subtract(b3, b2).Length;
            double _all_B_3 = Vector.Subtract(b4, b3).Length;

            Vector a2;
            if (Math.Abs(_all_B_1) < 1e-05)
            {
                // Control point not calculated by formula below if _all_B is equal to 0.
                a2 = b2;
            }
            else
            {
                // a2 is the handle leaving b2. The divisor uses Pow of the previous span length,
                // which the threshold check keeps away from zero.
                a2 = Vector.Multiply(b3, Math.Pow(_all_B_1, 2 * t));
                a2 = Vector.Subtract(a2, Vector.Multiply(b1, Math.Pow(_all_B_2, 2 * t)));
                a2 = Vector.Add(a2, Vector.Multiply(b2, 2 * Math.Pow(_all_B_1, 2 * t) + 3 * Math.Pow(_all_B_1, t) * Math.Pow(_all_B_2, t) + Math.Pow(_all_B_2, 2 * t)));
                a2 = Vector.Multiply(a2, 1 / (3 * Math.Pow(_all_B_1, t) * (Math.Pow(_all_B_1, t) + Math.Pow(_all_B_2, t))));
            }

            Vector c1;
            if (Math.Abs(_all_B_3) < 1e-05)
            {
                // Control point not calculated by formula below if _all_B is equal to 0.
                c1 = b3;
            }
            else
            {
                // c1 is the handle entering b3, built symmetrically from the next span length.
                c1 = Vector.Multiply(b2, Math.Pow(_all_B_3, 2 * t));
                c1 = Vector.Subtract(c1, Vector.Multiply(b4, Math.Pow(_all_B_2, 2 * t)));
                c1 = Vector.Add(c1, Vector.Multiply(b3, 2 * Math.Pow(_all_B_3, 2 * t) + 3 * Math.Pow(_all_B_3, t) * Math.Pow(_all_B_2, t) + Math.Pow(_all_B_2, 2 * t)));
                c1 = Vector.Multiply(c1, 1 / (3 * Math.Pow(_all_B_3, t) * (Math.Pow(_all_B_3, t) + Math.Pow(_all_B_2, t))));
            }

			// The start point is written only once, so n input points give 3(n - 1) + 1 output
			// points; three inputs give seven.
			if(i == s)
                newPoints.Add((Point)b2);

            newPoints.Add((Point)a2);
            newPoints.Add((Point)c1);
            newPoints.Add((Point)b3);
        }

        return newPoints;
    }
}
#endregion
