/*
 * Describes one straight piece of a routed path: its signed length along its axis, its fixed
 * position on the other axis, and the tile band in which that position may move. Each segment
 * knows the path list that holds it and its index there, which lets it read its neighbours.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents a segment of a routed path that can get stretched out and split 
	/// from its neighbours.
	/// </summary>
	internal class Segment
	{
		public Segment(double length, bool horizontal, double position, DRect rect)
		{
			this.length = length;
			this.horizontal = horizontal;
			this.position = position;
			// A horizontal segment is shifted vertically, so its allowed band is the tile's Top to
			// Bottom; a vertical one uses Left to Right.
			if (horizontal) // horizontal segment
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

		public double length;
		public bool horizontal;
		public double position;
		public double minPos;
		public double maxPos;
		public List<Segment> containingPath;
		public int pathIndex;

		public DPoint AddTo(DPoint p)
		{
			// Length is signed, so a negative length moves the point left or up.
			if (horizontal) p.X += length;
			else p.Y += length;
			return p;
		}

		public DPoint SubtractFrom(DPoint p)
		{
			if (horizontal) p.X -= length;
			else p.Y -= length;
			return p;
		}

		public double[] Interval
		{
			get
			{
				// Interval spans the positions of the two neighbours in ascending order, so it is
				// valid only for interior segments with a neighbour on each side.
				double prevPos = containingPath[pathIndex - 1].position;
				double nextPos = containingPath[pathIndex + 1].position;
				if (prevPos < nextPos)
					return new double[] { prevPos, nextPos };
				else
					return new double[] { nextPos, prevPos };
			}
		}
	}
}
