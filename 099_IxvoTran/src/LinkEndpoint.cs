/*
 * One end of a link segment projected onto an axis: Paired is the segment's other end, and Index
 * and Paired.Index locate both ends in Link.Points. CompareTo sorts by Coord and puts an end
 * before a start at the same Coord. CompareBySide ranks segments by ComputeSideScore and then by
 * length, and Overlaps tests whether two segments' spans on the axis meet.
 */
using System;
using System.Drawing;
using System.Linq;
using IxvoTran;

internal class LinkEndpoint : IComparable<LinkEndpoint>
{
	public LinkEndpoint Paired { get; set; }
	public ILayoutLink Link { get; set; }
	public int Coord { get; set; }
	public bool Start { get; set; }
	public int Index { get; set; }
	public int Lane { get; set; }

	public int CompareTo(LinkEndpoint other)
	{
		if (Coord != other.Coord)
			return Coord.CompareTo(other.Coord);
		if (Start == false && other.Start == true)
			return -1;
		if (Start == true && other.Start == false)
			return 1;
		return 0;
	}

	/// <summary>
	/// For a vertical segment each neighbouring point left of it adds -1 and each to the right adds
	/// +1; horizontal segments use above and below. So -2 or +2 means both neighbours lie on one
	/// side, and 0 means an S-turn or no neighbours.
	/// </summary>
	public int ComputeSideScore()
	{
		int maxIndex = Link.Points.Count - 1;
		int startIndex = Math.Min(Index, Paired.Index), endIndex = Math.Max(Index, Paired.Index);
		PointF vert0 = Link.Points[startIndex], vert1 = Link.Points[endIndex];
		int dir = 0;
		if (vert0.X == vert1.X)
		{
			if (startIndex > 0)
			{
				PointF op = Link.Points[startIndex - 1];
				if (op.X < vert0.X)
					dir--;
				if (op.X > vert0.X)
					dir++;
			}

			if (endIndex + 1 <= maxIndex)
			{
				PointF op = Link.Points[endIndex + 1];
				if (op.X < vert0.X)
					dir--;
				if (op.X > vert0.X)
					dir++;
			}
		}

		if (vert0.Y == vert1.Y)
		{
			if (startIndex > 0)
			{
				PointF op = Link.Points[startIndex - 1];
				if (op.Y < vert0.Y)
					dir--;
				if (op.Y > vert0.Y)
					dir++;
			}

			if (endIndex + 1 <= maxIndex)
			{
				PointF op = Link.Points[endIndex + 1];
				if (op.Y < vert0.Y)
					dir--;
				if (op.Y > vert0.Y)
					dir++;
			}
		}

		return dir;
	}

	internal static int CompareBySide(LinkEndpoint a, LinkEndpoint b)
	{
		int dira = a.ComputeSideScore(), dirb = b.ComputeSideScore();

		if (dira != dirb)
			return dira.CompareTo(dirb);

		float la = a.Length(), lb = b.Length();
		if (dira < 0)
			return la.CompareTo(lb);
		if (dira > 0)
			return lb.CompareTo(la);
		return 0;
	}

	private float Length()
	{
		PointF p0 = Link.Points[Index], p1 = Link.Points[Paired.Index];
		return Utilities.Distance(p0, p1);
	}

	/// <summary>
	/// Spans that only share an end still overlap: 2..5 and 5..8 return true.
	/// </summary>
	internal bool Overlaps(LinkEndpoint link)
	{
		int c0 = Coord, c1 = Paired.Coord;
		int l0 = link.Coord, l1 = link.Paired.Coord;

		int min = Math.Min(c0, c1), max = Math.Max(c0, c1);
		if (l0 < min && l1 < min)
			return false;

		if (l0 > max && l1 > max)
			return false;

		return true;
	}
}
