/*
 * Represents one straight piece of a link's route, running from the route point at StartIndex to
 * the point at NextSegment.StartIndex, so segments chain through NextSegment. Segments are ordered
 * by an integer Sort value, and Overlaps compares the Sort ranges of chained segments. NumLinks
 * scores how the neighbouring route points bend around a piece, and CompareBySegmentNumber orders
 * pieces by that score, breaking ties by Length.
 */
using System;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	internal class LinkSegment : IComparable<LinkSegment>
	{
		public ILink Link
		{
			get { return link; }
			set { link = value; }
		}

		ILink link;

		/// <summary>
		/// Segments are ordered by their Sort value.
		/// On equal values vertical segments come before horizontal ones.
		/// </summary>
		public int CompareTo(LinkSegment other)
		{
			if (Sort != other.Sort)
				return Sort.CompareTo(other.Sort);

			if (!this.IsHorizontal && other.IsHorizontal)
				return -1;
			if (this.IsHorizontal && !other.IsHorizontal)
				return 1;

			return 0;
		}

		public int Sort
		{
			get { return sort; }
			set { sort = value; }
		}

		int sort;

		/// <summary>
		/// Scores the bends at both ends of this piece, which needs a non-null NextSegment. For a
		/// vertical piece each neighbouring point with smaller X subtracts one and with larger X
		/// adds one; for a horizontal piece smaller or larger Y does the same. The result lies in
		/// -2..2: a vertical piece with both neighbours to its left scores -2, while one with a
		/// neighbour on each side scores 0.
		/// </summary>
		public int NumLinks()
		{
			int linkNum = Link.Route.Count - 1;
			int startIndex = Math.Min(StartIndex, NextSegment.StartIndex);
			int endIndex = Math.Max(StartIndex, NextSegment.StartIndex);

			Point p0 = Link.Route[startIndex];
			Point p1 = Link.Route[endIndex];

			int ps = 0;

			if (p0.X == p1.X)	// vertical line
			{
				if (startIndex > 0)
				{
					Point prevP = Link.Route[startIndex - 1];
					if (prevP.X < p0.X)
						ps--;
					else if (prevP.X > p0.X)
						ps++;
				}

				if (endIndex + 1 <= linkNum)
				{
					Point nextP = Link.Route[endIndex + 1];
					if (nextP.X < p0.X)
						ps--;
					else if (nextP.X > p0.X)
						ps++;
				}
			}

			if (p0.Y != p1.Y)
				return ps;

			if (startIndex > 0)
			{
				Point prevP = Link.Route[startIndex - 1];
				if (prevP.Y < p0.Y)
					ps--;
				if (prevP.Y > p0.Y)
					ps++;
			}

			if (endIndex + 1 > linkNum)
				return ps;

			Point nextP2 = Link.Route[endIndex + 1];

			if (nextP2.Y < p0.Y)
				ps--;
			else if (nextP2.Y > p0.Y)
				ps++;

			return ps;
		}


		/// <summary>
		/// Orders by NumLinks score. On equal negative scores the shorter piece comes first, on
		/// equal positive scores the longer one comes first, and equal zero scores compare as
		/// equal.
		/// </summary>
		internal static int CompareBySegmentNumber(
			LinkSegment x, LinkSegment y)
		{
			int startIndex = x.NumLinks();
			int endIndex = y.NumLinks();

			int compare = startIndex.CompareTo(endIndex);
			if (compare != 0)
				return compare;

			double length = x.Length();
			double otherLength = y.Length();

			if (startIndex < 0)
				return length.CompareTo(otherLength);

			if (startIndex > 0)
				return otherLength.CompareTo(length);

			return 0;
		}


		double Length()
		{
			Point p0 = Link.Route[StartIndex];
			Point p1 = Link.Route[NextSegment.StartIndex];

			return Utilities.aix(p0, p1);
		}



		/// <summary>
		/// Each range runs from a segment's Sort to its NextSegment's Sort. This returns false only
		/// when both ends of other lie outside this range on the same side. For example, with this
		/// range at 2..5, other at 6..8 gives false, while 1..3 or 0..9 gives true.
		/// </summary>
		internal bool Overlaps(LinkSegment other)
		{
			int pos0Min = Sort;
			int pos0Max = NextSegment.Sort;
			int pos1Min = other.Sort;
			int pos1Max = other.NextSegment.Sort;
			
			// Normalize the values to simplify the comparison
			int normPos0Min = Math.Min(pos0Min, pos0Max);
			int normPos0Max = Math.Max(pos0Min, pos0Max);

			if (pos1Min < normPos0Min && pos1Max < normPos0Min)
				return false;

			if (pos1Min > normPos0Max && pos1Max > normPos0Max)
				return false;
			
			return true;
		}

		public LinkSegment NextSegment
		{
			get { return nextSegment; }
			set { nextSegment = value; }
		}

		LinkSegment nextSegment;

		public int StartIndex
		{
			get { return startIndex; }
			set { startIndex = value; }
		}

		int startIndex;

		public bool IsHorizontal
		{
			get { return isHorizontal; }
			set { isHorizontal = value; }
		}

		bool isHorizontal;


		public int SegmentCost
		{
			get { return segmentCost; }
			set { segmentCost = value; }
		}

		int segmentCost;
	}
}
