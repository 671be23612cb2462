/*
 * Stores disjoint date intervals as one flat list of start/end pairs sorted by start, merging them
 * on Add and cutting them on Remove. Each change goes through OnChanged, which rebuilds the
 * read-only view that Ranges exposes and raises Changed. Queries scan the pairs in order.
 * Intersect builds a new set from the uncovered gaps inside a given window.
 */
using System;
using System.Collections.Generic;

internal sealed class DateRangeSet
{
	private EventHandler changed;
	/// <summary>
	/// Even indices hold starts, and the next odd index holds the matching end.
	/// </summary>
	private List<DateTime> rangeBounds;
	private IList<DateTime> readOnlyBounds;

	internal DateRangeSet ()
	{
		rangeBounds = new List<DateTime>();
		readOnlyBounds = rangeBounds.AsReadOnly();
	}

	public void Add(DateTime start, DateTime end)
	{
		DateTime interval1Start = start;
		DateTime interval1End = end;
		int myStart = -1, myEnd = -1;

		for (int i = 0; i < rangeBounds.Count; i += 2)
		{
			DateTime interval2Start = rangeBounds[i];
			DateTime interval2End = rangeBounds[i + 1];

			// Intervals that only touch count as overlapping, so adding [3,5] beside [1,3] merges
			// them into [1,5].
			if (interval2Start <= interval1End &&
				interval2End >= interval1Start)
			{
				if (myStart == -1)
					myStart = i;

				myEnd = i + 1;

				// expanding
				if (interval2Start < interval1Start)
					interval1Start = interval2Start;
				if (interval2End > interval1End)
					interval1End = interval2End;
			}
		}

		// remove intervals to be replaced
		if (myStart != -1)
		{
			// Overlapping pairs sit next to each other in the sorted list, so removing at myStart
			// repeatedly deletes them all. Example: bounds [1,3],[5,7],[10,12] plus [2,6] give
			// myStart 0, myEnd 3 and merged [1,7]. Four removals leave [10,12], and the insert
			// then goes at 0.
			for (int i = myStart; i <= myEnd; i++)
				rangeBounds.RemoveAt(myStart);
		}

		// find location for insert, sorted by start date
		int insertPos = rangeBounds.Count;
		for (int i = 0; i < rangeBounds.Count; i++)
		{
			// No remaining interval overlaps the merged one, so the first larger bound is the
			// start of the following interval.
			if (rangeBounds[i] > interval1End)
			{
				insertPos = i;
				break;
			}
		}

		// insert the new interval
		rangeBounds.Insert(insertPos, interval1Start);
		rangeBounds.Insert(insertPos + 1, interval1End);
		
		OnChanged(EventArgs.Empty);
	}

	public void Remove(DateTime start, DateTime end)
	{
		for (int i = 0; i < rangeBounds.Count; )
		{
			DateTime interval1Start = rangeBounds[i];
			DateTime interval1End = rangeBounds[i + 1];

			if (interval1Start <= end && interval1End >= start)
			{
				if (start <= interval1Start && interval1End <= end)
				{
					// remove the entire interval
					rangeBounds.RemoveAt(i);
					rangeBounds.RemoveAt(i);
					continue;
				}
				else if (interval1Start < start && end < interval1End)
				{
					// narrow interval to the left of the new one
					rangeBounds[i + 1] = start;
					// insert another interval to the right
					rangeBounds.Insert(i + 2, end);
					rangeBounds.Insert(i + 3, interval1End);
					// already shrunk for sure
					i += 4;
					continue;
				}
				else
				{
					// shrink the interval boundaries where necessary
					if (interval1Start < start)
						rangeBounds[i + 1] = start;
					else if (interval1End > end)
						rangeBounds[i] = end;
				}
			}
			
			i += 2;
		}

		OnChanged(EventArgs.Empty);
	}

	public void Clear()
	{
		rangeBounds.Clear();
		OnChanged(EventArgs.Empty);
	}

