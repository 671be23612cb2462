/*
 * Sorts Segment objects through the non-generic IComparer in a mode fixed at construction: mode 0
 * orders by index only, and mode 1 also puts a drawStart segment before a non-drawStart one of
 * equal index.
 */
using System;
using System.Collections;
using IxvoTran.Common;

namespace IxvoTran.Charting
{
	internal class SegmentCmprr : IComparer
	{
		private int comp;

		public SegmentCmprr(int comp)
		{
			this.comp = comp;
		}

		public int Compare(object x, object y)
		{
			Segment a = x as Segment;
			Segment b = y as Segment;
			if (comp == 0)
			{
				if(a.index == b.index)
					return 0;
				if(a.index <= b.index)
					return -1;
				else
					return 1;
			}

			if (comp == 1)
			{
				if (a.Equals(b))
					return 0;
				if (a.index == b.index)
				{
					if (a.drawStart && !b.drawStart)
						return -1;
					if (b.drawStart && !a.drawStart)
						return 1;
					if (!a.drawStart && !b.drawStart)
						return 0;
					if ((a.drawStart && b.drawStart))
						return 0;
				}
				if(a.index <= b.index)
					return -1;
				else
					return 1;
			}
			// Any mode other than 0 or 1 ranks every pair as equal.
			return 0;
		}
	}
}
