/*
 * Stateless geometry and list helpers for WPF drawing code that take all their input as arguments.
 * Angles are normalized into [0, 360) by RealAngle, which the EllipseInfo overload of CalcPntEnd
 * uses to decide whether to shift a point down by the ellipse's Projection. The length-based
 * CalcPntEnd enlarges both radii and delegates to that overload. The two LinesCrossing overloads
 * run one slope-based intersection test, and only one of them also reports the point. The Unique
 * overloads return a new list with duplicates removed in first-seen order.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Other common method.
    /// </summary>
    internal class CommonMethod
    {
        /// <summary>
        /// Wraps any angle into [0, 360). The int cast truncates toward zero, so 725 gives i = 2
        /// and 5, and -30 gives i = 0 and -30, which the negative branch turns into 330. Exactly
        /// -360 gives i = -1 and 0.
        /// </summary>
        internal static double RealAngle(double Angle)
        {
            double ResultAngle;

            int i = (int)(Angle / (360));
            ResultAngle = Angle - i * 360;
            // Truncation leaves the remainder with the sign of the input, so only negative inputs
            // need the extra 360.
            if (ResultAngle < 0)
                return (360 + ResultAngle);
            else
                return ResultAngle;

        }

        /// <summary>
        /// Adds the rotation before wrapping, so angle 350 with rotation 20 gives 10.
        /// </summary>
        internal static double RealAngle(double angle, double rotation)
        {
            return RealAngle(angle + rotation);
        }

        /// <summary>
        /// Checks whether the lines are crossing and calculates the point for the crossing.
        /// </summary>
        /// <param name="l1">Line1.</param>
        /// <param name="l2">Line2.</param>
        /// <param name="crossingPoint">Crossing point.</param>
        /// <returns>If the lines are crossing then true, else false. When they are parallel also returns false.</returns>
        internal static bool LinesCrossing(Pointer l1, Pointer l2, out Point crossingPoint)
        {
            // The point stays (0,0) on every early false return. After a non-parallel crossing is
            // computed it holds that crossing even when the test then fails because the crossing
            // lies off a segment.
            crossingPoint = new Point();
            bool parallel = false;
            double s1, s2, t, f;

            Point beginPntForLine1 = l1.beginPnt;
            Point endPntForLine1 = l1.endPnt;
            Point beginPntForLine2 = l2.beginPnt;
            Point endPntForLine2 = l2.endPnt;

            // The guard returns false when both segments are vertical, when both are horizontal,
            // or when the begin points share X and the end points share Y. This keeps the branches
            // below from dividing two zero slopes against each other.
            if ((beginPntForLine1.X != endPntForLine1.X || beginPntForLine2.X != endPntForLine2.X) &&
             (beginPntForLine1.Y != endPntForLine1.Y || beginPntForLine2.Y != endPntForLine2.Y) &&
             (beginPntForLine1.X != beginPntForLine2.X || endPntForLine1.Y != endPntForLine2.Y))
            {

                // First Line is vertical.
                if (beginPntForLine1.X == endPntForLine1.X)
                {
                    f = endPntForLine1.X;
                    s2 = ((beginPntForLine2.Y - endPntForLine2.Y) / (beginPntForLine2.X - endPntForLine2.X));
                    t = beginPntForLine2.Y - s2 * (beginPntForLine2.X - f);
                }
                // Second Line is vertical.
                else if (beginPntForLine2.X == endPntForLine2.X)
                {
                    f = beginPntForLine2.X;
                    s1 = ((beginPntForLine1.Y - endPntForLine1.Y) / (beginPntForLine1.X - endPntForLine1.X));
                    t = beginPntForLine1.Y - s1 * (beginPntForLine1.X - f);
                }
                else
                {

                    s1 = ((beginPntForLine1.Y - endPntForLine1.Y) / (beginPntForLine1.X - endPntForLine1.X));
                    s2 = ((beginPntForLine2.Y - endPntForLine2.Y) / (beginPntForLine2.X - endPntForLine2.X));

                    // Slopes are compared exactly, so nearly parallel lines still go on and give a
                    // very distant crossing that the segment test then rejects.
                    if (s1 == s2)
                        parallel = true;

                    // Solves s1(x - b1.X) + b1.Y = s2(x - b2.X) + b2.Y for x. For example
                    // (0,0)-(4,4) and (0,4)-(4,0) have s1 = 1 and s2 = -1, giving f = 4/2 = 2 and
                    // t = 2. When the lines are parallel this divides by zero, but the result is
                    // never used.
                    f = ((beginPntForLine2.Y + s1 * beginPntForLine1.X - beginPntForLine1.Y - s2 * beginPntForLine2.X) /
                        (s1 - s2));
                    t = -(s2 * (beginPntForLine2.X - f)) + beginPntForLine2.Y;
                }

                if (!parallel)
                {
                    crossingPoint = new Point(f, t);

                    // The crossing of the infinite lines lies on a segment only if its distances
                    // to both ends add up to that segment's length. Both segments must pass this
                    // within 0.00001. The lengths are taken from beginPnt and endPnt in double, as
                    // the float length is rounded by more than that on long segments.
                    if (Math.Abs((endPntForLine1 - beginPntForLine1).Length - ((crossingPoint - beginPntForLine1).Length + (crossingPoint - endPntForLine1).Length)) <= 0.00001 &&
                        Math.Abs((endPntForLine2 - beginPntForLine2).Length - ((crossingPoint - beginPntForLine2).Length + (crossingPoint - endPntForLine2).Length)) <= 0.00001)
                        // This is the crossing.
                        return true;

                    else return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Checks whether the lines are crossing and calculates the point for the crossing.
        /// </summary>
        /// <param name="l1">Line1.</param>
        /// <param name="l2">Line2.</param>
        /// <returns>If the lines are crossing then true, else false. When they are parallel also returns false.</returns>
        internal static bool LinesCrossing(Pointer l1, Pointer l2)
        {
            // Same computation as the overload with the out parameter, for callers that only need
            // to know whether the segments cross.
            bool parallel = false;
            double s1, s2, t, f;

            Point beginPntForLine1 = l1.beginPnt;
            Point endPntForLine1 = l1.endPnt;
            Point beginPntForLine2 = l2.beginPnt;
            Point endPntForLine2 = l2.endPnt;

            if ((beginPntForLine1.X != endPntForLine1.X || beginPntForLine2.X != endPntForLine2.X) &&
             (beginPntForLine1.Y != endPntForLine1.Y || beginPntForLine2.Y != endPntForLine2.Y) &&
             (beginPntForLine1.X != beginPntForLine2.X || endPntForLine1.Y != endPntForLine2.Y))
            {

                if (beginPntForLine1.X == endPntForLine1.X)
                {
                    f = endPntForLine1.X;
                    s2 = ((beginPntForLine2.Y - endPntForLine2.Y) / (beginPntForLine2.X - endPntForLine2.X));
                    t = beginPntForLine2.Y - s2 * (beginPntForLine2.X - f);
                }
                else if (beginPntForLine2.X == endPntForLine2.X)
                {
                    f = beginPntForLine2.X;
                    s1 = ((beginPntForLine1.Y - endPntForLine1.Y) / (beginPntForLine1.X - endPntForLine1.X));
                    t = beginPntForLine1.Y - s1 * (beginPntForLine1.X - f);
                }
                else
                {

                    s1 = ((beginPntForLine1.Y - endPntForLine1.Y) / (beginPntForLine1.X - endPntForLine1.X));
                    s2 = ((beginPntForLine2.Y - endPntForLine2.Y) / (beginPntForLine2.X - endPntForLine2.X));

                    if (s1 == s2)
                        parallel = true;

                    f = ((beginPntForLine2.Y + s1 * beginPntForLine1.X - beginPntForLine1.Y - s2 * beginPntForLine2.X) /
                        (s1 - s2));
                    t = -(s2 * (beginPntForLine2.X - f)) + beginPntForLine2.Y;
                }



                if (!parallel)
                {
                    Point intersection = new Point(f, t);


                    // Same distance-sum segment test with the same absolute 0.00001 tolerance as
                    // the out overload, so both overloads always agree.
                    if (Math.Abs((endPntForLine1 - beginPntForLine1).Length - ((intersection - beginPntForLine1).Length + (intersection - endPntForLine1).Length)) <= 0.00001 &&
                        Math.Abs((endPntForLine2 - beginPntForLine2).Length - ((intersection - beginPntForLine2).Length + (intersection - endPntForLine2).Length)) <= 0.00001)
                        // This is the crossing.
                        return true;

                    else return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Euclidean distance computed in double and then narrowed to float, so long distances lose
        /// precision.
        /// </summary>
        internal static float DistanceBetweenPoints(Point p1, Point p2)
        {
            return (float)Math.Sqrt((p1.X-p2.X)*(p1.X-p2.X)+(p1.Y-p2.Y)*(p1.Y-p2.Y));
        }

        /// <summary>
        /// CalcPntEnd
        /// </summary>
        /// <returns>The end point of the handle needle</returns>
        internal static Point CalcPntEnd(double Angle,EllipseInfo ei)
        {
            // Finds the point on the ellipse at the given angle plus the ellipse's rotation. It
            // then moves that point down by Projection when the wrapped angle falls between 90 and
            // 270 inclusive.
            double y, x, t;

            Rect rect = new Rect(ei.Center.X - ei.RadiusA, 
                                ei.Center.Y - ei.RadiusB, 
                                2 * ei.RadiusA,
                                2 * ei.RadiusB);

            Point p = new Point(0,0);
            
            // The -90 offset is passed to Utilities.PolarToCartesian together with the rotation,
            // so p receives the point for this shifted angle.
            Utilities.PolarToCartesian(ei.Center,Angle+ei.Rotation - 90, ei.RadiusA, ei.RadiusB,ref p);
            x = p.X;
            t = p.Y;

            // Uses the same angle plus rotation as the line above, wrapped so that the range test
            // works for negative or large inputs. For example Angle 100 with Rotation 0 gives 100
            // and takes the Projection shift, while Angle 350 with Rotation 20 gives 10 and does
            // not.
            double anl = RealAngle(Angle, ei.Rotation);

            if (anl >= 90 && anl <= 270)
                y = t + ei.Projection;
            else
                y = t;

            return new Point(x, y);
        }

        /// <summary>
        /// Returns the end point of the handle needle
        /// </summary>
        public static Point CalcPntEnd(double Angle, double RadiusA, double RadiusB, Point pf, double Prolongtn, float Length)
        {
            Rect rect = new Rect(pf.X - RadiusA,
                                pf.Y - RadiusB,
                                2 * RadiusA,
                                2 * RadiusB);
            
            double y, x;

            Point p = new Point(0,0);
            
            // Unlike the EllipseInfo overload, no rotation is added and no Projection shift is
            // applied, so the result is just the polar point around pf.
            Utilities.PolarToCartesian(pf,Angle  - 90, RadiusA, RadiusB, ref p);
            x = p.X;
            y = p.Y;

            return new Point(x,y);
        }

        /// <summary>
        /// Returns the end point of the handle needle
        /// </summary>
        public static Point CalcPntEnd(double Angle, EllipseInfo ei, float length)
        {
            // Builds a separate EllipseInfo so that ei's fields are only read. For example RadiusA
            // 50 and RadiusB 30 with length 10 become 60 and 40, with center, projection and
            // rotation unchanged.
            EllipseInfo newEI = new EllipseInfo();
            newEI.Center = ei.Center;
            newEI.RadiusA = ei.RadiusA + length;
            newEI.RadiusB = ei.RadiusB + length;
            newEI.Projection = ei.Projection;
            newEI.Rotation = ei.Rotation;
            
            // Delegating keeps the rotation and Projection handling identical to the base
            // overload.
            Point res = CalcPntEnd(Angle, newEI);

            return res;
        }

        /// <summary>
        /// Remove identical items in the list
        /// </summary>
        public static List<Label> Unique(List<Label> arry)
        {
            // Returns a new list and leaves the input untouched, keeping the first occurrence of
            // each item in input order. An empty input gives an empty list, and a null input
            // throws on Count. Each IndexOf scans the kept items, so the cost grows with the
            // square of the count.
            int iExistPos = -1;
            List<Label> tempArry = new List<Label>();
            for (int i = 0; i < arry.Count; i++)
            {
                // List.IndexOf compares with the element type's Equals, so duplicates are whatever
                // Label equality treats as equal.
                iExistPos = tempArry.IndexOf(arry[i]);
                if (iExistPos >= 0)
                    continue;
                else
                    tempArry.Add(arry[i]);
            }
            return tempArry;
        }

        /// <summary>
        /// Same first-seen filtering as the Label overload. Rect is a struct whose Equals compares
        /// X, Y, Width and Height, so two separately built rectangles with equal values count as
        /// duplicates.
        /// </summary>
        public static List<Rect> Unique(List<Rect> arry)
        {
            int iExistPos = -1;
            List<Rect> tempArry = new List<Rect>();
            for (int i = 0; i < arry.Count; i++)
            {
                // A match at any earlier position, including 0, means the item is already kept and
                // is skipped.
                iExistPos = tempArry.IndexOf(arry[i]);
                if (iExistPos >= 0)
                    continue;
                else
                    tempArry.Add(arry[i]);
            }
            return tempArry;
        }
    }
}
