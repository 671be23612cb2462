/*
 * Keeps a set of time ranges as one flat list of DateTime values, where each even index is a start
 * and the next odd index is its end. The list stays sorted as long as only these methods change
 * it. Add merges every pair that overlaps or touches the new range into one pair. Remove trims,
 * splits or drops pairs, and GetComplement builds a new set from the gaps inside a window. Every
 * mutator, Clear included, goes through OnChanged, which refreshes the read-only view and raises
 * Changed.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	sealed class TimeRangeSet
	{
        EventHandler changed;

        internal TimeRangeSet()
        {
            ranges = new List<DateTime>(); 
            readonlyRanges = ranges.AsReadOnly();
        }

        /// <summary>
        /// Gets the list of date and time range boundaries.
        /// </summary>
        public IList<DateTime> Ranges
        {
            get { return readonlyRanges; }
        }

        /// <summary>
        /// Gets whether the set contains no ranges.
        /// </summary>
        public bool IsEmpty
        {
            get { return ranges.Count == 0; }
        }

        public void Add(DateTime start, DateTime end)
        {
            DateTime s = start;
            DateTime e = end;
            int first = -1;
            int last = -1;
            int pos;

            for (int i = 0; i < ranges.Count; i += 2)
            {
                DateTime rangeStart = ranges[i];
                DateTime rangeEnd = ranges[i + 1];

                // Closed-interval test, so a pair that only touches the new range is merged too:
                // adding 10–12 to [8–10] leaves the single pair 8–12.
                if (rangeStart <= e && rangeEnd >= s)
                {
                    // first is the start index of the first overlapping pair and last is the end
                    // index of the last one; because pairs are sorted and disjoint, the
                    // overlapping pairs form one contiguous block.
                    if (first == -1)
                        first = i;
                    last = i + 1;

                    if (rangeStart < s)
                        s = rangeStart;
                    if (rangeEnd > e)
                        e = rangeEnd;
                }
            }

            if (first != -1)
            {
                // Removing at first again and again deletes last - first + 1 items, since each
                // removal shifts the next boundary down into that slot.
                for (int i = first; i <= last; i++)
                    ranges.RemoveAt(first);
            }

            pos = ranges.Count;
            // Insert the merged pair before the first boundary later than its end, which keeps the
            // order; when no boundary is later, pos stays at Count and the pair is appended.
            for (int i = 0; i < ranges.Count; i++)
            {
                if (ranges[i] > e)
                {
                    pos = i;
                    break;
                }
            }
            ranges.Insert(pos, s);
            ranges.Insert(pos + 1, e);

            OnChanged(EventArgs.Empty);
        }

        public void Remove(DateTime start, DateTime end)
        {
            for (int i = 0; i < ranges.Count; )
            {
                DateTime s = ranges[i];
                DateTime e = ranges[i + 1];

                // Inclusive test: a pair that only touches the removed span passes, but the trim
                // branches then write back the value it already had, so it stays unchanged.
                if (s <= end && e >= start)
                {
                    // remove range if it lies within the removed one
                    if (start <= s && e <= end)
                    {
                        // Both calls use index i because the end slides into i once the start is
                        // gone; i is not advanced, so the pair that moved into i is checked next.
                        ranges.RemoveAt(i);
                        ranges.RemoveAt(i);
                        continue;
                    }

                    // split range in two if it is a superset
                    if (s < start && end < e)
                    {
                        // Split: removing 10–12 from 8–14 turns it into 8–10 and 12–14, and i then
                        // skips both new pairs.
                        ranges[i + 1] = start;
                        ranges.Insert(i + 2, end);
                        ranges.Insert(i + 3, e);
                        i += 4;
                        continue;
                    }

                    // Partial overlap: pull the end back to start, or push the start forward to
                    // end.
                    if (s < start)
                        ranges[i + 1] = start;
                    else if (e > end)
                        ranges[i] = end;
                }

                i += 2;
            }

            // Changed fires whether or not any pair was touched.
            OnChanged(EventArgs.Empty);
        }

        public void Clear()
        {
            this.ranges.Clear();
            OnChanged(EventArgs.Empty);
        }

        public TimeRangeSet GetComplement(DateTime start, DateTime end)
        {
            TimeRangeSet result = new TimeRangeSet();

            // make a copy
            List<DateTime> r = new List<DateTime>();
            // Works on a copy so that this set's own list is left untouched.
            for (int i = 0; i < this.ranges.Count; i++)
            {
                r.Add(this.ranges[i]);
            }

            // With no ranges stored, the whole window is one gap.
            if (r.Count == 0)
            {
                result.Add(start, end);
            }
            else
            {
                // Shifting by one boundary turns ranges into gaps: [8–10, 12–14] becomes [Min,8,
                // 10,12, 14,Max], whose pairs are the gaps. If the first range already starts at
                // MinValue, its start is dropped instead, because no gap comes before it.
                if (r[0] == DateTime.MinValue) r.RemoveAt(0);
                else r.Insert(0, DateTime.MinValue);

                if (r[r.Count - 1] == DateTime.MaxValue) r.RemoveAt(r.Count - 1);
                else r.Add(DateTime.MaxValue);

                // the set of allowed ranges
                List<DateTime> allowed = new List<DateTime>();

                // compute the negative
                for (int i = 0; i < r.Count; i += 2)
                {
                    DateTime s = r[i];
                    DateTime e = r[i + 1];

                    // Gaps that lie outside the window are skipped and the rest are clipped to it;
                    // with the example above and the window 9–13, only 10–12 remains.
                    if (e <= start || s >= end)
                        continue;

                    if (s < start)
                        s = start;
                    if (e > end)
                        e = end;

                    allowed.Add(s);
                    allowed.Add(e);
                }

                // The clipped list replaces the new set's storage directly, bypassing Add, and the
                // OnChanged call below is what rebuilds the view to match it.
                result.ranges = allowed;
            }

            result.OnChanged(EventArgs.Empty);
            return result;
        }

        void OnChanged(EventArgs e)
        {
            // A new wrapper is taken because GetComplement swaps the list object itself, and a
            // wrapper over the old list would not follow that change.
            readonlyRanges = ranges.AsReadOnly();

            if (this.changed != null)
                this.changed(this, e);
        }

        public bool Contains(DateTime date)
        {
            for (int i = 0; i < ranges.Count; i += 2)
            {
                DateTime start = ranges[i];
                DateTime end = ranges[i + 1];

                // This check matters only for an empty pair whose start equals its end; otherwise
                // ends are exclusive, so 10:00 is not inside 8:00–10:00.
                if (start == date)
                    return true;
                if (start <= date && date < end)
                    return true;
            }

            return false;
        }

        public bool Contains(DateTime start, DateTime end)
        {
            for (int i = 0; i < this.ranges.Count; i += 2)
            {
                DateTime rangeStart = this.ranges[i];
                DateTime rangeEnd = this.ranges[i + 1];

                // True only when a single pair covers the whole span, ends included; a span that
                // crosses a gap is not contained.
                if (rangeStart <= start && end <= rangeEnd)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Walks backwards so that removals do not shift pairs not yet visited. Ranges that only
        /// touch are kept. Like Add and Remove, this raises the Changed event.
        /// </summary>
        public void RemoveOverlapping(DateTime start, DateTime end)
        {
            for (int i = ranges.Count - 2; i >= 0; i -= 2)
            {
                DateTime rangeStart = ranges[i];
                DateTime rangeEnd = ranges[i + 1];
                if (start < rangeEnd && rangeStart < end)
                {
                    ranges.Remove(ranges[i + 1]);
                    ranges.Remove(ranges[i]);
                }
            }

            OnChanged(EventArgs.Empty);
        }

        public bool Intersects(DateTime start, DateTime end)
        {
            for (int i = 0; i < ranges.Count; i += 2)
            {
                DateTime rangeStart = ranges[i];
                DateTime rangeEnd = ranges[i + 1];

                // Strict comparisons, so a span that only touches a pair, such as 10–12 against
                // 8–10, does not intersect.
                if (start < rangeEnd && rangeStart < end)
                    return true;
            }

            return false;
        }

        internal event EventHandler Changed
        {
            // Compare-and-swap loop: the combined delegate is published only if the field still
            // holds the snapshot it was built from, and it is rebuilt and retried if another
            // thread changed the field in between.
            add
            {
                EventHandler handler = this.changed;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.changed, newHandler, snapshot);
                } while ((object)handler != (object)snapshot);
            }
            remove
            {
                EventHandler handler = this.changed;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.changed, newHandler, snapshot);
                } while ((object)handler != (object)snapshot);
            }
        }

        /// <summary>
        /// Mutable storage in start, end order; readonlyRanges is the wrapper that Ranges returns,
        /// and it is replaced in OnChanged.
        /// </summary>
        List<DateTime> ranges;
        IList<DateTime> readonlyRanges;
	}
}
