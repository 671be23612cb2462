using System;
using System.Drawing;
using System.Linq;
using IxvoTran;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
#if !MAUI
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif
#if MAUI
using GdiGraphicsPath = IxvoTran.Drawing.MauiGraphicsPath;
#else
using GdiGraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
#endif

/// <summary>
/// Draws the link as a smooth cardinal curve through its points; hit testing and labels work on a
/// flattened copy of the curve.
/// </summary>
internal class CurvedLinkBehavior : LinkBehavior
{
    public static CurvedLinkBehavior Instance = new CurvedLinkBehavior();

    public override RectangleF GetBounds(DiagramLink link, bool withPen)
    {
        using (GdiGraphicsPath path = new GdiGraphicsPath())
        {
            // Bounds come from the curve, which can bulge beyond its points, so the point bounds
            // would be too small.
            path.AddCurve(link.Points.GetArray());

            RectangleF rect = path.GetBounds();

            if (withPen)
            {
                float penWidth = link.EffectivePenWidth;
                // The pen width is added even when it is zero or negative, unlike the base class.
                rect.Inflate(penWidth, penWidth);
            }

            return rect;
        }
    }

    public override void DrawLink(DiagramLink link, PointCollection points, IGraphics g, Pen pen)
    {
        g.DrawCurve(pen, points.GetArray());
    }

    public override void DrawSegmentArrow(IGraphics g, Shape controller, float labelOffset,
        DiagramLink link, PointCollection linkDst, 
        int segment, Pen pen, IxvoTran.Drawing.Brush brush, Brush textBrush, bool rightTextAlign)
    {
        // Flatness is the equivalent of 0.75 mm in the link's measure unit.
        float flatness = 0.75f * Constants.GetMillimeter(link.MeasureUnit);

        // The curve is flattened into points so that the label can be placed by length along the
        // actual curve.
        PointF[] sampled = SampleCurve(linkDst, flatness);

        int start = -1, end = -1;
        int lastStart = 0;
        // We need to determine for which part of the curve we must calculate the label position
        for (int i = 0; i <= segment + 1; i++)
        {
            int nearestSegmentEnd = GetNearestAnchorValue(sampled, linkDst[i], lastStart, flatness);

            // this means we couldn't find a sample point close to the current anchor
            if (nearestSegmentEnd == sampled.Length)
            {
                // When an anchor cannot be matched, the label is not drawn.
                return;
            }
            lastStart = nearestSegmentEnd;

            if (i == segment) start = nearestSegmentEnd;
            if (i == segment + 1) end = nearestSegmentEnd;
        }
        PointF[] label = sampled.Skip(start).Take(end - start + 1).ToArray();
        // The label sits at half the curve length of this segment, and the point labelOffset
        // earlier gives its direction.
        float midLength = (float)label.pathLen() / 2;
        PointF middle = InternalUtils.PointAlongLength(midLength, label);
        PointF start1 = InternalUtils.PointAlongLength(midLength - labelOffset, label);

        DiagramLink.DrawString(g, pen, brush, textBrush, controller, middle, start1, labelOffset, rightTextAlign);
    }

    int GetNearestAnchorValue(PointF[] fromCollection, PointF anchor, int startIndex, float flatness)
    {
        for (int i = startIndex; i < fromCollection.Length; i++)
        {
            if (Utilities.Distance(fromCollection[i], anchor) <= flatness)
            {
                return i;
            }
        }
        // Returning the length means no match was found; callers check for this value.
        return fromCollection.Length;
    }

    public override float GetDistanceToLink(DiagramLink link, PointF point)
    {
        PointF[] segments = GetPoints(link);
        return InternalUtils.DistToPolyline(point, segments, segments.Length);
    }

    /// <summary>
    /// which is filled from the control polygon, but the distance returned is measured to the
    /// flattened curve.
    /// </summary>
    public override float GetDistanceToLink(DiagramLink link, PointF point, ref int which)
    {
        PointCollection path = link.ControlPoints;
        InternalUtils.DistToPolyline(point, path, path.Count, ref which);
        return GetDistanceToLink(link, point);
    }

    public override PointF[] GetPoints(DiagramLink link)
    {
        using (GdiGraphicsPath p = new GdiGraphicsPath())
        {
            // Flatness is approximately 0.75mm, this provides smooth link curves
            float flatness = 0.75f * Constants.GetMillimeter(link.MeasureUnit);

            p.AddCurve(link.Points.GetArray());
            p.Flatten(Constants.IdentityMatrix, flatness);

            // PathPoints returns an array that stays valid after the path is disposed.
#if MAUI
            return GdiPointNames.ToPointFs(p.PathPoints);
#else
            return p.PathPoints;
#endif
        }
    }

    PointF[] SampleCurve(PointCollection pts, float flatness)
    {
        using (GdiGraphicsPath p = new GdiGraphicsPath())
        {
            p.AddCurve(pts.GetArray());
            p.Flatten(Constants.IdentityMatrix, flatness);

#if MAUI
            return GdiPointNames.ToPointFs(p.PathPoints);
#else
            return p.PathPoints;
#endif
        }
    }

    /// <summary>
    /// Adding and removing points work the same as for straight links, and the test for removal
    /// uses the straight line between the neighbours.
    /// </summary>
    public override bool TryRemovePoint(DiagramLink link, int anchor)
    {
        return StraightLinkBehavior.Instance.TryRemovePoint(link, anchor);
    }

    public override int InsertPoint(DiagramLink link, int segment, PointF pt)
    {
        return StraightLinkBehavior.Instance.InsertPoint(link, segment, pt);
    }

    public override bool ShouldResetForSelfLoop(DiagramLink link)
    {
        // A curve needs at least three points to form a loop.
        return link.Points.Count < 3;
    }

    /// <summary>
    /// Each inner point moves by the sum of the unit vectors pointing from p1 back to p0 and from
    /// p1 back to p2, scaled by distance. The end points stay fixed. For a right-angle corner and
    /// distance 1, the point moves about 1.41 into the corner.
    /// </summary>
    internal override void ApplyPoints(DiagramLink link, PointCollection points, float distance)
    {
        PointCollection t = new PointCollection(0);
        t.Add(points[0]);

        for (int i = 0; i < points.Count - 2; i++)
        {
            PointF p0 = points[i];
            PointF p1 = points[i + 1];
            PointF p2 = points[i + 2];

            Vector v1 = new Vector(p0, p1);
            // A zero-length side adds nothing, because a zero vector cannot be normalized.
            if (v1.Length > 0)
            {
                v1.Normalize();
                v1 = v1 * distance;
            }

            Vector v2 = new Vector(p2, p1);
            if (v2.Length > 0)
            {
                v2.Normalize();
                v2 = v2 * distance;
            }

            PointF s = p1 + (v1 + v2);
            t.Add(s);
        }

        int last = points.Count - 1;
        t.Add(points[last]);

        link.Points = t;
        link.UpdateFromPoints(false);
    }
}
