/*
 * Rectangle tests and constructions that allow for small errors. Containment probes a point and
 * its eight neighbours at offset E or a given round. A segment counts as contained when both its
 * ends are. Other helpers build a rectangle from two points with a minimum thickness, grow
 * rectangles, and give area, center and near-equality.
 */
using IxvoTran.Diagramming;
using System;
using System.Linq;
using System.Windows;

namespace IxvoTran.Layout {
    internal class RectangleOperations {
        /// <summary>
        /// Probes pf and the eight points at ±E around it (corners and edge midpoints of a small
        /// square) and passes if any one is inside. Example: rect (0,0,10,10) and pf (10.005,5):
        /// the probe (9.995,5) is inside, so the result is true.
        /// </summary>
        public static bool ContainsPointF(Rect rect, Point pf) {
            Point pf1 = new Point(pf.X - Constants.E, pf.Y - Constants.E);
            Point pf2 = new Point(pf.X + Constants.E, pf.Y + Constants.E);

            Point pf3 = new Point(pf.X - Constants.E, pf.Y);
            Point pf4 = new Point(pf.X, pf.Y - Constants.E);
            Point pf5 = new Point(pf.X + Constants.E, pf.Y);
            Point pf6 = new Point(pf.X, pf.Y + Constants.E);

            Point pf7 = new Point(pf.X + Constants.E, pf.Y - Constants.E);
            Point pf8 = new Point(pf.X - Constants.E, pf.Y + Constants.E);

            if (rect.Contains(pf) || rect.Contains(pf1) || rect.Contains(pf2) || rect.Contains(pf3) || rect.Contains(pf4) || rect.Contains(pf5) || rect.Contains(pf6) || rect.Contains(pf7) || rect.Contains(pf8))
                return true;

            return false;
        }

        /// <summary>
        /// Same nine-point probe as ContainsPointF, with the caller's offset in place of
        /// Constants.E.
        /// </summary>
        public static bool ContainsPointFRounded(Rect rect, Point pf, double round) {
            Point pf1 = new Point(pf.X - round, pf.Y - round);
            Point pf2 = new Point(pf.X + round, pf.Y + round);

            Point pf3 = new Point(pf.X - round, pf.Y);
            Point pf4 = new Point(pf.X, pf.Y - round);
            Point pf5 = new Point(pf.X + round, pf.Y);
            Point pf6 = new Point(pf.X, pf.Y + round);

            Point pf7 = new Point(pf.X + round, pf.Y - round);
            Point pf8 = new Point(pf.X - round, pf.Y + round);

            if (rect.Contains(pf) || rect.Contains(pf1) || rect.Contains(pf2) || rect.Contains(pf3) || rect.Contains(pf4) || rect.Contains(pf5) || rect.Contains(pf6) || rect.Contains(pf7) || rect.Contains(pf8))
                return true;

            return false;
        }

        /// <summary>
        /// Only the two endpoints are tested, each with the E slack of ContainsPointF.
        /// </summary>
        public static bool ContainsSegment(Rect rect, Point pf, Point _pf) {
            return ContainsPointF(rect, pf) && ContainsPointF(rect, _pf);
        }

        /// <summary>
        /// Uses the rectangle's top-left and bottom-right corners as the segment ends; the other
        /// diagonal is never tested.
        /// </summary>
        public static bool ContainsSegment(Rect rect, Rect segment) {
            Point p12 = new Point(segment.X, segment.Y);
            Point p22 = new Point(segment.Right, segment.Bottom);

            return ContainsSegment(rect, p12, p22);
        }

        /// <summary>
        /// Width and height are floored at E, so a horizontal or vertical segment still gets a
        /// non-zero thickness. Example: (0,5) and (10,5) give Rect(0,5,10,0.01).
        /// </summary>
        public static Rect Segment(Point pf1, Point pf2) {
            return new Rect(Math.Min(pf1.X, pf2.X),
                                    Math.Min(pf1.Y, pf2.Y),
                                    Math.Max(Constants.E, Math.Abs(pf1.X - pf2.X)),
                                    Math.Max(Constants.E, Math.Abs(pf1.Y - pf2.Y)));
        }

        /// <summary>
        /// The origin moves up and left by round but the size grows only by round, so the right and
        /// bottom edges stay where they were. Example: (10,10,20,20) with round 2 gives
        /// (8,8,22,22), and the right edge is still 30.
        /// </summary>
        public static Rect RoundedRect(Rect rect, double round) {
            return new Rect(rect.X - round,
                                       rect.Y - round,
                                       rect.Width + round,
                                       rect.Height + round);
        }

        /// <summary>
        /// As with RoundedRect, only the left and top edges extend by round. The right and bottom
        /// edges stay at the larger endpoint coordinates.
        /// </summary>
        public static Rect RoundedSegment(Point sp, Point ep, double round) {
            return new Rect(Math.Min(ep.X, sp.X) - round,
                                    Math.Min(ep.Y, sp.Y) - round,
                                    Math.Abs(ep.X - sp.X) + round,
                                    Math.Abs(ep.Y - sp.Y) + round);
        }

        public static double Surface(Rect rect) {
            return (rect.Width * rect.Height);
        }

        public static Point Center(Rect _rect) {
            // The center is taken after Utilities.NormalizeRect, not from the raw input.
            Rect rect = Utilities.NormalizeRect(_rect);

            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);

        }

        public static bool Coincide(Rect rect1, Rect rect2) {
            // The tolerance is π^-6, about 0.00104. All four of width, height, X and Y must differ
            // by strictly less than that.
            double withhin = Math.Pow(Math.PI, -6);

            return (Math.Abs(rect1.Width - rect2.Width) < withhin &&
                    Math.Abs(rect1.Height - rect2.Height) < withhin &&
                    Math.Abs(rect1.X - rect2.X) < withhin &&
                    Math.Abs(rect1.Y - rect2.Y) < withhin);
        }
    }
}
