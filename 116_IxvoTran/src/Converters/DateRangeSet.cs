/*
 * Keeps a set of date ranges as a flat list of start/end pairs, ordered by time, and offers ways
 * to merge ranges in, cut ranges out, clear the set, and query it. Add merges overlapping or
 * touching ranges, and Remove trims or splits them, so the stored pairs do not overlap. Each
 * change ends in OnChanged, which rebuilds the read-only snapshot returned by Ranges and raises
 * Changed. Intersect builds a new set from the gaps between stored ranges, clipped to the
 * requested span.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Converters
{
    internal sealed class DateRangeSet
    {
        private EventHandler changed;
        /// <summary>
        /// Even positions hold range starts and odd positions hold range ends, so every loop reads
        /// entries at index and index + 1 and steps by two.
        /// </summary>
        private List<DateTime> dates;
        /// <summary>
        /// Snapshot copied from dates at the last OnChanged, so later edits to dates do not show
        /// through Ranges until the next change.
        /// </summary>
        private IList<DateTime> readOnlyDates;

        internal DateRangeSet()
        {
            this.dates = new List<DateTime>();
            this.readOnlyDates = new ReadOnlyCollection<DateTime>(this.dates.ToArray());
        }

        /// <summary>
        /// Widens the new range with every stored range it overlaps or touches, removes those
        /// ranges, then inserts the widened pair in order. For example, with [1,3,5,7], Add(2,4)
        /// absorbs 1..3 into 1..4, skips 5..7, and gives [1,4,5,7]; Add(3,5) touches both and gives
        /// [1,7].
        /// </summary>
        public void Add(
            DateTime start, 
            DateTime end)
        {
            DateTime newStart = start;
            DateTime newEnd = end;
            int firstIndex = -1;
            int lastIndex = -1;

            int insertIndex;
            int index = 0;
            DateTime rangeStart, rangeEnd;

            while (index < this.dates.Count)
            {
                rangeStart = this.dates[index];
                rangeEnd = this.dates[index + 1];

                if (rangeStart <= newEnd)
                {
                    if (rangeEnd >= newStart)
                    {
                        if (firstIndex == -1)
                        {
                            firstIndex = index;
                        }

                        lastIndex = index + 1;

                        if (rangeStart < newStart)
                        {
                            newStart = rangeStart;
                        }

                        if (rangeEnd > newEnd)
                        {
                            newEnd = rangeEnd;
                        }
                    }
                }

                index = index + 2;
            }

            // Overlapping ranges sit next to each other in the sorted list, so removing lastIndex
            // - firstIndex + 1 entries at firstIndex takes out exactly the absorbed pairs.
            if (firstIndex != -1)
            {
                for (int i = firstIndex;
                     i <= lastIndex;
                     i++)
                {
                    this.dates.RemoveAt(firstIndex);
                }
            }

            insertIndex = this.dates.Count;
            int position = 0;

            // The first stored date after newEnd must be the start of a range once merging is
            // done, so insertIndex lands on a pair boundary.
            while (position < this.dates.Count)
            {
                if (this.dates[position] > newEnd)
                {
                    insertIndex = position;
                    break;
                }

                position++;
            }

            this.dates.Insert(insertIndex, newStart);
            this.dates.Insert(insertIndex + 1, newEnd);

            this.OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Cuts start..end out of each range it meets. A range inside the span is dropped. A range
        /// that holds the span is split in two. A range that sticks out on one side is trimmed.
        /// OnChanged is raised even if nothing matched.
        /// </summary>
        public void Remove(
			DateTime start, 
			DateTime end)
        {
            int index = 0;
            DateTime rangeStart, rangeEnd;

            while (index < this.dates.Count)
            {
                rangeStart = this.dates[index];
                rangeEnd = this.dates[index + 1];

                if (rangeStart <= end)
                {
                    if (rangeEnd >= start)
                    {
                        if (start <= rangeStart &&
                            rangeEnd <= end)
                        {
                            this.dates.RemoveAt(
                                index + 1);
                            
                            this.dates.RemoveAt(
                                index);

                            // No index step here, because the next pair has shifted down into the
                            // removed slots.
                            continue;
                        }

                        // Splitting, for example, 1..10 by 4..6 makes [1,4,6,10]; index moves past
                        // both new pairs.
                        if (rangeStart < start &&
                            rangeEnd > end)
                        {
                            this.dates[index + 1] =
                                start;

                            this.dates.Insert(
                                index + 2,
                                end);

                            this.dates.Insert(
                                index + 3,
                                rangeEnd);

                            index = index + 4;

                            continue;
                        }

                        // Only one side sticks out here, so either the end is pulled back to start
                        // or the start is pushed forward to end.
                        if (rangeStart < start)
                        {
                            this.dates[index + 1] = start;
                        }
                        else if (rangeEnd > end)
                        {
                            this.dates[index] = end;
                        }

                        index = index + 2;
                        continue;
                    }
                }

                index = index + 2;
            }

            this.OnChanged(EventArgs.Empty);
        }

        public void Clear()
        {
            this.dates.Clear();
            this.OnChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Returns a new set holding the parts of start..end that no stored range covers. It flips
        /// the stored list into gaps by adding or removing DateTime.MinValue at the front and
        /// DateTime.MaxValue at the back, then clips each gap to the span. An empty set gives back
        /// the whole span.
        /// </summary>
        public DateRangeSet Intersect(
			DateTime start, 
			DateTime end)
        {
            DateRangeSet result = 
                new DateRangeSet();

            List<DateTime> inverted = 
                new List<DateTime>(this.dates);

            if (inverted.Count == 0)
            {
                result.Add(start, end);
            }
            else 
            {
                // A set starting at MinValue has no gap before it, so the leading bound is dropped
                // rather than doubled.
                if (inverted[0] == DateTime.MinValue)
                {
                    inverted.RemoveAt(0);
                }
                else
                {
                    inverted.Insert(0, DateTime.MinValue);
                }

                if (inverted[inverted.Count - 1] == DateTime.MaxValue)
                {
                    inverted.RemoveAt(inverted.Count - 1);
                }
                else
                {
                    inverted.Add(DateTime.MaxValue);
                }

                List<DateTime> clipped = 
                    new List<DateTime>();

                for (int i = 0;
                     i < inverted.Count;
                     i += 2)
                {
                    DateTime gapStart =
                        inverted[i];

                    DateTime gapEnd =
                        inverted[i + 1];

                    // Gaps that only touch the span at a single point are skipped, so no
                    // zero-length pairs are produced.
                    if (gapEnd <= start ||
                        gapStart >= end)
                    {
                        continue;
                    }

                    if (gapStart < start)
                    {
                        gapStart = start;
                    }

                    if (gapEnd > end)
                    {
                        gapEnd = end;
                    }

                    clipped.Add(gapStart);
                    clipped.Add(gapEnd);
                }

                // Assigned straight to the new set's list; the OnChanged call below then rebuilds
                // its snapshot.
                result.dates = clipped;
            }

            result.OnChanged(EventArgs.Empty);

            return result;
        }


        /// <summary>
        /// Takes a fresh snapshot before notifying, so handlers reading Ranges see the new state.
        /// </summary>
        private void OnChanged(EventArgs e)
        {
            this.readOnlyDates = 
                new ReadOnlyCollection<DateTime>(this.dates.ToArray());

            if (this.changed != null)
            {
                this.changed(this, e);
            }
        }

        public bool Contains(DateTime date)
        {
            return this.Contains(date, false);
        }

        /// <summary>
        /// A date equal to a range start is always inside. The end is inside only when includeEnd
        /// is true, so 1..3 contains 3 only with includeEnd.
        /// </summary>
        public bool Contains(DateTime date, bool includeEnd)
        {
            int index = 0;

            DateTime rangeStart, 
                rangeEnd;

            while (index < this.dates.Count)
            {
                rangeStart = this.dates[index];
                rangeEnd = this.dates[index + 1];

                if (rangeStart == date)
                {
                    return true;
                }

                if (rangeStart <= date)
                {
                    if (includeEnd ?
                        date <= rangeEnd :
                        date < rangeEnd)
                    {
                        return true;
                    }
                }

                index = index + 2;
            }

            return false;
        }


        /// <summary>
        /// True only when a single stored range spans all of start..end.
        /// </summary>
        public bool Covers(DateTime start, DateTime end)
        {
            int index = 0;

            DateTime rangeStart, 
                rangeEnd;

            while (index < this.dates.Count)
            {
                rangeStart = this.dates[index];
                rangeEnd = this.dates[index + 1];

                if (rangeStart <= start &&
					end <= rangeEnd)
                {
                    return true;
                }

                index = index + 2;
            }

            return false;
        }


        public bool Overlaps(DateTime start, DateTime end)
        {
            int index = 0;
            DateTime rangeStart, rangeEnd;

            while (index < this.dates.Count)
            {
                rangeStart = this.dates[index];
                rangeEnd = this.dates[index + 1];

                // Ranges that merely touch do not count: 1..3 against 3..5 fails all four tests
                // because they use strict comparisons.
                if ((rangeStart <= start && start < rangeEnd) || 
					(rangeStart < end && end <= rangeEnd) ||
					(start <= rangeStart && rangeStart < end) ||
					(start < rangeEnd && rangeEnd <= end))
                {
                    return true;
                }

                index = index + 2;
            }

            return false;
        }

        public IList<DateTime> Ranges
        {
            get
            {
                return this.readOnlyDates;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return this.dates.Count == 0;
            }
        }

        /// <summary>
        /// Add and remove swap the delegate with compare-and-exchange and retry when another thread
        /// replaced it between the read and the swap, so concurrent subscriptions are not lost.
        /// </summary>
        internal event EventHandler Changed
            {
            add 
                {
                EventHandler current = this.changed;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.changed, combined, original);
                    }
                while (current != original);
                }
            remove 
                {
                EventHandler current = this.changed;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.changed, reduced, original);
                    }
                while (current != original);
                }
            }
    }
}
