/*
 * Measures a link path segment by segment so a caller can find its longest segment and that
 * segment's middle. Polyline and cascading links treat each consecutive pair of points as a
 * segment. Bezier links treat each run of four points as one cubic segment, sharing end points
 * with neighbouring runs.
 */
using System;
using System.Text;
using IxvoTran;
using IxvoTran.Diagramming;
using System.Drawing;

internal class LinkPathGeometry
{
    private LinkShape shape;
    private PointCollection points;
    private int segmentCount;

    public LinkPathGeometry(LinkShape type, PointCollection intervalPoints)
    {
        this.points = intervalPoints.Clone();
        this.shape = type;
        // E.g. 7 points give 2 Bezier segments (points 0-3 and 3-6) or 6 polyline segments. An
        // empty collection gives 0 Bezier segments or -1 otherwise, and in either case no segment
        // is scanned.
        this.segmentCount = type == LinkShape.Bezier ? (this.points.Count - 1) / 3 : this.points.Count - 1;
    }

    public float SegmentLength(int i)
    {
        switch (this.shape)
        {
            case LinkShape.Polyline:
            case LinkShape.Cascading:
                return Utilities.Distance(this.points[i], this.points[i + 1]);
            case LinkShape.Bezier:
                int firstPoint = i * 3;
                // Segment i uses points 3i to 3i+3, and its length is approximated by summing the
                // straight distances between consecutive sampled points.
                PointCollection samples = new PointCollection(Utilities.ApproxBezier(new PointF[]
                {
                    this.points[firstPoint++],
                    this.points[firstPoint++],
                    this.points[firstPoint++],
                    this.points[firstPoint]
                }, 0, 30));
                double length = 0.0;
                for (int j = 0; j < samples.Count - 1; j++)
                {
                    PointF current = samples[j];
                    PointF next = samples[j + 1];
                    float dx = current.X - next.X;
                    float dy = current.Y - next.Y;
                    length += Math.Sqrt(dx * dx + dy * dy);
                }
                return (float)length;
        }
        return 0f;
    }

    public int LongestSegmentIndex()
    {
        // Only a strictly longer segment replaces the current pick, so ties keep the earliest
        // index. The result is 0 when there are no segments or every length is zero.
        int result = 0;
        float longest = 0f;
        for (int i = 0; i < this.segmentCount; i++)
        {
            float length = this.SegmentLength(i);
            if (length > longest)
            {
                longest = length;
                result = i;
            }
        }
        return result;
    }

    public PointF MidPoint(int i)
    {
        if (this.shape == LinkShape.Bezier)
        {
            int firstPoint = i * 3;
            float x = this.points[firstPoint].X;
            float y = this.points[firstPoint].Y;
            float x2 = this.points[1 + firstPoint].X;
            float y2 = this.points[1 + firstPoint].Y;
            float x3 = this.points[2 + firstPoint].X;
            float y3 = this.points[2 + firstPoint].Y;
            float x4 = this.points[3 + firstPoint].X;
            float y4 = this.points[3 + firstPoint].Y;
            // Cubic Bernstein weights at t = 0.5 are 1/8, 3/8, 3/8, 1/8. This is the parameter
            // midpoint, which need not lie halfway along the curve's length.
            double t = 0.5;
            double w0 = (1.0 - t) * (1.0 - t) * (1.0 - t);
            double w1 = 3.0 * t * (1.0 - t) * (1.0 - t);
            double w2 = 3.0 * t * t * (1.0 - t);
            double w3 = t * t * t;
            double midX = w0 * x + w1 * x2 + w2 * x3 + w3 * x4;
            double midY = w0 * y + w1 * y2 + w2 * y3 + w3 * y4;
            return new PointF((float)midX, (float)midY);
        }
        PointF start = this.points[i];
        PointF end = this.points[i + 1];
        return new PointF((start.X + end.X) / 2f, (start.Y + end.Y) / 2f);
    }

    public static float MillimetersToUnit(MeasureUnit unit)
    {
        // Returns how many of the given unit make up one millimeter.
        return (float)MeasureUnit.Millimeter.Convert(1.0, unit, null);
    }
}
