using System;
using System.Text;
using IxvoTran;
using IxvoTran.Diagramming;
using System.Drawing;

/// <summary>
/// Measures a link's points as segments: one per point pair, or one per four-point cubic Bezier run
/// that shares its end points.
/// </summary>
internal class LinkPathGeometry
{
    private LinkShape shape;
    private PointCollection points;
    private int segmentCount;

    /// <summary>
    /// The points are cloned, so later changes to the caller's collection do not affect these
    /// results.
    /// </summary>
    public LinkPathGeometry(LinkShape type, PointCollection intervalPoints)
    {
        this.points = intervalPoints.Clone();
        this.shape = type;
        // Bezier links share end points, so 7 points make (7-1)/3 = 2 segments; any other shape
        // has Count-1 segments.
        this.segmentCount = type == LinkShape.Bezier ? (this.points.Count - 1) / 3 : this.points.Count - 1;
    }

    public float SegmentLength(int i)
    {
        switch (this.shape)
        {
            case LinkShape.Polyline:
            case LinkShape.Cascading:
                return Utilities.Distance(this.points[i], this.points[i + 1]);
            // The curve is sampled into a polyline and the sampled pieces are summed, so the
            // length is approximate.
            case LinkShape.Bezier:
                int num = i * 3;
                PointCollection pointf = new PointCollection(Utilities.ApproxBezier(new PointF[]
                {
                    this.points[num++],
                    this.points[num++],
                    this.points[num++],
                    this.points[num]
                }, 0, 30));
                double num2 = 0.0;
                for (int j = 0; j < pointf.Count - 1; j++)
                {
                    PointF pointF = pointf[j];
                    PointF pointF2 = pointf[j + 1];
                    float num3 = pointF.X - pointF2.X;
                    float num4 = pointF.Y - pointF2.Y;
                    num2 += Math.Sqrt((double)(num3 * num3 + num4 * num4));
                }
                return (float)num2;
        }
        // Shapes other than the three handled above always report zero length.
        return 0f;
    }

    /// <summary>
    /// Ties keep the earlier index, since only a strictly longer segment replaces the current one.
    /// With no segments, or only zero-length ones, the result is 0.
    /// </summary>
    public int LongestSegmentIndex()
    {
        int result = 0;
        float num = 0f;
        for (int i = 0; i < this.segmentCount; i++)
        {
            float num2 = this.SegmentLength(i);
            if (num2 > num)
            {
                num = num2;
                result = i;
            }
        }
        return result;
    }

    public PointF MidPoint(int i)
    {
        // The curve point at t = 0.5, not the half-length point. The weights are 1/8, 3/8, 3/8 and
        // 1/8.
        if (this.shape == LinkShape.Bezier)
        {
            int num = i * 3;
            float x = this.points[num].X;
            float y = this.points[num].Y;
            float x2 = this.points[1 + num].X;
            float y2 = this.points[1 + num].Y;
            float x3 = this.points[2 + num].X;
            float y3 = this.points[2 + num].Y;
            float x4 = this.points[3 + num].X;
            float y4 = this.points[3 + num].Y;
            double num2 = 0.5;
            double num3 = (1.0 - num2) * (1.0 - num2) * (1.0 - num2);
            double num4 = 3.0 * num2 * (1.0 - num2) * (1.0 - num2);
            double num5 = 3.0 * num2 * num2 * (1.0 - num2);
            double num6 = num2 * num2 * num2;
            double x5 = num3 * (double)x + num4 * (double)x2 + num5 * (double)x3 + num6 * (double)x4;
            double y5 = num3 * (double)y + num4 * (double)y2 + num5 * (double)y3 + num6 * (double)y4;
            return new PointF((float)x5, (float)y5);
        }
        PointF pointF = this.points[i];
        PointF pointF2 = this.points[i + 1];
        return new PointF((pointF.X + pointF2.X) / 2f, (pointF.Y + pointF2.Y) / 2f);
    }

    /// <summary>
    /// Returns how many target units equal one millimetre. This is a multiplier for converting
    /// millimetre values.
    /// </summary>
    public static float MillimetersToUnit(MeasureUnit unit)
    {
        return (float)MeasureUnit.Millimeter.Convert(1.0, unit, null);
    }
}
