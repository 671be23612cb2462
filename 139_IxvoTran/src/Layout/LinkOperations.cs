/*
 * Finds one coordinate of a point on the line through two points, given the other coordinate, and
 * tests whether values fall within a segment's coordinate span. Vertical and horizontal lines are
 * special-cased with a tolerance of e^-12 (about 6.1e-6).
 */
using IxvoTran.Diagramming;
using System.Windows;

namespace IxvoTran.Layout
{
    internal class LinkOperations
    {
        /// <summary>
        /// With xFlag true, res is the X on the line at height xy.Y; with xFlag false, res is the Y
        /// at xy.X. The result is not limited to the segment, so it extrapolates past the ends.
        /// Example: sp (0,0), ep (4,2), xFlag true, xy.Y 1 gives (4/2)·(1−0)+0 = 2.
        /// </summary>
        public static bool LagrangeInterpolation(bool xFlag, Point sp, Point ep, Point xy, out double res) {
            double precision = System.Math.Pow(System.Math.E, -12);

            res = 0;

            double x1x2 = ep.X - sp.X;
            double y1y2 = ep.Y - sp.Y; 

            if (xFlag) {
                // On a vertical line X is always sp.X, but only within the segment's Y span.
                // Outside that span the method returns false.
                if (System.Math.Abs(x1x2) < precision) {
                    if (IsInSegment(sp, ep, xy.Y, false)) {
                        res = sp.X;
                        return true;
                    }

                    return false;
                }

                // A horizontal line has no single X for a given Y, so the method reports failure.
                if (System.Math.Abs(y1y2) < precision)
                    return false;

                res = (x1x2 / y1y2) * (xy.Y - sp.Y) + sp.X;
            }
            else {
                if (System.Math.Abs(y1y2) < precision) {
                    if (IsInSegment(sp, ep, xy.X, true)) {
                        res = sp.Y;
                        return true;
                    }
                    return false;
                }

                if (System.Math.Abs(x1x2) < precision)
                    return false;

                res = (y1y2 / x1x2) * (xy.X - sp.X) + sp.Y;
            }
            return true;
        }

        /// <summary>
        /// Inclusive range test along one axis: X when xFlag is true, Y otherwise. The order of the
        /// endpoints does not matter.
        /// </summary>
        public static bool IsInSegment(Point spSgmnt, Point epSgmnt, double checkPnt, bool xFlag) {
            if (xFlag)
                return  (checkPnt - System.Math.Min(spSgmnt.X, epSgmnt.X) >= 0 &&
                         checkPnt - System.Math.Max(spSgmnt.X, epSgmnt.X) <= 0);
            else
                return (checkPnt - System.Math.Min(spSgmnt.Y, epSgmnt.Y) >= 0 &&
                        checkPnt - System.Math.Max(spSgmnt.Y, epSgmnt.Y) <= 0);
        }

        /// <summary>
        /// True when checkPt lies inside or on the segment's bounding box, which does not require
        /// it to lie on the line itself.
        /// </summary>
        public static bool IsInSegment(Point spSegment, Point epSegment, Point checkPt) {
            return (IsInSegment(spSegment, epSegment, checkPt.X, true) && IsInSegment(spSegment, epSegment, checkPt.Y, false));
        }
    }
}
