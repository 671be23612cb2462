using System.Drawing.Drawing2D;
using System;
using System.Collections;
using IxvoTran.Svg;
using System.Drawing;

class GeometryHelper
{
    /// <summary>
    /// conversion
    /// </summary>
    /// <param name="phi"></param>
    /// <returns></returns>
    public static double DegreesToRadians(double phi)
    {
        return Math.PI / 180.0 * phi;
    }

    /// <summary>
    /// convert from center to centerparam, point1 and point2 are used to define the ellipse, depending the values of flag1 and flag2 the center differs,  at the end the path is added to the given graphicspath
    /// </summary>
    /// <param name="path">the ellipse is added to this path</param>
    /// <param name="point1">start point of the ellise, useually the point of the last point of the previous segment</param>
    /// <param name="point2">end point of the ellipse</param>
    /// <param name="R">radii, x and y</param>
    /// <param name="teta">rotation of the arc</param>
    /// <param name="flag1">flag1 and flag2 define which of the four arcs between the two points should be used</param>
    /// <param name="flag2"></param>
    public void AppendArc(GraphicsPath path, PointF point1, PointF point2, PointF R, float teta, int flag1, int flag2)
    {
        float x1 = point1.X;
        float y1 = point1.Y;
        float x2 = point2.X;
        float y2 = point2.Y;
        // Endpoint-to-centre conversion. teta is in degrees, because the local sin and cos take
        // degrees. Half the chord is rotated by -teta into the ellipse's own axes.
        double xt11 = cos(teta) * ((x1 - x2) / 2) + sin(teta) * ((y1 - y2) / 2);
        double xt12 = -sin(teta) * ((x1 - x2) / 2) + cos(teta) * ((y1 - y2) / 2);
        // Abs keeps the root real when the radii are too small to reach both points. The centre is
        // still computed, but the arc will not pass through both ends.
        double c1 = Math.Sqrt(
            Math.Abs((R.X * R.X * R.Y * R.Y - R.X * R.X * xt12 * xt12 - R.Y * R.Y * xt11 * xt11) / (R.X * R.X * xt12 * xt12 + R.Y * R.Y * xt11 * xt11)));
        // When the two flags are equal, the centre lies on the other side of the chord.
        if (flag1 == flag2)
        {
            c1 = -c1;
        }

        double cct1 = c1 * ((R.X * xt12) / (R.Y));
        double cct2 = -c1 * ((R.Y * xt11) / (R.X));
        double centerX = cos(teta) * cct1 - sin(teta) * cct2 + (x1 + x2) / 2;
        double centerY = sin(teta) * cct1 + cos(teta) * cct2 + (y1 + y2) / 2;

        float startAngle = 0;
        float sweepAngle = 0;
        float endAngle = 0;
        PointF center = new PointF((float)centerX, (float)centerY);

        IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, point1, ref startAngle, ref sweepAngle);
        IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(center, point2, ref endAngle, ref sweepAngle);
        // Polar angles are negated and teta is subtracted, so they are measured in the unrotated
        // ellipse in the direction AddArc uses. The rotation is applied afterwards by the matrix.
        endAngle = -endAngle - teta;
        startAngle = -startAngle - teta;

