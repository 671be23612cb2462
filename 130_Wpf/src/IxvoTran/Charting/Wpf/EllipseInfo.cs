/*
 * Stores an ellipse's center, two radii, a rotation and a projection value, and tests points and
 * rectangles against it. Contain checks a point with the axis-aligned ellipse equation, using only
 * Center, RadiusA and RadiusB. Rotation and Projection are carried for callers such as
 * PieChartInfo but neither test reads them. IntersectWith builds on Contain by probing a
 * rectangle's four corners.
 */
using System;
using System.Windows;
using IxvoTran.Charting.Wpf.Collections;
using IxvoTran.Charting.Wpf.Data;

namespace IxvoTran.Charting.Wpf
{
    internal class EllipseInfo
    {
        private double _a;
        private double _b;
        private double _p;
        private double _r;
        private Point _c;

        /// <summary>
        /// All values stay zero. With zero radii every term of Contain becomes infinite or NaN, so
        /// Contain returns false for every point.
        /// </summary>
        public EllipseInfo()
        {
        }

        /// <summary>
        /// The float projection widens to double, and the rotation is set to zero.
        /// </summary>
        public EllipseInfo(double a, double b, Point pf, float p)
        {
            _p = p;
            _a = a;
            _b = b;
            _r = 0;
            _c = pf;
        }

        public EllipseInfo(double a, double b, Point pf, double p, double r)
        {
            _p = p;
            _a = a;
            _b = b;
            _r = r;
            _c = pf;
        }

        public EllipseInfo(double a, double b, Point pf)
        {
            _p = 0;
            _a = a;
            _b = b;
            _r = 0;
            _c = pf;
        }

        public Point Center
        {
            get { return _c; }
            set { _c = value; }
        }

        public double Rotation
        {
            get
            { return _r; }
            set
            {
                _r = value;
            }
        }

        public double Projection
        {
            get
            {
                return _p;
            }
            set
            {
                _p = value;
            }
        }

        public double RadiusA
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
            }
        }

        public double RadiusB
        {
            get
            { return _b; }
            set
            {
                _b = value;
            }
        }

        /// <summary>
        /// A point is inside when (dx/a)^2 + (dy/b)^2 &lt; 1, so points on the boundary count as
        /// outside. Example: with center (0,0), a=4 and b=2, point (2,1) gives 4/16 + 1/4 = 0.5,
        /// which is inside. Point (4,0) gives exactly 1, which is outside.
        /// </summary>
        public bool Contain(Point pf)
        {
            if ((Math.Pow((pf.X - Center.X), 2) / Math.Pow(RadiusA, 2) + (Math.Pow((pf.Y - Center.Y), 2)) / Math.Pow(RadiusB, 2) < 1))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns true when at least one corner lies strictly inside the ellipse. A rectangle that
        /// overlaps only along an edge, or one that encloses the whole ellipse, has no corner
        /// inside and reports false.
        /// </summary>
        public bool IntersectWith( Rect rf) {
            if (!Contain(new Point( rf.X, rf.Y)) &&
                !Contain(new Point( rf.X + rf.Width, rf.Y)) &&
                !Contain(new Point( rf.X, rf.Y + rf.Height)) &&
                !Contain(new Point( rf.X + rf.Width, rf.Y + rf.Height)) )
                return false;
            else
                return true;
        }
    }
}
