using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Compares two segments by the neighbor rule.
	/// </summary>
	class NeighborComparer: IComparer<Segment>
	{
        /// <summary>
        /// Instantiates a new instance of the NeighborComparer class.
        /// </summary>
		public NeighborComparer()
		{
		}

        /// <summary>
        /// Compares two segments by their lanes and by the positions of their neighboring segments.
        /// </summary>
		public int Compare(Segment s1, Segment s2)
		{
			// Orders parallel segments so that connectors turning the same way nest instead of
			// crossing.
			if (s1 == s2) return 0;

			// The lane comes from the signs of this segment's length and of the neighbor it starts
			// from: 0 at a path end, -1 when both run the same way, 1 when they turn back.
			int lane1 = GetSortLane(s1);
			int lane2 = GetSortLane(s2);

			if (lane1 != lane2)
				return lane1.CompareTo(lane2);

			double minSide1 = MinSide(s1);
			double minSide2 = MinSide(s2);

			if (lane1 == -1 && minSide1 != minSide2)
			{
				// For lane -1 the order of the previous neighbor's positions is reversed, and for
				// lane 1 it is kept, so the two lanes nest in opposite directions.
				return -minSide1.CompareTo(minSide2);
			}

			if (lane1 == 1 && minSide1 != minSide2)
			{
				return minSide1.CompareTo(minSide2);
			}

			int secondaryLane1 = GetSecondaryLane(s1);
			int secondaryLane2 = GetSecondaryLane(s2);

			if (secondaryLane1 != secondaryLane2)
				return secondaryLane1.CompareTo(secondaryLane2);

			double maxSide1 = MaxSide(s1);
			double maxSide2 = MaxSide(s2);

			// Multiplying by the secondary lane flips the order for -1 and gives 0 for end
			// segments, which leaves those tied.
			return maxSide2.CompareTo(maxSide1) * secondaryLane1;
		}

        /// <summary>
        /// Gets the sort lane for the specified segment.
        /// </summary>
		private static int GetSortLane(Segment segment)
		{
			List<Segment> path = segment.containingPath;
			int intImmediatePrevious = path.Count - 1;
			int index = segment.pathIndex;

			if (segment.length >= 0)
			{
				if (index == 0)
					return 0;

				if (path[index - 1].length >= 0)
					return -1;

				if (path[index - 1].length < 0)
					return 1;
			}

			if (segment.length < 0)
			{
				if (index == intImmediatePrevious)
					return 0;

				if (path[index + 1].length < 0)
					return -1;

				if (path[index + 1].length >= 0)
					return 1;
			}

			return 0;
		}

        /// <summary>
        /// Gets the minimum side for the specified segment.
        /// </summary>
		private static double MinSide(Segment segment)
		{
			List<Segment> path = segment.containingPath;
			int intImmediatePrevious = path.Count - 1;
			int index = segment.pathIndex;

			if (segment.length >= 0)
			{
				if (index != 0)
					return path[index - 1].position;
				else
					return double.MinValue;
			}

			if (segment.length < 0)
			{
				if (index != intImmediatePrevious)
					return path[index + 1].position;
				else
					return double.MinValue;
			}

			// Unreachable, because the two branches above cover every non-NaN length; a NaN length
			// falls through to here.
			return 0;
		}

        /// <summary>
        /// Gets the secondary lane for the specified segment.
        /// </summary>
		private static int GetSecondaryLane(Segment segment)
		{
			List<Segment> path = segment.containingPath;
			int intImmediatePrevious = path.Count - 1;
			int index = segment.pathIndex;

			if (segment.length < 0)
			{
				if (index == 0)
					return 0;

				if (path[index - 1].length >= 0)
					return -1;

				if (path[index - 1].length < 0)
					return 1;
			}

			if (segment.length >= 0)
			{
				if (index == intImmediatePrevious)
					return 0;

				if (path[index + 1].length < 0)
					return -1;

				if (path[index + 1].length >= 0)
					return 1;
			}

			return 0;
		}

        /// <summary>
        /// Gets the maximum side for the specified segment.
        /// </summary>
		private static double MaxSide(Segment segment)
		{
			List<Segment> path = segment.containingPath;
			int intImmediatePrevious = path.Count - 1;
			int index = segment.pathIndex;

			if (segment.length < 0)
			{
				if (index != 0)
					return path[index - 1].position;
				else
					return double.MaxValue;
			}

			if (segment.length >= 0)
			{
				if (index != intImmediatePrevious)
					return path[index + 1].position;
				else
					return double.MaxValue;
			}

			return 0;
		}
	}
}