        // This raises endAngle until it is at least startAngle, so the first sweep falls in [0,
        // 360).
        while (endAngle < startAngle)
        {
            endAngle = endAngle + 360;
        }
        sweepAngle = endAngle - startAngle;
        while (sweepAngle > 360)
        {
            sweepAngle = sweepAngle - 360;
        }
        while (sweepAngle < -360)
        {
            sweepAngle = sweepAngle + 360;
        }
        // A nonzero flag1 forces the large arc of at least 180 degrees. Zero forces the small one.
        // The replacement covers the same circle the other way round, e.g. a sweep of 90 becomes
        // -270.
        if (flag1 != 0)
        {
            if (Math.Abs(sweepAngle) < 180)
            {
                sweepAngle = (360 - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
            }
        }
        else
        {
            if (Math.Abs(sweepAngle) > 180)
            {
                sweepAngle = (360 - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
            }

        }

        // AddArc needs the axis-aligned bounding box of the unrotated ellipse.
        RectangleF rec = new RectangleF((float)(centerX - R.X), (float)(centerY - R.Y), R.X * 2, R.Y * 2);

        GraphicsPath arc = new GraphicsPath();
        arc.AddArc(rec, startAngle, sweepAngle);
        // The translate, rotate and translate-back steps rotate by teta about the centre, not
        // about the origin.
        Matrix matrix = new Matrix();
        matrix.Translate((float)centerX, (float)centerY);
        matrix.Rotate(teta);
        matrix.Translate((float)(-centerX), (float)(-centerY));
        // Only the arc is rotated; it then joins the figure open in path.
        arc.Transform(matrix);
        path.AddPath(arc, true);
        arc.Dispose();
        matrix.Dispose();
    }

    /// <summary>
    /// conversion 
    /// </summary>
    /// <param name="phi"></param>
    /// <returns></returns>
    private double sin(double phi)
    {
        return Math.Sin((phi / 180) * (Math.PI));
    }

    /// <summary>
    /// conversion 
    /// </summary>
    /// <param name="phi"></param>
    /// <returns></returns>
    private double cos(double phi)
    {
        return Math.Cos((phi / 180) * (Math.PI));
    }

    /// <summary>
    /// calculates the distance between two points
    /// </summary>
    /// <param name="point1">first point</param>
    /// <param name="point2">secound point</param>
    /// <returns>distance between the two points</returns>
    public static double Distance(PointF point1, PointF point2)
    {
        double difx = point2.X - point1.X;
        double dify = point2.Y - point1.Y;

        return Math.Sqrt(difx * difx + dify * dify);
    }

    /// <summary>
    /// calculates the arcTangent for the two given points in degrees
    /// </summary>
    /// <param name="point1">first point</param>
    /// <param name="point2">secound point</param>
    /// <returns>calculated angle in degrees</returns>
    internal static float AngleBetween(PointF point1, PointF point2)
    {
        double vx = point2.X - point1.X;
        double vy = point2.Y - point1.Y;

        return (float)((Math.Atan2(vy, vx) * 180) / Math.PI);
    }

    /// <summary>
    /// calculates the ratio by which the passed graphics path would have to be scaled around its center, so that its bounds reach the farthest corner of the passed rect
    /// </summary>
    /// <param name="path">path that is measured</param>
    /// <param name="vb">reference rect</param>
    /// <returns>returns the scaling ratio</returns>
    public static float ComputeFitScale(GraphicsPath path, RectangleF vb)
    {
        // Scaling happens about the centre of the path bounds.
        RectangleF gP = path.GetBounds();
        //calulate center of old path, which is the zero point of the scaling
        PointF center = new PointF(gP.X + (gP.Width / 2), gP.Y + (gP.Height / 2));

        //calculate diff between old and new path for scaling
        float widthDif = gP.Width;
        float heightDif = gP.Height;


        PointF LeftTopVB = new PointF(vb.Left, vb.Top);
        PointF RightTopVB = new PointF(vb.Right, vb.Top);
        PointF LeftBottomVB = new PointF(vb.Left, vb.Bottom);
        PointF RightBottomVB = new PointF(vb.Right, vb.Bottom);

        double LeftTopVBDist = Distance(LeftTopVB, center);
        double RightTopVBDist = Distance(RightTopVB, center);
        double LeftBottomVBDist = Distance(LeftBottomVB, center);
        double RightBottomVBDist = Distance(RightBottomVB, center);

        //sort list by distance, with shortest first
        SortedList sortList = new SortedList();
        sortList[LeftTopVBDist] = LeftTopVB;
        sortList[RightTopVBDist] = RightTopVB;
        sortList[LeftBottomVBDist] = LeftBottomVB;
        sortList[RightBottomVBDist] = RightBottomVB;
        PointF biggestPoint = (PointF)sortList.GetByIndex(sortList.Count - 1);
        PointF interSectPoint = PointF.Empty;

        // The bounds are treated as an inscribed ellipse. The point where the line to the far
        // corner leaves that ellipse sets the current reach.
        IntersectEllipseLine(gP, center, biggestPoint, ref interSectPoint);

        float distViewBox = (float)Distance(center, biggestPoint);
        float distBounds = (float)Distance(center, interSectPoint);

        // Both sides get the same ratio, so newRec.Width / gP.Width equals distViewBox /
        // distBounds.
        float width = widthDif * (distViewBox / distBounds);
        float height = heightDif * (distViewBox / distBounds);

        RectangleF newRec = new RectangleF(new PointF(center.X - (width / 2), center.Y - (height / 2)), new SizeF(width, height));

        // The returned ratio carries a fixed extra 2 on top of that ratio.
        return newRec.Width / gP.Width + 2;//scaling
    }

    /// <summary>
    /// calcualtes the distance and angle between two points
    /// </summary>
    /// <param name="a">first point</param>
    /// <param name="b">secound point</param>
    /// <param name="phi">angle in degracess</param>
    /// <param name="distance">distance between the two points</param>
        public static void ToPolar(PointF a, PointF b, ref float phi, ref float distance)
    {
        // Equal points yield zero angle and distance, which avoids a 0/0 slope.
        if (a == b)
        {
            phi = 0;
            distance = 0;
            return;
        }
        float x = b.X - a.X;
        float y = b.Y - a.Y;
        distance = (float)Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
        // y is negated so angles run counterclockwise on a y-down surface. When x is 0, -y/x is
        // infinite and Atan gives ±90. Adding 180 for x < 0 makes the range (-90, 270], e.g. (0,0)
        // to (1,-1) gives 45 and distance 1.414.
        phi = (float)((Math.Atan(-y / x) * 180) / Math.PI);
        if (x < 0)
          phi += 180;
    }

    /// <summary>
    /// calcualtes the point with the given angle and distance to the first point
    /// </summary>
    /// <param name="p">first point</param>
    /// <param name="ang">angle between two points </param>
    /// <param name="dis">distance between two points</param>
    /// <param name="np">second point</param>
    public static void FromPolar(PointF p, float ang, float dis, ref PointF np)
    {
        // A zero distance returns p itself, whatever the angle.
        if (Math.Abs(dis) < float.Epsilon)
        {
            np = p;
            return;
        }
        np.X = (float)(p.X + Math.Cos((ang * Math.PI) / 180) * dis);
        np.Y = (float)(p.Y - Math.Sin((ang * Math.PI) / 180) * dis);
    }

    /// <summary>
    /// intersect points of two lines, to receive an intersecting line const
    /// </summary>
    /// <param name="pA">first point of line a</param>
    /// <param name="pB">secound point of line a</param>
    /// <param name="q1">first point of line 2</param>
    /// <param name="q2">secound point of line b</param>
    public static PointF LineIntersection(PointF pA, PointF pB, PointF q1, PointF q2)
    {
        // float.MinValue in both coordinates is returned when both lines are vertical or their
        // slopes are equal.
        PointF p = new PointF(float.MinValue, float.MinValue);

        if (pA.X == pB.X)
        {
            if (q1.X == q2.X)
            {
                return p;
            }
        }
        // A vertical first line fixes x, and the second line's y = slope * x + offset gives y.
        if (pA.X == pB.X)
        {
            float lB2 = (q1.Y - q2.Y) / (q1.X - q2.X);
            float lB1 = (q1.X * q2.Y - q2.X * q1.Y) / (q1.X - q2.X);
            p.X = pA.X;
            p.Y = lB2 * p.X + lB1;
            return p;
        }

        if (q1.X == q2.X)
        {
            float lA2 = (pA.Y - pB.Y) / (pA.X - pB.X);
            float lA1 = (pA.X * pB.Y - pB.X * pA.Y) / (pA.X - pB.X);
            p.X = q1.X;
            p.Y = lA2 * p.X + lA1;
            return p;
        }

        // Each line is in y = slope * x + offset form. The x-coordinates differ, so no division by
        // zero happens here.
        float aX = (pA.Y - pB.Y) / (pA.X - pB.X);
        float aY = (pA.X * pB.Y - pB.X * pA.Y) / (pA.X - pB.X);
        float bX = (q1.Y - q2.Y) / (q1.X - q2.X);
        float bY = (q1.X * q2.Y - q2.X * q1.Y) / (q1.X - q2.X);
        if (aX != bX)
        {
            p.X = (bY - aY) / (aX - bX);
            p.Y = (aX * (bY - aY) / (aX - bX)) + aY;
        }
        return p;
    }

    /// <summary>
    /// intersect of ispering circle with line
    /// </summary>
    /// <param name="rec">boundaries of inspring circel</param>
    /// <param name="p1">first point of line</param>
    /// <param name="p2">secound point of line</param>
    /// <param name="newP">intersecting point</param>
    public static void IntersectEllipseLine(RectangleF rec, PointF p1, PointF p2, ref PointF newP)
    {
        //create a empty rec, which already has the min and max of the two points saved
        RectangleF pRec = RectangleF.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));

