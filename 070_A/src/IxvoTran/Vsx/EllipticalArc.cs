using System;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
    /// <summary>
    /// Represents an elliptical arc through three points: the pen position, the control point and
    /// the end point of an EllipticalArcTo row. Ported from the WPF copy in the diagramming part
    /// (025) to this assembly's Point and Rect, for the path builders of the platforms.
    /// </summary>
    public class EllipticalArc
    {
        /// <summary>
        /// Fits an ellipse through the first three points, rotated by dangle degrees with axis
        /// ratio A/B given by ratio. Start and Sweep come out in degrees.
        /// </summary>
        public EllipticalArc(List<Point> points, double dangle, double ratio)
        {
            double angle = dangle * Math.PI / 180;
            double cx, cy, a, b;
            // Solve works in radians. It may leave the center and axes as NaN.
            Solve(points[0].X, points[0].Y, points[1].X, points[1].Y,
                points[2].X, points[2].Y, angle, ratio,
                out cx, out cy, out a, out b);

            Center = new Point(cx, cy);

            // The points are turned about the fitted center, so their polar angles are measured in
            // the ellipse's own axes. Copies are turned; the caller's points stay as they are.
            List<Point> pts = new List<Point>();
            foreach (Point point in points)
                pts.Add(new Point(point.X, point.Y));
            ModelUtils.RotatePoints(pts, Center, angle);

            double a1 = 0, r1 = 0, a3 = 0, r3 = 0;
            ModelUtils.GetPolarCoordinates(Center, pts[0], ref a1, ref r1);
            ModelUtils.GetPolarCoordinates(Center, pts[2], ref a3, ref r3);

            // The box is axis-aligned with half-width a and half-height b, before any rotation.
            Bounds = new Rect(Center.X - a, Center.Y - b, 2 * a, 2 * b);

            // The direction is taken from the original points; the middle point only fixes it.
            bool ccw = ModelUtils.GetOrientation(points[0], points[1], points[2]) == 1;
            // Negating reverses the sense of the polar angles, which grow counter-clockwise.
            a1 = -a1;
            a3 = -a3;
            Start = a1;

            if (ccw)
            {
                // Counter-clockwise arcs get a positive sweep below 360. Example: a1 = 300 and a3
                // = 30 gives a3 = 390 and a sweep of 90.
                if (a3 < a1)
                    a3 += 360;

                Sweep = a3 - a1;
            }
            else
            {
                // Clockwise arcs get a negative sweep. Example: a1 = 30 and a3 = 300 gives a1 =
                // 390 and a sweep of -90.
                if (a1 < a3)
                    a1 += 360;

                Sweep = a3 - a1;
            }
        }

        /// <summary>
        /// Solves for the center and semi-axes of an ellipse with rotation angle (radians) and
        /// ratio r = a/b through the three points. All outputs stay NaN when r is near zero or the
        /// system has no unique solution.
        /// </summary>
        public static void Solve(
            double x1, double y1,
            double x2, double y2,
            double x3, double y3,
            double angle, double r,
            out double cx, out double cy, out double a, out double b)
        {
            cx = cy = a = b = double.NaN;

            // A flat ellipse has no center.
            if (Math.Abs(r) < ModelUtils.Epsilon)
                return;

            double cosa = Math.Cos(angle);
            double sina = Math.Sin(angle);

            // Each point is projected onto the rotated axes of the ellipse.
            double a1 = x1 * cosa + y1 * sina;
            double b1 = x1 * sina - y1 * cosa;
            double a2 = x2 * cosa + y2 * sina;
            double b2 = x2 * sina - y2 * cosa;
            double a3 = x3 * cosa + y3 * sina;
            double b3 = x3 * sina - y3 * cosa;

            double rr = r * r;

            // Subtracting the ellipse equation at point 1 from its value at points 2 and 3 gives
            // two equations that are linear in cx and cy.
            double c1 = a2 * a2 - a1 * a1;
            double k1 = 2 * cosa * (a1 - a2);
            double n1 = 2 * sina * (a1 - a2);
            double d1 = (b2 * b2 - b1 * b1) * rr;
            double h1 = 2 * sina * (b1 - b2) * rr;
            double l1 = 2 * cosa * (b2 - b1) * rr;

            double c2 = a3 * a3 - a1 * a1;
            double k2 = 2 * cosa * (a1 - a3);
            double n2 = 2 * sina * (a1 - a3);
            double d2 = (b3 * b3 - b1 * b1) * rr;
            double h2 = 2 * sina * (b1 - b3) * rr;
            double l2 = 2 * cosa * (b3 - b1) * rr;

            // A near-zero determinant means the center is not fixed, for example when the three
            // points are collinear.
            double denom = (n1 + l1) * (k2 + h2) - (k1 + h1) * (n2 + l2);
            if (Math.Abs(denom) < ModelUtils.Epsilon)
                return;

            double denom2 = k1 + h1;

            cy = ((d2 + c2) * (k1 + h1) - (c1 + d1) * (k2 + h2)) / denom;
            // cx comes from the first equation when k1 + h1 is nonzero, otherwise from both.
            cx = Math.Abs(denom2) < ModelUtils.Epsilon
                ? ((c1 + d1) * (n2 + l2) - (c2 + d2) * (n1 + l1)) / denom
                : -((c1 + cy * n1 + d1 + cy * l1) / denom2);

            double m = Math.Pow((x1 - cx) * cosa + (y1 - cy) * sina, 2);
            double p = Math.Pow((x1 - cx) * sina - (y1 - cy) * cosa, 2) * rr;
            // Point 1 lies on the ellipse: u²/a² + v²/b² = 1 with a = r·b gives b² = (u² + r²v²)/r².
            b = Math.Sqrt((m + p) / rr);
            a = r * b;
        }

        /// <summary>
        /// Gets the center of the ellipse containing the arc.
        /// </summary>
        public Point Center { get; private set; }

        /// <summary>
        /// Gets the bounding rectangle of the ellipse containing the arc.
        /// </summary>
        public Rect Bounds { get; private set; }

        /// <summary>
        /// Gets the start angle of the arc specified in degrees.
        /// </summary>
        public double Start { get; private set; }

        /// <summary>
        /// Gets the sweep angle of the arc specified in degrees.
        /// </summary>
        public double Sweep { get; private set; }
    }
}
