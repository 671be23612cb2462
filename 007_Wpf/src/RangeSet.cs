using System;
using System.Collections.Generic;

/// <summary>
/// A set of time periods, kept merged and in order: <see cref="Ranges"/> holds the start and end of
/// each period one after the other.
/// </summary>
internal class RangeSet
{
	List<DateTime> ranges = new List<DateTime>();

	/// <summary>
	/// Gets the starts (even indexes) and ends (odd indexes) of the periods.
	/// </summary>
	internal List<DateTime> Ranges
	{
		get { return ranges; }
	}

	/// <summary>
	/// Adds a period, merging it with the periods it overlaps or touches.
	/// </summary>
	internal void Add(DateTime start, DateTime end)
	{
		if (end <= start)
			return;

		int i = 0;
		while (i < ranges.Count && ranges[i + 1] < start)
			i += 2;
		// Every period from i on that starts at or before the new end merges into it.
		while (i < ranges.Count && ranges[i] <= end)
		{
			if (ranges[i] < start)
				start = ranges[i];
			if (ranges[i + 1] > end)
				end = ranges[i + 1];
			ranges.RemoveRange(i, 2);
		}
		ranges.Insert(i, end);
		ranges.Insert(i, start);
	}

	/// <summary>
	/// Returns the parts of the period from <paramref name="from"/> to <paramref name="to"/> that
	/// no period of the set covers.
	/// </summary>
	internal RangeSet AsVisibleRange(DateTime from, DateTime to)
	{
		RangeSet visible = new RangeSet();
		DateTime position = from;
		for (int i = 0; i < ranges.Count && position < to; i += 2)
		{
			if (ranges[i + 1] <= position)
				continue;
			if (ranges[i] > position)
				visible.Add(position, ranges[i] < to ? ranges[i] : to);
			position = ranges[i + 1];
		}
		if (position < to)
			visible.Add(position, to);
		return visible;
	}
}