        float P1X = p1.X;
        float P1Y = p1.Y;
        float P2X = p2.X;
        float P2Y = p2.Y;


        //line is not vertical
        if (Math.Abs(P1X - P2X) > 0.0001)
        {
            //calc center of circle
            float circCenterX = (rec.Left + rec.Right) / 2;
            float circCenterY = (rec.Top + rec.Bottom) / 2;

            //radii
            float radiA = (rec.Right - rec.Left) / 2;
            float radiB = (rec.Bottom - rec.Top) / 2;
            //coefficents of straight line
            float m = (P1Y - P2Y) / (P1X - P2X);
            float t = (P1X * P2Y - P2X * P1Y) / (P1X - P2X);

            // Substituting y = m*x + t into ((x-cx)/a)^2 + ((y-cy)/b)^2 = 1 gives A*x^2 + B*x + C
            // = 0.
            double A = radiB * radiB + m * m * radiA * radiA;
            double B = 2 * m * (t - circCenterY) * radiA * radiA - 2 * circCenterX * radiB * radiB;
            double C = radiB * radiB * circCenterX * circCenterX + radiA * radiA * (t - circCenterY) * (t - circCenterY) - radiA * radiA * radiB * radiB;

            float x1, x2, y1, y2;

            // A negative discriminant means the line misses the ellipse, and Sqrt yields NaN.
            double BN2AC = Math.Sqrt((B * B) - 4 * A * C);
            //calcualte intersect points
            x1 = (float)((-B + BN2AC) / (2 * A));
            x2 = (float)((-B - BN2AC) / (2 * A));
            y1 = m * x1 + t;
            y2 = m * x2 + t;
            newP.X = x1;
            newP.Y = y1;

            //check if intersect point is in line boundaries, by using the before calculate ractangle
            if (newP.X >= pRec.Left && newP.X <= pRec.Right && newP.Y >= pRec.Top && newP.Y <= pRec.Bottom)
            {

            }
            else
            {
                newP.X = x2;
                newP.Y = y2;
            }
        }
        else
        {
            //line is vertical
            //calc center of circle
            float circCenterX = (rec.Left + rec.Right) / 2;
            float circCenterY = (rec.Top + rec.Bottom) / 2;

            //radii
            float radiA = (rec.Right - rec.Left) / 2;
            float radiB = (rec.Bottom - rec.Top) / 2;

            //the line is vertical so one value is predefined
            float intersectx = P1X;

            //use quadratic formula to solve for the intersect points
            float y1 = circCenterY - (float)Math.Sqrt((1 - ((intersectx - circCenterX) * (intersectx - circCenterX) / (radiA * radiA))) * (radiB * radiB));
            float y2 = circCenterY + (float)Math.Sqrt((1 - ((intersectx - circCenterX) * (intersectx - circCenterX) / (radiA * radiA))) * (radiB * radiB));

            newP.X = intersectx;
            newP.Y = y1;

            //check if intersect point is in line boundaries, by using the before calculate ractangle
            if (newP.X >= pRec.Left && newP.X <= pRec.Right && newP.Y >= pRec.Top && newP.Y <= pRec.Bottom)
            {

            }
            else
            {
                //if vertical point is not intersection point choose the other one
                newP.X = intersectx;
                newP.Y = y2;
            }

        }
    }

    /// <summary>
    /// Builds a GdiMarker for each marker position and adds it to se.Markers. For start and end
    /// only path[0] is used, so the end case relies on the caller reversing the list.
    /// </summary>
    internal static void PlaceMarkers(IxvoTran.Drawing.IGraphics g, SvgElement se, SvgMarker m, ArrayList path, string pos)
    {
        if (path.Count == 0)
        {
            return;
        }
        bool zeroSegmentExists = false;

        // First and last points match on a closed path. There the start marker bisects the
        // incoming and outgoing directions.
        if (((PathSegment)path[path.Count - 1]).Point == ((PathSegment)path[0]).Point)
        {
            zeroSegmentExists = true;
        }

        float scaleX = 1;
        //"strokeWidth" scales the markers in proportion to the line width
        if (m.MarkerUnits == Strings.GetString(38218))
            scaleX = se.Pen.Width;

        float scaleMWidth = m.MarkerWidth * scaleX;
        float scaleMHeight = m.MarkerHeight * scaleX;
        RectangleF viewBox = m.ViewBox;
        if (viewBox.IsEmpty)
        {
            viewBox = new RectangleF(0, 0, scaleMWidth, scaleMHeight);

        }
        // The smaller of the two axis ratios scales both axes, so the aspect ratio is kept and the
        // marker fits inside its size.
        float scaleXViewBox = (scaleMWidth) / viewBox.Width;
        float scaleYViewBox = (scaleMHeight) / viewBox.Height;
        float scale = Math.Min(scaleXViewBox, scaleYViewBox);
        PointF old = new PointF(float.NaN, float.NaN);
        if (pos == Strings.GetString(38883)) {
            for (int i = 1; i < path.Count - 1; i++) {
                // Only segments of type 1 get mid markers.
                if (((PathSegment)path[i]).Type == 1) {
                    PointF p = ((PathSegment)path[i]).Point;
                    // A repeated point would place a second marker at the same spot.
                    if (p == old) continue;
                    GraphicsPath gp = (GraphicsPath)m.Path.Clone();
                    Matrix marix = new Matrix();

                    // Neighbours that coincide with p are skipped by one more step, so the
                    // direction is not taken from a zero-length segment.
                    PointF p1 = (((PathSegment)path[i + 1]).Point == p && i + 2 < path.Count)
                        ? ((PathSegment)path[i + 2]).Point
                        : ((PathSegment)path[i + 1]).Point;
                    PointF p2 = (((PathSegment)path[i - 1]).Point == p && i >= 2)
                        ? ((PathSegment)path[i - 2]).Point
                        : ((PathSegment)path[i - 1]).Point;

                    // Matrix operations prepend, so points are shifted by -RefX/-RefY first, then
                    // rotated, scaled and moved to p.
                    marix.Translate(p.X, p.Y);
                    marix.Scale(scale, scale);
                  
                        float rotationAngle = 0;
                        if (m.Orient == Strings.GetString(38876))
                        {
                            float phi1 = AngleBetween(p, p1);
                            float phi2 = AngleBetween(p2, p);

                            // This is the mean of the two directions, e.g. 10 and 80 give 45;
                            // across the 180 boundary it is turned half a turn, so 170 and -170
                            // give 180.
                            rotationAngle = (phi1 + phi2) / 2;
                            if (Math.Abs(phi1 - phi2) > 180) rotationAngle += 180;
                        }
                        else
                        {
                            rotationAngle = SvgHelper.ParseLength(m.Orient);
                        }
                        marix.Rotate(rotationAngle);
                    marix.Translate(-m.RefX, -m.RefY);
                    gp.Transform(marix);
                    Pen pen = (Pen)m.Pen.Clone();
                    // Applies the same matrix to a clone of the pen, so m.Pen is left unchanged.
                    TransformHelper.qm(marix, pen);
                    GdiMarker gM = new GdiMarker(m, (GraphicsPath)gp.Clone(), pen, m.Brush, marix.Clone() as Matrix);
                    se.Markers.Add(gM);
                    marix.Dispose();
                    gp.Dispose();
                    old = p;
                }

            }
        }
        else
        {
            GraphicsPath gp = (GraphicsPath)m.Path.Clone();
            Matrix marix = new Matrix();
            PointF p = ((PathSegment)path[0]).Point;
            PointF p1 = (path.Count > 2 && ((PathSegment)path[1]).Point == p)
                          ? ((PathSegment)path[2]).Point
                          : ((PathSegment)path[Math.Min(1, path.Count - 1)]).Point;
            PointF p2 = PointF.Empty;
            marix.Translate(p.X, p.Y);
            marix.Scale(scale, scale);
            if (zeroSegmentExists)
            {
                p2 = (((PathSegment)path[path.Count - 1]).Point == p)
                      ? ((PathSegment)path[Math.Max(path.Count - 2, 0)]).Point
                      : ((PathSegment)path[path.Count - 1]).Point;
            }
            float rotationAngle=0;
            if (m.Orient == Strings.GetString(38876))
            {
                // p2 keeps its default when the path is not closed, and then only the adjacent
                // segment sets the direction.
                if (p2 == PointF.Empty) 
                {
                    if (pos == Strings.GetString(38869))
                    {
                        rotationAngle = AngleBetween(p, p1);
                    }
                    else
                    {
                        // The list arrives reversed for the end marker, so the direction from p1
                        // to p is the path's final direction.
                        rotationAngle = AngleBetween(p1, p);
                    }
                }
                else 
                { 
                    float phi1 = AngleBetween(p, p1);
                    float phi2 = AngleBetween(p2, p);

                    rotationAngle = (phi1 + phi2) / 2;
                    if (Math.Abs(phi1 - phi2) > 180) rotationAngle += 180;
                }
            }
            else
            {
                rotationAngle = SvgHelper.ParseLength(m.Orient);
            }
                marix.Rotate(rotationAngle);
            marix.Translate(-m.RefX, -m.RefY);
            gp.Transform(marix);
            // Start and end markers also take the element's transform from TransformHelper.qi. Mid
            // markers do not.
            gp.Transform(TransformHelper.qi(se, true, false));
            Pen pen = (Pen)m.Pen.Clone();
            TransformHelper.qm(marix, pen);
            GdiMarker gM = new GdiMarker(m, (GraphicsPath)gp.Clone(), pen, m.Brush, marix.Clone() as Matrix);
            se.Markers.Add(gM);
            marix.Dispose();
            gp.Dispose();
        }

    }

    /// <summary>
    /// draw all markers for the given element
    /// </summary>
    /// <param name="g">GDI-graphics</param>
    /// <param name="se">element to be drawn </param>
    internal static void DrawMarkers(IxvoTran.Drawing.IGraphics g, SvgElement se)
    {
        //marker that is responsible for the start marker
        SvgMarker markerStart = null;
        //marker that is responsible for the end marker
        SvgMarker markerEnd = null;
        //marker that is responsible for the mid markers
        SvgMarker markerMid = null;

        //the d attribute contains all subpath of the current path
        ArrayList pathDescriptor = se.PathDescriptor;

        // Each of the three positions uses its own marker, or falls back to se.Marker.
        if (se.MarkerStart != null)
        {
            markerStart = se.MarkerStart;
        }
        else if (se.Marker != null)
        {
            markerStart = se.Marker;
        }

        if (se.MarkerEnd != null)
        {
            markerEnd = se.MarkerEnd;
        }
        else if (se.Marker != null)
        {
            markerEnd = se.Marker;
        }

        if (se.MarkerMid != null)
        {
            markerMid = se.MarkerMid;
        }
        else if (se.Marker != null)
        {
            markerMid = se.Marker;
        }

        if (markerStart != null)
        {
            PlaceMarkers(g, se, markerStart, pathDescriptor, Strings.GetString(40214));
        }
        if (markerMid != null)
        {
            PlaceMarkers(g, se, markerMid, pathDescriptor, Strings.GetString(40208));
        }
        if (markerEnd != null)
        {
            // This reverses se.PathDescriptor in place, so it stays reversed after this call. It
            // must come after the start and mid passes.
            pathDescriptor.Reverse();
            PlaceMarkers(g, se, markerEnd, pathDescriptor, Strings.GetString(40204));
        }
    }
}

