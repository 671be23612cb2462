using Xamarin.Forms;
using System;

namespace IxvoTran
{
    /// <summary>
    /// Angles are in degrees, counter-clockwise, with y flipped for screen coordinates, matching
    /// the polar helpers in Utilities.
    /// </summary>
    public static class Geometry
    {

        /// <summary>
        /// Converts polar coordinates to cartesian.
        /// </summary>
        /// <param name="coordCenter">The point that represents the relative point for the conversion.</param>
        /// <param name="angle">In degrees (as traditionally used for trigonometric functions).</param>
        /// <param name="radius">Radius value.</param>
        /// <param name="point">The point resulted from the conversion of the the angle and the radius, to a cartesian point.</param>
        public static void PolarToCartesian(Point coordCenter, double angle, double radius, ref Point point)
        {
            if (Math.Abs(radius) < double.Epsilon)
            {
                point = coordCenter;
                return;
            }

            point.X = coordCenter.X + Math.Cos(angle * Math.PI / 180.0) * radius;
            point.Y = coordCenter.Y - Math.Sin(angle * Math.PI / 180.0) * radius;
        }

        /// <summary>
        /// Converts cartesian coordinates to polar.
        /// </summary>
        /// <param name="coordCenter">The point that represents the relative point for the conversion.</param>
        /// <param name="point">Point with absolute coordinates.</param>
        /// <param name="angle">In degrees (as traditionally used for trigonometric functions)</param>
        /// <param name="radius">Radius value.</param>
        public static void CartesianToPolar(Point coordCenter, Point point, ref double angle, ref double radius)
        {
            if (coordCenter == point)
            {
                angle = 0;
                radius = 0;
                return;
            }

            double deltaX = point.X - coordCenter.X;
            double deltaY = point.Y - coordCenter.Y;

            // Unlike Utilities.CartesianToPolar, full double precision is kept.
            radius = Math.Sqrt(Math.Pow(deltaX, 2) + Math.Pow(deltaY, 2));
            angle = Math.Atan(-deltaY / deltaX) * 180.0 / Math.PI;

            if (deltaX < 0)
                angle = angle + 180;
        }

        /// <summary>
        /// Determines the distance between two points.
        /// </summary>
        /// <param name="p1">The fist point.</param>
        /// <param name="p2">The second point.</param>
        /// <returns>The distance between the two given points.</returns>
        public static double Distance(Point p1, Point p2)
        {
            double componentX = p1.X - p2.X;
            double componentY = p1.Y - p2.Y;
            return Math.Sqrt((componentX * componentX) + (componentY * componentY));
        }

        /// <summary>
        /// Determines the angle of some point from origin point, given a second reference point.
        /// </summary>
        /// <param name="p1">Origin point.</param>
        /// <param name="p2">Reference point.</param>
        /// <param name="p3">The point whose angle is to be calculated.</param>
        public static double AngleFromPoints(Point p1, Point p2, Point p3)
        {
            // p2 equal to p3 gives 0 directly. If p1 coincides with p2 or p3, the division below
            // would be by zero, so π/2 is returned.
            if (DoubleUtils.AreClose(p2.X, p3.X) && DoubleUtils.AreClose(p2.Y, p3.Y))
                return 0.0;

            double aSide = Distance(p1, p2);
            double bSide = Distance(p1, p3);
            double cSide = Distance(p2, p3);

            if (aSide == 0 || bSide == 0)
                return Math.PI / 2;

            // Law of cosines gives the unsigned angle at p1 in radians, 0..pi; rounding can push
            // the argument just past +/-1, which makes Acos return NaN.
            return Math.Acos((aSide * aSide + bSide * bSide - cSide * cSide) / (2 * aSide * bSide));
        }

        /// <summary>
        /// Converts point in cartesian coordinates on a plane to polar coordinates.
        /// </summary>
        /// <param name="center">The origin point of the plane.</param>
        /// <param name="point">In cartesian coordinates to convert.</param>
        /// <returns>Point in polar coordinates.</returns>
        public static Point CartesianToPolar(Point center, Point point)
        {
            // Returns (angle, radius) packed into X and Y; equal points give (0, 0).
            if (center.Equals(point))
                return new Point(0, 0);

            double deltaX = point.X - center.X;
            double deltaY = point.Y - center.Y;

            double radius = Distance(center, point);
            double angle = Math.Atan(-deltaY / deltaX);

            if (deltaX < 0)
                angle += Math.PI;

            return new Point(Degrees(angle), radius);
        }

        /// <summary>
        /// Converts point in polar coordinates on a plane to cartesian  coordinates.
        /// </summary>
        /// <param name="center">The origin point of the plane.</param>
        /// <param name="polar">In polar coordinates.</param>
        public static Point PolarToCartesian(Point center, Point polar)
        {
            // Polar points carry the radius in Y; a radius near zero returns the centre.
            if (DoubleUtils.IsZero(polar.Y))
                return center;

            return new Point(
                center.X + Math.Cos(Radians(polar.X)) * polar.Y,
                center.Y - Math.Sin(Radians(polar.X)) * polar.Y);
        }

        /// <summary>
        /// Rotates point around a given pivot by a given angle. 
        /// </summary>
        /// <param name="point">The point to rotate.</param>
        /// <param name="pivot">The origin point.</param>
        /// <param name="angle">The rotation angle.</param>
        /// <returns>Rotated point in cartesian coordinates.</returns>
        public static Point RotatePoint(Point point, Point pivot, double angle)
        {
            // Rotates via polar form, so a positive angle in degrees turns counter-clockwise on
            // screen; a point that is already at the pivot stays put.
            Point polarPoint = CartesianToPolar(pivot, point);
            polarPoint.X += angle;
            return PolarToCartesian(pivot, polarPoint);
        }

        /// <summary>
        /// Converts angle in degrees to angle in radians.
        /// </summary>
        /// <param name="degrees">The angle in degrees.</param>
        public static double Radians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// Converts angle in radians to angle in degrees.
        /// </summary>
        /// <param name="radians">The angle in radians.</param>
        public static double Degrees(double radians)
        {
            return radians * 180 / Math.PI;
        }
    }
}
