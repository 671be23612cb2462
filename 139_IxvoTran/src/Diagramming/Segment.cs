/*
 * A straight piece of a route. length is a signed step along X when horizontal and along Y
 * otherwise, and position is the fixed coordinate on the other axis, bounded by the rect's
 * minPos..maxPos band. containingPath and pathIndex tie it to its neighbors.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a horizontal or vertical segment of a route.
	/// </summary>
	internal class Segment
	{
		public double length;
		public bool horizontal;
		public double position;
		public double minPos;
		public double maxPos;
		public List<Segment> containingPath;
		public int pathIndex;

		public Segment(double length, bool horizontal, double position, DRect rect)
		{
			this.length = length;
			this.horizontal = horizontal;
			this.position = position;
			if (horizontal)
			{
				minPos = rect.Top;
				maxPos = rect.Bottom;
			}
			else
			{
				minPos = rect.Left;
				maxPos = rect.Right;
			}
		}

		/// <summary>
		/// DPoint is a struct, so the caller's point is unchanged: a horizontal length of -20 moves
		/// (100,50) to (80,50) in the returned copy.
		/// </summary>
		public DPoint AddTo(DPoint p)
		{
			if (horizontal)
				p.X = p.X + length;
			else
				p.Y = p.Y + length;
			return p;
		}

		public DPoint SubtractFrom(DPoint p)
		{
			if (horizontal)
				p.X = p.X - length;
			else
				p.Y = p.Y - length;
			return p;
		}

		/// <summary>
		/// Gets the range spanned by the positions of the neighboring segments.
		/// </summary>
		public double[] Interval
		{
			// Only interior segments have both neighbors; for example, neighbors at 40 and 10 give
			// {10, 40}.
			get
			{
				double prev = containingPath[pathIndex - 1].position;
				double next = containingPath[pathIndex + 1].position;
				if (prev < next)
					return new double[] { prev, next };
				return new double[] { next, prev };
			}
		}

		public override string ToString()
		{
			return "pos: " + position + ", len: " + length + ", min: " + minPos +
				", max: " + maxPos + ", hrz: " + horizontal;
		}
	}
}
