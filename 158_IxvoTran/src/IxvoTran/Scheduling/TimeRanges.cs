namespace IxvoTran.Scheduling
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a collection of disjoint dates or date ranges.
	/// </summary>
	internal sealed class TimeRanges
	{
		/// <summary>
		/// Raised whenever the collection has changed.
		/// </summary>
		internal event EventHandler Changed;

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeRanges"/> class.
		/// </summary>
		internal TimeRanges()
		{
			// Flat list of pairs: even index is a range start and the next element its end. Pairs
			// stay sorted and disjoint, so Count is always even.
			_internal = new List<DateTime>();
			_readOnlyInternal = _internal.AsReadOnly();
		}

		/// <summary>
		/// Gets a list of DateTime that represent the start and end dates of all
		/// elements in the collection.
		/// </summary>
		/// <value>Ordered collection of DateTimes.</value>
		/// <exception cref="NotSupportedException">The collection is read-only.</exception>
		public IList<DateTime> Ranges
		{
			// This is a read-only view, so callers cannot break the pair layout. It is rebuilt in
			// OnChanged.
			get { return _readOnlyInternal; }
		}

		/// <summary>
		/// Adds a new date or date range to the collection. If any date is
		/// already part of the collection, no action will be performed on it.
		/// </summary>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		public void Add(DateTime start, DateTime end)
		{
			DateTime newBegin = start;
			DateTime newEnd = end;

			// find all intersecting existing ranges
			int index1 = -1, index2 = -1;
			for (int i = 0; i < _internal.Count; i += 2)
			{
				DateTime b = _internal[i];
				DateTime e = _internal[i + 1];
				// The inclusive tests make touching ranges merge too. For example, adding [3,5] to
				// [1,3] gives [1,5].
				if (b <= newEnd && e >= newBegin)
				{
					if (index1 == -1)
						index1 = i;
					// Sorted, disjoint pairs mean the intersecting ones are contiguous, so the
					// single block index1..index2 can be removed.
					index2 = i + 1;
					if (b < newBegin)
						newBegin = b;
					if (e > newEnd)
						newEnd = e;
				}
			}

			// remove the intersecting ranges
			if (index1 != -1)
				for (int i = index1; i <= index2; ++i)
					_internal.RemoveAt(index1);

			int index = _internal.Count;

			// find the correct insertion index
			for (int i = 0; i < _internal.Count; ++i)
			{
				// The first element after newEnd is always a start, so index stays even and the
				// pair layout is kept.
				if (_internal[i] > newEnd)
				{
					index = i;
					break;
				}
			}
	
			_internal.Insert(index, newBegin);
			_internal.Insert(index + 1, newEnd);

			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Removes a date or date range from the collection. Any covered dates will be
		/// removed and any dates that are partially covered will be cut.
		/// </summary>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		public void Remove(DateTime start, DateTime end)
		{
			int i = 0;
			while (i < _internal.Count)
			{
				DateTime b = _internal[i];
				DateTime e = _internal[i + 1];

				if (b <= end && e >= start)
				{
					// The range is fully covered, so the pair is removed and i stays put, because
					// the next pair shifts down into slot i.
					if (start <= b && e <= end)
					{
						_internal.RemoveAt(i);
						_internal.RemoveAt(i);
					}
					else if (b < start && end < e)
					{
						_internal[i + 1] = start;
						_internal.Insert(i + 2, end);
						_internal.Insert(i + 3, e);
						i += 4;
					}
					else
					{
						// This trims the overhanging side, keeping the part outside the cut.
						if (b < start)
							_internal[i + 1] = start;
						else if (e > end)
							_internal[i] = end;
						i += 2;
					}
				}
				else
				{
					i += 2;
				}
			}

			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			_internal.Clear();

			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Returns a new collection with the dates between start and end
		/// that are not contained in this collection.
		/// </summary>
		public TimeRanges Not(DateTime start, DateTime end)
		{
			TimeRanges inv = new TimeRanges();

			// copy all data from internal
			List<DateTime> tmp = new List<DateTime>();
			for (int i = 0; i < _internal.Count; i++)
				tmp.Add(_internal[i]);

			if (tmp.Count == 0)
			{
				inv.Add(start, end);
			}
			else
			{
				// make the ranges open on the left and open on the right
				// so all the dates inbetween become the inverse

				if (tmp[0] == DateTime.MinValue)
					tmp.RemoveAt(0);
				else
					tmp.Insert(0, DateTime.MinValue);

				if (tmp[tmp.Count - 1] == DateTime.MaxValue)
					tmp.RemoveAt(tmp.Count - 1);
				else
					tmp.Add(DateTime.MaxValue);

				List<DateTime> ranges = new List<DateTime>();
				for (int i = 0; i < tmp.Count; i += 2)
				{
					DateTime s = tmp[i];
					DateTime e = tmp[i + 1];
					
					// Gaps wholly outside [start,end] are skipped, and the rest are clipped to it.
					if (e <= start)
						continue;

					if (s >= end)
						continue;

					// trim the first and last ranges
					if (s < start)
						s = start;

					if (e > end)
						e = end;

					// add ranges to the new collection
					ranges.Add(s);
					ranges.Add(e);
				}
				
				// copy the ranges to the new collection
				inv._internal = ranges;
			}

			// inv._internal was replaced directly, so OnChanged must run to rebuild the read-only
			// view over the new list.
			inv.OnChanged(EventArgs.Empty);
			return inv;
		}

		private void OnChanged(EventArgs e)
		{
			// This is refreshed here because Not swaps the underlying list.
			_readOnlyInternal = _internal.AsReadOnly();			

			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// Determines whether a date is fully contained in the collection.
		/// </summary>
		/// <param name="date">The date to find.</param>
		/// <returns>true if the date passed is equal to a date in the collection or is in a range that is in the collection</returns>
		public bool Contains(DateTime date)
		{
			for (int i = 0; i < _internal.Count; i += 2)
			{
				DateTime from = _internal[i];
				DateTime to = _internal[i + 1];

				// This matches a zero-length range (start equal to end), which the half-open test
				// below would miss.
				if (from == date)
					return true;

				// The end is exclusive for non-empty ranges.
				if (from <= date && date < to)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether a date range is fully contained in the collection.
		/// </summary>
		/// <param name="start">The start date of the range.</param>
		/// <param name="end">The end date of the range.</param>
		/// <returns>true if the range, defined by the start-end dates passed is in the collection</returns>
		public bool Contains(DateTime start, DateTime end)
		{
			for (int i = 0; i < _internal.Count; i += 2)
			{
				DateTime from = _internal[i];
				DateTime to = _internal[i + 1];

				// The range must fit inside a single stored pair. A range spanning two touching
				// pairs cannot occur, because Add merges them.
				if (from <= start && end <= to)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Removes any ranges from the collection that intersect the given range.
		/// </summary>
		/// <param name="start">The start date of the range.</param>
		/// <param name="end">The end date of the range.</param>
		public void RemoveIfIntersects(DateTime start, DateTime end)
		{
			// Walking backwards keeps the indexes of pairs not yet visited valid after a removal.
			for (int i = _internal.Count - 2; i >= 0; i -= 2)
			{
				DateTime b = _internal[i];
				DateTime e = _internal[i + 1];

				// The strict tests mean ranges that only touch at an endpoint are not removed.
				if (start < e && b < end)
				{
					_internal.RemoveAt(i + 1);
					_internal.RemoveAt(i);
				}
			}

			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether a range intersects the collection in any way.
		/// </summary>
		/// <param name="start">The start date of the range.</param>
		/// <param name="end">The end date of the range.</param>
		/// <returns>true if a range intersects any of the points/ranges in the collection.</returns>
		public bool Intersects(DateTime start, DateTime end)
		{
			for (int i = 0; i < _internal.Count; i += 2)
			{
				DateTime from = _internal[i];
				DateTime to = _internal[i + 1];

				// Strict tests, so ranges that only touch do not count as intersecting.
				if (start < to && from < end)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets whether the collection is empty.
		/// </summary>
		/// <value>true if the collection has no items.</value>
		public bool IsEmpty
		{
			get { return _internal.Count == 0; }
		}

		private List<DateTime> _internal;
		private IList<DateTime> _readOnlyInternal;
	}
}
