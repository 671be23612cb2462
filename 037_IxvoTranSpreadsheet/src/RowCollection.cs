/*
 * Presents a worksheet's rows as a fixed-size collection and carries out row insertion, removal
 * and moving by shifting stored cells and row records, rewriting the cell references held by
 * workbook data, interactive objects, the autofilter, merged cells and named ranges, and shifting
 * styles and drawing objects. Hidden rows and outline levels are derived lazily from the
 * worksheet's row style regions into cached scan lines, which the navigation helpers read;
 * worksheet events mark those caches dirty. Each structural edit runs between Worksheet.BeginInit
 * and EndInit, reports its change and undo data through the worksheet's Raise methods, and bumps a
 * version counter that makes open enumerators throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Contains all rows of the worksheet that own the collection.
    /// </summary>
	public class RowCollection : IEnumerable<Row>, IEnumerable
	{
		/// <summary>
		/// Both caches start dirty, so the first navigation query builds them. The two event
		/// subscriptions are how later worksheet changes invalidate the caches.
		/// </summary>
		internal RowCollection(Worksheet worksheet)
		{
            Worksheet = worksheet;
            hiddenRowsDirty = true;
            outlineLevelDirty = true;

            Worksheet.InitializationCompleted += OnInitialized;
            Worksheet.NotifyRowStyleChanged += OnRowStyleChanged;
		}

        /// <summary>
        /// Performs calculations of the hidden rows in the worksheet.
        /// </summary>
        private void CalculateHiddenRows()
        {
            // The cached result is reused until OnInitialized or OnRowStyleChanged sets the flag
            // again.
            if (!hiddenRowsDirty)
            {
                return;
            }

            
            // A row counts as hidden when its style is flagged hidden or has a height of exactly
            // zero. A style with no height set does not match the height test.
            var regions = from r in Worksheet.Styles.GetRowRegions()
                          where ((RowStyle)r.Data).IsHidden.GetValueOrDefault() ||
                                (((RowStyle)r.Data).Height != null && ((RowStyle)r.Data).Height.Amount == 0)
                          select r;

            // Union folds every matching region into one region. It stays null when no row is
            // hidden.
            PlainRegion hidden = null;
            foreach (var region in regions)
            {
                if (hidden == null)
                {
                    hidden = region;
                }
                else
                {
                    hidden = PlainRegion.Union(hidden, region);
                }
            }

            // The hidden row list is taken from the union only when the union consists of exactly
            // one scan line.
            if (hidden != null && hidden.ScanLines.Count == 1)
            {
                hiddenRows = hidden.ScanLines[0];
            }

            // firstVisibleRow is inclusive and lastVisibleRow is exclusive. With nothing hidden,
            // the visible span is the full 0..MaxRow-1.
            firstVisibleRow = 0;
            lastVisibleRow = Constants.MaxRow;
            
            if (hiddenRows != null)
            {
                // Segment ends come in start/end pairs with exclusive ends. When one segment ends
                // on the row where the next starts, both inner markers are dropped, fusing the
                // two: [2,5) and [5,9) become [2,9). The index advances only when nothing was
                // fused, so a chain of touching segments collapses completely.
                for (int i = 0; i < hiddenRows.SegmentEnds.Count - 2; )
                {
                    if (hiddenRows.SegmentEnds[i + 1].Pos == hiddenRows.SegmentEnds[i + 2].Pos)
                    {
                        hiddenRows.SegmentEnds.RemoveRange(i + 1, 2);
                    }
                    else
                    {
                        i += 2;
                    }
                }

                if (hiddenRows.SegmentEnds.Count > 0)
                {
                    // A hidden block that starts at row 0 moves the first visible row to the
                    // block's end. For example, [0,3) gives firstVisibleRow 3.
                    if (hiddenRows.SegmentEnds[0].Pos == firstVisibleRow)
                    {
                        firstVisibleRow = hiddenRows.SegmentEnds[1].Pos;
                    }

                    // A hidden block that reaches MaxRow pulls the exclusive visible end back to
                    // its start. If every row is hidden, firstVisibleRow becomes MaxRow and
                    // lastVisibleRow becomes 0. GetNext and GetPrevious test for this inverted
                    // pair.
                    if (hiddenRows.SegmentEnds[hiddenRows.SegmentEnds.Count - 1].Pos == lastVisibleRow)
                    {
                        lastVisibleRow = hiddenRows.SegmentEnds[hiddenRows.SegmentEnds.Count - 2].Pos;
                    }
                }
            }

            hiddenRowsDirty = false;
        }

        /// <summary>
        /// Performs calculations of the rows with outline level in the worksheet.
        /// </summary>
        private void CalculateOutlineLevel()
        {
            // This uses the same dirty-flag caching as the hidden rows and is cleared by the same
            // two events.
            if (!outlineLevelDirty)
            {
                return;
            }

            // Only rows whose style sets an outline level take part.
            var regions = from r in Worksheet.Styles.GetRowRegions()
                          where ((RowStyle)r.Data).OutlineLevel != null
                          select r;

            // The marker list is rebuilt from scratch on every recomputation.
            outlineLevel = new ScanLine();
            foreach (var region in regions)
            {
                if (region == null)
                {
                    continue;
                }

                // The start and end of each segment in the region are cloned and tagged with the
                // region's outline level.
                if (region.ScanLines.Count == 1)
                {
                    int level = ((RowStyle)region.Data).OutlineLevel.Value;
                    ScanLine scanline = region.ScanLines[0];
                    for (int i = 0; i < scanline.SegmentEnds.Count; i += 2)
                    {
                        var segmentEndStart = scanline.SegmentEnds[i].Clone();
                        segmentEndStart.Tag = level;
                        outlineLevel.SegmentEnds.Add(segmentEndStart);

                        var segmentEndEnd = scanline.SegmentEnds[i + 1].Clone();
                        segmentEndEnd.Tag = level;
                        outlineLevel.SegmentEnds.Add(segmentEndEnd);
                    }
                }
            }

            // Sorting orders markers from all levels by row; ties on Pos are ordered by Start.
            outlineLevel.SegmentEnds.Sort((a, b) =>
                {
                    return a.Pos != b.Pos ? a.Pos.CompareTo(b.Pos) : a.Start.CompareTo(b.Start);
                });

            // The loop walks segment pairs: markers i and i+1 form one segment, and i+2 starts the
            // next. Touching segments of the same level are fused. Otherwise the end marker's tag
            // is rewritten to the level that follows it: the next segment's level if that segment
            // starts on the same row, else 0. Example with level 1 on [3,6) and level 2 on [6,9),
            // where the end at 6 sorts before the start at 6: the end at 6 becomes tag 2.
            for (int i = 0; i < outlineLevel.SegmentEnds.Count - 2; )
            {
                var end1 = outlineLevel.SegmentEnds[i + 1];
                var end2 = outlineLevel.SegmentEnds[i + 2];

                if (end1.Pos == end2.Pos && (int)end1.Tag == (int)end2.Tag)
                {
                    outlineLevel.SegmentEnds.RemoveRange(i + 1, 2);
                }
                else
                {
                    if (end1.Pos == end2.Pos)
                    {
                        end1.Tag = end2.Tag;
                    }
                    else
                    {
                        end1.Tag = 0;
                    }

                    i += 2;
                }
            }

            // The final end marker is always followed by rows without an outline level, so its tag
            // is 0; in the example, the end at 9 gets 0.
            if (outlineLevel.SegmentEnds.Count > 0)
            {
                outlineLevel.SegmentEnds[outlineLevel.SegmentEnds.Count - 1].Tag = 0;
            }

            outlineLevelDirty = false;
        }

        /// <summary>
        /// Starting from -1 makes row 0 the first candidate, so the result is the first visible
        /// row.
        /// </summary>
        internal int GetFirst()
        {
            return GetNext(-1);
        }

        /// <summary>
        /// Count is one past the last row, so the search begins at MaxRow-1 and returns the last
        /// visible row.
        /// </summary>
        internal int GetLast()
        {
            return GetPrevious(Count);
        }

        internal int GetNext(int row)
        {
            return GetNext(row, true);
        }

        /// <summary>
        /// Returns row+1, moved past any hidden block that contains it. With checkBounds the result
        /// is clamped to the last visible row, lastVisibleRow-1. Example with hidden [5,8):
        /// GetNext(4) first gives 5, which lies in the block, so the result is 8.
        /// </summary>
        internal int GetNext(int row, bool checkBounds)
        {
            CalculateHiddenRows();

            // When every row is hidden, the result is MaxRow-1 if bounded, or MaxRow, one past the
            // end, if not.
            if (lastVisibleRow < firstVisibleRow)
            {
                if (checkBounds)
                {
                    return Constants.MaxRow - 1;
                }
                else
                {
                    return Constants.MaxRow;
                }
            }

            int next = row + 1;
            if (checkBounds)
            {
                next = Math.Min(next, lastVisibleRow - 1);
            }

            if (hiddenRows == null)
            {
                return next;
            }

            // Only the hidden segment containing the candidate matters, and the candidate jumps to
            // that segment's exclusive end.
            for (int i = 0; i < hiddenRows.SegmentEnds.Count; i += 2)
            {
                int from = hiddenRows.SegmentEnds[i].Pos;
                int to = hiddenRows.SegmentEnds[i + 1].Pos;

                if (from <= next && next < to)
                {
                    next = to;

                    if (checkBounds)
                    {
                        next = Math.Min(next, lastVisibleRow - 1);
                    }

                    return next;
                }
            }

            return next;
        }

        internal int GetPrevious(int row)
        {
            return GetPrevious(row, true);
        }

        /// <summary>
        /// Mirrors GetNext. It takes row-1, clamps it to firstVisibleRow when bounded, then moves
        /// it just above a hidden block containing it. Example with hidden [5,8): GetPrevious(8)
        /// first gives 7, which is inside the block, so the result is 4.
        /// </summary>
        internal int GetPrevious(int row, bool checkBounds)
        {
            CalculateHiddenRows();
            
            // When every row is hidden, the result is 0 if bounded, or -1 if not.
            if (lastVisibleRow < firstVisibleRow)
            {
                if (checkBounds)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }

            int previous = row - 1;
            if (checkBounds)
            {
                previous = Math.Max(previous, firstVisibleRow);
            }

            if (hiddenRows == null)
            {
                return previous;
            }

            // Segments are scanned from the last one backward.
            for (int i = hiddenRows.SegmentEnds.Count - 2; i >= 0; i -= 2)
            {
                int from = hiddenRows.SegmentEnds[i].Pos;
                int to = hiddenRows.SegmentEnds[i + 1].Pos;

                if (from <= previous && previous < to)
                {
                    previous = from - 1;

                    if (checkBounds)
                    {
                        previous = Math.Max(previous, firstVisibleRow);
                    }

                    return previous;
                }
            }

            return previous;
        }

        /// <summary>
        /// Counts all hidden rows by summing each segment's exclusive length to - from. Returns 0
        /// when no row is hidden.
        /// </summary>
        internal int GetSegmentLength()
        {
            CalculateHiddenRows();

            if (hiddenRows == null)
            {
                return 0;
            }

            int length = 0;
            for (int i = 0; i < hiddenRows.SegmentEnds.Count; i += 2)
            {
                int from = hiddenRows.SegmentEnds[i].Pos;
                int to = hiddenRows.SegmentEnds[i + 1].Pos;

                length += to - from;
            }

            return length;
        }

        /// <summary>
        /// Counts hidden rows inside the inclusive range from..to by clipping each segment to it.
        /// Example with hidden [5,8), from 6 and to 10: Min(8, 11) - Max(6, 5) = 2, that is rows 6
        /// and 7. An inverted range gives 0.
        /// </summary>
        internal int GetSegmentLength(int from, int to)
        {
            CalculateHiddenRows();

            if (hiddenRows == null)
            {
                return 0;
            }

            if (to < from)
            {
                return 0;
            }

            int length = 0;
            for (int i = 0; i < hiddenRows.SegmentEnds.Count; i += 2)
            {
                int from1 = hiddenRows.SegmentEnds[i].Pos;
                int to1 = hiddenRows.SegmentEnds[i + 1].Pos;

                length += Math.Max(0, Math.Min(to1, to + 1) - Math.Max(from, from1));
            }

            return length;
        }

        /// <summary>
        /// Scans the sorted segments linearly and stops as soon as a segment starts below the row,
        /// since no later segment can contain it.
        /// </summary>
        internal bool IsHidden(int row)
        {
            CalculateHiddenRows();

            if (hiddenRows == null)
            {
                return false;
            }

            for (int i = 0; i < hiddenRows.SegmentEnds.Count; i += 2)
            {
                int from = hiddenRows.SegmentEnds[i].Pos;
                int to = hiddenRows.SegmentEnds[i + 1].Pos;

                if (from <= row && row < to)
                {
                    return true;
                }
                else if (row < from)
                {
                    break;
                }
            }

            return false;
        }

        internal int GetFirstOutline()
        {
            // Starting from -1 returns the first row where an outline level begins.
            return GetNextOutline(-1);
        }

        internal int GetFirstOutline(out int outlineLevel)
        {
            return GetNextOutline(-1, out outlineLevel);
        }

        internal int GetLastOutline()
        {
            // Starting at Count lets GetPreviousOutline step back to the last outlined row.
            return GetPreviousOutline(Count);
        }

        internal int GetLastOutline(out int outlineLevel)
        {
            return GetPreviousOutline(Count, out outlineLevel);
        }

        internal int GetNextOutline(int row)
        {
            int _outlineLevel;
            return GetNextOutline(row, out _outlineLevel);
        }

        /// <summary>
        /// Returns the next boundary strictly after row where the outline level changes, plus the
        /// level that starts there. With level 1 on [3,6) and level 2 on [6,9): from -1 it gives 3
        /// with level 1, from 3 it gives 6 with 2, from 6 it gives 9 with 0, and from 9 it gives -1
        /// with 0.
        /// </summary>
        internal int GetNextOutline(int row, out int outlineLevel)
        {
            CalculateOutlineLevel();

            int next = row;

            for (int i = 0; i < this.outlineLevel.SegmentEnds.Count; i += 2)
            {
                int from = this.outlineLevel.SegmentEnds[i].Pos;
                int to = this.outlineLevel.SegmentEnds[i + 1].Pos;

                // The row lies in a gap before this segment, so the segment's start is the next
                // boundary and its start tag is the level.
                if (next < from)
                {
                    outlineLevel = (int)this.outlineLevel.SegmentEnds[i].Tag;
                    return from;
                }

                // The row lies inside the segment, so its end is the next boundary and the
                // rewritten end tag gives the level that follows it.
                if (from <= next && next < to)
                {
                    outlineLevel = (int)this.outlineLevel.SegmentEnds[i + 1].Tag;
                    return to;
                }
            }

            // Past every marker: -1 signals that there is no further boundary.
            outlineLevel = 0;
            return -1;
        }

        internal int GetPreviousOutline(int row)
        {
            int _outlineLevel;
            return GetPreviousOutline(row, out _outlineLevel);
        }

        /// <summary>
        /// Steps upward. Returns the row just above the start of the outlined segment holding row,
        /// together with the level recorded on the segment before it. In the [3,6)/[6,9) example:
        /// from Count it gives 8 with level 2, from 8 it gives 5 with 1, from 5 it gives 2 with 0,
        /// and from 2 it gives -1.
        /// </summary>
        internal int GetPreviousOutline(int row, out int outlineLevel)
        {
            CalculateOutlineLevel();

            int previous = row;

            // Rows at or past the last end marker step back to the last outlined row (8 in the
            // example) and take the level of the last segment's start.
            if (this.outlineLevel.SegmentEnds.Count > 0)
            {
                var lastSegment = this.outlineLevel.SegmentEnds[this.outlineLevel.SegmentEnds.Count - 1];
                if (previous >= lastSegment.Pos)
                {
                    outlineLevel = (int)this.outlineLevel.SegmentEnds[this.outlineLevel.SegmentEnds.Count - 2].Tag;
                    return lastSegment.Pos - 1;
                }
            }

            for (int i = this.outlineLevel.SegmentEnds.Count - 2; i >= 0; i -= 2)
            {
                int from = this.outlineLevel.SegmentEnds[i].Pos;
                int to = this.outlineLevel.SegmentEnds[i + 1].Pos;

                if (from <= previous && previous < to)
                {
                    // The first segment has no earlier segment, so the level reported above it is
                    // 0.
                    if (i > 0)
                    {
                        outlineLevel = (int)this.outlineLevel.SegmentEnds[i - 2].Tag;
                    }
                    else
                    {
                        outlineLevel = 0;
                    }
                    return from - 1;
                }
            }

            outlineLevel = 0;
            return -1;
        }

        /// <summary>
        /// Provides an enumerator for the rows in the collection
        /// </summary>
		public IEnumerator<Row> GetEnumerator()
		{
			// Each call creates a fresh enumerator that snapshots the current version.
			return new CollectionEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new CollectionEnumerator(this);
		}

        /// <summary>
        /// Inserts single row at the specified index.
        /// </summary>
        /// <param name="index">Index of the inserted row.</param>
        public void Insert(int index)
        {
            Insert(index, 1);
        }

        /// <summary>
        /// Inserts specified count rows starting from the specified index.
        /// </summary>
        /// <param name="index">Index of the first of the inserted rows.</param>
        /// <param name="count">Number of rows to be inserted.</param>
        public void Insert(int index, int count)
        {
            Insert(index, count, false);
        }

        /// <summary>
        /// Shifts everything at or below index down by count rows. When fromUndo is true, the style
        /// shift and the drawing-object shift are skipped, but cells, row records and references
        /// are still moved. The change is always reported through RaiseRowsInserted.
        /// </summary>
        internal void Insert(int index, int count, bool fromUndo)
        {
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(Strings.ErrWrongCount);
            }

            if (index < 0 || index >= Count)
            {
                throw new IndexOutOfRangeException(Strings.ErrWrongRow);
            }

            // The edit is refused when the stored row count plus count would exceed MaxRow.
            if (Worksheet.CellStorage.Rows + count > Constants.MaxRow)
            {
                throw new InvalidOperationException(Strings.ErrMaxRow);
            }

            // Everything between BeginInit and EndInit is one edit.
            Worksheet.BeginInit();
            HashSet<CellRef> cellsToKeep = new HashSet<CellRef>();
            HashSet<CellStorage> cellsToChange = new HashSet<CellStorage>();

            // Descending order lets each cell move into a slot that the cells below it have
            // already vacated. OrderByDescending buffers its whole source before yielding, so
            // writing to CellStorage inside the loop does not disturb the enumeration.
            foreach (var cell in Worksheet.CellStorage.OrderByDescending(cell => cell.Row))
            {
                if (cell.Row >= index)
                {
                    Worksheet.CellStorage[cell.Column, cell.Row + count] = cell;
                    Worksheet.CellStorage[cell.Column, cell.Row] = null;

                    // cellsToKeep records the reference taken before the row changes. Both sets
                    // are handed to UpdateCells at the end.
                    cellsToKeep.Add(cell.CellRef);
                    cellsToChange.Add(cell);

                    cell.Row += count;
                }
            }

            // Row records follow the same bottom-up shift, and each old slot is cleared before the
            // record is placed lower.
            foreach (var row in Worksheet.RowStorage.OrderByDescending(row => row.Index))
            {
                if (row.Index >= index)
                {
                    Worksheet.RowStorage[row.Index] = null;
                    Worksheet.RowStorage[row.Index + count] = row;
                    row.Index += count;
                }
            }

            // References in every data cell of the workbook are rewritten. localRefactor is true
            // only for cells on this worksheet, so unqualified references in other sheets keep
            // their rows. Cells whose references changed are queued for update.
            foreach (var cell in Worksheet.Workbook.GetData())
            {

                if (cell.RefactorReferences(cellRef => RefactorInsertedCellRef(index, count, cellRef, (cell.Worksheet == Worksheet))))
                {
                    cellsToChange.Add(cell);
                }
            }

            foreach (var obj in Worksheet.Workbook.GetObjects())
            {
                obj.RefactorReferences(cellRef => this.RefactorInsertedCellRef(index, count, cellRef, (obj.Worksheet == Worksheet)));
            }

            object autoFilterUndoData = null;
            if (Worksheet.AutoFilterMode)
            {
                // The autofilter range is shifted first, and the shifted reference is then passed
                // to the filter along with the insertion parameters.
                CellRef processed = RefactorInsertedCellRef(index, count, Worksheet.AutoFilter.Range.CellRef, true);
                autoFilterUndoData = Worksheet.AutoFilter.RefactorRange(true, true, index, count, processed);
            }

            // Merged ranges on this sheet are shifted the same way, treating their references as
            // local.
            foreach (var merged in Worksheet.MergedCells)
            {
                merged.CellRef = RefactorInsertedCellRef(index, count, merged.CellRef, true);
            }

            // localRefactor is false here, so a named range moves only when its reference names
            // this worksheet explicitly.
            foreach (var nr in Worksheet.Workbook.NamedRanges)
            {
                nr.CellRef = RefactorInsertedCellRef(index, count, nr.CellRef, false);
            }

            // These four sets stay null unless the worksheet wants the inserted notification. They
            // are passed to InsertDown and then to RaiseRowsInserted.
            HashSet<PlainRegion> rowsAffected = null;
            HashSet<PlainRegion> affectedRowsRight = null;
            HashSet<PlainRegion> cellsCouldMove = null;
            HashSet<PlainRegion> cellsCouldResize = null;

            if (!fromUndo)
            {
                if (Worksheet.ShouldRaiseRowsInserted())
                {
                    rowsAffected = new HashSet<PlainRegion>();
                    affectedRowsRight = new HashSet<PlainRegion>();
                    cellsCouldMove = new HashSet<PlainRegion>();
                    cellsCouldResize = new HashSet<PlainRegion>();
                }

                // Styles are shifted down across every column from index.
                Worksheet.Styles.InsertDown(0, Constants.MaxColumn, index, count,
                    rowsAffected, affectedRowsRight, cellsCouldMove, cellsCouldResize);
            }

            if (!fromUndo)
            {
                // Drawing objects anchored at or below index move down with their rows.
                foreach (var obj in Worksheet.Drawing.Objects)
                {
                    if (obj.FromRow >= index)
                    {
                        obj.FromRow += count;
                    }
                }
            }

            // UpdateCells receives the old references and all touched cells; the third argument is
            // null because no cells were discarded.
            Worksheet.UpdateCells(cellsToKeep, cellsToChange, null);
            Worksheet.RaiseRowsInserted(index, count, rowsAffected, affectedRowsRight, cellsCouldMove, cellsCouldResize, autoFilterUndoData);
            Worksheet.EndInit();

            // Bumping changed makes any open CollectionEnumerator throw on its next MoveNext.
            changed++;
        }

        /// <summary>
        /// Returns the reference as it reads after an insertion. References naming another sheet,
        /// unqualified references when localRefactor is false, whole columns and ranges ending
        /// above index come back unchanged. Otherwise each end at or below index moves down by
        /// count, capped at MaxRow-1. Example with index 5 and count 2: rows 3..10 become 3..12,
        /// and rows 1..4 stay.
        /// </summary>
        private CellRef RefactorInsertedCellRef(int index, int count, CellRef cellRef, bool localRefactor)
        {
            if (!string.IsNullOrEmpty(cellRef.SheetRef))
            {
                if (!Utilities.SameName(cellRef.SheetRef, Worksheet.Name))
                {
                    return cellRef;
                }
            }
            else if (!localRefactor)
            {
                return cellRef;
            }

            if (cellRef.IsWholeColumn)
            {
                return cellRef;
            }

            if (cellRef.Bottom >= index)
            {
                CellIndex top = cellRef.TopLeft;
                CellIndex bottom = cellRef.BottomRight;

                if (top.Row >= index)
                {
                    top = new CellIndex(top.Column, top.ColumnAbsolute,
                        Math.Min(top.Row + count, Constants.MaxRow - 1), top.RowAbsolute);
                }

                if (bottom.Row >= index)
                {
                    bottom = new CellIndex(bottom.Column, bottom.ColumnAbsolute,
                        Math.Min(bottom.Row + count, Constants.MaxRow - 1), bottom.RowAbsolute);
                }

                // The sheet name and reference type are carried over, and the absolute flags on
                // each end are kept.
                return new CellRef(top, bottom, cellRef.SheetRef, cellRef.RefType);
            }
            else
            {
                return cellRef;
            }
        }

        /// <summary>
        /// Removes the row at the specified index.
        /// </summary>
        /// <param name="index">Index of the row, which should be removed.</param>
        public void Remove(int index)
        {
            Remove(index, 1);
        }

        /// <summary>
        /// Removes from the worksheet the specified count rows starting from the specified index.
        /// </summary>
        /// <param name="index">Index of the first row, which should be removed.</param>
        /// <param name="count">Count of rows to be removed.</param>
        public void Remove(int index, int count)
        {
            Remove(index, count, false);
        }

        /// <summary>
        /// Deletes count rows starting at index. Cells and row records in that range are discarded,
        /// everything below moves up, and references are cropped or invalidated. Undo data is
        /// gathered throughout and passed to RaiseRowsRemoved only when the worksheet asks for that
        /// notification; fromUndo skips the style and annotation handling.
        /// </summary>
        internal void Remove(int index, int count, bool fromUndo)
        {
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(Strings.ErrWrongCount);
            }

            if (index < 0 || index >= Count)
            {
                throw new IndexOutOfRangeException(Strings.ErrWrongRow);
            }

            Worksheet.BeginInit();

            // The snapshots are taken before anything moves, so the discarded content stays
            // available for UpdateCells and the removal notification.
            List<CellStorage> oldCells = Worksheet.CellStorage.Where(cell => cell.Row >= index && cell.Row < index + count).ToList();
            List<RowStorage> oldRows = Worksheet.RowStorage.Where(row => row.Index >= index && row.Index < index + count).ToList();

            HashSet<CellRef> cellsToKeep = new HashSet<CellRef>();
            // The discarded cells are included in the change set so they are updated too.
            HashSet<CellStorage> cellsToChange = new HashSet<CellStorage>(oldCells);

            // Ascending order means the target slot, row minus count, has already been vacated.
            // Cells inside the removed range are cleared and not placed again. For example, when
            // removing 2 rows at 5, a cell at row 6 is dropped and one at row 7 moves to row 5.
            foreach (var cell in Worksheet.CellStorage.OrderBy(cell => cell.Row))
            {
                if (cell.Row >= index)
                {
                    Worksheet.CellStorage[cell.Column, cell.Row] = null;

                    if (cell.Row - count >= index)
                    {
                        Worksheet.CellStorage[cell.Column, cell.Row - count] = cell;

                        cellsToKeep.Add(cell.CellRef);
                        cellsToChange.Add(cell);

                        cell.Row -= count;
                    }
                }
            }
                      

            // Row records follow the same rule: cleared, and placed again only when they lie below
            // the removed range.
            foreach (var row in Worksheet.RowStorage.OrderBy(row => row.Index))
            {
                if (row.Index >= index)
                {
                    Worksheet.RowStorage[row.Index] = null;

                    if (row.Index - count >= index)
                    {
                        Worksheet.RowStorage[row.Index - count] = row;

                        row.Index -= count;
                    }
                }
            }

            List<Pair<CellStorage, object>> dataUndo = new List<Pair<CellStorage, object>>();
            foreach (var cell in Worksheet.Workbook.GetData())
            {
                // The previous data is captured before RefactorReferences can rewrite it, so undo
                // can restore it.
                object oldData = cell.Data;
                if (cell.RefactorReferences(cellRef => RefactorRemovedCellRef(index, count, cellRef, (cell.Worksheet == Worksheet))))
                {
                    dataUndo.Add(new Pair<CellStorage, object>(cell, oldData));
                    cellsToChange.Add(cell);
                }
            }

            List<Pair<InteractiveObject, object>> objectsUndo = new List<Pair<InteractiveObject, object>>();
            foreach (var interactive in Worksheet.Workbook.GetObjects())
            {
                // A non-null result from RefactorReferences is kept as the object's undo data.
                object oldData = interactive.RefactorReferences(cellRef => this.RefactorRemovedCellRef(index, count, cellRef, (interactive.Worksheet == Worksheet)));
                if (oldData != null)
                {
                    objectsUndo.Add(new Pair<InteractiveObject, object>(interactive, oldData));
                }
            }

            object autoFilterUndoData = null;
            if (Worksheet.AutoFilterMode)
            {
                CellRef processed = RefactorRemovedCellRef(index, count, Worksheet.AutoFilter.Range.CellRef, true);
                autoFilterUndoData = Worksheet.AutoFilter.RefactorRange(false, true, index, count, processed);
            }

            List<Pair<CellRange, CellRef>> mergesUndo = new List<Pair<CellRange, CellRef>>();
            List<Pair<int, CellRange>> indicesUndo = new List<Pair<int, CellRange>>();
            // The index advances only when an entry is kept. DoRemove takes out the entry at i,
            // which lets the next entry slide into that position. A merge whose rows were all
            // removed comes back invalid and is deleted, and its position is recorded for undo.
            for (int i = 0; i < Worksheet.MergedCells.Count; )
            {
                var merged = Worksheet.MergedCells[i];
                CellRef processed = RefactorRemovedCellRef(index, count, merged.CellRef, true);
                if (merged.CellRef != processed)
                {
                    if(processed.IsValid)
                    {
                        mergesUndo.Add(new Pair<CellRange, CellRef>(merged, merged.CellRef));
                        merged.CellRef = processed;
                        i++;
                    }
                    else
                    {
                        indicesUndo.Add(new Pair<int, CellRange>(i, merged));
                        Worksheet.MergedCells.DoRemove(i, merged);
                    }
                }
                else
                {
                    i++;
                }
            }

            // Named ranges are cropped only when they name this sheet explicitly, and each old
            // reference is kept for undo.
            List<Pair<NamedRange, CellRef>> namedRangesUndo = new List<Pair<NamedRange, CellRef>>();
            foreach (var nr in Worksheet.Workbook.NamedRanges)
            {
                CellRef processed = RefactorRemovedCellRef(index, count, nr.CellRef, false);
                if (nr.CellRef != processed)
                {
                    namedRangesUndo.Add(new Pair<NamedRange, CellRef>(nr, nr.CellRef));
                    nr.CellRef = processed;
                }
            }

            // This flag is read once and then governs the style collections, the annotation record
            // and the final notification.
            bool raiseRemoved = Worksheet.ShouldRaiseRowsRemoved();
            
            HashSet<PlainRegion> rowsAffected = null;
            HashSet<PlainRegion> affectedRowsLeft = null;
            HashSet<PlainRegion> cellsCouldMove = null;
            HashSet<PlainRegion> cellsCouldResize = null;

            if (!fromUndo)
            {
                if (raiseRemoved)
                {
                    rowsAffected = new HashSet<PlainRegion>();
                    affectedRowsLeft = new HashSet<PlainRegion>();
                    cellsCouldMove = new HashSet<PlainRegion>();
                    cellsCouldResize = new HashSet<PlainRegion>();
                }

                Worksheet.Styles.RemoveUp(0, Constants.MaxColumn, index, count,
                    rowsAffected, affectedRowsLeft, cellsCouldMove, cellsCouldResize);
            }

            List<CellAnnotation> annotationsRemovedData = null;
            if (!fromUndo)
            {
                if (raiseRemoved)
                {
                    annotationsRemovedData = new List<CellAnnotation>();
                }

                // Annotations are collected into a separate list first, because Drawing.Remove
                // changes Drawing.Objects during the second loop.
                List<CellAnnotation> annotations = new List<CellAnnotation>();
                foreach (var obj in Worksheet.Drawing.Objects)
                {
                    if (obj is CellAnnotation)
                    {
                        annotations.Add((CellAnnotation)obj);
                    }
                }

                foreach (var annotation in annotations)
                {
                    // Annotations anchored in the removed rows are deleted, and those below move
                    // up. Other drawing objects are not adjusted by a removal.
                    if (annotation.FromRow >= index)
                    {
                        if (annotation.FromRow - count >= index)
                        {
                            annotation.FromRow -= count;
                        }
                        else
                        {
                            Worksheet.Drawing.Remove(annotation);

                            if (raiseRemoved)
                            {
                                annotationsRemovedData.Add(annotation);
                            }
                        }
                    }
                }
            }

            // The discarded cells go to UpdateCells as the third argument.
            Worksheet.UpdateCells(cellsToKeep, cellsToChange, oldCells);

            if (raiseRemoved)
            {
                Worksheet.RaiseRowsRemoved(index, count, oldCells, oldRows, dataUndo,
                    objectsUndo, mergesUndo, indicesUndo, namedRangesUndo,
                    rowsAffected, affectedRowsLeft, cellsCouldMove, cellsCouldResize,
                    annotationsRemovedData, autoFilterUndoData);
            }

            Worksheet.EndInit();

            changed++;
        }

        /// <summary>
        /// Returns the reference as it reads after a removal, using the same sheet, local and
        /// whole-column rules as the insertion helper. Ends inside the removed rows snap to its
        /// edges (top to index, bottom to index-1), and ends below it move up by count. If bottom
        /// ends above top, every referenced row was removed and an invalid reference keeping the
        /// sheet name is returned. Example with index 5 and count 2: 3..10 becomes 3..8, 6..9
        /// becomes 5..7, and 5..6 becomes invalid.
        /// </summary>
        private CellRef RefactorRemovedCellRef(int index, int count, CellRef cellRef, bool localRefactor)
        {
            if (!string.IsNullOrEmpty(cellRef.SheetRef))
            {
                if (!Utilities.SameName(cellRef.SheetRef, Worksheet.Name))
                {
                    return cellRef;
                }
            }
            else if(!localRefactor)
            {
                return cellRef;
            }

            if (cellRef.IsWholeColumn)
            {
                return cellRef;
            }
            
            if (cellRef.Bottom >= index)
            {
                CellIndex top = cellRef.TopLeft;
                CellIndex bottom = cellRef.BottomRight;

                if (top.Row >= index)
                {
                    if (top.Row >= index + count)
                    {
                        top = new CellIndex(top.Column, top.ColumnAbsolute,
                            top.Row - count, top.RowAbsolute);
                    }
                    else
                    {
                        top = new CellIndex(top.Column, top.ColumnAbsolute,
                            index, top.RowAbsolute);
                    }
                }

                if (bottom.Row >= index + count)
                {
                    bottom = new CellIndex(bottom.Column, bottom.ColumnAbsolute,
                        bottom.Row - count, bottom.RowAbsolute);
                }
                else
                {
                    bottom = new CellIndex(bottom.Column, bottom.ColumnAbsolute,
                        index - 1, bottom.RowAbsolute);
                }

                if (bottom.Row < top.Row)
                {
                    return CellRef.Invalid.RenameSheet(cellRef.SheetRef);
                }

                return new CellRef(top, bottom, cellRef.SheetRef, cellRef.RefType);
            }
            else
            {
                return cellRef;
            }
        }

        /// <summary>
        /// Moves the row from the specified index to the corresponding to target index.
        /// </summary>
        /// <param name="index">Index of the row, which should be moved.</param>
        /// <param name="target">Index, to which the row should be moved.</param>
        public void Move(int index, int target)
        {
            Move(index, 1, target);
        }

        /// <summary>
        /// Moves the specified count rows starting from the specified index to the corresponding to target index.
        /// </summary>
        /// <param name="index">Index of the first row, which should be moved.</param>
        /// <param name="count">Count of rows, which should be moved.</param>
        /// <param name="target">Index, to which the row(s) should be moved.</param>
        public bool Move(int index, int count, int target)
        {
            return Move(index, count, target, false);
        }

        /// <summary>
        /// Moves count rows starting at index so they sit directly above original row target.
        /// Example with index 2, count 3 and target 10: rows 2..4 end up as 7..9. It returns false
        /// without any change when target lies within index..index+count, since the block would
        /// stay in place. fromUndo skips the style and drawing shifts.
        /// </summary>
        internal bool Move(int index, int count, int target, bool fromUndo)
        {
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(Strings.ErrWrongCount);
            }

            if (index < 0 || index >= Count)
            {
                throw new IndexOutOfRangeException(Strings.ErrWrongRow);
            }

            // target may equal Count, which moves the block to the very bottom.
            if (target < 0 || target > Count)
            {
                throw new IndexOutOfRangeException(Strings.ErrWrongRowTo);
            }

            if (index <= target && target <= index + count)
            {
                return false;
            }

            Worksheet.BeginInit();

            HashSet<CellRef> cellsToKeep = new HashSet<CellRef>();
            HashSet<CellStorage> cellsToChange = new HashSet<CellStorage>();

            // Only rows in [from, to) change position; rows outside this span keep their indexes.
            int from = (index < target ? index : target);
            int to = (index < target ? target : index + count);

            // The cells are handled in three passes (lift all, renumber, place all) so that no
            // cell is written into a slot whose occupant has not yet been lifted.
            var processedCells = Worksheet.CellStorage.Where(cell => cell.Row >= from && cell.Row < to).ToList();
            foreach (var cell in processedCells)
            {
                Worksheet.CellStorage[cell.Column, cell.Row] = null;

                cellsToKeep.Add(cell.CellRef);
                cellsToChange.Add(cell);
            }

            foreach (var cell in processedCells)
            {
                cell.Row = RefactorIndex(cell.Row, index, count, target);
            }

            foreach (var cell in processedCells)
            {
                Worksheet.CellStorage[cell.Column, cell.Row] = cell;
            }
                        
            // Row records use the same three-pass permutation.
            var processedRows = Worksheet.RowStorage.Where(row => row.Index >= from && row.Index < to).ToList();
            foreach (var row in processedRows)
            {
                Worksheet.RowStorage[row.Index] = null;
            }

            foreach (var row in processedRows)
            {
                row.Index = RefactorIndex(row.Index, index, count, target);
            }

            foreach (var row in processedRows)
            {
                Worksheet.RowStorage[row.Index] = row;
            }

            List<Pair<CellStorage, object>> dataUndo = new List<Pair<CellStorage, object>>();
            foreach (var cell in Worksheet.Workbook.GetData())
            {
                object oldData = cell.Data;
                if (cell.RefactorReferences(cellRef => RefactorCellRef(index, count, target, cellRef, (cell.Worksheet == Worksheet))))
                {
                    dataUndo.Add(new Pair<CellStorage, object>(cell, oldData));
                    cellsToChange.Add(cell);
                }
            }

            List<Pair<InteractiveObject, object>> objectsUndo = new List<Pair<InteractiveObject, object>>();
            foreach (var obj in Worksheet.Workbook.GetObjects())
            {
                object oldData = obj.RefactorReferences(cellRef => this.RefactorCellRef(index, count, target, cellRef, (obj.Worksheet == Worksheet)));
                if (oldData != null)
                {
                    objectsUndo.Add(new Pair<InteractiveObject, object>(obj, oldData));
                }
            }

            object autoFilterUndoData = null;
            if (Worksheet.AutoFilterMode)
            {
                CellRef old = Worksheet.AutoFilter.Range.CellRef;
                CellRef processedCellRef = RefactorCellRef(index, count, target, old, true);
                // An autofilter range whose height the move would change is replaced by an invalid
                // reference.
                if (processedCellRef.Height != old.Height)
                {
                    processedCellRef = CellRef.Invalid;
                }
                autoFilterUndoData = Worksheet.AutoFilter.RefactorRange(true, true, index, count, processedCellRef);
            }

            List<Pair<CellRange, CellRef>> mergesUndo = new List<Pair<CellRange, CellRef>>();
            // Merged ranges are renumbered in place, and each old reference is kept for undo.
            foreach (var merged in Worksheet.MergedCells)
            {
                CellRef processed = RefactorCellRef(index, count, target, merged.CellRef, true);
                if (merged.CellRef != processed)
                {
                    mergesUndo.Add(new Pair<CellRange, CellRef>(merged, merged.CellRef));
                    merged.CellRef = processed;
                }
            }

            List<Pair<NamedRange, CellRef>> namedRangesUndo = new List<Pair<NamedRange, CellRef>>();
            foreach (var nr in Worksheet.Workbook.NamedRanges)
            {
                CellRef processed = RefactorCellRef(index, count, target, nr.CellRef, false);
                if (nr.CellRef != processed)
                {
                    namedRangesUndo.Add(new Pair<NamedRange, CellRef>(nr, nr.CellRef));
                    nr.CellRef = processed;
                }
            }

            // The four region sets are created only when the moved notification is wanted, as in
            // Insert and Remove.
            bool raiseMoved = Worksheet.ShouldRaiseRowsMoved();

            HashSet<PlainRegion> rowsAffected = null;
            HashSet<PlainRegion> affectedRowsLeft = null;
            HashSet<PlainRegion> cellsCouldMove = null;
            HashSet<PlainRegion> cellsCouldResize = null;

            if (!fromUndo)
            {
                if (raiseMoved)
                {
                    rowsAffected = new HashSet<PlainRegion>();
                    affectedRowsLeft = new HashSet<PlainRegion>();
                    cellsCouldMove = new HashSet<PlainRegion>();
                    cellsCouldResize = new HashSet<PlainRegion>();
                }

                Worksheet.Styles.MoveVertical(index, count, target,
                    rowsAffected, affectedRowsLeft, cellsCouldMove, cellsCouldResize);
            }

            if (!fromUndo)
            {
                foreach (var obj in Worksheet.Drawing.Objects)
                {
                    // Every drawing object is passed through RefactorIndex, which leaves anchors
                    // outside the affected span unchanged.
                    obj.FromRow = RefactorIndex(obj.FromRow, index, count, target);
                }
            }

            Worksheet.UpdateCells(cellsToKeep, cellsToChange, null);

            if (raiseMoved)
            {
                Worksheet.RaiseRowsMoved(index, count, target, dataUndo,
                    objectsUndo, mergesUndo, namedRangesUndo,
                    rowsAffected, affectedRowsLeft, cellsCouldMove, cellsCouldResize,
                    autoFilterUndoData);
            }
            
            Worksheet.EndInit();

            changed++;
            return true;
        }

        /// <summary>
        /// Maps a row's old index to its new one when count rows starting at from are moved to sit
        /// above row to. Rows outside [min, max) are untouched. Rows in the moved block shift by
        /// adjust, and the rows it passes over shift by count in the other direction. Example with
        /// from 2, count 3 and to 10: rows 2..4 become 7..9 and rows 5..9 become 2..6. Moving up
        /// with from 10, count 2 and to 3: rows 10 and 11 become 3 and 4, and rows 3..9 become
        /// 5..11.
        /// </summary>
        private int RefactorIndex(int index, int from, int count, int to)
        {
            int min = from < to ? from : to;
            if (index < min)
            {
                return index;
            }

            int max = from < to ? to : from + count;
            if (index >= max)
            {
                return index;
            }

            int adjust = from < to ?
                (to - (from + count)) :
                (to - from);

            int delta = (from < to) ?
                -count :
                count;

            if (index >= from && index < (from + count))
            {
                return index + adjust;
            }
            else
            {
                return index + delta;
            }
        }

        /// <summary>
        /// Returns the reference as it reads after a move, using the same sheet, local and
        /// whole-column rules as the insertion and removal helpers. The range is then classified
        /// against the affected span [min, max), and each renumbered end goes through
        /// RefactorIndex.
        /// </summary>
        private CellRef RefactorCellRef(int index, int count, int target, CellRef cellRef, bool localRefactor)
        {
            if (!string.IsNullOrEmpty(cellRef.SheetRef))
            {
                if (!Utilities.SameName(cellRef.SheetRef, Worksheet.Name))
                {
                    return cellRef;
                }
            }
            else if (!localRefactor)
            {
                return cellRef;
            }

            if (cellRef.IsWholeColumn)
            {
                return cellRef;
            }

            int min = index < target ? index : target;
            int max = index < target ? target : index + count;

            // Everything "inside" is fine...
            if (cellRef.Top <= min && cellRef.Bottom >= max - 1)
            {
                // A range that covers the whole span still covers the same rows, since rows are
                // only permuted within it.
                return cellRef;
            }
            // Everything "outside" is fine
            else if (cellRef.Bottom < min || cellRef.Top >= max)
            {
                return cellRef;
            }
            // Simple case - moved block
            else if (index <= cellRef.Top && cellRef.Bottom <= index + count - 1)
            {
                return new CellRef(
                    new CellIndex(cellRef.Left, cellRef.TopLeft.ColumnAbsolute, RefactorIndex(cellRef.Top, index, count, target), cellRef.TopLeft.RowAbsolute),
                    new CellIndex(cellRef.Right, cellRef.BottomRight.ColumnAbsolute, RefactorIndex(cellRef.Bottom, index, count, target), cellRef.BottomRight.RowAbsolute),
                    cellRef.SheetRef);
            }
            // Partly overlaps the moved block - crop to the moved part
            else if (cellRef.Top <= index + count - 1 && index <= cellRef.Bottom)
            {
                return new CellRef(
                    new CellIndex(cellRef.Left, cellRef.TopLeft.ColumnAbsolute, RefactorIndex(Math.Max(cellRef.Top, index), index, count, target), cellRef.TopLeft.RowAbsolute),
                    new CellIndex(cellRef.Right, cellRef.BottomRight.ColumnAbsolute, RefactorIndex(Math.Min(cellRef.Bottom, index + count - 1), index, count, target), cellRef.BottomRight.RowAbsolute),
                    cellRef.SheetRef);
            }
            // Hard case - inserting in the middle of a cell ref
            else if (cellRef.Top < target && target <= cellRef.Bottom)
            {
                // When the target splits the range, the larger side is kept. Example with rows
                // 4..12 and 2 rows moved from 20 to above row 6: 2 rows lie above the target and 7
                // below it, so the lower part 6..12 is kept and renumbered to 8..14.
                if (target - cellRef.Top > cellRef.Bottom - target)
                {
                    // Preserve upper part
                    return new CellRef(
                        new CellIndex(cellRef.Left, cellRef.TopLeft.ColumnAbsolute, RefactorIndex(cellRef.Top, index, count, target), cellRef.TopLeft.RowAbsolute),
                        new CellIndex(cellRef.Right, cellRef.BottomRight.ColumnAbsolute, RefactorIndex(target - 1, index, count, target), cellRef.BottomRight.RowAbsolute),
                        cellRef.SheetRef);
                }
                else
                {
                    // Preserve lower part
                    return new CellRef(
                        new CellIndex(cellRef.Left, cellRef.TopLeft.ColumnAbsolute, RefactorIndex(target, index, count, target), cellRef.TopLeft.RowAbsolute),
                        new CellIndex(cellRef.Right, cellRef.BottomRight.ColumnAbsolute, RefactorIndex(cellRef.Bottom, index, count, target), cellRef.BottomRight.RowAbsolute),
                        cellRef.SheetRef);
                }
            }
            // Block has to be moved above an existing block
            else
            {
                // This branch is reached only when the range lies wholly within the rows the block
                // passes over, so both ends shift by count.
                return new CellRef(
                    new CellIndex(cellRef.Left, cellRef.TopLeft.ColumnAbsolute, RefactorIndex(cellRef.Top, index, count, target), cellRef.TopLeft.RowAbsolute),
                    new CellIndex(cellRef.Right, cellRef.BottomRight.ColumnAbsolute, RefactorIndex(cellRef.Bottom, index, count, target), cellRef.BottomRight.RowAbsolute),
                    cellRef.SheetRef);
            }
        }

        /// <summary>
        /// Gets the count of rows of the worksheet that owns the collection.
        /// </summary>
        public int Count
        {
            // The count is always MaxRow, whatever the worksheet contains, so enumeration visits
            // every possible row.
            get
            {
                return Constants.MaxRow;
            }
        }

        /// <summary>
        /// Gets the row at the specified index.
        /// </summary>
        /// <param name="index">The index of the row.</param>
        public Row this[int index]
        {
            get 
            {
                // A new Row object is built on every access.
                if (index >= Count)
                {
                    throw new IndexOutOfRangeException(Strings.ErrWrongRow);
                }

                return new Row(Worksheet, index);
            }
        }

        /// <summary>
        /// Gets a range with rows starting at the specified index and finishing at the bottom index.
        /// </summary>
        /// <param name="top">Index of the first row of the range.</param>
        /// <param name="bottom">Index of the last row of the range.</param>
        public RowRange this[int top, int bottom]
        {
            get
            {
                // Equal top and bottom give a single-row range.
                if (top >= Count || bottom >= Count)
                {
                    throw new IndexOutOfRangeException(Strings.ErrWrongRow);
                }

                if (top > bottom)
                {
                    throw new ArgumentException(Strings.ErrWrongRowOrder);
                }

                return new RowRange(Worksheet, top, bottom);
            }
        }

        /// <summary>
        /// Exposes the cached hidden-row markers without recomputing them, so callers see the state
        /// left by the last CalculateHiddenRows. It is null when nothing is cached.
        /// </summary>
        internal System.Collections.Generic.List<SegmentEnd> Segments
        {
            get 
            {
                if (hiddenRows != null)
                {
                    return hiddenRows.SegmentEnds;
                }
                return null;
            }
        }

        /// <summary>
        /// Counts the markers, two per hidden segment, with the same no-recompute behaviour as
        /// Segments.
        /// </summary>
        internal int SegmentCount
        {
            get 
            {
                if (hiddenRows != null)
                {
                    return hiddenRows.SegmentEnds.Count;
                }
                return 0;
            }
        }

        internal Worksheet Worksheet { get; private set; }

        /// <summary>
        /// Drops both caches after initialization completes; the next query recomputes them.
        /// </summary>
        void OnInitialized(object sender, EventArgs e)
        {
            hiddenRows = null;
            hiddenRowsDirty = true;

            outlineLevel = null;
            outlineLevelDirty = true;
        }

        /// <summary>
        /// Any row style change can alter hidden rows or outline levels, so both caches are
        /// dropped.
        /// </summary>
        private void OnRowStyleChanged(object sender, EventArgs e)
        {
            hiddenRows = null;
            hiddenRowsDirty = true;

            outlineLevel = null;
            outlineLevelDirty = true;
        }

        /// <summary>
        /// Version counter, incremented by every insert, remove and successful move, and checked by
        /// enumerators.
        /// </summary>
        private int changed;
        /// <summary>
        /// Hidden rows as sorted start/end marker pairs with exclusive ends, with touching segments
        /// fused. It is null when none are cached.
        /// </summary>
        private ScanLine hiddenRows;
        private bool hiddenRowsDirty;
        /// <summary>
        /// The first visible row is inclusive; the last bound is exclusive.
        /// </summary>
        private int firstVisibleRow;
        private int lastVisibleRow;
        /// <summary>
        /// Outline markers, in which each end tag holds the level of the rows that follow the
        /// segment.
        /// </summary>
        private ScanLine outlineLevel;
        private bool outlineLevelDirty;

        /// <summary>
        /// Yields a Row for every index from 0 to Count-1, and fails as soon as the collection has
        /// been edited since the enumerator was created.
        /// </summary>
        class CollectionEnumerator : IEnumerator<Row>, IEnumerator, IDisposable
        {
            private RowCollection collection;
            private int version;
            private int index;

            public CollectionEnumerator(RowCollection collection)
            {
                this.collection = collection;
                // The version snapshot is compared on every MoveNext.
                this.version = collection.changed;
                this.index = -1;
            }

            public void Dispose()
            {
            }

            public bool MoveNext()
            {
                // Any insert, remove or successful move since creation makes enumeration throw.
                if (this.version != this.collection.changed)
                {
                    throw new InvalidOperationException(Strings.ErrRowCollectionChanged);
                }

                ++this.index;
                return this.index < this.collection.Count;
            }

            public void Reset()
            {
                // Reset only rewinds the position; the original version snapshot is kept.
                this.index = -1;
            }

            object IEnumerator.Current
            {
                get 
                {
                    return this.Current;
                }
            }

            public Row Current
            {
                get 
                {
                    // Reading Current before the first MoveNext or after the last one throws.
                    if (this.index == -1)
                    {
                        throw new InvalidOperationException(Strings.ErrEnumNotStarted);
                    }

                    if (this.index >= this.collection.Count)
                    {
                        throw new InvalidOperationException(Strings.ErrEnumEnded);
                    }

                    return this.collection[this.index];
                }
            }
        }
    }
}
