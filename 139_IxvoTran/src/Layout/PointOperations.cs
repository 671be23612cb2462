/*
 * Point geometry for layout: midpoint, a point at a set distance along the line through two
 * points, Euclidean distance, and inserting a midpoint between two points in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Layout
{
    internal class PointOperations
    {
        public static Point MiddlePoint(Point pf1, Point pf2)
        {
            // The smaller coordinate plus half the gap equals the average. Example: (2,8) and
            // (6,4) give (4,6).
            return new Point(Math.Min(pf1.X, pf2.X)+
                                    Math.Abs(pf1.X-pf2.X)/2,
                                    Math.Min(pf1.Y, pf2.Y)+
                                    Math.Abs(pf1.Y-pf2.Y)/2);
        }

        /// <summary>
        /// Moves distance units from sp toward ep when fromFirstPointFlag is true, or from ep back
        /// toward sp otherwise. The result is not clamped to the segment. If the points coincide,
        /// Math.Sign gives 0 and the starting end itself is returned.
        /// </summary>
        public static Point CertainDistancePoint(Point sp, Point ep, double distance, bool fromFirstPointFlag) {
            double precision = Math.Pow(Math.E, -12); 

            double x;
            double y;

            // Near-vertical lines, with |dx| below e^-12, would make the slope blow up, so the
            // step is taken along Y only.
            if (Math.Abs(ep.X - sp.X) < precision) {
                x = ep.X;

                double k = ep.Y - sp.Y;
                if (fromFirstPointFlag)
                    y = sp.Y + Math.Sign(k) * distance;
                else
                    y = ep.Y - Math.Sign(k) * distance;

                
                return new Point(x, y);
            }

            double factor = (ep.Y - sp.Y) / (ep.X - sp.X);

            double relDelX;
            double relDelY;

            // A slope of −1 gives the same values the general formula would: each axis moves
            // distance/√2.
            if (Math.Abs(factor + 1) < precision) {
                relDelX = (double)Math.Sqrt((distance * distance) / (2));
                relDelY = -relDelX;
            }
            else {
                // Dividing by √(m²+1) makes (relDelX, m·relDelX) exactly distance long. Example:
                // sp (0,0), ep (3,4), distance 5 gives m 4/3, relDelX 3 and relDelY 4, so the
                // point (3,4).
                relDelX = (double)Math.Sqrt((distance * distance) / (factor * factor + 1));
                relDelY = factor*relDelX;
            }

            // Direction follows the sign of ep.X minus sp.X, so the point moves toward the other
            // end.
            if (fromFirstPointFlag) {
                x = sp.X + Math.Sign(ep.X - sp.X) * relDelX;
                y = sp.Y + Math.Sign(ep.X - sp.X) * relDelY;
            }
            else {
                x = ep.X - Math.Sign(ep.X - sp.X) * relDelX;
                y = ep.Y - Math.Sign(ep.X - sp.X) * relDelY;
            }

            return new Point(x, y);
        }

		public static double PointsDistance(Point sp, Point ep) {
            return (double)Math.Sqrt((ep.X - sp.X) * (ep.X - sp.X) + (ep.Y - sp.Y) * (ep.Y - sp.Y));
        }

		/// <summary>
		/// round is added to the squared distance under the root, not to the distance. Example:
		/// (0,0) to (3,4) with round 11 gives √36 = 6.
		/// </summary>
		public static double PointsDistanceRounded(Point sp, Point ep, double round) {
            return (double)Math.Sqrt((ep.X - sp.X) * (ep.X - sp.X) + (ep.Y - sp.Y) * (ep.Y - sp.Y) + round);
        }

        /// <summary>
        /// Acts only on a list of exactly two Point values and returns any other list untouched. It
        /// inserts into and returns the same list, so [(0,0),(4,2)] becomes [(0,0),(2,1),(4,2)].
        /// </summary>
        internal static List<object> AddMiddlePoint(List<object> arrPts) {
		
			if(arrPts.Count != 2)
				return arrPts;
		
			if(!(arrPts[0] is Point) || !(arrPts[1] is Point))
				return arrPts;
		
			Point pt1 = (Point)arrPts[0];
			Point pt2 = (Point)arrPts[1];

            Point middlePoint = MiddlePoint(pt1, pt2);
		
			arrPts.Insert(1, middlePoint);
            return arrPts;
		}

        /// <summary>
        /// Typed overload of the same insertion. No type check is needed, but the list is still
        /// changed in place.
        /// </summary>
        internal static List<Point> AddMiddlePoint(List<Point> arrPts) {

            if (arrPts.Count != 2)
                return arrPts;

            Point pt1 = ((Point)arrPts[0]);
            Point pt2 = ((Point)arrPts[1]);

            Point middlePoint = MiddlePoint(pt1, pt2);

            arrPts.Insert(1, middlePoint);
            return arrPts;
        }
    }
}
