using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a collection of <see cref="DateTime"/> pairs, each defining a range.
	/// </summary>
	/// <remarks>
	/// <para>
	/// You can combine range object with the logical <b>not</b> operation through the <see cref="Not"/> method,
	/// to obtain a range object that contains the dates which are not in the parent range and excludes the dates
	/// that are part of the parent range.
	/// </para>
	/// <para>
	/// You can not access the constructor of this class directly, because you cannot instantiate it.
	/// </para>
	/// </remarks>
	internal sealed class TimeRanges
	{
		/// <summary>
		/// Boundaries are stored flat as start, end pairs in ascending order, with no two pairs
		/// overlapping. Every loop reads i and i + 1, so Count is always even.
		/// </summary>
		private List<DateTime> _internal;
        /// <summary>
        /// Read-only view returned by Ranges; it is rebuilt in OnChanged.
        /// </summary>
        private IList<DateTime> _readOnlyInternal;

		internal TimeRanges()
		{
			_internal = new List<DateTime>();
            _readOnlyInternal = _internal.AsReadOnly();
		}

		internal event EventHandler Changed;

		/// <summary>
		/// Adds a time range to this range.
		/// </summary>
		/// <param name="start">The starting point of the range</param>
		/// <param name="end">The ending point of the range</param>
		/// <remarks>
		/// If the added range intersects with any existing ranges, all ranges are combined. For example,
		/// if we have:
		/// <code>range.Add(Schedule.GetDate(1), Schedule.GetDate(3));
		/// range.Add(Schedule.GetDate(3), Schedule.GetDate(5));</code>
		/// as a result, range.Range collection contains one element - from 1 to 5.
		/// </remarks>
		public void Add(DateTime start, DateTime end)
		{
			DateTime newStart = start;
			DateTime newEnd = end;

			int firstInterMin = -1;
			int firstInterMax = -1;

			for(int i=0; i<_internal.Count; i+=2)
			{
				DateTime rangeStart = _internal[i];
				DateTime rangeEnd = _internal[i + 1];

				// Touching ranges count as overlapping, so adding 3-5 to 1-3 merges them into 1-5.
				if (rangeStart <= newEnd && rangeEnd >= newStart)
				{
					if (firstInterMin == -1)
						firstInterMin = i;
					firstInterMax = i + 1;

                    if(rangeStart < newStart) 
                        newStart = rangeStart;
					
                    if(rangeEnd > newEnd) 
                        newEnd = rangeEnd;
				}
			}

			if (firstInterMin != -1)
			{
				// Overlapping pairs are adjacent because the list is sorted, so they form one
				// block. Each RemoveAt at the same index shifts the next boundary into place.
				for(int i=firstInterMin; i<=firstInterMax; i++)
					_internal.RemoveAt(firstInterMin);
			}

			int insertIndex = _internal.Count;

			// Every overlapping range has been merged away, so the first boundary later than
			// newEnd starts the next range. Example: with 1-2 and 6-8, adding 3-4 inserts at index
			// 2.
			for(int i=0; i<_internal.Count; i++)
			{
				if (_internal[i] > newEnd)
				{
					insertIndex = i;
					break;
				}
			}

			_internal.Insert(insertIndex, newStart);
			_internal.Insert(insertIndex + 1, newEnd);

			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Removes a time range from this range.
		/// </summary>
		/// <param name="start">The starting point of the range that should be removed</param>
		/// <param name="end">The ending point of the range that should be removed</param>
		/// <remarks>
		/// For example, if we add two ranges at startup
		/// <code>range.Add(Schedule.GetDate(1), Schedule.GetDate(3));
		/// range.Add(Schedule.GetDate(5), Schedule.GetDate(7));</code>
		/// As a result, range.Range collection contains two elements - from 1 to 3 and from 5 to 7. 
		/// Then if we call 
		/// <code>range.Remove(Schedule.GetDate(1.5), Schedule.GetDate(5.5));</code>
		/// the range.Range collection will contain four elements - 1, 1.5, 5.5 and 7 meaning that
		/// there are two ranges defined: from 1 to 1.5 and from 5.5 to 7.
		/// </remarks>
		public void Remove(DateTime start, DateTime end)
		{
			int i=0;
            while(i < _internal.Count) {
            	DateTime rangeStart = _internal[i];
				DateTime rangeEnd = _internal[i + 1];

				if (rangeStart <= end && rangeEnd >= start)
				{
					if (start <= rangeStart && rangeEnd <= end)
					{
						// i stays put because the following pair shifts into position i.
						_internal.RemoveAt(i); // remove the entire range
						_internal.RemoveAt(i);
					}
					else if(rangeStart < start && end < rangeEnd)
					{
						// Example: 1-7 minus 3-5 leaves 1-3 and 5-7; i skips both pieces.
						_internal[i + 1] = start; // split in two
						_internal.Insert(i + 2, end);
						_internal.Insert(i + 3, rangeEnd);
						i += 4;
					}
					else // separate by overlapping
					{
						// Trims one side only. A range that just touches, such as 1-3 minus 3-5,
						// keeps end 3 and is left unchanged.
						if (rangeStart < start)
							_internal[i + 1] = start; // also slim end since range end overlaps removed range start
						else if (rangeEnd > end)
							_internal[i] = end; // also slim start since removed range end overlaps range start

						i += 2;
					}
				}
                else
                    i += 2;
         	} // while

			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Removes all ranges from this range.
		/// </summary>
		public void Clear()
		{
			_internal.Clear();
			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Returns a new <see cref="TimeRanges" /> object that is the complement for this one for the specified time range.
		/// </summary>
		/// <param name="start">The range starting point</param>
		/// <param name="end">The range ending point</param>
		/// <returns>The new range object</returns>
		/// <remarks>
		/// The new range object replaces all ranges from this range by the time-space between ranges and vice-versa (within the specified
		/// period of course).
		/// </remarks>
		public TimeRanges Not(DateTime start, DateTime end)
		{
			TimeRanges result = new TimeRanges();
			List<DateTime> copy = new List<DateTime>();

			for (int i = 0; i < _internal.Count; i++)
				copy.Add(_internal[i]);

			if (copy.Count == 0)
			{
				// With no ranges, the complement is the whole window.
				result.Add(start, end);
			}
			else
			{
				// MinValue and MaxValue sentinels turn the gaps into pairs. For 6-8 and 9-11 the
				// list becomes Min, 6, 8, 9, 11, Max, and Not(5, 12) clips that to 5-6, 8-9,
				// 11-12. A range already starting at MinValue has no gap before it, so its start
				// is dropped instead.
				if (copy[0] == DateTime.MinValue)
					copy.RemoveAt(0);
				else
					copy.Insert(0, DateTime.MinValue);

				if (copy[copy.Count - 1] == DateTime.MaxValue)
					copy.RemoveAt(copy.Count - 1);
				else
					copy.Add(DateTime.MaxValue);

                List<DateTime> copied = new List<DateTime>();
                for (int i=0; i<copy.Count; i+=2)
                {
                    DateTime currentStart = copy[i];
                    DateTime currentEnd = copy[i + 1];

                    if (currentEnd <= start)
                        continue;
                    if (currentStart >= end)
                        continue;

                    if (currentStart < start)
                        currentStart = start;
                    if (currentEnd > end)
                        currentEnd = end;

                    copied.Add(currentStart);
                    copied.Add(currentEnd);
                }
                // Assigned directly because the clipped pairs are already sorted and disjoint.
                result._internal = copied;
			}

			// Also rebuilds the read-only view, which otherwise would still wrap the list the
			// constructor created.
			result.OnChanged(EventArgs.Empty);
			
			return result;
		}

		private void OnChanged(EventArgs e)
		{
            // Ranges must wrap the current list. Without this, the list replaced in Not would stay
            // hidden behind the old view.
            _readOnlyInternal = _internal.AsReadOnly();
			if (Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// Determines whether any range in this TimeRanges contains the specified date.
		/// </summary>
		/// <param name="date">The range to try</param>
		/// <returns>True if some range from this collection contains the specified date</returns>
		public bool Contains(DateTime date)
		{
			for (int i = 0; i < _internal.Count; i+=2)
			{
				DateTime start = _internal[i];
				DateTime end   = _internal[i + 1];

				// Needed for zero-length ranges, where start equals end and the half-open test
				// below never matches.
				if (start == date)
					return true;
				if (start <= date && date < end)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether any range in this TimeRanges contains the specified range.
		/// </summary>
		/// <param name="start">The start of the range to try</param>
		/// <param name="end">The end of the range to try</param>
		/// <returns>True if some range from this collection contains the specified range</returns>
		public bool Contains(DateTime start, DateTime end)
		{
			for (int i = 0; i < _internal.Count; i+=2)
			{
				DateTime rangeStart = _internal[i];
				DateTime rangeEnd   = _internal[i + 1];

				// Both ends are inclusive, so a range equal to a stored range is contained.
				if (rangeStart <= start && end <= rangeEnd)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Determines whether any range in this TimeRanges intersects with the specified range.
		/// </summary>
		/// <param name="start">The start of the range to try</param>
		/// <param name="end">The end of the range to try</param>
		/// <returns>True if some range from this collection intersects with the specified range</returns>
		public bool Intersects(DateTime start, DateTime end)
		{
			for (int i = 0; i < _internal.Count; i+=2)
			{
				DateTime rangeStart = _internal[i];
				DateTime rangeEnd   = _internal[i + 1];

                // Half-open test: ranges that only touch, such as 1-3 and 3-5, do not intersect,
                // though Add would merge them.
                if((rangeStart <= start && start < rangeEnd) ||
                    (rangeStart < end && end <= rangeEnd) ||
                    (start <= rangeStart && rangeStart < end) ||
                    (start < rangeEnd && rangeEnd <= end))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the list of time range boundaries.
		/// </summary>
		/// <remarks>
		/// The collection contains pairs of subsequent dates defining the ranges. For example, the range from
		/// 6 to 8 and the range from 9 to 11 will be represented with one collection with four element - 6, 8, 9, 11. 
		/// </remarks>
        public IList<DateTime> Ranges
		{
			get { return _readOnlyInternal; }
		}

		/// <summary>
		/// Determines whether this time range is empty.
		/// </summary>
		/// <value><b>True</b> if no range is defined; <b>false</b> otherwise.</value>
		public bool IsEmpty
		{
			get { return _internal.Count == 0; }
		}
	}
}
