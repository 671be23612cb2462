/*
 * Keeps a worksheet's style data in three CoarseSpatialGrid stores, one for cell spans and one
 * each for row and column headers, and exposes them through IStyle, IRowStyle and IColumnStyle
 * views that hold only a rectangle and a reference to this store. Property reads on a view gather
 * the Style of each stored span meeting its rectangle and collapse them into one value, or
 * default(T) when they differ. Writes go through UpdateRange, which replaces overlapping WCV spans
 * with pieces, lets a callback rebuild each piece's Style and can re-join neighbours whose Data
 * are equal. Shifting, sorting, moving, copying and pasting rewrite spans directly. Most mutators
 * take optional removed and added sets that receive the spans handed to a grid's QQ and SQ, and
 * the views pass those sets to the worksheet's undo callbacks only when it reports undo as
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// Cell spans are addressed column first, as I, KQ and VQ pass the column before the row, while
    /// the header stores follow the band layout described on the fields below.
    /// </summary>
    class WorksheetStyleStore
    {
        /// <summary>
        /// The owning worksheet; new Style objects are built against it, and the undo and change
        /// callbacks at the end of the class are sent to it.
        /// </summary>
        Worksheet worksheet;
        /// <summary>
        /// Row and column stores put the row or column index on the X axis and use the band 0..1 on
        /// Y. For example, row 5 is stored as IntRectangle.O(5, 0, 6, 1).
        /// </summary>
        CoarseSpatialGrid cellStyles, rowStyles, columnStyles;

        /// <summary>
        /// All three stores are created with the same argument, 50, so cells, rows and columns are
        /// held in separate grids that never share spans.
        /// </summary>
        public WorksheetStyleStore(Worksheet worksheet)
        {
            this.worksheet = worksheet;
            this.cellStyles = new CoarseSpatialGrid(50);
            this.rowStyles = new CoarseSpatialGrid(50);
            this.columnStyles = new CoarseSpatialGrid(50);
        }

        /// <summary>
        /// Each call returns a new view over this store; a view keeps no copy of style data, so its
        /// reads and writes act on the stores as they are when the property is used.
        /// </summary>
        public IRowStyle U(int row)
        {
            return new RowStyle(this, row);
        }

        /// <summary>
        /// lastRow is inclusive, so it is passed as lastRow + 1. For example, rows 3..7 become
        /// IntRectangle.O(3, 0, 8, 1).
        /// </summary>
        public IRowStyle U(int firstRow, int lastRow)
        {
            return new RowStyle(this, firstRow, lastRow);
        }

        /// <summary>
        /// Column views follow the same pattern as row views, with the column index on X of
        /// columnStyles and lastColumn passed one higher just as lastRow is.
        /// </summary>
        public IColumnStyle O(int column)
        {
            return new ColumnStyle(this, column);
        }

        public IColumnStyle O(int firstColumn, int lastColumn)
        {
            return new ColumnStyle(this, firstColumn, lastColumn);
        }

        /// <summary>
        /// Addresses one cell through the IntRectangle constructor with 1 and 1 as the trailing
        /// arguments, unlike the CellRef overload below, which goes through IntRectangle.O.
        /// </summary>
        public IStyle I(int column, int row)
        {
            return new CellStyle(this, new IntRectangle(column, row, 1, 1));
        }

        /// <summary>
        /// CellRef edges are treated as inclusive: Right and Bottom are passed one higher, so a
        /// reference from column 2 row 4 to column 3 row 6 becomes IntRectangle.O(2, 4, 4, 7).
        /// </summary>
        public IStyle I(CellRef cells)
        {
            IntRectangle rect = IntRectangle.O(cells.Left, cells.Top, cells.Right + 1, cells.Bottom + 1);
            return new CellStyle(this, rect);
        }

        /// <summary>
        /// Returns a deferred LINQ query, so the grid is read and filtered when the caller
        /// enumerates, not when this method runs. Spans from O(rect) are kept only where WCV.CQ
        /// with the region built from rect is non-null, and each Data is cast to Style, so a Data
        /// of another type throws InvalidCastException during enumeration.
        /// </summary>
        IEnumerable<Style> GetCellStyles(IntRectangle rect)
        {
            WCV region = new WCV();
            region.BQ(rect);
            return this.cellStyles.O(rect)
                .Where(s => WCV.CQ(s, region) != null)
                .Select(s => (Style)s.Data);
        }

        /// <summary>
        /// Same query as GetCellStyles against rowStyles; the cast to VZV throws during enumeration
        /// if a row span holds Data of another type.
        /// </summary>
        IEnumerable<VZV> GetRowStyles(IntRectangle rect)
        {
            WCV region = new WCV();
            region.BQ(rect);
            return this.rowStyles.O(rect)
                .Where(s => WCV.CQ(s, region) != null)
                .Select(s => (VZV)s.Data);
        }

        /// <summary>
        /// Column counterpart of GetRowStyles, casting each Data to FVV.
        /// </summary>
        IEnumerable<FVV> GetColumnStyles(IntRectangle rect)
        {
            WCV region = new WCV();
            region.BQ(rect);
            return this.columnStyles.O(rect)
                .Where(s => WCV.CQ(s, region) != null)
                .Select(s => (FVV)s.Data);
        }

        /// <summary>
        /// right and bottom are raised by one like the CellRef overload of I, and unlike
        /// GetCellStyles no WCV.CQ filter is applied, so every span O(rect) yields is returned.
        /// </summary>
        public IEnumerable<WCV> VQ(int left, int top, int right, int bottom)
        {
            IntRectangle rect = IntRectangle.O(left, top, right + 1, bottom + 1);
            return this.cellStyles.O(rect);
        }

        /// <summary>
        /// Being an iterator, nothing here runs, not even the last &lt; first check, until the
        /// caller starts enumerating. A reversed pair yields nothing; otherwise spans from O are
        /// kept only when span.Bounds.DQ(rect) is true, so rows 4 to 6 are tested against
        /// IntRectangle.O(4, 0, 7, 1).
        /// </summary>
        public IEnumerable<WCV> NQ(int first, int last)
        {
            if (last < first)
                yield break;

            IntRectangle rect = IntRectangle.O(first, 0, last + 1, 1);
            foreach (WCV span in this.rowStyles.O(rect))
            {
                if (span.Bounds.DQ(rect))
                    yield return span;
            }
        }

        /// <summary>
        /// Column twin of NQ(int, int), reading columnStyles with the same 0..1 band and the same
        /// Bounds.DQ filter.
        /// </summary>
        public IEnumerable<WCV> HQ(int first, int last)
        {
            if (last < first)
                yield break;

            IntRectangle rect = IntRectangle.O(first, 0, last + 1, 1);
            foreach (WCV span in this.columnStyles.O(rect))
            {
                if (span.Bounds.DQ(rect))
                    yield return span;
            }
        }

        /// <summary>
        /// Looks up one position with P(column, row); a position with no span gives null, not
        /// Style.DefaultStyle.
        /// </summary>
        public Style KQ(int column, int row)
        {
            WCV span = this.cellStyles.P(column, row);
            if (span != null)
                return (Style)span.Data;
            return null;
        }

        /// <summary>
        /// Row stores keep the row on X, so the row is passed as the first coordinate with 0 inside
        /// the band; no span gives null rather than VZV.XQ.
        /// </summary>
        public VZV CQ(int row)
        {
            WCV span = this.rowStyles.P(row, 0);
            if (span != null)
                return (VZV)span.Data;
            return null;
        }

        /// <summary>
        /// Column counterpart of CQ(int); no span gives null rather than FVV.XQ.
        /// </summary>
        public FVV ZQ(int column)
        {
            WCV span = this.columnStyles.P(column, 0);
            if (span != null)
                return (FVV)span.Data;
            return null;
        }

        /// <summary>
        /// The four-argument overload always merges afterwards. CellStyle.Update takes this path,
        /// so ordinary property writes re-join equal neighbours, while CellValidation and
        /// CellConditionalFormats use the five-argument form with merge false.
        /// </summary>
        public void TQ(IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
        {
            UpdateRange(this.cellStyles, rect, update, removed, added, true);
        }

        public void TQ(IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added, bool merge)
        {
            UpdateRange(this.cellStyles, rect, update, removed, added, merge);
        }

        /// <summary>
        /// Same pair for rowStyles: the short form merges, and RowValidation and
        /// RowConditionalFormats pass false.
        /// </summary>
        public void JQ(IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
        {
            UpdateRange(this.rowStyles, rect, update, removed, added, true);
        }

        public void JQ(IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added, bool merge)
        {
            UpdateRange(this.rowStyles, rect, update, removed, added, merge);
        }

        /// <summary>
        /// Same pair for columnStyles: ColumnStyle.Update uses the merging form, and
        /// ColumnValidation and ColumnConditionalFormats pass false.
        /// </summary>
        public void DQ(IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
        {
            UpdateRange(this.columnStyles, rect, update, removed, added, true);
        }

        public void DQ(IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added, bool merge)
        {
            UpdateRange(this.columnStyles, rect, update, removed, added, merge);
        }

        /// <summary>
        /// Rewrites every part of rect in one store through update, putting each span handed to QQ
        /// in removed and each one handed to SQ in added; either set may be null and is then
        /// skipped. update receives a WCV piece, may replace its Data, and returns false to keep
        /// that piece out of the store. With update null, overlapping spans go through the same
        /// piece handling with Data untouched and the uncovered part is never stored, which RQ and
        /// its siblings use before rewriting spans.
        /// </summary>
        static void UpdateRange(CoarseSpatialGrid tree, IntRectangle rect, Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added, bool merge)
        {
            // remaining starts as the whole of rect and is recomputed after each matching span;
            // whatever is still in it after the loop met no span.
            WCV remaining = new WCV();
            remaining.BQ(rect);

            // The spans are fetched once for the full rect, and the loop stops early as soon as
            // remaining becomes null.
            IEnumerable<WCV> existing = tree.U(remaining);
            List<WCV> updated = new List<WCV>();

            foreach (WCV span in existing)
            {
                if (remaining == null) break;

                if (span.JQ(remaining))
                {
                    // WCV.CQ can return null even after JQ succeeds; such a span is left as it is
                    // and remaining is not changed.
                    WCV common = WCV.CQ(span, remaining);
                    if (common != null)
                    {
                        // remaining is recomputed from common before anything is stored, so later
                        // iterations are compared against the reduced value.
                        remaining = WCV.DQ(remaining, common);

                        if (removed != null)
                            removed.Add(span);

                        // The old span goes to QQ before any piece goes to SQ, and it is listed in
                        // removed even when update later rejects common.
                        tree.QQ(span);
                        // A null update keeps common as it is; otherwise update may swap
                        // common.Data for a new Style, and a false result keeps common out of the
                        // store, which is how a write that empties a Style drops that piece.
                        if (update == null || update(common))
                        {
                            updated.Add(common);
                            if (added != null)
                                added.Add(common);
                            tree.SQ(common);
                        }

                        // rest is derived from the original span, not from common, and is stored
                        // without calling update, so only the part handled as common gets new
                        // Data.
                        WCV rest = WCV.DQ(span, common);
                        if (rest != null)
                        {
                            if (added != null)
                                added.Add(rest);
                            tree.SQ(rest);
                        }
                    }
                }
            }

            // Anything still in remaining met no span. It is passed to update and stored only when
            // update exists and returns true, so a null update never adds it.
            if (remaining != null)
            {
                if (update != null && update(remaining))
                {
                    if (added != null)
                        added.Add(remaining);
                    tree.SQ(remaining);
                }
                updated.Add(remaining);
            }

            // Merging rescans the store over rect and starts from the pieces in updated. A pending
            // piece is joined with the first candidate that passes other.TQ(current) and has Data
            // equal by object.Equals: both go to QQ, their WCV.NQ result goes to SQ and is queued
            // again, so one piece can be joined several times in successive rounds.
            if (merge)
            {
                WCV region = new WCV();
                region.BQ(rect);

                IEnumerable<WCV> neighbours = tree.U(region);

                // Only pieces produced by this call seed the queue; spans that were merely nearby
                // are reached only as candidates.
                Queue<WCV> pending = new Queue<WCV>(updated);
                // candidates is a LinkedList taken from the store before merging; joined spans are
                // taken out of it, but the joined result is not added to it.
                LinkedList<WCV> candidates = new LinkedList<WCV>(neighbours);

                // merged holds spans already consumed as other, so when one of them is still
                // queued in pending it is skipped on dequeue.
                HashSet<WCV> merged = new HashSet<WCV>();

                while (pending.Count > 0)
                {
                    WCV current = pending.Dequeue();
                    if (!merged.Contains(current))
                    {
                        foreach (WCV other in candidates)
                        {
                            if (other != current)
                            {
                                if (other.TQ(current))
                                {
                                    if (object.Equals(current.Data, other.Data))
                                    {
                                        tree.QQ(other);
                                        tree.QQ(current);

                                        WCV union = WCV.NQ(other, current);
                                        // The sets stay relative to the state before this call: an
                                        // other created during the call is just dropped from
                                        // added, an older other goes into removed, current leaves
                                        // added, and only the NQ result is left there. If update
                                        // stored piece A and it joins old span B, added ends with
                                        // only their NQ result and removed gains B.
                                        if (added != null)
                                        {
                                            if (!added.Remove(other) && removed != null)
                                                removed.Add(other);
                                            added.Remove(current);
                                            added.Add(union);
                                        }
                                        tree.SQ(union);

                                        // Both spans leave candidates and the search breaks at
                                        // once; the LinkedList enumerator would throw on its next
                                        // step after the list changed.
                                        candidates.Remove(current);
                                        candidates.Remove(other);

                                        pending.Enqueue(union);
                                        merged.Add(other);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pieces CopyStyles gathers from cellStyles; MQ and XQ do the same for the row
        /// and column stores.
        /// </summary>
        public List<WCV> WQ(IntRectangle rect)
        {
            return CopyStyles(this.cellStyles, rect);
        }

        public List<WCV> MQ(IntRectangle rect)
        {
            return CopyStyles(this.rowStyles, rect);
        }

        public List<WCV> XQ(IntRectangle rect)
        {
            return CopyStyles(this.columnStyles, rect);
        }

        /// <summary>
        /// Walks spans the same way UpdateRange does, recomputing remaining with WCV.DQ, but only
        /// gathers the WCV.CQ results and never calls QQ or SQ, so the store does not change. Parts
        /// of rect with no span yield nothing. Each gathered piece then gets Clone() of its Style
        /// as Data; the cast throws InvalidCastException if a Data is not a Style.
        /// </summary>
        List<WCV> CopyStyles(CoarseSpatialGrid tree, IntRectangle rect)
        {
            WCV remaining = new WCV();
            remaining.BQ(rect);

            List<WCV> result = new List<WCV>();

            IEnumerable<WCV> existing = tree.U(remaining);
            foreach (WCV span in existing)
            {
                if (remaining == null) break;

                if (span.JQ(remaining))
                {
                    WCV common = WCV.CQ(span, remaining);
                    if (common != null)
                    {
                        remaining = WCV.DQ(remaining, common);

                        result.Add(common);
                    }
                }
            }

            foreach (WCV copy in result)
            {
                copy.Data = ((Style)copy.Data).Clone();
            }

            return result;
        }

        /// <summary>
        /// Pastes into cellStyles; within this class YQ is the only caller of PasteStyles.
        /// </summary>
        public void YQ(IntRectangle source, IntRectangle target, IntRectangle clip, List<WCV> spans, HashSet<WCV> removed, HashSet<WCV> added)
        {
            PasteStyles(this.cellStyles, source, target, clip, spans, removed, added);
        }

        /// <summary>
        /// The offset is the difference between the target and source origins, so copying from X 2,
        /// Y 3 to X 7, Y 1 gives dx 5 and dy -2. Each span in spans is passed to WCV.KQ with that
        /// offset and clip, and a null result is skipped. Spans already at the target are neither
        /// passed to QQ nor listed in removed here.
        /// </summary>
        void PasteStyles(CoarseSpatialGrid tree, IntRectangle source, IntRectangle target, IntRectangle clip, List<WCV> spans, HashSet<WCV> removed, HashSet<WCV> added)
        {
            int dx = target.X - source.X;
            int dy = target.Y - source.Y;

            foreach (WCV span in spans)
            {
                WCV moved = WCV.KQ(span, dx, dy, clip);
                if (moved != null)
                {
                    // A Style in Data is replaced with Clone(this.worksheet) before the piece is
                    // stored; Data of another type passes the as-check as null and is kept
                    // unchanged at this step.
                    Style style = moved.Data as Style;
                    if (style != null)
                    {
                        moved.Data = style.Clone(this.worksheet);
                    }
                    if (added != null)
                        added.Add(moved);

                    tree.SQ(moved);

                    moved.Data = ((Style)moved.Data).Clone();
                }
            }
        }

        /// <summary>
        /// Turns a sort permutation into bands of consecutive indices. order[i] gives, relative to
        /// start, where the item at start + i goes, and a new band opens wherever order stops
        /// counting up by one. With start 10, order 3, 4, 0, 1, 2 and a far edge of 15, the bounds
        /// become 10, 12, 15, and ReorderCells then gives rows 10 and 11 offset 3 and rows 12 to 14
        /// offset -2.
        /// </summary>
        public void LQ(IntRectangle range, SortDirection direction,
            List<int> order, int start, HashSet<WCV> removed, HashSet<WCV> added)

        {
            // A range with no width or height leaves the store unchanged and records nothing.
            if (range.Width <= 0 || range.Height <= 0)
                return;

            List<int> newBounds = new List<int>();
            // current starts at -1 as a marker so the first entry always opens a band at start.
            int current = -1;
            for (int i = 0; i < order.Count; i++)
            {
                int previous = current;
                current = order[i];
                if (previous == -1)
                {
                    newBounds.Add(start + i);
                    continue;
                }

                if (current != previous + 1)
                {
                    newBounds.Add(start + i);
                }
            }

            // The closing bound is the range's far edge along the sort direction. It is appended
            // unless the last band already starts there, and an empty order adds nothing, leaving
            // ReorderCells with no bands to move.
            int last = direction == SortDirection.TopToBottom ? range.Bottom : range.Right;
            if (newBounds.Count > 0)
            {
                if (newBounds[newBounds.Count - 1] != last)
                    newBounds.Add(last);
            }

            ReorderCells(range, direction == SortDirection.TopToBottom, newBounds, order, start, removed, added);
        }

        /// <summary>
        /// Moves each band of a sorted range by its own offset. For each cell span meeting range,
        /// bands are walked in order; a band with offset 0 stays put. The first band that overlaps
        /// the span and yields a non-null WCV.CQ part causes the whole span to go to QQ and into
        /// removed; each such part is passed through WCV.KQ and stored, and whatever is left in
        /// rest afterwards is stored again without a shift.
        /// </summary>
        void ReorderCells(IntRectangle range, bool vertical, List<int> bounds, List<int> order, int start, HashSet<WCV> removed, HashSet<WCV> added)
        {
            WCV region = new WCV();
            region.BQ(range);

            foreach (WCV span in this.cellStyles.U(region))
            {
                if (span.JQ(region))
                {
                    bool detached = false;

                    IntRectangle spanBounds = span.Bounds;
                    WCV rest = span;
                    int bandStart = start;
                    // bounds[0] equals start and is skipped, so each later bound closes the band
                    // that began at the previous one.
                    for (int i = 0; i < bounds.Count; i++)
                    {
                        if (bounds[i] != start)
                        {
                            IntRectangle band = IntRectangle.V;
                            if (vertical)
                            {
                                band = IntRectangle.O(range.Left, bandStart, range.Right, bounds[i]);
                            }
                            else
                            {
                                band = IntRectangle.O(bandStart, range.Top, bounds[i], range.Bottom);
                            }

                            // offset is taken before bandStart moves on and compares where the
                            // band's first item goes with where it is. SV with index 2, count 3,
                            // target 8 gives bounds 2, 5, 8 and order 3, 4, 5, 0, 1, 2, so band
                            // 2..5 gets offset 3 and band 5..8 gets offset -3.
                            int offset = order[bandStart - start] - (bandStart - start);
                            bandStart = bounds[i];

                            if (offset != 0)
                            {
                                // The overlap test uses the span's original bounds, while the part
                                // comes from rest, which is replaced by WCV.DQ(rest, part) after
                                // every move.
                                if (band.JQ(spanBounds))
                                {
                                    WCV bandRegion = new WCV();
                                    bandRegion.BQ(band);

                                    WCV part = WCV.CQ(rest, bandRegion);
                                    if (part != null)
                                    {
                                        // detached ensures the original span is passed to QQ and
                                        // listed in removed once, however many bands take a part
                                        // of it.
                                        if (detached == false)
                                        {
                                            if (removed != null)
                                                removed.Add(span);

                                            this.cellStyles.QQ(span);
                                            detached = true;
                                        }

                                        // Vertical sorts pass the offset as dy and horizontal ones
                                        // as dx; clip is null here, unlike in PasteStyles.
                                        int dx = vertical ? 0 : offset;
                                        int dy = vertical ? offset : 0;

                                        WCV moved = WCV.KQ(part, dx, dy, null);

                                        if (added != null)
                                            added.Add(moved);
                                        this.cellStyles.SQ(moved);

                                        rest = WCV.DQ(rest, part);
                                        // A null rest ends the band loop, and the final step then
                                        // stores nothing more for this span.
                                        if (rest == null)
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // rest is stored again only when the span went to QQ; a span no band moved is
                    // never touched and needs no re-insertion.
                    if (detached == true && rest != null)
                    {
                        if (added != null)
                            added.Add(rest);
                        this.cellStyles.SQ(rest);
                    }
                }
            }
        }

        /// <summary>
        /// Header-store version of ReorderCells. Headers keep their index on X inside the 0..1
        /// band, so range.Top and range.Bottom form the X extent of the search region and of each
        /// band, and every part is offset along X only. SV and QV both put first and last in the
        /// same argument positions when building the range they pass here.
        /// </summary>
        void ReorderHeaders(CoarseSpatialGrid tree, IntRectangle range, List<int> bounds, List<int> order, int start, HashSet<WCV> removed, HashSet<WCV> added)
        {
            WCV region = new WCV();
            region.BQ(IntRectangle.O(range.Top, 0, range.Bottom, 1));

            foreach (WCV span in tree.U(region))
            {
                if (span.JQ(region))
                {
                    bool detached = false;

                    IntRectangle spanBounds = span.Bounds;
                    WCV rest = span;
                    int bandStart = start;
                    for (int i = 0; i < bounds.Count; i++)
                    {
                        if (bounds[i] != start)
                        {
                            IntRectangle band = IntRectangle.O(bandStart, 0, bounds[i], 1);

                            int offset = order[bandStart - start] - (bandStart - start);
                            bandStart = bounds[i];

                            if (offset != 0)
                            {
                                if (band.JQ(spanBounds))
                                {
                                    WCV bandRegion = new WCV();
                                    bandRegion.BQ(band);

                                    WCV part = WCV.CQ(rest, bandRegion);
                                    if (part != null)
                                    {
                                        if (detached == false)
                                        {
                                            if (removed != null)
                                                removed.Add(span);

                                            tree.QQ(span);
                                            detached = true;
                                        }

                                        WCV moved = WCV.KQ(part, offset, 0, null);

                                        if (added != null)
                                            added.Add(moved);
                                        tree.SQ(moved);

                                        rest = WCV.DQ(rest, part);
                                        if (rest == null)
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    if (detached == true && rest != null)
                    {
                        if (added != null)
                            added.Add(rest);
                        tree.SQ(rest);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each affected cell span in the column band start..end with WCV.P(span, start,
        /// end, index, count), and when the band runs from 0 to Constants.MaxColumn does the same
        /// for row headers with WCV.SQ. removed and added describe cell spans, headersRemoved and
        /// headersAdded the row store.
        /// </summary>
        public void RQ(int start, int end, int index, int count, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> headersRemoved, HashSet<WCV> headersAdded)
        {
            bool fullWidth = start == 0 && end == Constants.MaxColumn;
            // For a partial band, TQ with a null update and merge false first passes every span
            // overlapping the band through UpdateRange's piece handling, without changing Data or
            // re-joining pieces, before the rewrite loop runs.
            if (!fullWidth)
            {
                this.TQ(IntRectangle.O(start, 0, end, Constants.MaxRow), null, removed, added, false);
            }

            // The query starts one row above index and the filter uses Bottom >= index, so a span
            // whose Bottom equals index is also considered; EQ starts at index and requires Bottom
            // > index.
            foreach (WCV span in this.cellStyles.O(IntRectangle.O(start, index - 1, end, Constants.MaxRow)))
            {
                IntRectangle bounds = span.Bounds;
                if (bounds.Right > start && bounds.Left < end && bounds.Bottom >= index)
                {
                    bool affected = false;

                    // Bounds alone do not decide it: the span is rewritten only if one of its
                    // ScanLines passes QQ(start, end).
                    foreach (UCV line in span.ScanLines)
                    {
                        if (line.QQ(start, end))
                        {
                            affected = true;
                            break;
                        }
                    }

                    if (affected)
                    {
                        WCV shifted = WCV.P(span, start, end, index, count);

                        // The old span is recorded only when both sets exist. A span already in
                        // added, such as one just stored by the TQ call, is taken out of added
                        // instead of going into removed, so the sets reflect the net result of the
                        // whole call.
                        if (removed != null)
                            if (added != null)
                                if (!added.Remove(span))
                                    removed.Add(span);

                        this.cellStyles.QQ(span);

                        if (added != null)
                            added.Add(shifted);
                        this.cellStyles.SQ(shifted);
                    }
                }
            }

            // Row headers change only for a full-width band. Their query also starts at index - 1,
            // and WCV.SQ receives 0 and 1 as the band because row headers keep the row index on X.
            if (fullWidth)
            {
                foreach (WCV header in this.rowStyles.O(IntRectangle.O(index - 1, 0, Constants.MaxRow, 1)))
                {
                    WCV shifted = WCV.SQ(header, 0, 1, index, count, Constants.MaxRow);

                    if (headersRemoved != null)
                        if (headersAdded != null)
                            if (!headersAdded.Remove(header))
                                headersRemoved.Add(header);

                    this.rowStyles.QQ(header);

                    if (headersAdded != null)
                        headersAdded.Add(shifted);
                    this.rowStyles.SQ(shifted);
                }
            }
        }

        /// <summary>
        /// Column twin of RQ: a row band start..end, cell spans replaced by WCV.SQ(span, start,
        /// end, index, count), and column headers handled only when the band runs from 0 to
        /// Constants.MaxRow.
        /// </summary>
        public void GQ(int start, int end, int index, int count, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> headersRemoved, HashSet<WCV> headersAdded)
        {
            bool fullHeight = start == 0 && end == Constants.MaxRow;
            if (!fullHeight)
            {
                this.TQ(IntRectangle.O(0, start, Constants.MaxColumn, end), null, removed, added, false);
            }

            // The query starts at column index - 1 with a Right >= index filter, matching RQ's
            // Bottom test on the other axis.
            foreach (WCV span in this.cellStyles.O(IntRectangle.O(index - 1, start, Constants.MaxColumn, end)))
            {
                IntRectangle bounds = span.Bounds;
                if (bounds.Bottom > start && bounds.Top < end && bounds.Right >= index)
                {
                    bool affected = false;

                    // Here ScanLines are tested with SQ(start, end) rather than the QQ test RQ
                    // uses.
                    foreach (UCV line in span.ScanLines)
                    {
                        if (line.SQ(start, end))
                        {
                            affected = true;
                            break;
                        }
                    }

                    if (affected)
                    {
                        WCV shifted = WCV.SQ(span, start, end, index, count);

                        if (removed != null)
                            if (added != null)
                                if (!added.Remove(span))
                                    removed.Add(span);

                        this.cellStyles.QQ(span);

                        if (added != null)
                            added.Add(shifted);
                        this.cellStyles.SQ(shifted);
                    }
                }
            }

            // Column headers use WCV.SQ with the 0..1 band and Constants.MaxColumn, mirroring the
            // row-header step in RQ.
            if (fullHeight)
            {
                foreach (WCV header in this.columnStyles.O(IntRectangle.O(index - 1, 0, Constants.MaxColumn, 1)))
                {
                    WCV shifted = WCV.SQ(header, 0, 1, index, count, Constants.MaxColumn);

                    if (headersRemoved != null)
                        if (headersAdded != null)
                            if (!headersAdded.Remove(header))
                                headersRemoved.Add(header);

                    this.columnStyles.QQ(header);

                    if (headersAdded != null)
                        headersAdded.Add(shifted);
                    this.columnStyles.SQ(shifted);
                }
            }
        }

        /// <summary>
        /// Like RQ, but the rewrite is WCV.QQ, the query and filter start at index itself, and the
        /// result may be null or have no ScanLines. Such a result is not passed to SQ or added,
        /// leaving only the old span's removal record; row headers go through WCV.VQ the same way.
        /// </summary>
        public void EQ(int start, int end, int index, int count, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> headersRemoved, HashSet<WCV> headersAdded)
        {
            bool fullWidth = start == 0 && end == Constants.MaxColumn;
            if (!fullWidth)
            {
                this.TQ(IntRectangle.O(start, 0, end, Constants.MaxRow), null, removed, added, false);
            }

            foreach (WCV span in this.cellStyles.O(IntRectangle.O(start, index, end, Constants.MaxRow)))
            {
                IntRectangle bounds = span.Bounds;
                if (bounds.Right > start && bounds.Left < end && bounds.Bottom > index)
                {
                    bool affected = false;

                    foreach (UCV line in span.ScanLines)
                    {
                        if (line.QQ(start, end))
                        {
                            affected = true;
                            break;
                        }
                    }

                    if (affected)
                    {
                        WCV shifted = WCV.QQ(span, start, end, index, count);

                        if (removed != null)
                            if (added != null)
                                if (!added.Remove(span))
                                    removed.Add(span);

                        this.cellStyles.QQ(span);

                        // The old span was already passed to QQ, so skipping SQ here means nothing
                        // replaces it in the store.
                        if (shifted != null)
                            if (shifted.ScanLines.Count > 0)
                            {
                                if (added != null)
                                    added.Add(shifted);
                                this.cellStyles.SQ(shifted);
                            }
                    }
                }
            }

            if (fullWidth)
            {
                foreach (WCV header in this.rowStyles.O(IntRectangle.O(index, 0, Constants.MaxRow, 1)))
                {
                    // A row header whose VQ result is null or has no ScanLines gets no
                    // replacement, just as cell spans above.
                    WCV shifted = WCV.VQ(header, 0, 1, index, count, Constants.MaxRow);

                    if (headersRemoved != null)
                        if (headersAdded != null)
                            if (!headersAdded.Remove(header))
                                headersRemoved.Add(header);

                    this.rowStyles.QQ(header);

                    if (shifted != null)
                        if (shifted.ScanLines.Count > 0)
                        {
                            if (headersAdded != null)
                                headersAdded.Add(shifted);
                            this.rowStyles.SQ(shifted);
                        }
                }
            }
        }

        /// <summary>
        /// Column-axis form of EQ: WCV.VQ rewrites cell spans from column index on, null or empty
        /// results are not stored, and column headers follow only when the row band runs from 0 to
        /// Constants.MaxRow.
        /// </summary>
        public void PQ(int start, int end, int index, int count, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> headersRemoved, HashSet<WCV> headersAdded)
        {
            bool fullHeight = start == 0 && end == Constants.MaxRow;
            if (!fullHeight)
            {
                this.TQ(IntRectangle.O(0, start, Constants.MaxColumn, end), null, removed, added, false);
            }

            foreach (WCV span in this.cellStyles.O(IntRectangle.O(index, start, Constants.MaxColumn, end)))
            {
                IntRectangle bounds = span.Bounds;
                if (bounds.Bottom > start && bounds.Top < end && bounds.Right > index)
                {
                    bool affected = false;

                    foreach (UCV line in span.ScanLines)
                    {
                        if (line.SQ(start, end))
                        {
                            affected = true;
                            break;
                        }
                    }

                    if (affected)
                    {
                        WCV shifted = WCV.VQ(span, start, end, index, count);

                        if (removed != null)
                            if (added != null)
                                if (!added.Remove(span))
                                    removed.Add(span);

                        this.cellStyles.QQ(span);

                        if (shifted != null)
                            if (shifted.ScanLines.Count > 0)
                            {
                                if (added != null)
                                    added.Add(shifted);
                                this.cellStyles.SQ(shifted);
                            }
                    }
                }
            }

            if (fullHeight)
            {
                foreach (WCV header in this.columnStyles.O(IntRectangle.O(index, 0, Constants.MaxColumn, 1)))
                {
                    WCV shifted = WCV.VQ(header, 0, 1, index, count, Constants.MaxColumn);

                    if (headersRemoved != null)
                        if (headersAdded != null)
                            if (!headersAdded.Remove(header))
                                headersRemoved.Add(header);

                    this.columnStyles.QQ(header);

                    if (shifted != null)
                        if (shifted.ScanLines.Count > 0)
                        {
                            if (headersAdded != null)
                                headersAdded.Add(shifted);
                            this.columnStyles.SQ(shifted);
                        }
                }
            }
        }

        /// <summary>
        /// Moves a block of cell spans from x, y to targetX, targetY. RemoveRange runs on the
        /// source first, collecting its pieces in moved, then on the target; only afterwards are
        /// the pieces shifted with HQ and stored, so pieces from an overlapping source are held
        /// aside while the target is processed and are not split a second time.
        /// </summary>
        public void FQ(int x, int y, int width, int height, int targetX, int targetY,
            HashSet<WCV> removed, HashSet<WCV> added)
        {
            IntRectangle source = new IntRectangle(x, y, width, height);
            IntRectangle target = new IntRectangle(targetX, targetY, width, height);

            HashSet<WCV> moved = new HashSet<WCV>();

            this.RemoveRange(this.cellStyles, source, removed, added, moved);
            this.RemoveRange(this.cellStyles, target, removed, added, null);

            // Every piece gets the same offset: moving from 2, 3 to 5, 1 gives dx 3 and dy -2.
            int dx = targetX - x;
            int dy = targetY - y;

            foreach (WCV span in moved)
            {
                span.HQ(dx, dy);
                this.cellStyles.SQ(span);
                if (added != null)
                    added.Add(span);
            }
        }

        /// <summary>
        /// Reorders rows so the count rows at index trade places with the rows between them and
        /// target, expressed as a two-band reorder. first and last bound the affected rows and
        /// split divides the block from the rows it passes. Index 6, count 2, target 3 gives first
        /// 3, split 6, last 8 and order 2, 3, 4, 0, 1, so rows 3..5 get offset 2 and rows 6..7
        /// offset -3.
        /// </summary>
        public void SV(int index, int count, int target, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> headersRemoved, HashSet<WCV> headersAdded)
        {
            // When index < target the block is in front and ends at target: index 2, count 3,
            // target 8 gives first 2, split 5, last 8. Otherwise the block is behind the rows it
            // passes and last is index + count.
            int first = index < target ? index : target;
            int last = index < target ? target : index + count;
            int split = index < target ? index + count : index;

            List<int> bounds = new List<int>();
            bounds.Add(first);
            bounds.Add(split);
            bounds.Add(last);

            // order holds, relative to first, where each row goes: rows before split go behind the
            // other segment, and rows from split on go to the front.
            List<int> order = new List<int>();
            for (int i = first; i < split; i++)
            {
                order.Add(last - split + i - first);
            }
            for (int i = split; i < last; i++)
            {
                order.Add(i - split);
            }

            // Cells and row headers get the same bounds and order; cells take the vertical path
            // across all columns.
            ReorderCells(IntRectangle.O(0, first, Constants.MaxColumn, last), true, bounds, order, first, removed, added);
            ReorderHeaders(this.rowStyles, IntRectangle.O(0, first, Constants.MaxColumn, last), bounds, order, first, headersRemoved, headersAdded);
        }

        /// <summary>
        /// Column version of SV with identical arithmetic; cell spans are reordered with the
        /// horizontal path across all rows and column headers with ReorderHeaders.
        /// </summary>
        public void QV(int index, int count, int target, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> headersRemoved, HashSet<WCV> headersAdded)
        {
            int first = index < target ? index : target;
            int last = index < target ? target : index + count;
            int split = index < target ? index + count : index;

            List<int> bounds = new List<int>();
            bounds.Add(first);
            bounds.Add(split);
            bounds.Add(last);

            List<int> order = new List<int>();
            for (int i = first; i < split; i++)
            {
                order.Add(last - split + i - first);
            }
            for (int i = split; i < last; i++)
            {
                order.Add(i - split);
            }

            ReorderCells(IntRectangle.O(first, 0, last, Constants.MaxRow), false, bounds, order, first, removed, added);
            // The header range repeats SV's argument layout, with first and last in the second and
            // fourth positions, since ReorderHeaders reads Top and Bottom for both stores.
            ReorderHeaders(this.columnStyles, IntRectangle.O(0, first, Constants.MaxRow, last), bounds, order, first, headersRemoved, headersAdded);
        }

        /// <summary>
        /// Every span from cellStyles.O() goes into removed before cellStyles.I() runs; nothing
        /// goes to added, so a Reset over the full sheet records removals only. NV and HV do the
        /// same for the header stores.
        /// </summary>
        public void VV(HashSet<WCV> removed)
        {
            if (removed != null)
                removed.UnionWith(this.cellStyles.O());
            this.cellStyles.I();
        }

        public void NV(HashSet<WCV> removed)
        {
            if (removed != null)
                removed.UnionWith(this.rowStyles.O());
            this.rowStyles.I();
        }

        public void HV(HashSet<WCV> removed)
        {
            if (removed != null)
                removed.UnionWith(this.columnStyles.O());
            this.columnStyles.I();
        }

        /// <summary>
        /// Entry points for RemoveRange on each store; KV, CV and ZV differ only in the grid
        /// passed, and none collects cut pieces.
        /// </summary>
        public void KV(IntRectangle rect, HashSet<WCV> removed, HashSet<WCV> added)
        {
            RemoveRange(this.cellStyles, rect, removed, added, null);
        }

        public void CV(IntRectangle rect, HashSet<WCV> removed, HashSet<WCV> added)
        {
            RemoveRange(this.rowStyles, rect, removed, added, null);
        }

        public void ZV(IntRectangle rect, HashSet<WCV> removed, HashSet<WCV> added)
        {
            RemoveRange(this.columnStyles, rect, removed, added, null);
        }

        /// <summary>
        /// For each span meeting rect: a span already in added is only taken out of added,
        /// otherwise it goes into removed; it is passed to QQ; when cut is given, its WCV.CQ result
        /// with the region goes into cut; and its WCV.DQ result, if not null, is stored again and
        /// listed in added. FQ relies on cut to gather the pieces it later moves.
        /// </summary>
        void RemoveRange(CoarseSpatialGrid tree, IntRectangle rect, HashSet<WCV> removed, HashSet<WCV> added, HashSet<WCV> cut)
        {
            WCV region = new WCV();
            region.BQ(rect);

            foreach (WCV span in tree.U(region))
            {
                if (span.JQ(region))
                {
                    if (added != null && added.Contains(span))
                        added.Remove(span);
                    else
                        if (removed != null)
                        removed.Add(span);

                    tree.QQ(span);

                    if (cut != null)
                    {
                        WCV inside = WCV.CQ(span, region);
                        if (inside != null)
                            cut.Add(inside);
                    }

                    WCV outside = WCV.DQ(span, region);
                    if (outside != null)
                    {
                        if (added != null)
                            added.Add(outside);
                        tree.SQ(outside);
                    }
                }
            }
        }

        /// <summary>
        /// Exposes every cell span; JV, DV and BV feed spans back into the same store.
        /// </summary>
        public IEnumerable<WCV> VQ()
        {
            return this.cellStyles.O();
        }

        /// <summary>
        /// Calls cellStyles.I(), the same call VV makes after listing every span in removed, and
        /// then passes each given span to SQ.
        /// </summary>
        public void JV(List<WCV> spans)
        {
            this.cellStyles.I();
            foreach (WCV span in spans)
            {
                this.cellStyles.SQ(span);
            }
        }

        /// <summary>
        /// Passes each span to SQ with no bookkeeping sets; BV below is the QQ counterpart.
        /// </summary>
        public void DV(IEnumerable<WCV> spans)
        {
            foreach (WCV span in spans)
            {
                this.cellStyles.SQ(span);
            }
        }

        public void BV(IEnumerable<WCV> spans)
        {
            foreach (WCV span in spans)
            {
                this.cellStyles.QQ(span);
            }
        }

        /// <summary>
        /// Row-store versions of the cell helpers: WV pairs I() with SQ, MV calls SQ and XV calls
        /// QQ for each span.
        /// </summary>
        public IEnumerable<WCV> NQ()
        {
            return this.rowStyles.O();
        }

        public void WV(List<WCV> spans)
        {
            this.rowStyles.I();
            foreach (WCV span in spans)
            {
                this.rowStyles.SQ(span);
            }
        }

        public void MV(IEnumerable<WCV> spans)
        {
            foreach (WCV span in spans)
            {
                this.rowStyles.SQ(span);
            }
        }

        public void XV(IEnumerable<WCV> spans)
        {
            foreach (WCV span in spans)
            {
                this.rowStyles.QQ(span);
            }
        }

        /// <summary>
        /// Column-store versions of the same helpers: UV pairs I() with SQ, YV calls SQ and OV
        /// calls QQ for each span.
        /// </summary>
        public IEnumerable<WCV> HQ()
        {
            return this.columnStyles.O();
        }

        public void UV(List<WCV> spans)
        {
            this.columnStyles.I();
            foreach (WCV span in spans)
            {
                this.columnStyles.SQ(span);
            }
        }

        public void YV(IEnumerable<WCV> spans)
        {
            foreach (WCV span in spans)
            {
                this.columnStyles.SQ(span);
            }
        }

        public void OV(IEnumerable<WCV> spans)
        {
            foreach (WCV span in spans)
            {
                this.columnStyles.QQ(span);
            }
        }

        /// <summary>
        /// Undo state is not kept here; each kind asks the worksheet, cells through QY, rows
        /// through JY and columns through HY.
        /// </summary>
        bool IsCellUndoEnabled()
        {
            return this.worksheet.QY();
        }

        /// <summary>
        /// Returns early when both sets are empty, so an edit that touched no span records nothing.
        /// Count is read on both sets, so they must not be null; the views call this only after
        /// creating them for undo.
        /// </summary>
        void RecordCellUndo(ICollection<WCV> removed, ICollection<WCV> added)
        {
            if (removed.Count == 0 && added.Count == 0)
                return;

            this.worksheet.SY(removed, added);
        }

        bool IsRowUndoEnabled()
        {
            return this.worksheet.JY();
        }

        void RecordRowUndo(ICollection<WCV> removed, ICollection<WCV> added)
        {
            if (removed.Count == 0 && added.Count == 0)
                return;

            this.worksheet.ZY(removed, added);
        }

        /// <summary>
        /// Row views call this after each edit whether or not undo is on; the cell views' OnChanged
        /// is empty.
        /// </summary>
        void OnRowStylesChanged()
        {
            this.worksheet.BY();
        }

        bool IsColumnUndoEnabled()
        {
            return this.worksheet.HY();
        }

        void RecordColumnUndo(ICollection<WCV> removed, ICollection<WCV> added)
        {
            if (removed.Count == 0 && added.Count == 0)
                return;

            this.worksheet.VY(removed, added);
        }

        void OnColumnStylesChanged()
        {
            this.worksheet.KY();
        }

        /// <summary>
        /// Conditional-format collection over a rectangle of one store. Subclasses choose the store
        /// and the Style type; reads look at the Style of each stored span, and Add, Remove and
        /// Clear rebuild those Styles through ApplyToRange, which every subclass calls with merge
        /// false.
        /// </summary>
        abstract class ConditionalFormatsBase
            : IConditionalFormatCollection
        {
            WorksheetStyleStore styles;
            StyleBase owner;
            IntRectangle rect;

            protected abstract void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added);

            protected abstract Style CreateStyle(Worksheet worksheet, Style style);

            protected abstract IEnumerable GetStyles();

            protected abstract bool IsUndoEnabled();
            protected abstract void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added);
            protected abstract void OnChanged();

            protected ConditionalFormatsBase(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
            {
                this.styles = styles;
                this.owner = owner;
                this.rect = rect;
            }

            /// <summary>
            /// The formats of exactly one span are enumerated. With no span holding formats, or
            /// with two or more spans holding any, the result is NNV.Instance, so identical formats
            /// spread over several spans also give NNV.Instance.
            /// </summary>
            public IEnumerator<IConditionalFormat> GetEnumerator()
            {
                IEnumerable items = this.GetStyles();

                ConditionalFormatCollection found = null;
                foreach (Style style in items)
                {
                    ConditionalFormatCollection formats = style.ConditionalFormats;
                    if (formats.Count > 0)
                    {
                        if (found == null)
                        {
                            found = formats;
                        }
                        else
                        {
                            return NNV.Instance;
                        }
                    }
                }

                return found == null ? NNV.Instance : found.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// The new VNV is built for the owner's worksheet and owner, passed through AddFormat
            /// to every piece of the range, and then returned.
            /// </summary>
            public IConditionalFormat Add()
            {
                VNV format = new VNV(this.owner.Worksheet, this.owner);

                AddFormat(format);

                return format;
            }

            public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
            {
                VNV format = new VNV(this.owner.Worksheet, this.owner);
                format.Type = type;
                format.Operator = op;
                format.First = first;
                format.Second = second;

                AddFormat(format);

                return format;
            }

            /// <summary>
            /// Undo sets are created only when IsUndoEnabled is true; with null sets UpdateRange
            /// skips its bookkeeping. The callback gives each piece a new Style made by CreateStyle
            /// from the old Data, passes the format to ConditionalFormats.KQ and returns true, so
            /// each piece is stored, including parts of the range that had no span.
            /// </summary>
            void AddFormat(IConditionalFormat format)
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = this.IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                ApplyToRange(span =>
                {
                    Style style = CreateStyle(styles.worksheet, (Style)span.Data);
                    style.ConditionalFormats.KQ(format);
                    span.Data = style;
                    return true;
                }, removed, added);

                // OnChanged runs before RecordUndo, so the row and column change callbacks fire
                // whether or not undo is on.
                OnChanged();

                if (undo)
                {
                    RecordUndo(removed, added);
                }
            }

            /// <summary>
            /// Unlike Add, a piece whose new Style reports IsEmpty() is not stored, so removing the
            /// last format from a piece with nothing else set leaves no span there.
            /// </summary>
            public void Remove(IConditionalFormat format)
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = this.IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                ApplyToRange(span =>
                {
                    Style style = CreateStyle(styles.worksheet, (Style)span.Data);
                    style.ConditionalFormats.Remove(format);
                    span.Data = style;
                    if (style.IsEmpty())
                        return false;
                    return true;
                }, removed, added);

                OnChanged();
                if (undo)
                {
                    RecordUndo(removed, added);
                }
            }

            /// <summary>
            /// Clears the formats of every piece; pieces left empty by IsEmpty() are not stored, as
            /// in Remove.
            /// </summary>
            public void Clear()
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = this.IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                ApplyToRange(span =>
                {
                    Style style = CreateStyle(styles.worksheet, (Style)span.Data);
                    style.ConditionalFormats.Clear();
                    span.Data = style;
                    if (style.IsEmpty())
                        return false;
                    return true;
                }, removed, added);

                OnChanged();
                if (undo)
                {
                    RecordUndo(removed, added);
                }
            }

            /// <summary>
            /// True as soon as a second span with a non-empty format collection is seen; the
            /// collections are not compared, so two spans with identical formats also count as
            /// mixed.
            /// </summary>
            public bool HasMixedConditions
            {
                get
                {
                    IEnumerable items = this.GetStyles();

                    ConditionalFormatCollection found = null;
                    foreach (Style style in items)
                    {
                        ConditionalFormatCollection formats = style.ConditionalFormats;
                        if (formats.Count > 0)
                        {
                            if (found == null)
                            {
                                found = formats;
                            }
                            else
                                return true;
                        }
                    }

                    return false;
                }
            }

            protected WorksheetStyleStore Styles
            {
                get
                {
                    return this.styles;
                }
            }

            protected IntRectangle Rect
            {
                get
                {
                    return this.rect;
                }
            }
        }

        /// <summary>
        /// Binds the base to cellStyles with plain Style objects, cell undo and no change callback.
        /// </summary>
        class CellConditionalFormats
            : ConditionalFormatsBase
        {
            public CellConditionalFormats(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
                : base(styles, owner, rect)
            {
            }

            protected override void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.TQ(Rect, update, removed, added, false);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new Style(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetCellStyles(Rect);
            }

            protected override bool IsUndoEnabled()
            {
                return this.Styles.IsCellUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordCellUndo(removed, added);
            }

            protected override void OnChanged()
            {
            }
        }

        /// <summary>
        /// Binds the base to rowStyles with VZV objects, row undo and OnRowStylesChanged.
        /// </summary>
        class RowConditionalFormats
            : ConditionalFormatsBase
        {
            public RowConditionalFormats(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
                : base(styles, owner, rect)
            {
            }

            protected override void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.JQ(Rect, update, removed, added, false);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new VZV(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetRowStyles(Rect);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsRowUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordRowUndo(removed, added);
            }

            protected override void OnChanged()
            {
                Styles.OnRowStylesChanged();
            }
        }

        /// <summary>
        /// Binds the base to columnStyles with FVV objects, column undo and OnColumnStylesChanged.
        /// </summary>
        class ColumnConditionalFormats
            : ConditionalFormatsBase
        {
            public ColumnConditionalFormats(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
                : base(styles, owner, rect)
            {
            }

            protected override void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.DQ(Rect, update, removed, added, false);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new FVV(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetColumnStyles(Rect);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsColumnUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordColumnUndo(removed, added);
            }

            protected override void OnChanged()
            {
                Styles.OnColumnStylesChanged();
            }
        }

        /// <summary>
        /// Shared IStyle view over a rectangle of one store. Each property reads through GetValue
        /// and writes through SetValue; subclasses pick the store, the Style type, the fallback
        /// DefaultStyle and how Reset clears.
        /// </summary>
        abstract class StyleBase : IStyle
        {
            int id, index;
            WorksheetStyleStore styles;
            IntRectangle rect;

            protected abstract void Update(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added);

            protected abstract Style CreateStyle(Worksheet worksheet, Style style);

            protected abstract IEnumerable GetStyles();

            protected abstract void ClearRange(HashSet<WCV> removed, HashSet<WCV> added);

            protected abstract void ClearAll(HashSet<WCV> removed);

            protected abstract bool IsUndoEnabled();

            protected abstract void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added);

            protected abstract void OnChanged();

            public abstract IValidation Validation { get; }
            public abstract IConditionalFormatCollection ConditionalFormats { get; }

            /// <summary>
            /// Chooses between ClearAll and ClearRange in Reset.
            /// </summary>
            protected abstract bool IsFullCover { get; }

            protected abstract Style DefaultStyle { get; }

            protected StyleBase(WorksheetStyleStore styles, IntRectangle rect)
            {
                this.styles = styles;
                this.rect = rect;
            }

            /// <summary>
            /// A view covering its whole axis hands off to ClearAll, which only fills removed; any
            /// other view uses ClearRange, which can also fill added with the pieces kept outside
            /// the rectangle.
            /// </summary>
            public void Reset()
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = this.IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                if (IsFullCover)
                {
                    ClearAll(removed);
                }
                else
                {
                    ClearRange(removed, added);
                }

                this.OnChanged();
                if (undo)
                {
                    RecordUndo(removed, added);
                }
            }

            /// <summary>
            /// Runs through SetValue with a null value that the setter ignores; ResetValidation is
            /// called on each piece's new Style, and pieces left empty by IsEmpty() are not stored.
            /// </summary>
            public void ResetValidation()
            {
                this.SetValue<IValidation>((s, v) =>
                    s.ResetValidation(), null);
            }

            public void ResetConditionalFormats()
            {
                this.SetValue<IConditionalFormatCollection>((s, v) =>
                    s.ResetConditionalFormats(), null);
            }

            /// <summary>
            /// Combines the values of all stored spans in the rectangle. A null from a span is
            /// replaced by the DefaultStyle value; the first value is kept and any later different
            /// one makes the result default(T). For bool? with one span true and one unset, and a
            /// default of false, the values differ and null is returned. Positions with no span add
            /// nothing, and with no spans at all the DefaultStyle value is returned.
            /// </summary>
            protected T GetValue<T>(Func<Style, T> getter)
            {
                IEnumerable items = GetStyles();
                T value, result = default(T);
                foreach (Style style in items)
                {
                    value = getter(style);

                    if (value == null)
                    {
                        value = getter(DefaultStyle);
                    }

                    // result == null is how the first value is detected; if both a span's value
                    // and the default are null, result stays null and the next span's value takes
                    // its place.
                    if (result == null)
                    {
                        result = value;
                    }
                    else
                    if (!result.Equals(value))
                    {
                        return default(T);
                    }
                }

                if (result == null)
                {
                    result = getter(DefaultStyle);
                }

                return result;
            }

            /// <summary>
            /// Each piece gets a new Style built by CreateStyle from its old Data, the setter runs
            /// on that new object, and the piece is stored only if IsEmpty() is false, so a write
            /// that leaves a Style empty drops the piece. Update uses the merging overload, so
            /// pieces that end up with equal Data can re-join their neighbours.
            /// </summary>
            protected void SetValue<T>(Action<Style, T> setter, T value)
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = this.IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                this.Update(
                    span =>
                    {
                        Style style = CreateStyle(styles.worksheet, (Style)span.Data);
                        setter(style, value);
                        span.Data = style;
                        if (style.IsEmpty())
                            return false;
                        return true;
                    }, removed, added);

                this.OnChanged();
                if (undo)
                {
                    RecordUndo(removed, added);
                }
            }

            /// <summary>
            /// Like SetValue, but change reports whether it altered the Style, and undo is recorded
            /// only if at least one piece reported true; the pieces are still rebuilt and OnChanged
            /// still runs when none did.
            /// </summary>
            protected void Modify(Func<Style, bool> change)
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = this.IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                bool changed = false;
                this.Update(span =>
                {
                    Style style = CreateStyle(styles.worksheet, (Style)span.Data);
                    if (change(style))
                        changed = true;
                    span.Data = style;
                    if (style.IsEmpty())
                        return false;
                    return true;
                }, removed, added);

                this.OnChanged();
                if (undo && changed)
                {
                    RecordUndo(removed, added);
                }
            }

            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    id = value;
                }
            }

            public int Index
            {
                get
                {
                    return index;
                }
                set
                {
                    index = value;
                }
            }

            /// <summary>
            /// Each style property below follows one pattern: the getter gives the shared value or
            /// default(T) when spans disagree, and the setter writes the value, null included, to
            /// every piece of the rectangle through SetValue.
            /// </summary>
            public Brush Background
            {
                get
                {
                    return GetValue(s => s.Background);
                }
                set
                {
                    SetValue((s, v) => s.Background = v, value);
                }
            }

            public Brush BorderLeftBrush
            {
                get
                {
                    return GetValue(s => s.BorderLeftBrush);
                }
                set
                {
                    SetValue((s, v) => s.BorderLeftBrush = v, value);
                }
            }

            public Measure BorderLeftSize
            {
                get
                {
                    return GetValue(s => s.BorderLeftSize);
                }
                set
                {
                    SetValue((s, v) => s.BorderLeftSize = v, value);
                }
            }

            public DashStyle BorderLeftStyle
            {
                get
                {
                    return GetValue(s => s.BorderLeftStyle);
                }
                set
                {
                    SetValue((s, v) => s.BorderLeftStyle = v, value);
                }
            }

            public Brush BorderTopBrush
            {
                get
                {
                    return GetValue(s => s.BorderTopBrush);
                }
                set
                {
                    SetValue((s, v) => s.BorderTopBrush = v, value);
                }
            }

            public Measure BorderTopSize
            {
                get
                {
                    return GetValue(s => s.BorderTopSize);
                }
                set
                {
                    SetValue((s, v) => s.BorderTopSize = v, value);
                }
            }

            public DashStyle BorderTopStyle
            {
                get
                {
                    return GetValue(s => s.BorderTopStyle);
                }
                set
                {
                    SetValue((s, v) => s.BorderTopStyle = v, value);
                }
            }

            public Brush BorderRightBrush
            {
                get
                {
                    return GetValue(s => s.BorderRightBrush);
                }
                set
                {
                    SetValue((s, v) => s.BorderRightBrush = v, value);
                }
            }

            public Measure BorderRightSize
            {
                get
                {
                    return GetValue(s => s.BorderRightSize);
                }
                set
                {
                    SetValue((s, v) => s.BorderRightSize = v, value);
                }
            }

            public DashStyle BorderRightStyle
            {
                get
                {
                    return GetValue(s => s.BorderRightStyle);
                }
                set
                {
                    SetValue((s, v) => s.BorderRightStyle = v, value);
                }
            }

            public Brush BorderBottomBrush
            {
                get
                {
                    return GetValue(s => s.BorderBottomBrush);
                }
                set
                {
                    SetValue((s, v) => s.BorderBottomBrush = v, value);
                }
            }

            public Measure BorderBottomSize
            {
                get
                {
                    return GetValue(s => s.BorderBottomSize);
                }
                set
                {
                    SetValue((s, v) => s.BorderBottomSize = v, value);
                }
            }

            public DashStyle BorderBottomStyle
            {
                get
                {
                    return GetValue(s => s.BorderBottomStyle);
                }
                set
                {
                    SetValue((s, v) => s.BorderBottomStyle = v, value);
                }
            }

            public Brush PrimaryDiagonalBrush
            {
                get
                {
                    return GetValue(s => s.PrimaryDiagonalBrush);
                }
                set
                {
                    SetValue((s, v) => s.PrimaryDiagonalBrush = v, value);
                }
            }

            public Measure PrimaryDiagonalSize
            {
                get
                {
                    return GetValue(s => s.PrimaryDiagonalSize);
                }
                set
                {
                    SetValue((s, v) => s.PrimaryDiagonalSize = v, value);
                }
            }

            public DashStyle PrimaryDiagonalStyle
            {
                get
                {
                    return GetValue(s => s.PrimaryDiagonalStyle);
                }
                set
                {
                    SetValue((s, v) => s.PrimaryDiagonalStyle = v, value);
                }
            }

            public Brush SecondaryDiagonalBrush
            {
                get
                {
                    return GetValue(s => s.SecondaryDiagonalBrush);
                }
                set
                {
                    SetValue((s, v) => s.SecondaryDiagonalBrush = v, value);
                }
            }

            public Measure SecondaryDiagonalSize
            {
                get
                {
                    return GetValue(s => s.SecondaryDiagonalSize);
                }
                set
                {
                    SetValue((s, v) => s.SecondaryDiagonalSize = v, value);
                }
            }

            public DashStyle SecondaryDiagonalStyle
            {
                get
                {
                    return GetValue(s => s.SecondaryDiagonalStyle);
                }
                set
                {
                    SetValue((s, v) => s.SecondaryDiagonalStyle = v, value);
                }
            }

            public string Format
            {
                get
                {
                    return GetValue(s => s.Format);
                }
                set
                {
                    SetValue((s, v) => s.Format = v, value);
                }
            }

            public string FontName
            {
                get
                {
                    return GetValue(s => s.FontName);
                }
                set
                {
                    SetValue((s, v) => s.FontName = v, value);
                }
            }

            public double? FontSize
            {
                get
                {
                    return GetValue(s => s.FontSize);
                }
                set
                {
                    SetValue((s, v) => s.FontSize = v, value);
                }
            }

            public bool? FontBold
            {
                get
                {
                    return GetValue(s => s.FontBold);
                }
                set
                {
                    SetValue((s, v) => s.FontBold = v, value);
                }
            }

            public bool? FontItalic
            {
                get
                {
                    return GetValue(s => s.FontItalic);
                }
                set
                {
                    SetValue((s, v) => s.FontItalic = v, value);
                }
            }

            public bool? FontUnderline
            {
                get
                {
                    return GetValue(s => s.FontUnderline);
                }
                set
                {
                    SetValue((s, v) => s.FontUnderline = v, value);
                }
            }

            public bool? FontStrikeout
            {
                get
                {
                    return GetValue(s => s.FontStrikeout);
                }
                set
                {
                    SetValue((s, v) => s.FontStrikeout = v, value);
                }
            }

            public Brush TextBrush
            {
                get
                {
                    return GetValue(s => s.TextBrush);
                }
                set
                {
                    SetValue((s, v) => s.TextBrush = v, value);
                }
            }

            public HorizontalAlignment? HorizontalAlignment
            {
                get
                {
                    return GetValue(s => s.HorizontalAlignment);
                }
                set
                {
                    SetValue((s, v) => s.HorizontalAlignment = v, value);
                }
            }

            public VerticalAlignment? VerticalAlignment
            {
                get
                {
                    return GetValue(s => s.VerticalAlignment);
                }
                set
                {
                    SetValue((s, v) => s.VerticalAlignment = v, value);
                }
            }

            public bool? WrapText
            {
                get
                {
                    return GetValue(s => s.WrapText);
                }
                set
                {
                    SetValue((s, v) => s.WrapText = v, value);
                }
            }

            public Measure Indent
            {
                get
                {
                    return GetValue(s => s.Indent);
                }
                set
                {
                    SetValue((s, v) => s.Indent = v, value);
                }
            }

            public Measure PaddingLeft
            {
                get
                {
                    return GetValue(s => s.PaddingLeft);
                }
                set
                {
                    SetValue((s, v) => s.PaddingLeft = v, value);
                }
            }

            public Measure PaddingTop
            {
                get
                {
                    return GetValue(s => s.PaddingTop);
                }
                set
                {
                    SetValue((s, v) => s.PaddingTop = v, value);
                }
            }

            public Measure PaddingRight
            {
                get
                {
                    return GetValue(s => s.PaddingRight);
                }
                set
                {
                    SetValue((s, v) => s.PaddingRight = v, value);
                }
            }

            public Measure PaddingBottom
            {
                get
                {
                    return GetValue(s => s.PaddingBottom);
                }
                set
                {
                    SetValue((s, v) => s.PaddingBottom = v, value);
                }
            }

            /// <summary>
            /// Returns the store's worksheet, which ConditionalFormatsBase passes to each new VNV.
            /// </summary>
            public Worksheet Worksheet
            {
                get
                {
                    return this.styles.worksheet;
                }
            }

            protected WorksheetStyleStore Styles
            {
                get
                {
                    return this.styles;
                }
            }

            protected IntRectangle Rect
            {
                get
                {
                    return this.rect;
                }
            }
        }

        /// <summary>
        /// View over cellStyles; DefaultStyle is Style.DefaultStyle and OnChanged does nothing.
        /// </summary>
        class CellStyle
            : StyleBase
        {
            public CellStyle(WorksheetStyleStore styles, IntRectangle rect)
                : base(styles, rect)
            {
            }

            protected override void Update(
                Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                this.Styles.TQ(this.Rect, update, removed, added);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new Style(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetCellStyles(this.Rect);
            }

            protected override void ClearRange(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.KV(Rect, removed, added);
            }

            protected override void ClearAll(HashSet<WCV> removed)
            {
                this.Styles.VV(removed);
            }

            protected override bool IsUndoEnabled()
            {
                return this.Styles.IsCellUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordCellUndo(removed, added);
            }

            protected override void OnChanged()
            {
            }

            /// <summary>
            /// Each access builds a new CellValidation over the same rectangle; the returned object
            /// holds only the store, this view and the rectangle.
            /// </summary>
            public override IValidation Validation
            {
                get
                {
                    return new CellValidation(this.Styles, this, this.Rect);
                }
            }

            public override IConditionalFormatCollection ConditionalFormats
            {
                get
                {
                    return new CellConditionalFormats(this.Styles, this, this.Rect);
                }
            }

            /// <summary>
            /// Full cover needs X and Y at 0, Width equal to Constants.MaxColumn and Height equal
            /// to Constants.MaxRow; any other rect makes Reset go through KV instead of VV.
            /// </summary>
            protected override bool IsFullCover
            {
                get
                {
                    return Rect.X == 0 && Rect.Y == 0
                       && Rect.Width == Constants.MaxColumn
                       && Rect.Height == Constants.MaxRow;
                }
            }

            protected override Style DefaultStyle
            {
                get
                {
                    return Style.DefaultStyle;
                }
            }
        }

        /// <summary>
        /// View over rowStyles whose rectangle keeps the rows on X; row-only members cast each
        /// Style to VZV.
        /// </summary>
        class RowStyle
            : StyleBase
            , IRowStyle
        {
            /// <summary>
            /// A single row is passed to the base exactly like the two-argument constructor with
            /// firstRow equal to lastRow.
            /// </summary>
            public RowStyle(WorksheetStyleStore styles, int row)
                : base(styles, IntRectangle.O(row, 0, row + 1, 1))
            {
            }

            public RowStyle(WorksheetStyleStore styles, int firstRow, int lastRow)
                : base(styles, IntRectangle.O(firstRow, 0, lastRow + 1, 1))
            {
            }

            protected override void Update(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                this.Styles.JQ(this.Rect, update, removed, added);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new VZV(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetRowStyles(this.Rect);
            }

            protected override void ClearRange(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.CV(Rect, removed, added);
            }

            protected override void ClearAll(HashSet<WCV> removed)
            {
                this.Styles.NV(removed);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsRowUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordRowUndo(removed, added);
            }

            protected override void OnChanged()
            {
                this.Styles.OnRowStylesChanged();
            }

            /// <summary>
            /// changed is captured by the lambda and becomes true if any piece's VZV.Group()
            /// returned true; the lambda returns the same answer, which Modify uses to decide
            /// whether to record undo.
            /// </summary>
            public bool Group()
            {
                bool changed = false;
                this.Modify(s =>
                {
                    if (((VZV)s).Group())
                    {
                        changed = true;
                        return true;
                    }
                    return false;
                });
                return changed;
            }

            public bool Ungroup()
            {
                bool changed = false;
                this.Modify(s =>
                {
                    if (((VZV)s).Ungroup())
                    {
                        changed = true;
                        return true;
                    }
                    return false;
                });
                return changed;
            }

            public Measure Height
            {
                get
                {
                    return GetValue(s => ((VZV)s).Height);
                }
                set
                {
                    SetValue((s, v) => ((VZV)s).Height = v, value);
                }
            }

            public bool? IsHidden
            {
                get
                {
                    return GetValue(s => ((VZV)s).IsHidden);
                }
                set
                {
                    SetValue((s, v) => ((VZV)s).IsHidden = v, value);
                }
            }

            public int? OutlineLevel
            {
                get
                {
                    return GetValue(s => ((VZV)s).OutlineLevel);
                }
                set
                {
                    SetValue((s, v) => ((VZV)s).OutlineLevel = v, value);
                }
            }

            public override IValidation Validation
            {
                get
                {
                    return new RowValidation(this.Styles, this, this.Rect);
                }
            }

            public override IConditionalFormatCollection ConditionalFormats
            {
                get
                {
                    return new RowConditionalFormats(this.Styles, this, this.Rect);
                }
            }

            /// <summary>
            /// Only the X extent is checked, from 0 to Constants.MaxRow, because both constructors
            /// give row rectangles the 0..1 band on Y.
            /// </summary>
            protected override bool IsFullCover
            {
                get
                {
                    return Rect.Left == 0 && Rect.Right == Constants.MaxRow;
                }
            }

            /// <summary>
            /// Unset row values fall back to VZV.XQ in GetValue.
            /// </summary>
            protected override Style DefaultStyle
            {
                get
                {
                    return VZV.XQ;
                }
            }
        }

        /// <summary>
        /// View over columnStyles whose rectangle keeps the columns on X; column-only members cast
        /// each Style to FVV.
        /// </summary>
        class ColumnStyle
            : StyleBase
            , IColumnStyle
        {
            public ColumnStyle(WorksheetStyleStore styles, int column)
                : base(styles, IntRectangle.O(column, 0, column + 1, 1))
            {
            }

            public ColumnStyle(WorksheetStyleStore styles, int firstColumn, int lastColumn)
                : base(styles, IntRectangle.O(firstColumn, 0, lastColumn + 1, 1))
            {
            }

            protected override void Update(Func<WCV, bool> update,
                HashSet<WCV> removed, HashSet<WCV> added)
            {
                this.Styles.DQ(this.Rect, update, removed, added);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new FVV(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetColumnStyles(this.Rect);
            }

            protected override void ClearRange(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.ZV(Rect, removed, added);
            }

            protected override void ClearAll(HashSet<WCV> removed)
            {
                Styles.HV(removed);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsColumnUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordColumnUndo(removed, added);
            }

            protected override void OnChanged()
            {
                this.Styles.OnColumnStylesChanged();
            }

            /// <summary>
            /// Same captured-flag pattern as RowStyle.Group, on FVV.
            /// </summary>
            public bool Group()
            {
                bool changed = false;
                this.Modify(s =>
                {
                    if (((FVV)s).Group())
                    {
                        changed = true;
                        return true;
                    }
                    return false;
                });
                return changed;
            }

            public bool Ungroup()
            {
                bool changed = false;
                this.Modify(s =>
                {
                    if (((FVV)s).Ungroup())
                    {
                        changed = true;
                        return true;
                    }
                    return false;
                });
                return changed;
            }

            public Measure Width
            {
                get
                {
                    return GetValue(s => ((FVV)s).Width);
                }
                set
                {
                    SetValue((s, v) => ((FVV)s).Width = v, value);
                }
            }

            public bool? IsHidden
            {
                get
                {
                    return GetValue(s => ((FVV)s).IsHidden);
                }
                set
                {
                    SetValue((s, v) => ((FVV)s).IsHidden = v, value);
                }
            }

            public int? OutlineLevel
            {
                get
                {
                    return GetValue(s => ((FVV)s).OutlineLevel);
                }
                set
                {
                    SetValue((s, v) => ((FVV)s).OutlineLevel = v, value);
                }
            }

            public override IValidation Validation
            {
                get
                {
                    return new ColumnValidation(this.Styles, this, this.Rect);
                }
            }

            public override IConditionalFormatCollection ConditionalFormats
            {
                get
                {
                    return new ColumnConditionalFormats(this.Styles, this, this.Rect);
                }
            }

            /// <summary>
            /// Only the X extent is checked, from 0 to Constants.MaxColumn, since both constructors
            /// give column rectangles the 0..1 band on Y.
            /// </summary>
            protected override bool IsFullCover
            {
                get
                {
                    return Rect.Left == 0 && Rect.Right == Constants.MaxColumn;
                }
            }

            /// <summary>
            /// Unset column values fall back to FVV.XQ in GetValue.
            /// </summary>
            protected override Style DefaultStyle
            {
                get
                {
                    return FVV.XQ;
                }
            }
        }

        /// <summary>
        /// IValidation view over a rectangle of one store. Reads use its own GetValue, which falls
        /// back to Validation.DefaultValidation, and writes go through ApplyToRange, which every
        /// subclass calls with merge false.
        /// </summary>
        abstract class ValidationBase : IValidation
        {
            WorksheetStyleStore styles;
            StyleBase owner;
            IntRectangle rect;

            protected abstract void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added);

            protected abstract Style CreateStyle(Worksheet worksheet, Style style);

            protected abstract IEnumerable GetStyles();

            protected abstract bool IsUndoEnabled();

            protected abstract void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added);

            protected ValidationBase(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
            {
                this.styles = styles;
                this.owner = owner;
                this.rect = rect;
            }

            /// <summary>
            /// Delegates to the owning view, so the reset runs through StyleBase.SetValue and its
            /// merging update rather than this class's ApplyToRange.
            /// </summary>
            public void Reset()
            {
                owner.ResetValidation();
            }

            /// <summary>
            /// Spans whose Style has no Validation are skipped. The first span that has one sets
            /// the result, a later value that differs by object.Equals gives default(T), and with
            /// none found the DefaultValidation value stands, so mixed bool values read as false
            /// and mixed strings as null.
            /// </summary>
            protected T GetValue<T>(Func<IValidation, T> getter)
            {
                IEnumerable items = GetStyles();
                bool found = false;
                T result = getter(Validation.DefaultValidation);
                foreach (Style style in items)
                {
                    if (style.Validation == null)
                        continue;

                    T value = getter(style.Validation);

                    if (!found)
                    {
                        result = value;
                        found = true;
                    }
                    else
                    if (!object.Equals(result, value))
                    {
                        return default(T);
                    }
                }

                return result;
            }

            /// <summary>
            /// A piece whose new Style has no Validation gets a new Validation built for the
            /// worksheet and that Style before the setter runs, so writing any value creates
            /// validation on every piece of the range, parts that had no span included.
            /// </summary>
            protected void SetValue<T>(Func<IValidation, T, T> setter, string name, T value)
            {
                HashSet<WCV> removed = null, added = null;
                bool undo = IsUndoEnabled();
                if (undo)
                {
                    removed = new HashSet<WCV>();
                    added = new HashSet<WCV>();
                }

                Func<WCV, bool> update = span =>
                {
                    Style current = (Style)span.Data;
                    Style style = CreateStyle(styles.worksheet, current);
                    IValidation validation = style.Validation;
                    if (validation == null)
                    {
                        validation = new Validation(styles.worksheet, style);
                        style.Validation = validation;
                    }
                    setter(validation, value);

                    span.Data = style;
                    if (style.IsEmpty())
                        return false;
                    return true;
                };

                ApplyToRange(update, removed, added);

                if (undo)
                {
                    RecordUndo(removed, added);
                }
            }

            public Worksheet Worksheet
            {
                get
                {
                    return this.styles.worksheet;
                }
            }

            public ValidationType Type
            {
                get
                {
                    return GetValue(x => x.Type);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.Type;
                        x.Type = v;
                        return previous;
                    }, "Type", value);
                }
            }

            public ComparisonOperator Operator
            {
                get
                {
                    return GetValue(x => x.Operator);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.Operator;
                        x.Operator = v;
                        return previous;
                    }, "Operator", value);
                }
            }

            public string First
            {
                get
                {
                    return GetValue(x => x.First);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.First;
                        x.First = v;
                        return previous;
                    }, value, value);
                }
            }

            public string FirstInvariant
            {
                get
                {
                    return GetValue(x => x.FirstInvariant);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.FirstInvariant;
                        x.FirstInvariant = v;
                        return previous;
                    }, "FirstInvariant", value);
                }
            }

            public string Second
            {
                get
                {
                    return GetValue(x => x.Second);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.Second;
                        x.Second = v;
                        return previous;
                    }, "Second", value);
                }
            }

            public string SecondInvariant
            {
                get
                {
                    return GetValue(x => x.SecondInvariant);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.SecondInvariant;
                        x.SecondInvariant = v;
                        return previous;
                    }, "SecondInvariant", value);
                }
            }

            public bool AllowBlankCells
            {
                get
                {
                    return GetValue(x => x.AllowBlankCells);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.AllowBlankCells;
                        x.AllowBlankCells = v;
                        return previous;
                    }, "AllowBlankCells", value);
                }
            }

            public bool ShowError
            {
                get
                {
                    return GetValue(x => x.ShowError);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.ShowError;
                        x.ShowError = v;
                        return previous;
                    }, "ShowError", value);
                }
            }

            public bool ShowInputMessage
            {
                get
                {
                    return GetValue(x => x.ShowInputMessage);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.ShowInputMessage;
                        x.ShowInputMessage = v;
                        return previous;
                    }, "ShowInputMessage", value);
                }
            }

            public bool ShowDropdownList
            {
                get
                {
                    return GetValue(x => x.ShowDropdownList);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.ShowDropdownList;
                        x.ShowDropdownList = v;
                        return previous;
                    }, "ShowDropdownList", value);
                }
            }

            public bool SortListEntries
            {
                get
                {
                    return GetValue(x => x.SortListEntries);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.SortListEntries;
                        x.SortListEntries = v;
                        return previous;
                    }, "SortListEntries", value);
                }
            }

            public ValidationErrorAction ErrorAction
            {
                get
                {
                    return GetValue(x => x.ErrorAction);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.ErrorAction;
                        x.ErrorAction = v;
                        return previous;
                    }, "ErrorAction", value);
                }
            }

            public string ErrorTitle
            {
                get
                {
                    return GetValue(x => x.ErrorTitle);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.ErrorTitle;
                        x.ErrorTitle = v;
                        return previous;
                    }, "ErrorTitle", value);
                }
            }

            public string ErrorMessage
            {
                get
                {
                    return GetValue(x => x.ErrorMessage);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.ErrorMessage;
                        x.ErrorMessage = v;
                        return previous;
                    }, "ErrorMessage", value);
                }
            }

            public string InputTitle
            {
                get
                {
                    return GetValue(x => x.InputTitle);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.InputTitle;
                        x.InputTitle = v;
                        return previous;
                    }, "InputTitle", value);
                }
            }

            public string InputMessage
            {
                get
                {
                    return GetValue(x => x.InputMessage);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.InputMessage;
                        x.InputMessage = v;
                        return previous;
                    }, "InputMessage", value);
                }
            }

            public int OriginColumn
            {
                get
                {
                    return GetValue(x => x.OriginColumn);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.OriginColumn;
                        x.OriginColumn = v;
                        return previous;
                    }, "OriginColumn", value);
                }
            }

            public int OriginRow
            {
                get
                {
                    return GetValue(x => x.OriginRow);
                }

                set
                {
                    SetValue((x, v) =>
                    {
                        var previous = x.OriginRow;
                        x.OriginRow = v;
                        return previous;
                    }, "OriginRow", value);
                }
            }

            protected WorksheetStyleStore Styles
            {
                get
                {
                    return this.styles;
                }
            }

            protected IntRectangle Rect
            {
                get
                {
                    return this.rect;
                }
            }

        }

        /// <summary>
        /// Binds ValidationBase to cellStyles with plain Style objects and cell undo.
        /// </summary>
        class CellValidation
            : ValidationBase
        {
            public CellValidation(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
                : base(styles, owner, rect)
            {
            }

            protected override void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.TQ(Rect, update, removed, added, false);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new Style(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetCellStyles(Rect);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsCellUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordCellUndo(removed, added);
            }
        }

        /// <summary>
        /// Binds ValidationBase to rowStyles with VZV objects and row undo.
        /// </summary>
        class RowValidation
            : ValidationBase
        {
            public RowValidation(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
                : base(styles, owner, rect)
            {
            }

            protected override void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.JQ(Rect, update, removed, added, false);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new VZV(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetRowStyles(Rect);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsRowUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordRowUndo(removed, added);
            }
        }

        /// <summary>
        /// Binds ValidationBase to columnStyles with FVV objects and column undo.
        /// </summary>
        class ColumnValidation
            : ValidationBase
        {
            public ColumnValidation(WorksheetStyleStore styles, StyleBase owner, IntRectangle rect)
                : base(styles, owner, rect)
            {
            }

            protected override void ApplyToRange(Func<WCV, bool> update, HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.DQ(Rect, update, removed, added, false);
            }

            protected override Style CreateStyle(Worksheet worksheet, Style style)
            {
                return new FVV(worksheet, style);
            }

            protected override IEnumerable GetStyles()
            {
                return Styles.GetColumnStyles(Rect);
            }

            protected override bool IsUndoEnabled()
            {
                return Styles.IsColumnUndoEnabled();
            }

            protected override void RecordUndo(HashSet<WCV> removed, HashSet<WCV> added)
            {
                Styles.RecordColumnUndo(removed, added);
            }
        }
    }
}
