using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// An internal class representing a segment in the link's orthogonal path.
	/// </summary>
	class Segment
	{
		/// <summary>
		/// Signed: negative length means the segment runs toward decreasing X or Y, which the
		/// neighbor rules depend on.
		/// </summary>
		public double length;
		public bool horizontal;
		/// <summary>
		/// Coordinate of the segment on the perpendicular axis, Y for horizontal and X for
		/// vertical, and the range between minPos and maxPos is that axis's extent of rect.
		/// </summary>
		public double position;
		public double minPos;
		public double maxPos;
		public List<Segment> containingPath;
		public int pathIndex;

        /// <summary>
        /// Instantiates a new instance of this class.
        /// </summary>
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
		/// Moves the specified point for the segment length.
		/// </summary>
		public DPoint AddTo(DPoint p)
		{
			if (horizontal)
				p.X += length;
			else
				p.Y += length;
			
			return p;
		}

        /// <summary>
        /// Moves the specified point for the segment length.
        /// </summary>
		public DPoint SubtractFrom(DPoint p)
		{
			if (horizontal)
				p.X -= this.length;
			else
				p.Y -= this.length;
			
			return p;
		}

        /// <summary>
        /// Returns the possible range of this segment in accordance to the current link path.
        /// </summary>
		public double[] Interval
		{
			get
			{
				// Valid only for inner segments; the first or last segment of containingPath makes
				// this index out of range.
				double a = this.containingPath[pathIndex - 1].position;
				double b = this.containingPath[pathIndex + 1].position;

				// Returned as {low, high}, so neighbor positions 30 and 10 give {10, 30}.
				if (a < b)
					return new double[] { a, b };
				else
					return new double[] { b, a };
			}
		}
	}
}
