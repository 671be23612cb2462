using System;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a vertical or horizontal link line segment
	/// that pairs with another segment and collects information
	/// for route optimization.
	/// </summary>
	internal class LinkSegment : IComparable<LinkSegment>
	{
		/// <summary>
		/// Ordered by coordinate; at equal coordinates an end comes before a start, which is the
		/// opposite of what the comment below says.
		/// </summary>
		public int CompareTo(LinkSegment other)
		{
			if (this.Coord != other.Coord)
				return this.Coord.CompareTo(other.Coord);

			// Push start point before end points
			if (!this.Start && other.Start)
				return -1;

			if (this.Start && !other.Start)
				return 1;

			return 0;
		}

		/// <summary>
		/// Returns the amount of bends introduced by the segment.
		/// </summary>
		public int EvalBends()
		{
			// Index of the last point of the link.
			int n = this.Link.Points.Count - 1;

			// The segment runs between the points at Index and Paired.Index.
			int i1 = Math.Min(this.Index, this.Paired.Index);
			int i2 = Math.Max(this.Index, this.Paired.Index);

			Point p = this.Link.Points[i1];
			Point q = this.Link.Points[i2];

			int res = 0;

			// Link must not go through segment
			if (p.X == q.X)
			{
				if (i1 > 0)
				{
					Point r = this.Link.Points[i1 - 1];
					if (r.X < p.X)
						res--;
					if (r.X > p.X)
						res++;
				}

				if (i2 + 1 <= n)
				{
					Point r = this.Link.Points[i2 + 1];
					if (r.X < p.X)
						res--;
					if (r.X > p.X)
						res++;
				}
			}

			if (p.Y == q.Y)
			{
				if (i1 > 0)
				{
					Point r = this.Link.Points[i1 - 1];
					if (r.Y < p.Y)
						res--;
					if (r.Y > p.Y)
						res++;
				}

				if (i2 + 1 <= n)
				{
					Point r = this.Link.Points[i2 + 1];
					if (r.Y < p.Y)
						res--;
					if (r.Y > p.Y)
						res++;
				}
			}

			return res;
		}

		/// <summary>
		/// Estimates which segment to re-route first.
		/// </summary>
		internal static int CompareBends(LinkSegment s1, LinkSegment s2)
		{
			// Segments are ordered by bend score first; on a tie, negative scores put the shorter
			// segment first and positive scores put the longer one first.
			int v1 = s1.EvalBends();
			int v2 = s2.EvalBends();

			if (v1 != v2)
				return v1.CompareTo(v2);

			double l1 = s1.Length();
			double l2 = s2.Length();

			if (v1 < 0)
				return l1.CompareTo(l2);

			if (v1 > 0)
				return l2.CompareTo(l1);

			return 0;
		}

		private double Length()
		{
			Point p2 = this.Link.Points[this.Index];
			Point p1 = this.Link.Points[this.Paired.Index];
			return Utilities.Distance(p2, p1);
		}

		internal bool Overlap(LinkSegment s)
		{
			// The two intervals overlap unless s lies entirely below or entirely above this
			// segment's interval.
			int c1 = this.Coord;
			int c2 = this.Paired.Coord;
			int o1 = s.Coord;
			int o2 = s.Paired.Coord;

			int min = Math.Min(c1, c2);
			int max = Math.Max(c1, c2);

			if (o1 < min && o2 < min)
				return false;

			if (o1 > max && o2 > max)
				return false;

			return true;
		}

		public ILink Link { get; set; }

		/// <summary>
		/// Coordinate of one end of the segment along the sweep axis; Paired holds the other end.
		/// </summary>
		public int Coord { get; set; }

		public bool Start { get; set; }

		public int Index { get; set; }

		public LinkSegment Paired { get; set; }

		/// <summary>
		/// The lane that the link takes, relative to the center of the
		/// gap between the nodes: middle lane - 0, first left lane - -1 etc.
		/// </summary>
		public int Lane { get; set; }
	}
}
