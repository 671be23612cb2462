/*
 * Describes one axis-aligned piece of a routed path. It keeps a signed Offset along its run, a
 * Position, and the rectangle's extent on the other axis as Min and Max (Top/Bottom when
 * horizontal, Left/Right otherwise). Each segment also holds the shared sibling list and its own
 * Index in it; Interval and SegmentComparer read its neighbours through these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

internal class Segment
{
	public double Offset;
	public bool IsHorizontal;
	public double Position;
	public double Min;
	public double Max;
	public List<Segment> Segments;
	public int Index;

	public Segment(double offset, bool isHorizontal, double position, DoubleRect rect)
	{
		Offset = offset;
		IsHorizontal = isHorizontal;
		Position = position;
		if (isHorizontal)
		{
			Min = rect.Top;
			Max = rect.Bottom;
		}
		else
		{
			Min = rect.Left;
			Max = rect.Right;
		}
	}
	/// <summary>
	/// DoublePoint is a struct, so the caller's point is unchanged and a shifted copy is returned,
	/// on X when horizontal and on Y otherwise.
	/// </summary>
	public DoublePoint Advance(DoublePoint point)
	{
		if (IsHorizontal)
		{
			point.X += Offset;
			return point;
		}
		point.Y += Offset;
		return point;
	}

	public DoublePoint Retreat(DoublePoint point)
	{
		if (IsHorizontal)
		{
			point.X -= Offset;
			return point;
		}
		point.Y -= Offset;
		return point;
	}

	public double[] Interval
	{
		get
		{
			// Needs Index from 1 to Count-2. The neighbours' positions come back sorted, so
			// positions 7 and 3 give {3, 7}.
			double left = Segments[Index - 1].Position;
			double right = Segments[Index + 1].Position;
			if (left < right)
			{
				return new double[]{left, right};
			}
			return new double[]{right, left};
		}
	}

	public override string ToString()
	{
		return StringDecoder.Lookup(52788) + Position.ToString() + StringDecoder.Lookup(53239) + Offset.ToString() + StringDecoder.Lookup(53231) + Min.ToString()
			+ StringDecoder.Lookup(53223) + Max.ToString() + StringDecoder.Lookup(53215) + IsHorizontal.ToString();
	}
}
