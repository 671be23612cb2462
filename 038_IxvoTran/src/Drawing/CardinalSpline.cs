using System;
using System.Collections.Generic;
using System.Linq;
#if MAUI
using Microsoft.Maui.Graphics;
using Rectangle = Microsoft.Maui.Graphics.Rect;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran.Drawing
{
    /// <summary>
    /// Spline passing through a set of points.
    /// </summary>
    public class CardinalSpline
    {
        List<Point> points;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="points"></param>
        /// <remarks>Creates a spline through the specified points. Implicit start and end points for 
        /// the spline are created through linear interpolation.</remarks>
        public CardinalSpline(List<Point> points)
            : this(points, null, null)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="points">Points of the spline.</param>
        /// <param name="from">Start point for the spline.</param>
        /// <param name="to">End point for the spline.</param>
        /// <remarks>Creates a spline with specified start and end points, through the points 
        /// provided in the collection.</remarks>
        public CardinalSpline(List<Point> points, Point? from, Point? to)
        {
            // Callers must supply at least two points; the phantom end points are read from the
            // first and last pairs, so one point throws on the index.
            if (from == null)
                from = Interpolate(points[1], points[0]);
            if (to == null)
                to = Interpolate(points[points.Count - 2], points[points.Count - 1]);

            // Copies the caller's list so inserting the phantom points never changes it.
            this.points = new List<Point>(points);
            // Phantom start and end points only steer the tangents at the real ends; the
            // conversion loop never emits them as curve points.
            this.points.Insert(0, from.Value);
            this.points.Add(to.Value);
            // An exponent of .5 gives the centripetal form, which keeps loops and cusps out of
            // uneven point spacing.
            this.points = CatmullRomToBezier(this.points.ToArray(), .5);
        }

        Point Interpolate(Point a, Point b)
        {
            // Reflects a through b, so b lies halfway between a and the result. For a (10,0) and b
            // (0,0) the result is (-10,0).
            return new Point(b.X - (a.X - b.X), b.Y - (a.Y - b.Y));
        }

        /// <summary>
        /// Draws the spline on the specified graphics object.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="pen"></param>
        public void Draw(IGraphics graphics, Pen pen)
        {
            graphics.DrawBeziers(pen, this.points);
        }

        /// <summary>
        /// Adds the spline to the specified path.
        /// </summary>
        /// <param name="path"></param>
        public void AddToPath(IGraphicsPath path)
        {
            path.AddBeziers(this.points);
        }

        /// <summary>
        /// Returns the points defining the spline.
        /// </summary>
        /// <returns>Array with the points of the spline.</returns>
        public Point[] GetPoints()
        {
            return points.ToArray();
        }

        /// <summary>
        /// Converts Catmull-Rom points to Bezier control points.
        /// </summary>
        /// <param name="points">Catmull-Rom points to convert.</param>
        /// <param name="t">Parameterization exponent.</param>
        /// <returns>The points of the Bezier segments.</returns>
        List<Point> CatmullRomToBezier(Point[] points, double t)
        {
            List<Point> bezier = new List<Point>();
            // Skips the phantom points, producing one segment for each pair of neighbouring real
            // points. For n input points the list holds n+2, giving n-1 segments and 3(n-1)+1
            // output points.
            for (int i = 1; i < points.Length - 2; i++)
            {
                int a = (i + 1) % points.Length;
                int b = (i - 1) < 0 ? points.Length - 1 : i - 1;
                Vector p0 = new Vector(points[b]);
                Vector p1 = new Vector(points[i]);
                Vector p2 = new Vector(points[a]);
                Vector p3 = new Vector(points[(a + 1) % points.Length]);

                // Segment lengths raised to powers of t give the non-uniform tangents; equal
                // spacing gives the same result as uniform Catmull-Rom.
                double p1p2length = Vector.Subtract(p2, p1).Length;
                double p0p1length = Vector.Subtract(p1, p0).Length;
                double p2p3length = Vector.Subtract(p3, p2).Length;

                Vector cp1;
                double pow1length = Math.Pow(p1p2length, 2d * t);
                double pow0length = Math.Pow(p0p1length, 2d * t);
                // A zero length would make the divisor below zero, so coincident points collapse
                // the control point onto p1.
                if (Math.Abs(p0p1length) < 0.00001d)
                    cp1 = p1;
                else
                {
                    cp1 = Vector.Multiply(p2, pow0length);
                    cp1 = Vector.Subtract(cp1, Vector.Multiply(p0, pow1length));
                    cp1 = Vector.Add(cp1, Vector.Multiply(
                        p1, 2.0 * pow0length + (3.0 * Math.Pow(p0p1length, t) * Math.Pow(p1p2length, t)) + pow1length
                        ));
                    cp1 = Vector.Multiply(cp1, 1.0 / (3.0 * Math.Pow(p0p1length, t) * (Math.Pow(p0p1length, t)
                        + Math.Pow(p1p2length, t))));
                }

                Vector cp2;
                double pow2length = Math.Pow(p1p2length, 2d * t);
                double pow3length = Math.Pow(p2p3length, 2d * t);
                // Same guard for coincident p2 and p3, keeping cp2 on p2 instead of dividing by
                // zero.
                if (Math.Abs(p2p3length) < 0.00001d)
                    cp2 = p2;
                else
                {
                    cp2 = Vector.Multiply(p1, pow3length);
                    cp2 = Vector.Subtract(cp2, Vector.Multiply(p3, pow2length));
                    cp2 = Vector.Add(cp2, Vector.Multiply(
                        p2, 2.0 * pow3length + (3.0 * Math.Pow(p2p3length, t) * Math.Pow(p1p2length, t)) + pow2length
                        ));
                    cp2 = Vector.Multiply(cp2, 1.0 / (3.0 * Math.Pow(p2p3length, t) * (Math.Pow(p2p3length, t)
                        + Math.Pow(p1p2length, t))));
                }

                // Only the first segment adds its start point; later segments begin at the
                // previous segment's end, giving the shared-endpoint layout that DrawBeziers and
                // AddBeziers expect.
                if (i == 1)
                    bezier.Add((Point)p1);

                bezier.Add((Point)cp1);
                bezier.Add((Point)cp2);
                bezier.Add((Point)p2);
            }

            return bezier;
        }
    }
}