	public DateRangeSet Intersect(DateTime start, DateTime end)
	{
		DateRangeSet ts = new DateRangeSet();

		List<DateTime> browse = new List<DateTime>();
		for (int i = 0; i < rangeBounds.Count; i++)
			browse.Add(rangeBounds[i]);

		// With nothing stored, the whole window is uncovered.
		if (browse.Count == 0)
			ts.Add(start, end);
		else
		{
			// Adding MinValue at the front and MaxValue at the end, or dropping them when already
			// present, shifts the pairing so that each pair is a gap. Example: the set [3,5] with
			// window [1,9] gives gaps [Min,3],[5,Max], which are clipped to [1,3],[5,9].
			if (browse[0] == DateTime.MinValue)
				// first item is at date min, exclude this
				browse.RemoveAt(0);
			else
				browse.Insert(0, DateTime.MinValue);

			if (browse[browse.Count - 1] == DateTime.MaxValue)
				// last item is at date max, exclude this
				browse.RemoveAt(browse.Count - 1);
			else
				browse.Add(DateTime.MaxValue);
			
			List<DateTime> inverted = new List<DateTime>();
			for (int i = 0; i < browse.Count; i += 2)
			{
				DateTime gapStart = browse[i];
				DateTime gapEnd = browse[i + 1];

				if (gapEnd <= start || gapStart >= end)
					continue;

				if (gapStart < start)
					gapStart = start;
				if (gapEnd > end)
					gapEnd = end;

				inverted.Add(gapStart);
				inverted.Add(gapEnd);
			}

			// The list is assigned directly, so OnChanged must run afterwards to refresh the
			// read-only view.
			ts.rangeBounds = inverted;
		}

		ts.OnChanged(EventArgs.Empty);
		return ts;
	}

	internal event EventHandler Changed
	{
		add
		{
			// Subscribes without a lock, retrying the combine until no other thread has replaced
			// the delegate in between.
			EventHandler handler = changed;
			EventHandler current;
			do
			{
				current = handler;
				EventHandler modified = (EventHandler)System.Delegate.Combine(current, value);
				handler = System.Threading.Interlocked.CompareExchange(ref changed, modified, current);
			} while (handler != current);
		}
		remove
		{
			EventHandler handler = changed;
			EventHandler current;
			do
			{
				current = handler;
				EventHandler modified = (EventHandler)System.Delegate.Remove(current, value);
				handler = System.Threading.Interlocked.CompareExchange(ref changed, modified, current);
			} while (handler != current);
		}
	}

	private void OnChanged(EventArgs e)
	{
		// Rebuilt on every change because Intersect can assign a different list.
		readOnlyBounds = rangeBounds.AsReadOnly();
		if (changed != null)
			changed(this, e);
	}

	public IList<DateTime> Ranges
	{
		get { return readOnlyBounds; }
	}

	public bool Contains(DateTime date)
	{
		for (int i = 0; i < rangeBounds.Count; i += 2)
		{
			DateTime interval1Start = rangeBounds[i];
			DateTime interval1End = rangeBounds[i + 1];

			// Catches zero-length intervals, which the half-open test below would miss.
			if (interval1Start == date)
				return true;
			if (interval1Start <= date && date < interval1End)
				return true;
		}

		return false;
	}

	public bool ContainsRange(DateTime start, DateTime end)
	{
		for (int j = 0; j < rangeBounds.Count; )
		{
			DateTime intervalStart = rangeBounds[j];
			DateTime intervalEnd = rangeBounds[j + 1];

			if (intervalStart <= start &&
				end <= intervalEnd)
				return true;

			j += 2;
		}

		return false;
	}

	public void RemoveOverlapping(DateTime start, DateTime end)
	{
		// Walks backwards so that removals do not shift pairs still to be visited.
		for (int j = rangeBounds.Count - 2; j >= 0; j -= 2)
		{
			DateTime intervalStart = rangeBounds[j];
			DateTime intervalEnd = rangeBounds[j + 1];

			// Strict comparisons keep intervals that only touch the range.
			if (start < intervalEnd && intervalStart < end)
			{
				rangeBounds.Remove(rangeBounds[j + 1]);
				rangeBounds.Remove(rangeBounds[j]);
			}
		}

		OnChanged(EventArgs.Empty);
	}

	public bool Overlaps(DateTime start, DateTime end)
	{
		for (int i = 0; i < rangeBounds.Count; i += 2)
		{
			DateTime intervalStart = rangeBounds[i];
			DateTime intervalEnd = rangeBounds[i + 1];

			if (start < intervalEnd && intervalStart < end)
				return true;
		}

		return false;
	}

	public bool IsEmpty
	{
		get { return rangeBounds.Count == 0; }
	}
}
