using System;
using System.Drawing;
using System.Collections.Generic;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Builds a convex hull using the monotone chain method over a list that is sorted in place.
	/// </summary>
	public class Convex
	{
		List<Point> points;

		/// <summary>
		/// Initializes a new instance of the <see cref="Convex"/> class.
		/// </summary>
		/// <param name="points">The list of points with which to initialize the class.</param>
		public Convex(List<Point> points)
		{
			this.points = points;
		}

		/// <summary>
		/// Generates the convex hull from the point collection.
		/// </summary>
		/// <returns>List of points representing the convex hull.</returns>
		public List<Point> GenerateConvexHull()
		{
			// Sorting changes the caller's list, because the list is held by reference and not
			// copied.
			this.points.Sort(new Comparison<Point>(comparePoints));

			List<Point> bottomPoints = new List<Point>();
			if (this.points.Count == 0)
				return bottomPoints;

			bottomPoints.Add(this.points[0]);

			if (this.points.Count < 2)
				return bottomPoints;

			bottomPoints.Add(this.points[1]);

			if (this.points.Count < 3)
				return bottomPoints;

			for (int i = 2; i < this.points.Count; ++i)
			{
				bottomPoints.Add(this.points[i]);
				// Drops the middle point while the last three make a turn that is not allowed, so
				// collinear points are left out of the result.
				while (bottomPoints.Count > 2 && IsEdgeLowerThanBottom(ref bottomPoints))
					bottomPoints.RemoveAt(bottomPoints.Count - 2);
			}

			List<Point> topPoints = new List<Point>();
			topPoints.Add(this.points[this.points.Count - 1]);
			topPoints.Add(this.points[this.points.Count - 2]);

			for (int i = this.points.Count - 3; i >= 0; --i)
			{
				topPoints.Add(this.points[i]);

				while (topPoints.Count > 2 && IsEdgeLowerThanBottom(ref topPoints))
					topPoints.RemoveAt(topPoints.Count - 2);
			}

			// The first and last top points are the extreme points, which are already the ends of
			// the bottom chain.
			topPoints.RemoveAt(0);
			topPoints.RemoveAt(topPoints.Count - 1);

			for (int i = 0; i < topPoints.Count; i++)
				bottomPoints.Add(topPoints[i]);

			return bottomPoints;
		}

		/// <summary>
		/// Compares the specified points.
		/// </summary>
		/// <param name="p1">The first point.</param>
		/// <param name="p2">The second point.</param>
		/// <returns>Negative integer if the first point is to the left of the second one,
		/// positive integer if the first point is to the right of the second one.</returns>
		private int comparePoints(Point p1, Point p2)
		{
			// Orders by X and then by Y. The subtraction can overflow when coordinates are far
			// apart.
			if (p1.X == p2.X)
				return p1.Y - p2.Y;
			else
				return p1.X - p2.X;
		}

		/// <summary>
		/// Determines whether the last three points in the list form lower than bottom relations.
		/// </summary>
		/// <param name="list">The list that contains the points (and must have at least 3 points).</param>
		/// <returns><c>true</c> if points form lower than bottom relation; otherwise, <c>false</c>.</returns>
		private bool IsEdgeLowerThanBottom(ref List<Point> list)
		{
			Point bottomPoint = list[list.Count - 3];
			Point start = list[list.Count - 2];
			Point end = list[list.Count - 1];

			// This is the cross product of start→end and start→bottomPoint. Its sign shows which
			// side of the edge bottomPoint lies on.
			int cross = (end.X - start.X) * (bottomPoint.Y - start.Y)
						- (end.Y - start.Y) * (bottomPoint.X - start.X);

			return cross <= 0;
		}
	}
}
