/*
 * Point helpers for link geometry: midpoints, a point a set distance along a line, distances, and
 * inserting a midpoint into a two-point path. The AddMiddlePoint overloads change the list passed
 * in and return that same list.
 */
using System;
using System.Collections;
using System.Drawing;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	//The PointOperations class provides the set of static inherited classes, 
	//working with system PointF structure
	internal class PointOperations
	{
		public static System.Windows.Point MiddlePoint(System.Windows.Point pf1, System.Windows.Point pf2)
		{
			// Min plus half the absolute difference on each axis, e.g. (2,8) and (6,4) give (4,6).
			return new System.Windows.Point(Math.Min(pf1.X, pf2.X) + Math.Abs(pf1.X - pf2.X)/2, 
				Math.Min(pf1.Y, pf2.Y) + Math.Abs(pf1.Y - pf2.Y)/2);
		}

		/// <summary>
		/// Returns the point at distance along the line from sp toward ep, or with
		/// fromFirstPointFlag false from ep back toward sp. E.g. sp (0,0), ep (3,4), distance 5: k
		/// = 4/3, dltX = sqrt(25 / (25/9)) = 3, dltY = 4, giving (3,4).
		/// </summary>
		public static System.Windows.Point CertainDistancePoint(System.Windows.Point sp, System.Windows.Point ep, double distance, bool fromFirstPointFlag)
		{
			double _res = (double)Math.Pow(Math.E, -12);
			double x = 0, y = 0, k = 0;
			// A near-vertical line (X gap under e^-12) would make k blow up, so Y moves by
			// distance directly; if the Y values also match, Math.Sign gives 0 and the endpoint
			// comes back unchanged.
			if(Math.Abs(ep.X - sp.X) < _res)
			{
				x = ep.X;
				k = ep.Y - sp.Y;
				if(fromFirstPointFlag)
					y = sp.Y + Math.Sign(k) * distance;
				else
					y = ep.Y - Math.Sign(k) * distance;
				return new System.Windows.Point(x, y);
			}
			k = (ep.Y - sp.Y) / (ep.X - sp.X);
			double dltX, dltY;
			// For k = -1 both deltas use distance squared over 2, with opposite signs.
			if(Math.Abs(k + 1) < _res)
			{
				dltX = (double)Math.Sqrt(distance * distance / 2);
				dltY = -dltX;
			}
			else
			{
				// Divides by k squared + 1, so the offset along the line equals distance.
				dltX = (double)Math.Sqrt(distance * distance / (k * k + 1));
				dltY = k * dltX;
			}
			// Math.Sign of the X gap turns the step toward the other endpoint whichever way the
			// line runs.
			if(fromFirstPointFlag)
			{
				x = sp.X + Math.Sign(ep.X - sp.X) * dltX;
				y = sp.Y + Math.Sign(ep.X - sp.X) * dltY;
			}
			else
			{
				x = ep.X - Math.Sign(ep.X - sp.X) * dltX;
				y = ep.Y - Math.Sign(ep.X - sp.X) * dltY;
			}
			return new System.Windows.Point(x, y);
		}
		public static double PointsDistance(System.Windows.Point sp, System.Windows.Point ep)
		{
			return (double)Math.Sqrt((ep.X - sp.X) * (ep.X - sp.X) + (ep.Y - sp.Y) * (ep.Y - sp.Y));
		}
		public static double PointsDistanceRounded(System.Windows.Point sp, System.Windows.Point ep, double round)
		{
			// round is added under the root, not to the result: (0,0) to (3,4) gives 5 with round
			// 0 and 6 with round 11.
			return (double)Math.Sqrt((ep.X - sp.X) * (ep.X - sp.X) + (ep.Y - sp.Y) * (ep.Y - sp.Y) + round);
		}
		internal static ArrayList AddMiddlePoint(ArrayList arrPts)
		{
			// Only a path of exactly two points gets its midpoint inserted at index 1; any other
			// list comes back as passed.
			if(arrPts.Count != 2)
				return arrPts;
			if(!(arrPts[0] is System.Windows.Point) || !(arrPts[1] is System.Windows.Point))
				return arrPts;
			System.Windows.Point sp = (System.Windows.Point)arrPts[0];
			System.Windows.Point ep = (System.Windows.Point)arrPts[1];
			System.Windows.Point mp = MiddlePoint(sp, ep);
			arrPts.Insert(1, mp);
			return arrPts;
		}
		internal static PointList AddMiddlePoint(PointList arrPts)
		{
			if(arrPts.Count != 2)
				return arrPts;
			System.Windows.Point sp = arrPts[0];
			System.Windows.Point ep = arrPts[1];
			System.Windows.Point mp = MiddlePoint(sp, ep);
			arrPts.Insert(1, mp);
			return arrPts;
		}

	};
		
}
