using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Compares segments by position.
	/// </summary>
	class PositionComparer: IComparer<Segment>
	{
        /// <summary>
        /// Compares two segments.
        /// </summary>
        /// <returns>1 if first segment position is greater, 0 if their positions are equal or -1 if first segment position is lesser.</returns>
		public int Compare(Segment x, Segment y)
		{
			// Sorting is by position only; equal positions compare as 0, so List.Sort may leave
			// them in any order.
			if (x.position < y.position) return -1;
			if (x.position > y.position) return 1;
			return 0;
		}
	}
}
