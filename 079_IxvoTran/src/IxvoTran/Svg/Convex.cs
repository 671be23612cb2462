/*
 * Computes the convex hull of a point set with a monotone chain. The constructor drops exact
 * duplicates. GenerateConvexHull then sorts the points by X and then Y with Compare. It builds the
 * lower chain from left to right and the upper chain from right to left, using IsClockwise to
 * remove points that do not turn the right way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Svg
{
	public class Convex
	{
		private List<PointF> points;

		public Convex(PointF[] points)
		{
			var temp = new List<PointF>();

			// Remove duplicate points
			for (int i = 0; i < points.Length; i++)
			{
				if (!temp.Contains(points[i]))
					temp.Add(points[i]);
			}

			this.points = temp;
		}

		public List<PointF> GenerateConvexHull()
		{
			points.Sort(Compare);

			var hull = new List<PointF>();

			if (points.Count == 0) return hull;

			hull.Add(points[0]);

			if (points.Count < 2) return hull;

			hull.Add(points[1]);

			if (points.Count < 3) return hull;

			for (int i = 2; i < points.Count; i++)
			{
				hull.Add(points[i]);

				while (hull.Count > 2 && IsClockwise(ref hull))
					hull.RemoveAt(hull.Count - 2);
			}

			var top = new List<PointF>();
	
			top.Add(points[points.Count - 1]);
			top.Add(points[points.Count - 2]);

			for (int i = points.Count - 3; i >= 0; i--)
			{
				top.Add(points[i]);

				while (top.Count > 2 && IsClockwise(ref top))
					top.RemoveAt(top.Count - 2);
			}

			// The first and last points of the upper chain are the rightmost and leftmost points,
			// which are already in the lower chain, so they are removed before joining.
			top.RemoveAt(0);
			top.RemoveAt(top.Count - 1);

			for (int i = 0; i < top.Count; i++)
				hull.Add(top[i]);

			return hull;
		}

		private int Compare(PointF a, PointF b)
		{
			if (a.X == b.X)
			{
				if (a.Y > b.Y)
					return 1;
				else if (a.Y < b.Y)
					return -1;
				else
					return 0;
			}
			else if (a.X > b.X)
				return 1;
			else if (a.X < b.X)
				return -1;
			else
				return 0;
		}

		/// <summary>
		/// The sign of the cross product of the last three points tells the turn direction; a
		/// negative or zero (collinear) value removes the middle point.
		/// </summary>
		private bool IsClockwise(ref List<PointF> sample)
		{
			PointF a, b, c;

			a = sample[sample.Count - 3];
			b = sample[sample.Count - 2];
			c = sample[sample.Count - 1];

			// For a = (0,0), b = (1,0), c = (1,1) this gives 0·0 − 1·(−1) = 1, so b stays.
			float value = (c.X - b.X)*(a.Y - b.Y) - (c.Y - b.Y)*(a.X - b.X);

			return value <= 0;
		}
	}
}