/// <summary>
/// Hue, Saturation and Luminosity are read and written on a 0..240 scale and stored as 0..1.
/// </summary>
class HslColor
{
    // Private data members
    private const double scaleFactor = 240.0;		// Arbitrary scale factor

    private double hue = 1.0;
    private double saturation = 1.0;
    private double luminosity = 1.0;

    public HslColor() 
    {
    
    }
    public HslColor(double hue, double saturation, double luminosity)
    {
        // Hue is divided by 1.5 to map 0..360 onto 0..240, e.g. 180 becomes 120, stored as 0.5.
        Hue = hue / 1.5;
        Saturation = saturation;
        Luminosity = luminosity;
    }

    public static implicit operator Color(HslColor hslColor)
    {
        double r = 0, g = 0, b = 0;

        // Zero luminosity gives black, whatever the hue and saturation.
        if (hslColor.luminosity != 0)
        {
            if (hslColor.saturation == 0)
            {
                r = g = b = hslColor.luminosity;
            }
            else
            {
                double q = GetQ(hslColor);
                double p = 2.0 * hslColor.luminosity - q;

                // Red and blue sample the hue a third of a turn either side of green. Adding or
                // subtracting 1/3 keeps t within [-1/3, 4/3], so a single wrap in moveInto01 is
                // enough.
                r = GetColorComponent(p, q, hslColor.hue + (1.0 / 3.0));
                g = GetColorComponent(p, q, hslColor.hue);
                b = GetColorComponent(p, q, hslColor.hue - (1.0 / 3.0));
            }
        }

        // Components are clamped to 0..1 by the setters, so each channel ends in 0..255.
        return Color.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b));
    }

    /// <summary>
    /// Values outside 0..1 are clamped, not wrapped, e.g. a Hue of 300 is stored as 1.
    /// </summary>
    private double rangeTo01(double value)
    {
        if (value < 0)
            value = 0;
        else if (value > 1)
            value = 1;
        return value;
    }

    private static double GetColorComponent(double p, double q, double t)
    {
        t = moveInto01(t);

        // This is the piecewise hue ramp: rising over the first sixth, flat at q until one half,
        // falling until two thirds, then p.
        if (t < 1.0 / 6.0)
        {
            return p + ((q - p) * 6 * t);
        }
        else if (t < 0.5)
        {
            return q;
        }
        else if (t < 2.0 / 3.0)
        {
            return p + ((q - p) * ((2.0 / 3.0) - t) * 6);
        }
        return p;
    }

    private static double moveInto01(double t)
    {
        if (t < 0)
            t++;
        else if (t > 1)
            t--;
        return t;
    }

    private static double GetQ(HslColor hslColor)
    {
        double q;
        // Below half luminosity q grows with it. Above half it approaches 1, e.g. L 0.75, S 0.5
        // gives q 0.875 and p 0.625.
        if (hslColor.luminosity < 0.5)
            q = hslColor.luminosity * (1 + hslColor.saturation);
        else
            q = (hslColor.luminosity + hslColor.saturation) - (hslColor.luminosity * hslColor.saturation);
        return q;
    }

    // Public properties
    public double Hue
    {
        get { return hue * scaleFactor; }
        set { hue = rangeTo01(value / scaleFactor); }
    }
    public double Saturation
    {
        get { return saturation * scaleFactor; }
        set { saturation = rangeTo01(value / scaleFactor); }
    }
    public double Luminosity
    {
        get { return luminosity * scaleFactor; }
        set { luminosity = rangeTo01(value / scaleFactor); }
    }
}
//End HSLColor Class
