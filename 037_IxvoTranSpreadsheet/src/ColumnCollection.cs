/*
 * Exposes a worksheet's columns as a fixed-size, enumerable set of Column views and performs
 * column structure edits and hidden/outline navigation. Insert, Remove and Move follow one path:
 * open Worksheet.BeginInit, relocate cell and column storage, rewrite formula, object,
 * auto-filter, merged-cell and named-range references through a matching ChangeSheetRangesOn...
 * helper, shift styles and drawing anchors unless replaying from undo, then call UpdateCells,
 * raise the worksheet event where required and close with EndInit. Two lazily rebuilt caches,
 * hidden columns and outline levels, come from the column style regions and are dropped whenever
 * the worksheet finishes initialization or reports a column style change. A version counter bumped
 * after each edit makes live enumerators fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a collection of worksheet columns.
	/// </summary>
	public class ColumnCollection : IEnumerable<Column>
	{
		private Worksheet worksheet;
		/// <summary>
		/// Incremented after each Insert, Remove and successful Move; Enumerator compares it with
		/// its own snapshot to detect a change during iteration.
		/// </summary>
		private int version;
		/// <summary>
		/// Cached hidden columns as one scan line whose SegmentEnds alternate start (inclusive) and
		/// end (exclusive) positions; null when no columns are hidden or the cache was just
		/// cleared.
		/// </summary>
		private ScanLine hidden;
		/// <summary>
		/// True when hidden, firstVisible and lastVisible must be rebuilt by EnsureHidden before
		/// they are read.
		/// </summary>
		private bool hiddenDirty;
		/// <summary>
		/// Visible bounds set by EnsureHidden: firstVisible is the first column after a hidden run
		/// starting at 0, lastVisible is exclusive, the start of a hidden run reaching MaxColumn or
		/// else MaxColumn. When every column is hidden, firstVisible becomes MaxColumn and
		/// lastVisible 0, so lastVisible &lt; firstVisible marks that case.
		/// </summary>
		private int firstVisible, lastVisible;
		/// <summary>
		/// Cached outline boundaries as start/end pairs whose Tag holds a level: on a start entry
		/// it is that run's level, on an end entry it is the level of whatever follows (0 for a
		/// gap).
		/// </summary>
		private ScanLine outlines;
		private bool outlinesDirty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnCollection"/> class.
		/// </summary>
		/// <param name="worksheet">The worksheet.</param>
		internal ColumnCollection(Worksheet worksheet)
		{
			Worksheet = worksheet;
			// Both caches start dirty so the first query builds them.
			hiddenDirty = true;
			outlinesDirty = true;

			// Both handlers only clear the caches; rebuilding waits until a navigation call needs
			// them, so a burst of style changes costs at most one rebuild per later query.
			Worksheet.InitializationCompleted += (s, e) =>
			{
				// hidden must be cleared here because EnsureHidden only assigns it when it finds
				// exactly one merged scan line, so without this a stale value would survive a
				// rebuild.
				hidden = null;
				hiddenDirty = true;
				outlines = null;
				outlinesDirty = true;
			};

			Worksheet.NotifyColumnStyleChanged += (s, e) =>
			{
				hidden = null;
				hiddenDirty = true;
				outlines = null;
				outlinesDirty = true;
			};
		}

		/// <summary>
		/// Rebuilds hidden, firstVisible and lastVisible when hiddenDirty is set; every visibility
		/// and navigation query calls it first.
		/// </summary>
		private void EnsureHidden()
		{
			if (!hiddenDirty)
				return;

			// A style hides a column either explicitly through IsHidden or through a width of
			// exactly zero.
			var regions =
                from r in Worksheet.Styles.GetColumnRegions()
				let s = (ColumnStyle)r.Data
				where (s.IsHidden.GetValueOrDefault() ||
					(s.Width != null && s.Width.Amount == 0))
				select r;

			PlainRegion merged = null;
			foreach (var region in regions)
				if (merged == null)
					merged = region;
				else
					merged = PlainRegion.Union(merged, region);

			// Only a merged region with exactly one scan line is taken; otherwise hidden keeps its
			// prior value, which the invalidation handlers have reset to null.
			if (merged != null && merged.ScanLines.Count == 1)
				hidden = merged.ScanLines[0];

			// Defaults describe a sheet with every column visible: the range [0, MaxColumn).
			firstVisible = 0; lastVisible = Constants.MaxColumn;
			// Touching segments are joined: when one segment's end equals the next one's start
			// both inner entries are removed, so ends 2,5,5,8 become 2,8 and GetNext and
			// GetPrevious need only one jump to cross a hidden run.
			if (hidden != null)
			{
				// remove some artifacts
				for (int i = 0; i < hidden.SegmentEnds.Count - 2; )
					if (hidden.SegmentEnds[i + 1].Pos == hidden.SegmentEnds[i + 2].Pos)
						hidden.SegmentEnds.RemoveRange(i + 1, 2);
					else
						i += 2;

				// A hidden run starting at 0 pushes firstVisible to its end, and one ending at
				// MaxColumn pulls lastVisible back to its start; hidden [0,2) and [250,MaxColumn)
				// give the visible range [2,250).
				if (hidden.SegmentEnds.Count > 0)
				{
					if (hidden.SegmentEnds[0].Pos == firstVisible)
						firstVisible = hidden.SegmentEnds[1].Pos;

					int lastHidden = hidden.SegmentEnds.Count - 1;
					if (hidden.SegmentEnds[lastHidden].Pos == lastVisible)
						lastVisible = hidden.SegmentEnds[lastHidden - 1].Pos;
				}
			}

			// Marked clean only after the bounds are recomputed, so an exception above leaves the
			// cache dirty for the next call.
			hiddenDirty = false;
		}

		/// <summary>
		/// Rebuilds the outline cache when outlinesDirty is set, from every column style region
		/// that carries a non-null OutlineLevel, tagging each cloned start and end entry with that
		/// region's level.
		/// </summary>
		private void EnsureOutlines()
		{
			if (!outlinesDirty)
				return;

			var regions =
                from r in Worksheet.Styles.GetColumnRegions()
                where ((ColumnStyle)r.Data).OutlineLevel != null
                select r;

            // A new scan line is built on every rebuild, so outlines is never null after this
            // method, even with no outline styles; the outline walkers index into it directly.
            outlines = new ScanLine();

			foreach (var region in regions)
				if (region != null && region.ScanLines.Count == 1)
				{
					// Value cannot fail here because the query above kept only regions with a
					// non-null OutlineLevel.
					int outline = ((ColumnStyle)region.Data).OutlineLevel.Value;

					var scan = region.ScanLines[0];
					// Scan line entries come in start/end pairs, so k steps by two and k+1 is the
					// matching end.
					for (int k = 0; k < scan.SegmentEnds.Count; k += 2)
					{
						var clipStart = scan.SegmentEnds[k].Clone();
						clipStart.Tag = outline;
						outlines.SegmentEnds.Add(clipStart);

						var clipEnd = scan.SegmentEnds[k + 1].Clone();
						clipEnd.Tag = outline;
						outlines.SegmentEnds.Add(clipEnd);
					}
				}

			// Entries from all regions are put in column order; ties at one position are ordered
			// by Start, which decides whether an end or a start comes first where two runs touch.
			outlines.SegmentEnds.Sort(
				delegate(SegmentEnd a, SegmentEnd b)
				{
					if (a.Pos != b.Pos)
						return a.Pos.CompareTo(b.Pos);
					else
						return a.Start.CompareTo(b.Start);
				});

			// Pairing pass over the sorted list read as start,end,start,end: a is the end of the
			// current run and b the start of the next. Touching runs with the same level are fused
			// by removing a and b; otherwise a's Tag is rewritten to the level that begins right
			// after it, the next run's level when they touch, else 0. Example: level 1 on [2,4)
			// and level 2 on [4,6) leaves the end at 4 tagged 2.
			for (int i = 0; i < outlines.SegmentEnds.Count - 2; )
			{
				var a = outlines.SegmentEnds[i + 1];
				var b = outlines.SegmentEnds[i + 2];
				if (a.Pos == b.Pos && (int)a.Tag == (int)b.Tag)
					outlines.SegmentEnds.RemoveRange(i + 1, 2);
				else
				{
                    if (a.Pos == b.Pos)
                        a.Tag = b.Tag;
                    else
                        a.Tag = 0;

					i += 2;
				}
			}

			// The final end has nothing after it, so its level is 0; GetNextOutline reports this
			// when leaving the last run.
			if (outlines.SegmentEnds.Count > 0)
				outlines.SegmentEnds[outlines.SegmentEnds.Count - 1].Tag = 0;

			outlinesDirty = false;
		}

		/// <summary>
		/// Gets the first not hidden column index.
		/// </summary>
		internal int GetFirst()
		{
			// Starting from -1 makes column 0 the first candidate; a hidden run at the start is
			// skipped, so hidden [0,3) gives 3.
			return GetNext(-1);
		}

		/// <summary>
		/// Gets the last not hidden column index.
		/// </summary>
		internal int GetLast()
		{
			// Starting from Count makes Count-1 the first candidate, so with no hidden trailing
			// columns the result is MaxColumn-1.
			return GetPrevious(Count);
		}

		internal int GetNext(int column)
		{
			return GetNext(column, true);
		}

		/// <summary>
		/// Returns the first visible column after column. With checkBounds the result is clamped to
		/// lastVisible-1 and stays inside the visible range; without it the result may reach
		/// MaxColumn, one past the last column.
		/// </summary>
		internal int GetNext(int column, bool checkBounds)
		{
			EnsureHidden();

            // Every column is hidden, so there is no visible neighbour and the upper bound itself
            // is returned.
            if (lastVisible < firstVisible)
            {
                if (checkBounds)
                    return Constants.MaxColumn - 1;
                else
                    return Constants.MaxColumn;
            }

			// Example with hidden [3,6): GetNext(2) tries 3, finds it inside the run and returns
			// 6; GetNext(6) returns 7.
			int next = column + 1;
            if (checkBounds)
                next = Math.Min(next, lastVisible - 1);

			if (hidden == null)
				return next;

			// Segments are checked in order and at most one jump is made, which suffices because
			// EnsureHidden joined touching runs.
			for (int i = 0; i < hidden.SegmentEnds.Count; i += 2)
			{
				int start = hidden.SegmentEnds[i].Pos;
				int end = hidden.SegmentEnds[i + 1].Pos;
				if (start <= next && next < end)
				{
					next = end;

                    if (checkBounds)
                        next = Math.Min(next, lastVisible - 1);

					return next;
				}
			}

			return next;
		}

		internal int GetPrevious(int column)
		{
			return GetPrevious(column, true);
		}

		/// <summary>
		/// Returns the nearest visible column before column. With checkBounds the result never goes
		/// below firstVisible; without it the result may be -1.
		/// </summary>
		internal int GetPrevious(int column, bool checkBounds)
		{
			EnsureHidden();

            // Every column is hidden, so the lower bound, 0 or -1, is returned.
            if (lastVisible < firstVisible)
            {
                if (checkBounds)
                    return 0;
                else
                    return -1;
            }

			// Example with hidden [3,6): GetPrevious(6) tries 5, finds it inside the run and
			// returns 2.
			int prev = column - 1;
            if (checkBounds)
                prev = Math.Max(prev, firstVisible);

			if (hidden == null)
				return prev;

			// Segments are scanned from the last one backwards, jumping to the column just before
			// the containing run.
			for (int i = hidden.SegmentEnds.Count - 2; i >= 0; i -= 2)
			{
				int start = hidden.SegmentEnds[i].Pos;
				int end = hidden.SegmentEnds[i + 1].Pos;
				if (start <= prev && prev < end)
				{
					prev = start - 1;

                    if (checkBounds)
                        prev = Math.Max(prev, firstVisible);

					return prev;
				}
			}

			return prev;
		}

		/// <summary>
		/// Counts every hidden column by summing end minus start over all segments; hidden [1,3)
		/// and [7,8) give 2 + 1 = 3, and no hidden columns give 0.
		/// </summary>
		internal int GetSegmentLength()
		{
			EnsureHidden();

			if (hidden == null)
				return 0;

			int total = 0;
			for (int i = 0; i < hidden.SegmentEnds.Count; i += 2)
			{
				int start = hidden.SegmentEnds[i].Pos;
				int end = hidden.SegmentEnds[i + 1].Pos;
				
				total += end - start;
			}

			return total;
		}

		/// <summary>
		/// Counts hidden columns inside the inclusive range from..to by clipping each segment to
		/// [from, to+1); a reversed range counts 0. Example: segments [1,3) and [7,8) with from 2
		/// and to 7 give 1 + 1 = 2.
		/// </summary>
		internal int GetSegmentLength(int from, int to)
		{
			EnsureHidden();

			if (hidden == null)
				return 0;

			if (to < from)
				return 0;

			int total = 0;
			for (int i = 0; i < hidden.SegmentEnds.Count; i += 2)
			{
				int start = hidden.SegmentEnds[i].Pos;
				int end = hidden.SegmentEnds[i + 1].Pos;

				// Math.Max(0, ...) drops segments lying wholly outside the range, whose clipped
				// length would be negative.
				total +=
					Math.Max(0,
						Math.Min(end, to + 1) -
						Math.Max(from, start));
			}

			return total;
		}

		internal bool IsHidden(int column)
		{
			EnsureHidden();

			if (hidden == null)
				return false;

			for (int i = 0; i < hidden.SegmentEnds.Count; i += 2)
			{
				int start = hidden.SegmentEnds[i].Pos;
				int end = hidden.SegmentEnds[i + 1].Pos;
				// The early break relies on segments being in ascending order: once column lies
				// before a segment's start, no later segment can contain it.
				if (start <= column && column < end)
					return true;
				else if (column < start)
					break;
			}

			return false;
		}

		/// <summary>
		/// From -1 the result is the start of the first outlined run, or -1 when no column has an
		/// outline level.
		/// </summary>
		internal int GetFirstOutline()
		{
			return GetNextOutline(-1);
		}

		internal int GetFirstOutline(out int outlineLevel)
		{
			return GetNextOutline(-1, out outlineLevel);
		}

		/// <summary>
		/// From Count the first branch of GetPreviousOutline applies, giving the last column of the
		/// last outlined run.
		/// </summary>
		internal int GetLastOutline()
		{
			return GetPreviousOutline(Count);
		}

		internal int GetLastOutline(out int outlineLevel)
		{
			return GetPreviousOutline(Count, out outlineLevel);
		}

		internal int GetNextOutline(int column)
		{
			int outline;
			return GetNextOutline(column, out outline);
		}

		/// <summary>
		/// Returns the next position after column where the outline level changes, with the level
		/// that takes effect there; -1 and level 0 once column is at or past the last run's end.
		/// Example with level 1 on [3,6): from -1 it gives 3 and level 1, from 3 it gives 6 and
		/// level 0, from 6 it gives -1.
		/// </summary>
		internal int GetNextOutline(int column, out int outlineLevel)
		{
			EnsureOutlines();

			int next = column;
			for (int i = 0; i < outlines.SegmentEnds.Count; i += 2)
			{
				int start = outlines.SegmentEnds[i].Pos;
				int end = outlines.SegmentEnds[i + 1].Pos;
				// Column lies before this run, so the run's start is the next change and carries
				// the run's own level.
				if (next < start)
				{
					outlineLevel = (int)outlines.SegmentEnds[i].Tag;
					return start;
				}
				else if (start <= next && next < end)
				{
					outlineLevel = (int)outlines.SegmentEnds[i + 1].Tag;
					return end;
				}
			}

			outlineLevel = 0;
			return -1;
		}

		internal int GetPreviousOutline(int column)
		{
			int outline;
			return GetPreviousOutline(column, out outline);
		}

		/// <summary>
		/// Walks outline boundaries backwards. Example with level 1 on [3,6): from Count it gives 5
		/// and level 1, from 5 it gives 2 and level 0, from 2 it gives -1.
		/// </summary>
		internal int GetPreviousOutline(int column, out int outlineLevel)
		{
			EnsureOutlines();

			int prev = column;
			// At or past the last run's end the answer is the last outlined column, with that
			// run's level read from its start entry.
			if (outlines.SegmentEnds.Count > 0)
			{
				var end = outlines.SegmentEnds[outlines.SegmentEnds.Count - 1];
				if (prev >= end.Pos)
				{
					outlineLevel = (int)outlines.SegmentEnds[outlines.SegmentEnds.Count - 2].Tag;
					return end.Pos - 1;
				}
			}
            
			for (int i = outlines.SegmentEnds.Count - 2; i >= 0; i -= 2)
			{
				int start = outlines.SegmentEnds[i].Pos;
				int end = outlines.SegmentEnds[i + 1].Pos;
				// Inside a run the result is the column before its start; the level comes from the
				// preceding pair's start entry, or 0 when this is the first run.
				if (start <= prev && prev < end)
				{
					if (i > 0)
						outlineLevel = (int)outlines.SegmentEnds[i - 2].Tag;
					else
						outlineLevel = 0;

					return start - 1;
				}
			}

			// A column before the first run or in a gap between runs matches no pair and gets -1
			// with level 0.
			outlineLevel = 0;
			return -1;
		}
        
        #region IEnumerable<Column> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<Column> GetEnumerator()
        {
            // Each enumerator snapshots version at creation.
            return new Enumerator(this);
        }

        /// <summary>
        /// Provides enumeration of the columns in the collection.
        /// </summary>
        private class Enumerator : IEnumerator<Column>
        {
            /// <summary>
            /// Walks indexes 0..Count-1 through the collection's indexer, so each read of Current
            /// builds a new Column view.
            /// </summary>
            private ColumnCollection list;
            private int version;
            private int index;

            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerator"/> class.
            /// </summary>
            /// <param name="list">The collection.</param>
            public Enumerator(ColumnCollection list)
            {
                this.list = list;
                this.version = list.version;
                index = -1;
            }

            /// <summary>
            /// Releases any unmanaged resources used by this object.
            /// </summary>
            public void Dispose()
            {
            }

            /// <summary>
            /// Advances the enumerator to the next element of the collection.
            /// </summary>
            public bool MoveNext()
            {
                // Fails once Insert, Remove or a successful Move has run since creation; Reset
                // does not refresh the snapshot, so a reset enumerator still fails after such a
                // change.
                if (version != list.version)
                    throw new InvalidOperationException("The collection has changed");

                index++;
                // Always walks all MaxColumn positions, used or not, because Count is constant.
                return (index < list.Count);
            }

            /// <summary>
            /// Sets the enumerator to its initial position, which is before the first element in the collection.
            /// </summary>
            public void Reset()
            {
                index = -1;
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            object IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public Column Current
            {
                get 
                {
                    // Current is only valid after a MoveNext that returned true.
                    if (index == -1)
                        throw new InvalidOperationException("Enumeration not yet started");

                    if (index >= list.Count)
                        throw new InvalidOperationException("Enumeration ended");

                    return list[index]; 
                }
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

        /// <summary>
        /// Gets the number of available columns.
        /// </summary>
        public int Count
        {
            // The fixed column limit, not the number of used columns; Insert and Remove never
            // change it.
            get { return Constants.MaxColumn; }
        }

        /// <summary>
        /// Gets the <see cref="Column"/> with the specified index.
        /// </summary>
        public Column this[int index]
        {
            get
            {
                // Each access returns a new Column for this worksheet and index; index must be
                // below Count.
                if (index >= Count)
                    throw new IndexOutOfRangeException("The column index is greater than or equal to the maximum allowed value (255)");

                return new Column(Worksheet, index);
            }
        }

        /// <summary>
        /// Gets column range.
        /// </summary>
        /// <param name="left">The left column index.</param>
        /// <param name="right">The right column index.</param>
        public ColumnRange this[int left, int right]
        {
            get
            {
                // Both ends must be below Count and left must not exceed right; left equal to
                // right gives a one-column range.
                if (left >= Count || right >= Count)
                    throw new IndexOutOfRangeException("One of the column indexes is greater than or equal to the maximum allowed value (255)");

                if (left > right)
                    throw new ArgumentException("The left column must be less than the right one");

                return new ColumnRange(Worksheet, left, right);
            }
        }
        
        #region Structure insertion

        /// <summary>
        /// Performs structure insertion.
        /// </summary>
        /// <param name="index">The insert position.</param>
        public void Insert(int index)
        {
            Insert(index, 1);
        }

        /// <summary>
        /// Performs structure insertion.
        /// </summary>
        /// <param name="index">The insert position.</param>
        /// <param name="count">The number of columns to insert.</param>
        public void Insert(int index, int count)
        {
            // Public calls never come from undo, so styles and drawing objects are shifted as
            // well.
            Insert(index, count, false);
        }

        /// <summary>
        /// Performs structure insertion.
        /// </summary>
        /// <param name="index">The insert position.</param>
        /// <param name="count">The number of columns to insert.</param>
        /// <param name="fromUndo">if set to <c>true</c> performed from undo.</param>
        internal void Insert(int index, int count, bool fromUndo)
        {
            // Besides the argument checks, the sum of CellStorage.Columns and count must not
            // exceed MaxColumn, or the insert is refused before anything changes.
            if (count <= 0)
                throw new ArgumentOutOfRangeException(Resources.InvalidInsertCount);

            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException(Resources.InvalidInsertColumn);

			if (Worksheet.CellStorage.Columns + count > Constants.MaxColumn)
				throw new InvalidOperationException(Resources.ColumnCountLimit);

			// BeginInit opens a bracket closed by EndInit at the end of the method; every storage
			// and reference change happens inside it.
			Worksheet.BeginInit();

            // collect updated cells to reevaluate dependencies
            HashSet<CellRef> updated = new HashSet<CellRef>();
            // updated collects the positions of moved cells and refUpdated the cells whose
            // contents or references changed; both go to UpdateCells.
            HashSet<CellStorage> refUpdated = new HashSet<CellStorage>();

            // move cells to free space for new columns
            var cells =
				from cell in Worksheet.CellStorage
				orderby cell.Column descending
				select cell;

			// Cells are handled from the rightmost column down, so each destination column+count
			// has already been vacated before a cell is written there. The CellRef added to
			// updated is read before Column is changed, so it is the old position.
			foreach (var cell in cells)
				if (cell.Column >= index)
				{
					Worksheet.CellStorage[cell.Column + count, cell.Row] = cell;
                    Worksheet.CellStorage[cell.Column, cell.Row] = null;
                    updated.Add(cell.CellRef);
                    refUpdated.Add(cell);

                    cell.Column += count;
				}

			// Column attribute records shift the same way, rightmost first, so a record is never
			// written over one not yet moved.
			var columns =
				from column in Worksheet.ColumnStorage
				orderby column.Index descending
				select column;

			// shift column attributes to free space for new columns
			foreach (var column in columns)
				if (column.Index >= index)
				{
					Worksheet.ColumnStorage[column.Index] = null;
					Worksheet.ColumnStorage[column.Index + count] = column;
					column.Index += count;
				}

            // update formula references
            foreach (var cell in Worksheet.Workbook.GetData())
            {
                // Every formula in the workbook is rewritten; an unqualified reference counts as
                // local only when the formula's cell is on this worksheet, so such references on
                // other sheets stay as they are. Object references below follow the same rule.
                if (cell.RefactorReferences(r => ChangeSheetRangesOnColumnsInserted(
                    index, count, r, cell.Worksheet == Worksheet)))
                    refUpdated.Add(cell);
            }

			// update object references to moved cells
			foreach (var obj in Worksheet.Workbook.GetObjects())
				obj.RefactorReferences(r => ChangeSheetRangesOnColumnsInserted(
                    index, count, r, obj.Worksheet == Worksheet));

			// The auto-filter range is shifted first and handed to RefactorRange, whose return
			// value travels to RaiseColumnsInserted.
			object worksheetUndoChange = null;
			if (Worksheet.AutoFilterMode)
			{
				CellRef copy = ChangeSheetRangesOnColumnsInserted(
					index, count, Worksheet.AutoFilter.Range.CellRef, true);

				worksheetUndoChange = Worksheet.AutoFilter.RefactorRange(
					true /* insert */, false /* copy autofilter */,
					index, count, copy);
			}

            // Merged ranges always belong to this sheet, while named ranges are workbook-wide and
            // pass localRange false, so they move only when they name this worksheet.
            foreach (var range in Worksheet.MergedCells)
                range.CellRef = ChangeSheetRangesOnColumnsInserted(index, count, range.CellRef, true);

            foreach (var range in Worksheet.Workbook.NamedRanges)
                range.CellRef = ChangeSheetRangesOnColumnsInserted(index, count, range.CellRef, false);

            // The four banded sets are created only when a ColumnsInserted handler needs them;
            // otherwise Styles.InsertRight receives null for them.
            HashSet<PlainRegion> evenBandedModified = null;
            HashSet<PlainRegion> evenBandedInserted = null;
            HashSet<PlainRegion> oddBandedModified = null;
            HashSet<PlainRegion> oddBandedInserted = null;
            // Styles are shifted only for direct calls; when replaying from undo they are left as
            // they are.
            if (!fromUndo)
            {
                if (Worksheet.ShouldRaiseColumnsInserted())
                {
                    evenBandedModified = new HashSet<PlainRegion>();
                    evenBandedInserted = new HashSet<PlainRegion>();
                    oddBandedModified = new HashSet<PlainRegion>();
                    oddBandedInserted = new HashSet<PlainRegion>();
                }

                Worksheet.Styles.InsertRight(0, Constants.MaxRow, index, count,
                    evenBandedModified, evenBandedInserted, oddBandedModified, oddBandedInserted);
            }

            // Drawing objects anchored at or after index move right by count, again only outside
            // undo.
            if (!fromUndo)
            {
                // shift drawing objects
                foreach (var obj in Worksheet.Drawing.Objects)
                    if (obj.FromColumn >= index)
                        obj.FromColumn += count;
            }

            // ColumnsInserted is raised on every insert, with the banded sets null when nobody
            // asked for them.
            Worksheet.UpdateCells(updated, refUpdated, null);
            Worksheet.RaiseColumnsInserted(index, count, evenBandedModified,
                evenBandedInserted, oddBandedModified, oddBandedInserted, worksheetUndoChange);

			Worksheet.EndInit();

			// Bumped last so live enumerators fail on their next MoveNext.
			version++;
        }

        /// <summary>
        /// Returns cellRef adjusted for inserting count columns at index. A reference naming
        /// another sheet, an unnamed one when localRange is false, and whole-row references are
        /// returned unchanged. Each corner at or right of index moves by count, clamped to
        /// MaxColumn-1, so a range spanning index grows: columns 1..3 with 2 inserted at 2 become
        /// 1..5, and with 2 inserted at 1 become 3..5.
        /// </summary>
        private CellRef ChangeSheetRangesOnColumnsInserted(int index, int count, CellRef cellRef, bool localRange)
        {
            if (!string.IsNullOrEmpty(cellRef.SheetRef))
            {
                if (!Utilities.SameName(cellRef.SheetRef, Worksheet.Name))
                    return cellRef;
            }
            else if (!localRange)
                return cellRef;

            if (cellRef.IsWholeRow)
                return cellRef;

            // A range lying wholly left of index is unaffected.
            if (cellRef.Right >= index)
            {
                CellIndex from = cellRef.TopLeft;
                CellIndex to = cellRef.BottomRight;

                if (from.Column >= index)
                    from = new CellIndex(
                        Math.Min(from.Column + count, Constants.MaxColumn - 1), from.ColumnAbsolute,
                        from.Row, from.RowAbsolute);

                if (to.Column >= index)
                    to = new CellIndex(
                        Math.Min(to.Column + count, Constants.MaxColumn - 1), to.ColumnAbsolute,
                        to.Row, to.RowAbsolute);

                return new CellRef(from, to, cellRef.SheetRef, cellRef.RefType);
            }

            return cellRef;
        }
        #endregion

        #region Structure removal

        /// <summary>
        /// Performs structure removal.
        /// </summary>
        /// <param name="index">The remove position.</param>
        public void Remove(int index)
        {
            Remove(index, 1);
        }

        /// <summary>
        /// Performs structure removal.
        /// </summary>
        /// <param name="index">The remove position.</param>
        /// <param name="count">The number of columns to remove.</param>
        public void Remove(int index, int count)
        {
            Remove(index, count, false);
        }

        /// <summary>
        /// Performs structure removal.
        /// </summary>
        /// <param name="index">The remove position.</param>
        /// <param name="count">The number of columns to remove.</param>
        /// <param name="fromUndo">if set to <c>true</c> performed from undo.</param>
        internal void Remove(int index, int count, bool fromUndo)
        {
            // Removes count columns starting at index; the same validation, bracket and reference
            // path as Insert, with old values recorded for the event.
            if (count <= 0)
                throw new ArgumentOutOfRangeException(Resources.InvalidRemoveCount);

            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException(Resources.InvalidRemoveColumn);

            Worksheet.BeginInit();

            // find removed cells and styles
            var removedCells = (
                from cell in Worksheet.CellStorage
                    where cell.Column >= index && cell.Column < index + count
                    select cell).ToList();
            // Both lists are built before any storage changes, so they keep the cells and column
            // records of columns index..index+count-1 for UpdateCells and the event.
            var removedColumns = (
                from column in Worksheet.ColumnStorage
                    where column.Index >= index && column.Index < index + count
                    select column).ToList();

            // collect updated cells to reevaluate dependencies
            HashSet<CellRef> updated = new HashSet<CellRef>();
            // Removed cells are placed in refUpdated from the start, next to cells changed later.
            HashSet<CellStorage> refUpdated = new HashSet<CellStorage>(removedCells);

            // adjust remaning cells
            var cells =
				from cell in Worksheet.CellStorage
				orderby cell.Column ascending
				select cell;

            // In ascending order each cell at or right of index is cleared from its slot, and one
            // at index+count or beyond is stored count columns to the left, in a slot this pass
            // has already cleared. Example: removing 2 at index 3 moves a cell in column 6 to 4
            // and drops one in column 4.
            foreach (var cell in cells)
                if (cell.Column >= index)
                {
                    Worksheet.CellStorage[cell.Column, cell.Row] = null;
                    if (cell.Column - count >= index)
                    {
                        Worksheet.CellStorage[cell.Column - count, cell.Row] = cell;
                        updated.Add(cell.CellRef);
                        refUpdated.Add(cell);
                        cell.Column -= count;
                    }
                }

            // adjust remaning column attributes
			var columns =
				from column in Worksheet.ColumnStorage
				orderby column.Index ascending
				select column;

            // Column attribute records follow the same ascending clear-and-shift rule.
            foreach (var column in columns)
                if (column.Index >= index)
                {
                    Worksheet.ColumnStorage[column.Index] = null;
                    if (column.Index - count >= index)
                    {
                        Worksheet.ColumnStorage[column.Index - count] = column;
                        column.Index -= count;
                    }
                }

            // update formula references
            var refs = new List<Pair<CellStorage, object>>();
            // oldData is captured before RefactorReferences, so each changed cell is reported in
            // refs with its prior data.
            foreach (var cell in Worksheet.Workbook.GetData())
            {
                object oldData = cell.Data;
                if (cell.RefactorReferences(r => ChangeSheetRangesOnColumnsRemoved(
                    index, count, r, cell.Worksheet == Worksheet)))
                {
                    refs.Add(new Pair<CellStorage, object>(cell, oldData));
                    refUpdated.Add(cell);
                }
            }

            // update object references
            var objRefs = new List<Pair<InteractiveObject, object>>();
            foreach (var obj in Worksheet.Workbook.GetObjects())
            {
                // Only objects whose RefactorReferences returned non-null content are recorded,
                // paired with that content.
                object oldContent = obj.RefactorReferences(
                    r => ChangeSheetRangesOnColumnsRemoved(index, count, r, obj.Worksheet == Worksheet));

                if (oldContent != null)
                    objRefs.Add(new Pair<InteractiveObject, object>(obj, oldContent));
            }

            // The shifted auto-filter range is handed to RefactorRange; its return value goes to
            // RaiseColumnsRemoved.
            object undoAutoFilter = null;
			if (Worksheet.AutoFilterMode)
			{
				CellRef copy = ChangeSheetRangesOnColumnsRemoved(
					index, count, Worksheet.AutoFilter.Range.CellRef, true);

				undoAutoFilter = Worksheet.AutoFilter.RefactorRange(
					false /* remove */, false /* copy autofilter */,
					index, count, copy);
			}

            List<Pair<CellRange, CellRef>> mergedRanges = new List<Pair<CellRange,CellRef>>();
            List<Pair<int, CellRange>> removedRanges = new List<Pair<int, CellRange>>();

            // Manual index: a merged range that still fits is rewritten, recorded with its old
            // reference, and i advances; one whose columns were all removed gets an invalid
            // reference, is recorded with its position and removed through DoRemove, and i is not
            // advanced.
            for (int i = 0; i < Worksheet.MergedCells.Count; )
            {
                CellRange range = Worksheet.MergedCells[i];
                CellRef newCell = ChangeSheetRangesOnColumnsRemoved(index, count, range.CellRef, true);
                if (range.CellRef != newCell)
                {
                    if (newCell.IsValid)
                    {
                        mergedRanges.Add(new Pair<CellRange, CellRef>(range, range.CellRef));
                        range.CellRef = newCell;
                        ++i;
                    }
                    else
                    {
                        removedRanges.Add(new Pair<int, CellRange>(i, range));
                        Worksheet.MergedCells.DoRemove(i, range);
                    }
                }
                else
                    ++i;
            }

            var namedRanges = new List<Pair<NamedRange, CellRef>>();

            // Named ranges whose reference changes are recorded with their old reference; an
            // invalid result is stored, not removed.
            foreach (var range in Worksheet.Workbook.NamedRanges)
            {
                CellRef newCell = ChangeSheetRangesOnColumnsRemoved(
                    index, count, range.CellRef, false);

                if (range.CellRef != newCell)
                {
                    namedRanges.Add(new Pair<NamedRange, CellRef>(range, range.CellRef));
                    range.CellRef = newCell;
                }
            }

            // Queried once and reused for the banded sets, the annotation list and the decision
            // whether ColumnsRemoved is raised.
            bool shouldRaiseEvents = Worksheet.ShouldRaiseColumnsRemoved();
            HashSet<PlainRegion> evenBandedModified = null;
            HashSet<PlainRegion> evenBandedInserted = null;
            HashSet<PlainRegion> oddBandedModified = null;
            HashSet<PlainRegion> oddBandedInserted = null;
            if (!fromUndo)
            {
                if (shouldRaiseEvents)
                {
                    evenBandedModified = new HashSet<PlainRegion>();
                    evenBandedInserted = new HashSet<PlainRegion>();
                    oddBandedModified = new HashSet<PlainRegion>();
                    oddBandedInserted = new HashSet<PlainRegion>();
                }
                
                Worksheet.Styles.RemoveLeft(0, Constants.MaxRow, index, count,
                    evenBandedModified, evenBandedInserted, oddBandedModified, oddBandedInserted);
            }

            List<CellAnnotation> removedAnns = null;
            if (!fromUndo)
            {
                if (shouldRaiseEvents)
                    removedAnns = new List<CellAnnotation>();

                // Annotations are copied into a separate list first because Drawing.Remove is
                // called while walking them. Only CellAnnotation objects are adjusted: those
                // anchored at or after index+count move left by count, those anchored in the
                // removed block are removed and, when events are raised, listed.
                var anns = new List<CellAnnotation>();
                foreach (var obj in Worksheet.Drawing.Objects)
                    if (obj is CellAnnotation)
                        anns.Add((CellAnnotation)obj);
                
                foreach (var obj in anns)
                {
                    if (obj.FromColumn >= index)
                    {
                        if (obj.FromColumn - count >= index)
                            obj.FromColumn -= count;
                        else
                        {
                            Worksheet.Drawing.Remove(obj);

                            if (shouldRaiseEvents)
                                removedAnns.Add(obj);
                        }
                    }
                }
            }

            // ColumnsRemoved is raised only when ShouldRaiseColumnsRemoved allowed it, carrying
            // everything recorded above.
            Worksheet.UpdateCells(updated, refUpdated, removedCells);
            if (shouldRaiseEvents)
                Worksheet.RaiseColumnsRemoved(index, count, removedCells, removedColumns,
                    refs, objRefs, mergedRanges, removedRanges, namedRanges, 
                    evenBandedModified, evenBandedInserted, oddBandedModified, oddBandedInserted, 
                    removedAnns, undoAutoFilter);

            Worksheet.EndInit();

            version++;
        }

        /// <summary>
        /// Returns cellRef adjusted for removing count columns at index, with the same sheet and
        /// whole-row filters as the insert case. Corners right of the removed block move left by
        /// count; a left corner inside the block snaps to index and a right corner inside it snaps
        /// to index-1. Example: columns 2..5 with 2 removed at 3 become 2..3.
        /// </summary>
        private CellRef ChangeSheetRangesOnColumnsRemoved(int index, int count, CellRef cellRef, bool localRange)
        {
            if (!string.IsNullOrEmpty(cellRef.SheetRef))
            {
                if (!Utilities.SameName(cellRef.SheetRef, Worksheet.Name))
                    return cellRef;
            }
            else if (!localRange)
                return cellRef;

            if (cellRef.IsWholeRow)
                return cellRef;

            if (cellRef.Right >= index)
            {
                CellIndex from = cellRef.TopLeft;
                CellIndex to = cellRef.BottomRight;

                if (from.Column >= index)
                {
                    if (from.Column >= index + count)
                        from = new CellIndex(
                            from.Column - count,
                            from.ColumnAbsolute,
                            from.Row, from.RowAbsolute);
                    else
                        from = new CellIndex(
                            index,
                            from.ColumnAbsolute, 
                            from.Row, from.RowAbsolute);
                }

                if (to.Column >= index + count)
                    to = new CellIndex(
                        to.Column - count,
                        to.ColumnAbsolute,
                        to.Row, to.RowAbsolute);
                else
                    to = new CellIndex(
                        index - 1,
                        to.ColumnAbsolute, 
                        to.Row, to.RowAbsolute);

                // A range wholly inside the removed block ends with to before from, e.g. 3..4
                // becomes 3..2, and is returned as invalid while keeping its sheet name.
                if (to.Column < from.Column)
                    return CellRef.Invalid.RenameSheet(cellRef.SheetRef);

                return new CellRef(from, to, cellRef.SheetRef, cellRef.RefType);
            }

            return cellRef;
        }
        #endregion

        #region Structure moving

        /// <summary>
        /// Performs structure moving.
        /// </summary>
        /// <param name="index">The index of the first column to move.</param>
        /// <param name="target">The target index.</param>
        public void Move(int index, int target)
        {
            Move(index, 1, target);
        }

        /// <summary>
        /// Performs structure moving.
        /// </summary>
        /// <param name="index">The index of the first column to move.</param>
        /// <param name="count">The number of columns to move.</param>
        /// <param name="target">The target index.</param>
        public bool Move(int index, int count, int target)
        {
            return Move(index, count, target, false);
        }

        /// <summary>
        /// Performs structure moving.
        /// </summary>
        /// <param name="index">The index of the first column to move.</param>
        /// <param name="count">The number of columns to move.</param>
        /// <param name="target">The target index.</param>
        /// <param name="fromUndo">if set to <c>true</c> performed from undo.</param>
        internal bool Move(int index, int count, int target, bool fromUndo)
        {
            // Moves count columns starting at index so they sit before the column now at target;
            // target may equal Count, meaning after the last column. Returns false when nothing
            // moves.
            if (count <= 0)
                throw new ArgumentOutOfRangeException(Resources.InvalidMoveCount);

            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException(Resources.InvalidMoveSource);

            if (target < 0 || target > Count)
                throw new IndexOutOfRangeException(Resources.InvalidMoveTarget);

            // A target inside [index, index+count] leaves every column where it is, so nothing
            // changes and no version bump happens.
            if (index <= target && target <= index + count)
                return false;

            Worksheet.BeginInit();

            // collect updated cells to reevaluate dependencies
            HashSet<CellRef> updated = new HashSet<CellRef>();
            HashSet<CellStorage> refUpdated = new HashSet<CellStorage>();

            // from..to (exclusive) is the span whose columns change position: from the lower of
            // index and target up to target when moving right, or up to index+count when moving
            // left. Moving 2 columns at 1 to 5 gives the span 1..4.
            int from = (index < target) ? index : target;
            int to = (index < target) ? target : index + count;

            var cells = from cell in Worksheet.CellStorage
                    where cell.Column >= @from && cell.Column < to
                    select cell;
            // ToList freezes the query; without it each foreach below would rerun the filter
            // against storage that is being changed.
            cells = cells.ToList();

            // Three passes: clear every old slot, compute every new column, then store. Doing it
            // cell by cell would let a moved cell overwrite one not yet moved where source and
            // destination overlap.
            foreach (var cell in cells)
            {
                Worksheet.CellStorage[cell.Column, cell.Row] = null;
                updated.Add(cell.CellRef);
                refUpdated.Add(cell);
            }
            foreach (var cell in cells)
                cell.Column = MovedCellIndex(cell.Column, index, count, target);
            foreach (var cell in cells)
                Worksheet.CellStorage[cell.Column, cell.Row] = cell;

            // Column records are frozen and moved with the same three passes.
            var columns = 
				(from column in Worksheet.ColumnStorage
					where column.Index >= @from && column.Index < to
					select column).ToList();

            foreach (var column in columns)
                Worksheet.ColumnStorage[column.Index] = null;
            foreach (var column in columns)
                column.Index = MovedCellIndex(column.Index, index, count, target);
            foreach (var column in columns)
                Worksheet.ColumnStorage[column.Index] = column;

            // update formula references
            var refs = new List<Pair<CellStorage, object>>();
            foreach (var cell in Worksheet.Workbook.GetData())
            {
                object oldData = cell.Data;
                if (cell.RefactorReferences((r) => ChangeSheetRangesOnColumnsMoved(
                    index, count, target, r, cell.Worksheet == Worksheet)))
                {
                    refs.Add(new Pair<CellStorage, object>(cell, oldData));
                    refUpdated.Add(cell);
                }
            }

            // update object references
            var objRefs = new List<Pair<InteractiveObject, object>>();
            foreach (var obj in Worksheet.Workbook.GetObjects())
            {
                object oldContent = obj.RefactorReferences((r) => ChangeSheetRangesOnColumnsMoved(
                    index, count, target, r, obj.Worksheet == Worksheet));

                if (oldContent != null)
                    objRefs.Add(new Pair<InteractiveObject, object>(obj, oldContent));
            }

			object undoAutoFilter = null;
			if (Worksheet.AutoFilterMode)
			{
				CellRef from1 = Worksheet.AutoFilter.Range.CellRef;
				CellRef from2 = ChangeSheetRangesOnColumnsMoved(
					index, count, target, from1, true);

				// If the move cut through the filter range its width would change, so
				// CellRef.Invalid is passed to RefactorRange instead.
				if (from2.Width != from1.Width)
					from2 = CellRef.Invalid;

				undoAutoFilter = Worksheet.AutoFilter.RefactorRange(
					true /* insert */, true /* move autofilter */,
					index, count, from2);
			}

            List<Pair<CellRange, CellRef>> mergedRanges = new List<Pair<CellRange, CellRef>>();

            // Merged ranges are rewritten in place and none is removed, unlike Remove.
            foreach (var range in Worksheet.MergedCells)
            {
                CellRef newCell = ChangeSheetRangesOnColumnsMoved(
                    index, count, target, range.CellRef, true);
                if (range.CellRef != newCell)
                {
                    mergedRanges.Add(new Pair<CellRange, CellRef>(range, range.CellRef));
                    range.CellRef = newCell;
                }
            }

            var namedRanges = new List<Pair<NamedRange, CellRef>>();

            foreach (var range in Worksheet.Workbook.NamedRanges)
            {
                CellRef newCell = ChangeSheetRangesOnColumnsMoved(
                    index, count, target, range.CellRef, false);

                if (range.CellRef != newCell)
                {
                    namedRanges.Add(new Pair<NamedRange, CellRef>(range, range.CellRef));
                    range.CellRef = newCell;
                }
            }

            // Queried once for the banded sets and for raising ColumnsMoved.
            bool shouldRaiseEvents = Worksheet.ShouldRaiseColumnsMoved();
            HashSet<PlainRegion> evenBandedModified = null;
            HashSet<PlainRegion> evenBandedInserted = null;
            HashSet<PlainRegion> oddBandedModified = null;
            HashSet<PlainRegion> oddBandedInserted = null;
            if (!fromUndo)
            {
                if (shouldRaiseEvents)
                {
                    evenBandedModified = new HashSet<PlainRegion>();
                    evenBandedInserted = new HashSet<PlainRegion>();
                    oddBandedModified = new HashSet<PlainRegion>();
                    oddBandedInserted = new HashSet<PlainRegion>();
                }

                Worksheet.Styles.MoveHorizontal(index, count, target,
                    evenBandedModified, evenBandedInserted, oddBandedModified, oddBandedInserted);
            }

            // Every drawing object's FromColumn is remapped with the same rule as cells.
            if (!fromUndo)
            {
                // move drawing objects
                foreach (var obj in Worksheet.Drawing.Objects)
                    obj.FromColumn = MovedCellIndex(obj.FromColumn, index, count, target);
            }

            Worksheet.UpdateCells(updated, refUpdated, null);

            if (shouldRaiseEvents)
                Worksheet.RaiseColumnsMoved(index, count, target, refs, objRefs, 
                    mergedRanges, namedRanges, evenBandedModified, evenBandedInserted, 
                    oddBandedModified, oddBandedInserted, undoAutoFilter);

            Worksheet.EndInit();

            version++;

            return true;
        }

        /// <summary>
        /// Maps a column to its position after moving count columns from 'from' to before 'to'.
        /// Columns outside [min(from,to), max(to, from+count)) keep their index; moved columns
        /// shift by toMove, and those they pass over shift by count the other way. Example: from 1,
        /// count 2, to 5: columns 1,2 become 3,4 and 3,4 become 1,2; from 5, count 2, to 1: columns
        /// 5,6 become 1,2 and 1..4 become 3..6.
        /// </summary>
        private int MovedCellIndex(int index, int from, int count, int to)
        {
            int firstMoved = (from < to) ? from : to;
            if (index < firstMoved)
                return index;

            int firstUnmoved = (from < to) ? to : from + count;
            if (index >= firstUnmoved)
                return index;

            // toMove is the distance the moved block travels: 5-(1+2)=2 and 1-5=-4 in the examples
            // above.
            int toMove = (from < to) ? (to - (from + count)) : (to - from);
            int restMoved = (from < to) ? -count : count;

            if (index >= from && index < from + count)
                return index + toMove;
            else
                return index + restMoved;
        }

        /// <summary>
        /// Decides how a reference follows a move. After the sheet and whole-row filters, a
        /// reference covering the whole affected span or lying wholly outside it is unchanged.
        /// Otherwise, in order: one inside the moved block moves with it; one partly over the moved
        /// block is clipped to that overlap and moved; one straddling target keeps its larger side;
        /// any other is remapped at both ends.
        /// </summary>
        private CellRef ChangeSheetRangesOnColumnsMoved(int index, int count, int target, CellRef cellRef, bool localRange)
        {
            if (!string.IsNullOrEmpty(cellRef.SheetRef))
            {
                if (!Utilities.SameName(cellRef.SheetRef, Worksheet.Name))
                    return cellRef;
            }
            else if (!localRange)
                return cellRef;

            if (cellRef.IsWholeRow)
                return cellRef;

            int from = index < target ? index : target;
            int to = index < target ? target : index + count;

            // Moving 2 columns at 1 to 5 gives the span 1..4; a reference 0..6 covers it and keeps
            // its columns, since the move only reorders what lies inside it.
            if (cellRef.Left <= from && cellRef.Right >= to - 1)
                return cellRef;

            if (cellRef.Right < from || cellRef.Left >= to)
                return cellRef;

            if (index <= cellRef.Left && cellRef.Right <= index + count - 1)
            {
                return new CellRef(
                    new CellIndex(MovedCellIndex(cellRef.Left, index, count, target), cellRef.TopLeft.ColumnAbsolute,
                        cellRef.Top, cellRef.TopLeft.RowAbsolute),
                    new CellIndex(MovedCellIndex(cellRef.Right, index, count, target), cellRef.BottomRight.ColumnAbsolute,
                        cellRef.Bottom, cellRef.BottomRight.RowAbsolute),
                    cellRef.SheetRef);
            }
            else if (cellRef.Left <= index + count - 1 && index <= cellRef.Right)
            {
                // Partial overlap with the moved block keeps only the overlapping columns. Moving
                // columns 1..2 to 5, a reference 0..1 keeps column 1, which maps to 3.
                return new CellRef(
                    new CellIndex(MovedCellIndex(Math.Max(cellRef.Left, index), index, count, target), cellRef.TopLeft.ColumnAbsolute,
                        cellRef.Top, cellRef.TopLeft.RowAbsolute),
                    new CellIndex(MovedCellIndex(Math.Min(cellRef.Right, index + count - 1), index, count, target), cellRef.BottomRight.ColumnAbsolute,
                        cellRef.Bottom, cellRef.BottomRight.RowAbsolute),
                    cellRef.SheetRef);
            }
            else if (cellRef.Left < target && target <= cellRef.Right)
            {
                // Target falls inside the reference: toLeft and toRight measure each side and the
                // larger one survives. Moving column 1 to 5, reference 3..6 has toLeft 2 and
                // toRight 1, so 3..4 is kept and maps to 2..3.
                int toLeft = target - cellRef.Left;
                int toRight = cellRef.Right - target;
                if (toLeft > toRight)
                    return new CellRef(
                        new CellIndex(MovedCellIndex(cellRef.Left, index, count, target), cellRef.TopLeft.ColumnAbsolute,
                            cellRef.Top, cellRef.TopLeft.RowAbsolute),
                        new CellIndex(MovedCellIndex(target - 1, index, count, target), cellRef.BottomRight.ColumnAbsolute,
                            cellRef.Bottom, cellRef.BottomRight.RowAbsolute),
                        cellRef.SheetRef);
                else
                    return new CellRef(
                        new CellIndex(MovedCellIndex(target, index, count, target), cellRef.TopLeft.ColumnAbsolute,
                            cellRef.Top, cellRef.TopLeft.RowAbsolute),
                        new CellIndex(MovedCellIndex(cellRef.Right, index, count, target), cellRef.BottomRight.ColumnAbsolute,
                            cellRef.Bottom, cellRef.BottomRight.RowAbsolute),
                        cellRef.SheetRef);
            }
            else
            {
                // Here the reference lies inside the span, clear of the moved block and not
                // straddling target, so every column in it shifts by the same amount.
                return new CellRef(
                        new CellIndex(MovedCellIndex(cellRef.Left, index, count, target), cellRef.TopLeft.ColumnAbsolute,
                            cellRef.Top, cellRef.TopLeft.RowAbsolute),
                        new CellIndex(MovedCellIndex(cellRef.Right, index, count, target), cellRef.BottomRight.ColumnAbsolute,
                            cellRef.Bottom, cellRef.BottomRight.RowAbsolute),
                        cellRef.SheetRef);
            }
        }
        #endregion

        /// <summary>
        /// Gets the column segments.
        /// </summary>
        internal List<SegmentEnd> Segments
        {
            // Returns the cached hidden segment ends without calling EnsureHidden, so it reflects
            // the last rebuild and is null once the cache has been cleared or when no columns are
            // hidden.
            get 
            {
                if (hidden != null)
                    return hidden.SegmentEnds; 

                return null;
            }
        }

        /// <summary>
        /// Gets the number of column segments.
        /// </summary>
        internal int SegmentCount
        {
            // Counts entries, two per hidden segment, not segments; like Segments it reads the
            // cache without refreshing it.
            get
            {
                if (hidden != null)
                    return hidden.SegmentEnds.Count;

                return 0;
            }
        }

        /// <summary>
        /// Gets the worksheet.
        /// </summary>
        internal Worksheet Worksheet
        {
            get { return worksheet; }
            // Set only by the constructor through this private setter.
            private set { worksheet = value; }
        }
    }
}
