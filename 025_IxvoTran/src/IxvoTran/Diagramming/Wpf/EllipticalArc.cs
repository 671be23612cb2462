/*
 * Fits an ellipse, with a given rotation and axis ratio, through three points and turns it into a
 * center, a bounding rectangle and a start and sweep angle in degrees. The constructor calls Solve
 * to get the center and semi-axes, rotates the points about that center by the same angle, and
 * reads their polar angles. It then picks the sweep sign from the turning direction of the three
 * points, so the arc runs from the first point through the second to the third.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents an elliptical arc path.
    /// </summary>
    internal class EllipticalArc
    {
        /// <summary>
        /// Gets the center of the ellipse containing the arc.
        /// </summary>
        public Point Center
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the bounding rectangle of the ellipse containing the arc.
        /// </summary>
        public Rect Bounds
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the start angle of the arc specified in degrees.
        /// </summary>
        public double Start
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the sweep angle of the arc specified in degrees.
        /// </summary>
        public double Sweep
        {
            get;
            set;
        }

        /// <summary>
        /// Expects at least three points; dangle is the ellipse rotation in degrees, and ratio is
        /// the first semi-axis divided by the second.
        /// </summary>
        public EllipticalArc(List<Point> points, double dangle, double ratio)
        {
            double angle = dangle * Math.PI / 180;
            double CX, CY, A, B;
            Solve(points[0].X, points[0].Y, points[1].X, points[1].Y,
                points[2].X, points[2].Y, angle, ratio,
                out CX, out CY, out A, out B);

            double r1 = 0, A1 = 0, r2 = 0, A2 = 0, r3 = 0, A3 = 0;

            List<Point> pts = new List<Point>(points);
            // Rotating by dangle about the center lines the points up with the ellipse's unrotated
            // axes, so their polar angles can be measured against Bounds.
            if (dangle != 0.0d)
            {
                Matrix rotation = new Matrix();
                rotation.Translate(-CX, -CY);
                rotation.Rotate(dangle);
                rotation.Translate(CX, CY);

                Point[] copy = pts.ToArray();
                rotation.Transform(copy);
                pts.Clear();
                pts.AddRange(copy);
            }

            Center = new Point(CX, CY);
            Geometry2D.Convert.CartesianToPolar(Center, pts[0], ref r1, ref A1);
            Geometry2D.Convert.CartesianToPolar(Center, pts[1], ref r2, ref A2);
            Geometry2D.Convert.CartesianToPolar(Center, pts[2], ref r3, ref A3);

            double a = A;
            double b = B;

            Bounds = new Rect(Center.X - a, Center.Y - b, 2 * a, 2 * b);

            bool ccw = Utilities.Ccw(points[0], points[1], points[2]) == 1;
            // The angles are negated before use, so Start and Sweep are measured in the opposite
            // rotational sense from the one CartesianToPolar returns.
            A1 = -A1;
            A3 = -A3;
            Start = A1;

            // Wrapping keeps the sweep's sign tied to the direction: a counterclockwise arc with
            // A1 = 350 and A3 = 10 gets A3 = 370 and Sweep = 20. Start is set before the clockwise
            // branch adds 360 to A1, so it keeps the unwrapped value.
            if (ccw)
            {
                if (A3 < A1)
                    A3 += 360;

                Sweep = A3 - A1;
            }
            else
            {
                if (A1 < A3)
                    A1 += 360;

                Sweep = A3 - A1; // Negative
            }
        }

        /// <summary>
        /// Works in axes rotated by Angle, where the ellipse is u'^2 + R^2 v'^2 = A^2 with A = R *
        /// B. Subtracting point 1's equation from those of points 2 and 3 removes A and leaves two
        /// linear equations in CX and CY, solved by Cramer's rule. For example, Angle 0, R 1 and
        /// the points (1,0), (0,1), (-1,0) give Denom -8, a center of (0,0), and A = B = 1. When R
        /// or Denom is near zero, all four outputs stay NaN.
        /// </summary>
        public static void Solve(
            double X1, double Y1,
            double X2, double Y2,
            double X3, double Y3,
            double Angle, double R,
            out double CX, out double CY, out double A, out double B)
        {
            CX = CY = A = B = Double.NaN;

            if (Math.Abs(R) < 0.00000001)
            {
                // This ellipse is flat
                return;
            }

            double cosa = Math.Cos(Angle);
            double sina = Math.Sin(Angle);

            double A1 = X1 * cosa + Y1 * sina;
            double B1 = X1 * sina - Y1 * cosa;
            double A2 = X2 * cosa + Y2 * sina;
            double B2 = X2 * sina - Y2 * cosa;
            double A3 = X3 * cosa + Y3 * sina;
            double B3 = X3 * sina - Y3 * cosa;

            double RR = Math.Pow(R, 2);

            double C1 = Math.Pow(A2, 2) - Math.Pow(A1, 2);
            double K1 = 2 * cosa * (A1 - A2);
            double N1 = 2 * sina * (A1 - A2);
            double D1 = (Math.Pow(B2, 2) - Math.Pow(B1, 2)) * RR;
            double H1 = 2 * sina * (B1 - B2) * RR;
            double L1 = 2 * cosa * (B2 - B1) * RR;

            double C2 = Math.Pow(A3, 2) - Math.Pow(A1, 2);
            double K2 = 2 * cosa * (A1 - A3);
            double N2 = 2 * sina * (A1 - A3);
            double D2 = (Math.Pow(B3, 2) - Math.Pow(B1, 2)) * RR;
            double H2 = 2 * sina * (B1 - B3) * RR;
            double L2 = 2 * cosa * (B3 - B1) * RR;

            double Denom = (N1 + L1) * (K2 + H2) - (K1 + H1) * (N2 + L2);
            if (Math.Abs(Denom) < 0.00000001)
                return;

            double denom2 = K1 + H1;

            CY = ((D2 + C2) * (K1 + H1) - (C1 + D1) * (K2 + H2)) / Denom;
            // CX is recovered from the first equation when K1 + H1 is nonzero, otherwise from both.
            CX = Math.Abs(denom2) < 0.00000001
                ? ((C1 + D1) * (N2 + L2) - (C2 + D2) * (N1 + L1)) / Denom
                : -((C1 + CY * N1 + D1 + CY * L1) / denom2);

            double M = Math.Pow(((X1 - CX)) * cosa + (Y1 - CY) * sina, 2);
            double P = Math.Pow(((X1 - CX)) * sina - (Y1 - CY) * cosa, 2) * RR;
            B = Math.Sqrt((M + P) / RR);
            A = R * B;
        }
    }
}
