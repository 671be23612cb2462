/*
 * Stores cell, row and column style data as boxes in three BHV trees and edits them by splitting,
 * shifting and joining those boxes. Cell boxes use (x, y) positions, while row and column boxes
 * sit in a one-unit band with the row or column index on the first axis and 0 on the second. Most
 * edits remove each touched box, put back the pieces that should stay and, when given sets, record
 * what they removed and inserted so the worksheet can log the change. The nested accessors expose
 * a rectangle through IStyle, IRowStyle, IColumnStyle, IValidation and
 * IConditionalFormatCollection. Their reads compare the data of every box in the rectangle, and
 * their writes pass a per-piece edit lambda to the Clear methods, then call Update and report the
 * sets when tracking is on.
 */
namespace A
{
    using System;
    using IxvoTran.Spreadsheet.Wpf;
    using System.Collections.Generic;
    using System.Linq;

    internal class RangeStyleStore
    {
        /// <summary>
        /// Owning worksheet: it is passed to every NHV, XHV and FVV built here and asked whether
        /// changes are tracked and where to record them.
        /// </summary>
        private Worksheet worksheet;
        /// <summary>
        /// Cell style boxes, whose Data is NHV. This tree is the one used by ReadStyles, Copy,
        /// Paste, Stretch and the insert, delete and move methods.
        /// </summary>
        private BHV styles;
        /// <summary>
        /// Row boxes, whose Data is XHV, laid out with the row index on the first axis and a height
        /// of one, as GetRowData's U(row, 0) lookup shows.
        /// </summary>
        private BHV rows;
        /// <summary>
        /// Column boxes, whose Data is FVV, laid out like rows with the column index on the first
        /// axis.
        /// </summary>
        private BHV columns;

        public RangeStyleStore(Worksheet worksheet)
        {
            this.worksheet = worksheet;
            this.styles = new BHV(50);
            this.rows = new BHV(50);
            this.columns = new BHV(50);
        }

        /// <summary>
        /// The accessor keeps no style of its own; every property read or write goes back to the
        /// rows tree through this store.
        /// </summary>
        public IRowStyle GetRowStyle(int row)
        {
            return new RowStyleAccessor(this, row);
        }

        /// <summary>
        /// Covers rows row through last; the accessor adds one to last when it builds its
        /// rectangle, so last is included.
        /// </summary>
        public IRowStyle GetRowStyle(int row, int last)
        {
            return new RowStyleAccessor(this, row, last);
        }

        public IColumnStyle GetColumnStyle(int column)
        {
            return new ColumnStyleAccessor(this, column);
        }

        public IColumnStyle GetColumnStyle(int column, int last)
        {
            return new ColumnStyleAccessor(this, column, last);
        }

        /// <summary>
        /// A 1-by-1 TEV at (x, y) selects a single cell.
        /// </summary>
        public IStyle GetCellStyle(int x, int y)
        {
            return new CellStyleAccessor(this, new TEV(x, y, 1, 1));
        }

        public IStyle GetCellStyle(CellRef cells)
        {
            // Right and Bottom are passed one higher than the CellRef holds them, which is the
            // same edge form GetStyleBoxes and the row and column accessors use, so the last cell
            // of the CellRef is covered.
            TEV range = TEV.J(cells.Left, cells.Top, cells.Right + 1, cells.Bottom + 1);
            return new CellStyleAccessor(this, range);
        }

        /// <summary>
        /// Yields the NHV data of each styles box that ZEV.HF pairs with the range to give a
        /// non-null result. The Where and Select run lazily, so the tree is read when the caller
        /// enumerates and not when this method returns.
        /// </summary>
        private IEnumerable<NHV> ReadStyles(TEV range)
        {
            // ZEV.HF takes two ZEV values, so the range is wrapped in a fresh ZEV by IF before it
            // can be used as a filter.
            var box = new ZEV();
            box.IF(range);
            // The candidates from J are filtered again because J is given a TEV while the test
            // needs a non-null ZEV.HF result.
            System.Collections.Generic.IEnumerable<ZEV> hits = this.styles.J(range).Where(b => ZEV.HF(b, box) != null);
            return hits.Select(b => { return (NHV)b.Data; });
        }

        /// <summary>
        /// Same pattern as ReadStyles but over the rows tree, so the range must already be in
        /// row-band form, with rows on the first axis and 0..1 on the second.
        /// </summary>
        private IEnumerable<XHV> ReadRows(TEV range)
        {
            var box = new ZEV();
            box.IF(range);
            System.Collections.Generic.IEnumerable<ZEV> hits = this.rows.J(range).Where(bx => ZEV.HF(bx, box) != null);
            return hits.Select(bx => { return (XHV)bx.Data; });
        }

        /// <summary>
        /// Same pattern as ReadRows over the columns tree, with data cast to FVV.
        /// </summary>
        private IEnumerable<FVV> ReadColumns(TEV range)
        {
            var box = new ZEV();
            box.IF(range);
            System.Collections.Generic.IEnumerable<ZEV> hits = this.columns.J(range).Where(bx => ZEV.HF(bx, box) != null);
            return hits.Select(bx => { return (FVV)bx.Data; });
        }

        /// <summary>
        /// Right and bottom are raised by one before being passed to TEV.J, the same edge form
        /// GetCellStyle(CellRef) uses. The boxes are returned unfiltered and unsplit, so they can
        /// reach outside the given rectangle.
        /// </summary>
        public IEnumerable<ZEV> GetStyleBoxes(int left, int top, int right, int bottom)
        {
            var range = TEV.J(left, top, right + 1, bottom + 1);
            return this.styles.J(range);
        }

        /// <summary>
        /// Iterator: the last &lt; first check runs on the first MoveNext and not at the call, and
        /// an empty sequence is produced in that case.
        /// </summary>
        public IEnumerable<ZEV> GetRowBoxes(int first, int last)
        {
            if (last < first)
                yield break;

            // Rows live in the one-unit band, so the query spans first..last+1 on the first axis
            // and 0..1 on the second.
            TEV range = TEV.J(first, 0, last + 1, 1);
            foreach (ZEV bx in this.rows.J(range))
            {
                // Candidates from J are kept only when their Bounds pass TEV.KF against the query
                // rectangle.
                if (bx.Bounds.KF(range))
                    yield return bx;
            }
        }

        /// <summary>
        /// Works like GetRowBoxes on the columns tree, with the same band layout and the same check
        /// on the first MoveNext.
        /// </summary>
        public IEnumerable<ZEV> GetColumnBoxes(int first, int last)
        {
            if (last < first)
                yield break;

            TEV range = TEV.J(first, 0, last + 1, 1);
            foreach (ZEV bx in this.columns.J(range))
            {
                if (bx.Bounds.KF(range))
                    yield return bx;
            }
        }

        /// <summary>
        /// Looks up the single box that U returns for the position. A null result means no box and
        /// gives null, so callers must fall back on a default style themselves.
        /// </summary>
        public NHV GetStyleData(int x, int y)
        {
            ZEV bx = this.styles.U(x, y);
            return bx != null ? (NHV)bx.Data : null;
        }

        public XHV GetRowData(int row)
        {
            // Row boxes are found with the row on the first axis and 0 on the second, matching the
            // band layout used by the accessors.
            ZEV bx = this.rows.U(row, 0);
            return bx != null ? (XHV)bx.Data : null;
        }

        public FVV GetColumnData(int column)
        {
            // Column boxes are found the same way, with the column on the first axis and 0 on the
            // second.
            ZEV bx = this.columns.U(column, 0);
            return bx != null ? (FVV)bx.Data : null;
        }

        /// <summary>
        /// The four-argument form always merges afterwards. The conditional format and validation
        /// accessors call the five-argument form with merge false instead.
        /// </summary>
        public void ClearStyles(TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Clear(this.styles, range, select, removed, inserted, true);
        }

        public void ClearStyles(TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted, bool merge)
        {
            Clear(this.styles, range, select, removed, inserted, merge);
        }

        /// <summary>
        /// Rectangles passed here must be in row-band form, as RowStyleAccessor builds them.
        /// </summary>
        public void ClearRows(TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Clear(this.rows, range, select, removed, inserted, true);
        }

        public void ClearRows(TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted, bool merge)
        {
            Clear(this.rows, range, select, removed, inserted, merge);
        }

        /// <summary>
        /// Rectangles passed here must be in column-band form, as ColumnStyleAccessor builds them.
        /// </summary>
        public void ClearColumns(TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Clear(this.columns, range, select, removed, inserted, true);
        }
        
        public void ClearColumns(TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted, bool merge)
        {
            Clear(this.columns, range, select, removed, inserted, merge);
        }

        /// <summary> 
        /// Clears styles, rows or columns 
        /// </summary>
        static void Clear(BHV tree, TEV range, Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted, bool merge)
        {
            // The query box shrinks as hits are consumed: each intersection is taken out of it
            // through ZEV.KF, and what remains afterwards is the part of the range no stored box
            // covered.
            var box = new ZEV();
            box.IF(range);

            System.Collections.Generic.IEnumerable<ZEV> hits = tree.I(box);
            System.Collections.Generic.List<ZEV> boxes = new System.Collections.Generic.List<ZEV>();

            // first remove the intersections
            foreach (var bx in hits)
            {
                // KF returned null, so the whole range is already covered by earlier hits and no
                // further box can add anything.
                if (box == null)
                    break;

                if (!bx.OF(box))
                    continue;

                ZEV inter = ZEV.HF(bx, box);

                if (inter == null)
                    continue;

                // Later hits are tested against the remaining box and not the original range, so a
                // range piece is never handed to select twice.
                box = ZEV.KF(box, inter);

                // The original box is always removed, whether or not select keeps its covered
                // piece; removed records it for undo.
                if (removed != null)
                    removed.Add(bx);
                tree.FF(bx);

                // A null select keeps every covered piece unchanged, which is how InsertRows and
                // the other insert and delete methods use this method only to split boxes at the
                // range edges. A select returning false drops that piece from the tree.
                if (select == null || select(inter))
                {
                    // Only the kept pieces go into boxes, because only they are candidates for the
                    // merge pass below.
                    boxes.Add(inter);

                    if (inserted != null)
                        inserted.Add(inter);

                    tree.PF(inter);
                }

                // The part of the old box outside the range is put back as it was, since select
                // only edits data inside the range.
                ZEV old = ZEV.KF(bx, inter);

                if (old != null)
                {
                    if (inserted != null)
                        inserted.Add(old);
                    tree.PF(old);
                }
            }

            // The leftover box covers the part of the range that no stored box touched. select
            // builds its style from the Data that the fresh ZEV carries.
            if (box != null)
            {
                // With a null select the leftover is never inserted, so splitting alone never
                // creates new boxes over empty space.
                if (select != null && select(box))
                {
                    if (inserted != null)
                        inserted.Add(box);
                    tree.PF(box);
                }

                // keep the remaining box in the list so it can be merged together with the new ones
                boxes.Add(box);
            }

            // now the selected boxes are properly generated
            // make the boxes generated previously wider if possible
            if (merge)
            {
                // The tree is queried again after the insertions above, so allboxes holds the new
                // pieces together with the untouched neighbours in the range.
                var box3 = new ZEV();
                box3.IF(range);

                System.Collections.Generic.IEnumerable<ZEV> extended = tree.I(box3);

                System.Collections.Generic.Queue<ZEV> fix =
                    new System.Collections.Generic.Queue<ZEV>(boxes);
                System.Collections.Generic.LinkedList<ZEV> allboxes =
                    new System.Collections.Generic.LinkedList<ZEV>(extended);
                System.Collections.Generic.HashSet<ZEV> tested =
                    new System.Collections.Generic.HashSet<ZEV>();

                // merge neighbouring boxes that hold equal data
                while (fix.Count > 0)
                {
                    ZEV bx = fix.Dequeue();

                    // Boxes already absorbed into a merge are marked in tested so that a stale
                    // queue entry does not merge a second time.
                    if (tested.Contains(bx))
                        continue;

                    foreach (var bj in allboxes)
                    {
                        // Reference check: the queued box is itself in allboxes and must not merge
                        // with itself.
                        if ((object)bx == (object)bj)
                            continue;

                        if (bj.GF(bx) == false)
                            continue;

                        // object.Equals means the Data type's own Equals decides whether two
                        // styles can be joined. Two distinct NHV objects only merge if that
                        // comparison says they are equal.
                        if (object.Equals(bx.Data, bj.Data) == false)
                            continue;

                        tree.FF(bj);
                        tree.FF(bx);

                        ZEV box2 = ZEV.CF(bj, bx);

                        // If bj was created by this same operation, it simply leaves the inserted
                        // set. Otherwise it existed before, so it is recorded as removed and undo
                        // can restore it.
                        if (inserted != null)
                        {
                            if (inserted.Remove(bj) == false && removed != null)
                                removed.Add(bj);
                            // bx is always one of this operation's new pieces or the leftover, so
                            // it is only taken out of inserted and never recorded as removed.
                            inserted.Remove(bx);
                            inserted.Add(box2);
                        }

                        tree.PF(box2);

                        allboxes.Remove(bx);
                        allboxes.Remove(bj);

                        fix.Enqueue(box2);

                        tested.Add(bj);

                        // Only one merge is done per dequeued box, because allboxes was just
                        // modified and the foreach cannot continue over it. The merged box carries
                        // on from the queue.
                        break;
                    }
                }
            }
        }

        public List<ZEV> CopyStyles(TEV range)
        {
            return Copy(styles, range);
        }

        public List<ZEV> CopyRows(TEV range)
        {
            return Copy(rows, range);
        }

        public List<ZEV> CopyColumns(TEV range)
        {
            return Copy(columns, range);
        }

        /// <summary>
        /// Collects, without changing the tree, the piece of each stored box that falls inside the
        /// range. It uses the same shrinking query box as Clear.
        /// </summary>
        List<ZEV> Copy(BHV tree, TEV range)
        {
            // prepare the query 
            var box = new ZEV();
            box.IF(range);

            var copied = new List<ZEV>();
            System.Collections.Generic.IEnumerable<ZEV> hits = tree.I(box); // the boxes

            foreach (var bx in hits)
            {
                // Stops once the range is fully covered by pieces already collected.
                if (box == null)
                    break;

                if (!bx.OF(box))
                    continue;

                ZEV inter = ZEV.HF(bx, box);

                if (inter == null)
                    continue;

                box = ZEV.KF(box, inter);

                copied.Add(inter);
            }
            // make copies
            foreach (var bx in copied)
            {
                // The cast assumes NHV data, which fits the styles tree. For XHV and FVV the
                // result is typed as NHV.
                bx.Data = ((NHV)bx.Data).Clone();
            }

            return copied;
        }

        public void PasteStyles(TEV source, TEV target, TEV clip, List<ZEV> boxes, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Paste(this.styles, source, target, clip, boxes, removed, inserted);
        }

        /// <summary>
        /// Places copied pieces shifted by (target − source) and limited by clip through ZEV.EF.
        /// Pieces for which EF returns null are dropped. Existing boxes at the target are not
        /// removed here.
        /// </summary>
        void Paste(BHV tree, TEV source, TEV target, TEV clip, List<ZEV> boxes, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            // Example: a source at (2, 3) pasted at (5, 1) gives x = 3 and y = −2 for every piece.
            int x = target.X - source.X;
            int y = target.Y - source.Y;

            foreach (var bx in boxes)
            {
                ZEV bx1 = ZEV.EF(bx, x, y, clip);

                if (bx1 == null)
                    continue;

                // Style data is passed through TK with this store's worksheet before insertion.
                // The as-cast leaves non-NHV data unchanged at this step.
                NHV style = bx1.Data as NHV;
                if (style != null)
                {
                    style = style.TK(this.worksheet);
                    bx1.Data = style;
                }

                if (inserted != null)
                    inserted.Add(bx1);
                
                tree.PF(bx1);

                // The Data is replaced again after the box is in the tree, using Clone on whatever
                // TK returned.
                bx1.Data = ((NHV)bx1.Data).Clone();
            }
        }

        /// <summary>
        /// Turns a sort result into shifts of style bands. order[i] is the position, counted from
        /// first, that the line now at first + i came from. Consecutive runs in order move as one
        /// block.
        /// </summary>
        public void ReorderStyles(TEV range, SortDirection direction, List<int> order, int first, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            // An empty or inverted range has no styles to move.
            if (range.Width <= 0 || range.Height <= 0)
                return;

            var points = new List<int>();

            // b holds the previous order value, and −1 marks the first step.
            int b = -1;
            // A new block starts at index 0 and wherever order breaks its +1 run. Example: first =
            // 10, order = [3,4,0,1,2] gives breaks at 10 and 12.
            for (int i = 0; i < order.Count; i++)
            {
                int o = b;

                b = order[i];

                if (o == -1)
                {
                    points.Add(first + i);
                }
                else if (b != o + 1)
                {
                    points.Add(first + i);
                }
            }

            // end is the far edge of the range along the sort axis, which closes the last block.
            // In the example with range.Bottom = 15, the points become [10, 12, 15].
            int end = direction == SortDirection.TopToBottom ? range.Bottom : range.Right;

            // An empty order gives no points, so Stretch then moves nothing.
            if (points.Count > 0)
                if (points[points.Count - 1] != end)
                    points.Add(end);

            // stretch the styles of the rectangle
            Stretch(range, direction == SortDirection.TopToBottom, points, order, first, removed, inserted);
        }

        /// <summary>
        /// Shifts, inside rectangle wow, each block between consecutive points by the distance
        /// stretch gives for its first line. Pieces of a box are moved one block at a time, and the
        /// part that lies in no moving block is put back where it was.
        /// </summary>
        private void Stretch(
            TEV wow, // rectangle 
            bool vert, // direction 
            List<int> pts, // points to stretch at 
            List<int> stretch, // how many to stretch 
            int first,
            HashSet<ZEV> removed,
            HashSet<ZEV> inserted)
        {
            var box = new ZEV();
            box.IF(wow);

            foreach (var bx in this.styles.I(box))
            {
                if (!bx.OF(box))
                    continue;

                // dirty becomes true the first time a box is split, which is when the original is
                // removed. The unmoved remainder is only reinserted if that happened.
                var dirty = false;

                TEV origin = bx.Bounds;

                var check = bx;
                // s is the start of the current block. Points equal to first are skipped, since
                // they open the first block rather than close one.
                int s = first;

                for (int i = 0; i < pts.Count; i++)
                {
                    if (pts[i] == first)
                        continue;

                    TEV clip;

                    if (vert)
                        clip = TEV.J(wow.Left, s, wow.Right, pts[i]);
                    else
                        clip = TEV.J(s, wow.Top, pts[i], wow.Bottom);

                    int dy = stretch[s - first] - (s - first);

                    s = pts[i];

                    // Blocks that do not move, or whose clip fails OF against the box's original
                    // bounds, leave that part inside the remainder.
                    if (dy != 0 && clip.OF(origin))
                    {
                        var test = new ZEV();
                        test.IF(clip);

                        // The piece is cut from check, the shrinking remainder, so that a part
                        // already moved is not moved again by a later block.
                        var block = ZEV.HF(check, test);

                        if (block != null)
                        {
                            if (!dirty)
                            {
                                if (removed != null)
                                    removed.Add(bx);
                                this.styles.FF(bx);
                                dirty = true;
                            }

                            // vert selects the axis: row sorts and moves shift along y, column
                            // ones along x.
                            int horizontalOffset = vert ? 0 : dy;
                            int verticalOffset = vert ? dy : 0;
                            ZEV r1 = ZEV.EF(block, horizontalOffset, verticalOffset, null);
                            if (inserted != null)
                                inserted.Add(r1);
                            this.styles.PF(r1);

                            check = ZEV.KF(check, block);

                            // The whole box has been moved, so no remainder is left to reinsert.
                            if (check == null)
                                break;
                        }
                    }
                }

                // Untouched boxes keep their original object. Only split boxes get their remainder
                // reinserted.
                if (dirty && check != null)
                {
                    if (inserted != null)
                        inserted.Add(check);
                    this.styles.PF(check);
                }
            }
        }

        /// <summary>
        /// Band version of Stretch for the rows or columns tree. Lines are on the first axis, so
        /// every shift goes along x and the clip is always 0..1 high.
        /// </summary>
        private void StretchLine(BHV tree, TEV range,
            List<int> points, List<int> stretch, int first, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            var box = new ZEV();
            // The move range's Top and Bottom give the band span: MoveRows and MoveColumns both
            // put the moved span on the y axis of the TEV they pass.
            box.IF(TEV.J(range.Top, 0, range.Bottom, 1));

            foreach (var bx in tree.I(box))
            {
                if (!bx.OF(box))
                    continue;

                var dirty = false;

                TEV origin = bx.Bounds;

                var check = bx;
                int s = first;

                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i] == first)
                        continue;

                    TEV clip = TEV.J(s, 0, points[i], 1);

                    // Same offset rule as Stretch. Example with MoveRows(2, 2, 6): stretch =
                    // [2,3,0,1], so block 2..4 shifts by 2 and block 4..6 by 0 − 2 = −2.
                    int dy = stretch[s - first] - (s - first);

                    s = points[i];

                    if (dy != 0 && clip.OF(origin))
                    {
                        var test = new ZEV();
                        test.IF(clip);

                        var block = ZEV.HF(check, test);

                        if (block != null)
                        {
                            if (!dirty)
                            {
                                if (removed != null)
                                    removed.Add(bx);
                                tree.FF(bx);
                                dirty = true;
                            }

                            // dy is applied as the x offset because the line index lies on the
                            // first axis in this tree.
                            ZEV r1 = ZEV.EF(block, dy, 0, null);
                            if (inserted != null)
                                inserted.Add(r1);
                            tree.PF(r1);

                            check = ZEV.KF(check, block);

                            if (check == null)
                                break;
                        }
                    }
                }

                if (dirty && check != null)
                {
                    if (inserted != null)
                        inserted.Add(check);
                    tree.PF(check);
                }
            }
        }

        /// <summary>
        /// Shifts cell styles in columns left..right down by count rows at row. The rows tree is
        /// shifted too, but only when the insert spans every column, which is when left is 0 and
        /// right is XVV.P.
        /// </summary>
        public void InsertRows(int left, int right, int row, int count, HashSet<ZEV> removedStyles, HashSet<ZEV> insertedStyles, HashSet<ZEV> removedRows, HashSet<ZEV> insertedRows)
        {
            bool entire = left == 0 && right == XVV.P;

            // For a partial width, boxes that cross the left or right edge are first split into
            // the piece given by ZEV.HF and the remainder from ZEV.KF. With select null and no
            // merge, nothing else changes, so the loop below can shift pieces that lie within
            // left..right.
            if (!entire)
                ClearStyles(TEV.J(left, 0, right, XVV.O), null, removedStyles, insertedStyles, false);

            // The query starts one row above row, so boxes ending just above the insertion point
            // are also passed to ZEV.U.
            foreach (var bx1 in this.styles.J(TEV.J(left, row - 1, right, XVV.O)))
            {
                TEV wow = bx1.Bounds;

                if (wow.Right <= left)
                    continue;

                if (wow.Left >= right)
                    continue;

                // Boxes whose bottom is above row cannot be affected. Boxes with Bottom equal to
                // row are still handed to ZEV.U.
                if (wow.Bottom < row)
                    continue;

                // Despite its name, skip becomes true when some scan line passes FF(left, right),
                // and only such boxes are processed.
                bool skip = false;
                foreach (var q in bx1.ScanLines)
                {
                    if (q.FF(left, right))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                    continue;

                // ZEV.U builds the replacement box from the old one and the insert parameters. The
                // old box is then swapped for it.
                var bym = ZEV.U(bx1, left, right, row, count);

                if (removedStyles != null && insertedStyles != null)
                {
                    // A box created earlier in the same operation, for example by the split above,
                    // just leaves insertedStyles. Only boxes that existed before are recorded as
                    // removed, so the undo sets hold net changes.
                    if (insertedStyles.Remove(bx1) == false)
                        removedStyles.Add(bx1);
                }

                this.styles.FF(bx1);

                if (insertedStyles != null)
                    insertedStyles.Add(bym);
                this.styles.PF(bym);
            }

            if (entire)
            {
                // Row boxes from row − 1 onward are replaced by ZEV.PF with the far edge XVV.O,
                // using the same removed and inserted bookkeeping as the style loop.
                foreach (var bx in this.rows.J(TEV.J(row - 1, 0, XVV.O, 1)))
                {
                    var bzz = ZEV.PF(bx, 0, 1, row, count, XVV.O);

                    // The bookkeeping runs only when both sets are given, since it needs to know
                    // whether the box was added during this operation.
                    if (removedRows != null && insertedRows != null)
                        if (insertedRows.Remove(bx) == false)
                            removedRows.Add(bx);

                    this.rows.FF(bx);

                    if (insertedRows != null) insertedRows.Add(bzz);

                    this.rows.PF(bzz);
                }
            }
        }

        /// <summary>
        /// Does the same as InsertRows for inserting count columns at column within rows top..bottom. XVV.O
        /// bounds the bottom edge, and column sizes shift only when the full height is affected.
        /// </summary>
        public void InsertColumns(int top, int bottom, int column, int count, HashSet<ZEV> removedStyles, HashSet<ZEV> insertedStyles, HashSet<ZEV> removedColumns, HashSet<ZEV> insertedColumns)
        {
            // Column inserts span the full height when top is 0 and bottom is XVV.O, mirroring
            // InsertRows' width test.
            bool entire = top == 0 && bottom == XVV.O;

            if (!entire)
                ClearStyles(TEV.J(0, top, XVV.P, bottom), null, removedStyles, insertedStyles, false);

            // The query starts one column before column so that boxes ending just before the
            // insertion point are also passed to ZEV.PF.
            foreach (var bx1 in this.styles.J(TEV.J(column - 1, top, XVV.P, bottom)))
            {
                TEV wow = bx1.Bounds;

                if (wow.Bottom <= top)
                    continue;

                if (wow.Top >= bottom)
                    continue;

                if (wow.Right < column)
                    continue;

                bool skip = false;
                foreach (var q in bx1.ScanLines)
                {
                    if (q.PF(top, bottom))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                    continue;

                // The five-argument ZEV.PF gives the replacement for a column insert. The
                // six-argument form is used on the columns tree below.
                var bym = ZEV.PF(bx1, top, bottom, column, count);

                if (removedStyles != null && insertedStyles != null)
                {
                    if (insertedStyles.Remove(bx1) == false)
                        removedStyles.Add(bx1);
                }

                this.styles.FF(bx1);

                if (insertedStyles != null) insertedStyles.Add(bym);
                this.styles.PF(bym);
            }

            if (entire)
            {
                foreach (var bx in this.columns.J(TEV.J(column - 1, 0, XVV.P, 1)))
                {
                    var bzz = ZEV.PF(bx, 0, 1, column, count, XVV.P);

                    if (removedColumns != null && insertedColumns != null)
                        if (insertedColumns.Remove(bx) == false)
                            removedColumns.Add(bx);

                    this.columns.FF(bx);

                    if (insertedColumns != null) insertedColumns.Add(bzz);

                    this.columns.PF(bzz);
                }
            }
        }

        /// <summary>
        /// Mirror of InsertRows for removal, using ZEV.FF on style boxes and ZEV.VF on row boxes. A
        /// replacement that is null or has no scan lines is not reinserted, so a box lying wholly
        /// in the deleted rows disappears.
        /// </summary>
        public void DeleteRows(int left, int right, int row, int count, HashSet<ZEV> removedStyles, HashSet<ZEV> insertedStyles, HashSet<ZEV> removedRows, HashSet<ZEV> insertedRows)
        {
            bool entire = left == 0 && right == XVV.P;

            if (!entire)
                ClearStyles(TEV.J(left, 0, right, XVV.O), null, removedStyles, insertedStyles, false);

            // Unlike InsertRows, the query starts at row itself, and boxes with Bottom <= row are
            // skipped below. Boxes ending exactly at the deleted span are therefore not touched.
            foreach (var bx1 in this.styles.J(TEV.J(left, row, right, XVV.O)))
            {
                TEV wow = bx1.Bounds;

                if (wow.Right <= left)
                    continue;

                if (wow.Left >= right)
                    continue;

                if (wow.Bottom <= row)
                    continue;

                bool skip = false;
                foreach (var q in bx1.ScanLines)
                {
                    if (q.FF(left, right))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                    continue;

                // ZEV.FF can return null, which the check below handles.
                var bym = ZEV.FF(bx1, left, right, row, count);

                if (removedStyles != null && insertedStyles != null)
                {
                    if (insertedStyles.Remove(bx1) == false)
                        removedStyles.Add(bx1);
                }

                this.styles.FF(bx1);

                // The old box has already been removed from the tree and logged. If the
                // replacement is empty, nothing takes its place.
                if (bym != null)
                    if (bym.ScanLines.Count > 0)
                    {
                        if (insertedStyles != null) insertedStyles.Add(bym);
                        this.styles.PF(bym);
                    }
            }

            if (entire)
            {
                // Only row boxes from row onward are processed. ZEV.VF with XVV.O gives their
                // shifted or shortened form.
                foreach (var bx in this.rows.J(TEV.J(row, 0, XVV.O, 1)))
                {
                    var bzz = ZEV.VF(bx, 0, 1, row, count, XVV.O);

                    if (removedRows != null && insertedRows != null)
                        if (insertedRows.Remove(bx) == false)
                            removedRows.Add(bx);

                    this.rows.FF(bx);

                    if (bzz != null)
                        if (bzz.ScanLines.Count > 0)
                        {
                            if (insertedRows != null) insertedRows.Add(bzz);
                            this.rows.PF(bzz);
                        }
                }
            }
        }

        /// <summary>
        /// Does the same as DeleteRows for deleting count columns at column within rows top..bottom.
        /// </summary>
        public void DeleteColumns(int top, int bottom, int column, int count, HashSet<ZEV> removedStyles, HashSet<ZEV> insertedStyles, HashSet<ZEV> removedColumns, HashSet<ZEV> insertedColumns)
        {
            // Full-height column deletes also shift the columns tree. Partial ones only split and
            // shift the cell styles.
            bool entire = top == 0 && bottom == XVV.O;

            if (!entire)
                ClearStyles(TEV.J(0, top, XVV.P, bottom), null, removedStyles, insertedStyles, false);

            foreach (var bx1 in this.styles.J(TEV.J(column, top, XVV.P, bottom)))
            {
                TEV wow = bx1.Bounds;

                if (wow.Bottom <= top)
                    continue;

                if (wow.Top >= bottom)
                    continue;

                if (wow.Right <= column)
                    continue;

                bool skip = false;
                foreach (var q in bx1.ScanLines)
                {
                    if (q.PF(top, bottom))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                    continue;

                // ZEV.VF gives the replacement for a column delete on the styles tree, with the
                // same null and empty-scan-line handling as DeleteRows.
                var bym = ZEV.VF(bx1, top, bottom, column, count);

                if (removedStyles != null && insertedStyles != null)
                {
                    if (insertedStyles.Remove(bx1) == false)
                        removedStyles.Add(bx1);
                }

                this.styles.FF(bx1);

                if (bym != null)
                    if (bym.ScanLines.Count > 0)
                    {
                        if (insertedStyles != null) insertedStyles.Add(bym);
                        this.styles.PF(bym);
                    }
            }

            if (entire)
            {
                foreach (var bx in this.columns.J(TEV.J(column, 0, XVV.P, 1)))
                {
                    var bzz = ZEV.VF(bx, 0, 1, column, count, XVV.P);

                    if (removedColumns != null && insertedColumns != null)
                        if (insertedColumns.Remove(bx) == false)
                            removedColumns.Add(bx);

                    this.columns.FF(bx);

                    if (bzz != null)
                        if (bzz.ScanLines.Count > 0)
                        {
                            if (insertedColumns != null) insertedColumns.Add(bzz);
                            this.columns.PF(bzz);
                        }
                }
            }
        }

        /// <summary>
        /// Moves the styles of a width × height block from (x, y) to (targetX, targetY) by cutting
        /// both areas and reinserting the source pieces with their offset.
        /// </summary>
        public void MoveStyles(int x, int y, int width, int height, int targetX, int targetY, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            TEV rs = new TEV(x, y, width, height);
            TEV rd = new TEV(targetX, targetY, width, height);

            var changes = new HashSet<ZEV>();

            // The source is cut first, and its pieces are kept in changes and out of the tree. The
            // destination cut that follows therefore cannot delete them, even when the two areas
            // overlap.
            Cut(this.styles, rs, removed, inserted, changes);
            // Styles already at the destination are removed and not kept.
            Cut(this.styles, rd, removed, inserted, null);

            // Example: moving from (2, 3) to (6, 1) gives dx = 4 and dy = −2 for every piece.
            int dx = targetX - x;
            int dy = targetY - y;

            foreach (var bx in changes)
            {
                var br = bx;
                // br is the same object as bx, so LF changes the piece held in changes before it
                // goes into the tree.
                br.LF(dx, dy);

                this.styles.PF(br);

                if (inserted != null)
                    inserted.Add(br);
            }
        }

        /// <summary>
        /// Moves count rows starting at from so they end up at to, by swapping two adjacent blocks
        /// between left and right. Cell styles and row data are both stretched with the same points
        /// and offsets.
        /// </summary>
        public void MoveRows(int from, int count, int to, HashSet<ZEV> removedStyles, HashSet<ZEV> insertedStyles, HashSet<ZEV> removedRows, HashSet<ZEV> insertedRows)
        {
            // When moving down, the span is from..to and the moved block comes first. When moving
            // up, it is to..from+count and the block comes last. Example: from = 6, count = 2, to
            // = 2 gives left 2, next 6, right 8.
            int left = from < to ? from : to;
            int right = from < to ? to : from + count;
            int next = from < to ? from + count : from;

            var list = new List<int>();
            list.Add(left);
            list.Add(next);
            list.Add(right);

            var stretch = new List<int>();
            // stretch[i − left] is the new offset of line i. The lines before next go after the
            // other block, and the rest move to the front. With left 2, next 6, right 8, this
            // gives [2,3,4,5,0,1].
            for (int i = left; i < next; i++)
                stretch.Add(right - next + i - left);
            for (int i = next; i < right; i++)
                stretch.Add(i - next);

            // The styles tree is stretched vertically across all columns, from 0 to XVV.P.
            Stretch(TEV.J(0, left, XVV.P, right), true, list, stretch, left, removedStyles, insertedStyles);
            // StretchLine reads only Top and Bottom of this rectangle, which here are left and
            // right.
            StretchLine(this.rows, TEV.J(0, left, XVV.P, right), list, stretch, left, removedRows, insertedRows);
        }

        /// <summary>
        /// Does the same as MoveRows for columns, with top, mid and bottom in place of left, next and
        /// right.
        /// </summary>
        public void MoveColumns(int from, int count, int to, HashSet<ZEV> removedStyles, HashSet<ZEV> insertedStyles, HashSet<ZEV> removedColumns, HashSet<ZEV> insertedColumns)
        {
            // Same block arithmetic as MoveRows, with top, mid and bottom standing for column
            // positions.
            int top = from < to ? from : to;
            int bottom = from < to ? to : from + count;
            int mid = from < to ? from + count : from;

            var list = new List<int>();
            list.Add(top);
            list.Add(mid);
            list.Add(bottom);

            var stretch = new List<int>();
            for (int i = top; i < mid; i++)
                stretch.Add(bottom - mid + i - top);
            for (int i = mid; i < bottom; i++)
                stretch.Add(i - mid);

            // The styles tree is stretched horizontally across the full height, with vert false.
            Stretch(TEV.J(top, 0, bottom, XVV.O), false, list, stretch, top, removedStyles, insertedStyles);
            // The columns sit on the y axis of this TEV, so StretchLine's Top and Bottom read them
            // as top and bottom.
            StretchLine(this.columns, TEV.J(0, top, XVV.O, bottom), list, stretch, top, removedColumns, insertedColumns);
        }

        /// <summary>
        /// The boxes from J are added to removed before W is called on the tree. A null set skips
        /// the recording.
        /// </summary>
        public void RemoveAllStyles(HashSet<ZEV> removed)
        {
            if (removed != null)
                removed.UnionWith(styles.J());
            styles.W();
        }

        public void RemoveAllRows(HashSet<ZEV> removed)
        {
            if (removed != null)
                removed.UnionWith(rows.J());
            rows.W();
        }

        public void RemoveAllColumns(HashSet<ZEV> removed)
        {
            if (removed != null)
                removed.UnionWith(columns.J());
            columns.W();
        }

        public void CutStyles(TEV range, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Cut(this.styles, range, removed, inserted, null);
        }

        public void CutRows(TEV range, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Cut(this.rows, range, removed, inserted, null);
        }

        public void CutColumns(TEV range, HashSet<ZEV> removed, HashSet<ZEV> inserted)
        {
            Cut(columns, range, removed, inserted, null);
        }

        /// <summary>
        /// Removes every box that passes OF against range and reinserts only the part ZEV.KF leaves
        /// outside it. When cut is given, the part inside is collected instead of being discarded.
        /// </summary>
        void Cut(BHV tree, TEV range, HashSet<ZEV> removed, HashSet<ZEV> inserted, HashSet<ZEV> cut)
        {
            var bx = new ZEV();
            bx.IF(range);

            foreach (var i in tree.I(bx))
            {
                if (i.OF(bx) == false)
                    continue;

                // A box created earlier in the same operation only leaves inserted, so undo does
                // not restore a box it never saw. Other boxes are recorded as removed.
                if (inserted != null && inserted.Contains(i))
                    inserted.Remove(i);
                else if (removed != null)
                    removed.Add(i); // add for undo

                tree.FF(i);

                if (cut != null)
                {
                    // The inside piece is collected only when cut is given. MoveStyles relies on
                    // this to carry the source pieces.
                    var inter = ZEV.HF(i, bx);
                    if (inter != null)
                        cut.Add(inter);
                }

                // The remainder outside the range is reinserted and logged as inserted.
                ZEV j = ZEV.KF(i, bx);

                if (j != null)
                {
                    if (inserted != null)
                        inserted.Add(j);
                    tree.PF(j);
                }
            }
        }

        public IEnumerable<ZEV> GetStyleBoxes()
        {
            return this.styles.J();
        }

        /// <summary>
        /// Replaces the whole styles tree with the given boxes. The same box objects go into the
        /// tree.
        /// </summary>
        public void ResetStyles(List<ZEV> boxes)
        {
            this.styles.W();
            foreach (ZEV bx in boxes)
                this.styles.PF(bx);
        }

        /// <summary>
        /// Inserts the boxes as they are, without splitting or merging against boxes already there.
        /// </summary>
        public void AddStyles(IEnumerable<ZEV> boxes)
        {
            foreach (ZEV bx in boxes)
                this.styles.PF(bx);
        }

        /// <summary>
        /// Each box is passed to FF on the tree, so these should be the stored objects, for example
        /// ones returned by GetStyleBoxes.
        /// </summary>
        public void RemoveStyles(IEnumerable<ZEV> boxes)
        {
            foreach (ZEV bx in boxes)
                this.styles.FF(bx);
        }

        public IEnumerable<ZEV> GetRowBoxes()
        {
            return this.rows.J();
        }

        /// <summary>
        /// Row counterpart of ResetStyles: the rows tree ends up holding the given boxes.
        /// </summary>
        public void ResetRows(List<ZEV> boxes)
        {
            this.rows.W();
            foreach (ZEV bx in boxes)
                this.rows.PF(bx);
        }

        public void AddRows(IEnumerable<ZEV> boxes)
        {
            foreach (ZEV bx in boxes)
                this.rows.PF(bx);
        }

        /// <summary>
        /// Row counterpart of RemoveStyles. The boxes should be ones the rows tree holds.
        /// </summary>
        public void RemoveRows(IEnumerable<ZEV> boxes)
        {
            foreach (ZEV bx in boxes)
                this.rows.FF(bx);
        }

        public IEnumerable<ZEV> GetColumnBoxes()
        {
            return this.columns.J();
        }

        /// <summary>
        /// Column counterpart of ResetStyles.
        /// </summary>
        public void ResetColumns(List<ZEV> boxes)
        {
            this.columns.W();
            foreach (ZEV bx in boxes)
                this.columns.PF(bx);
        }

        public void AddColumns(IEnumerable<ZEV> boxes)
        {
            foreach (ZEV bx in boxes)
                this.columns.PF(bx);
        }

        /// <summary>
        /// Column counterpart of RemoveStyles.
        /// </summary>
        public void RemoveColumns(IEnumerable<ZEV> boxes)
        {
            foreach (ZEV bx in boxes)
                this.columns.FF(bx);
        }

        /// <summary>
        /// The accessors check this before creating removed and inserted sets, so an untracked edit
        /// passes null sets everywhere.
        /// </summary>
        bool IsTrackingStyles()
        {
            return worksheet.LM();
        }

        /// <summary>
        /// Called only after the sets have been created for tracking. Edits that changed nothing
        /// are not passed to the worksheet.
        /// </summary>
        void RecordStyleChanges(ICollection<ZEV> removed, ICollection<ZEV> inserted)
        {
            if (removed.Count == 0 && inserted.Count == 0)
                return;
            this.worksheet.CM(removed, inserted);
        }

        bool IsTrackingRows()
        {
            return worksheet.IM();
        }

        /// <summary>
        /// Row counterpart of RecordStyleChanges: it skips the call when both sets are empty.
        /// </summary>
        void RecordRowChanges(ICollection<ZEV> removed, ICollection<ZEV> inserted)
        {
            if (removed.Count == 0 && inserted.Count == 0)
                return;
            this.worksheet.OM(removed, inserted);
        }

        /// <summary>
        /// The row accessors call this after every edit, whether tracking is on or not.
        /// </summary>
        void UpdateRows()
        {
            this.worksheet.JM();
        }

        bool IsTrackingColumns()
        {
            return worksheet.XM();
        }

        /// <summary>
        /// Column counterpart of RecordStyleChanges: it skips the call when both sets are empty.
        /// </summary>
        void RecordColumnChanges(ICollection<ZEV> removed, ICollection<ZEV> inserted)
        {
            if (removed.Count == 0 && inserted.Count == 0)
                return;
            this.worksheet.EM(removed, inserted);
        }

        /// <summary>
        /// The column accessors call this after every edit, whether tracking is on or not.
        /// </summary>
        void UpdateColumns()
        {
            this.worksheet.GM();
        }

        /// <summary>
        /// Implements IConditionalFormatCollection.
        /// </summary>
        abstract class ConditionalFormatAccessor : IConditionalFormatCollection
        {
            /// <summary>
            /// Store whose trees and worksheet the accessor edits. The subclasses choose the tree
            /// through Alter and GetStyles.
            /// </summary>
            private RangeStyleStore stylers;

            /// <summary>
            /// Style accessor that created this collection. New LVV formats are built with it and
            /// its worksheet.
            /// </summary>
            private StyleAccessor owner;

            private TEV rect;

            /// <summary>
            /// Each subclass routes this to the matching Clear method with merge false, so pieces
            /// with new formats are not joined with their neighbours here.
            /// </summary>
            protected abstract void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract NHV CreateStyle(Worksheet worksheet, NHV style);

            protected abstract System.Collections.IEnumerable GetStyles();

            protected abstract bool IsTracking();

            protected abstract void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract void Update();

            protected ConditionalFormatAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
            {
                this.stylers = stylers;
                this.owner = owner;
                this.rect = rect;
            }

            /// <summary>
            /// Returns the formats of the one box in the range that has any. When no box, or two or
            /// more boxes, have a non-empty collection, HVV.Instance is returned. The collections
            /// are not compared, so two boxes with identical formats still count as mixed.
            /// </summary>
            public IEnumerator<IConditionalFormat> GetEnumerator()
            {
                System.Collections.IEnumerable styles = GetStyles();

                EVV f = null;
                foreach (NHV st in styles)
                {
                    EVV c = st.ConditionalFormats;

                    if (c.Count == 0)
                        continue;

                    if (f == null)
                    {
                        f = c;
                    }
                    else
                    {
                        return HVV.Instance;
                    }
                }

                if (f == null)
                    return HVV.Instance;

                return f.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Adds a format with default settings to every piece of the range and returns it so
            /// the caller can fill it in.
            /// </summary>
            public IConditionalFormat Add()
            {
                var c = new LVV(owner.Worksheet, owner);
                AddFormat(c);
                return c;
            }

            public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
            {
                var c = new LVV(owner.Worksheet, owner);
                c.Type = type;
                c.Operator = op;
                // The casts have no effect: first and second are already strings.
                c.First = (string)first;
                c.Second = (string)second;
                AddFormat(c);
                return c;
            }

            /// <summary>
            /// The select lambda always returns true, so every piece of the range is kept after the
            /// format is added, including the leftover area no box covered.
            /// </summary>
            private void AddFormat(IConditionalFormat format)
            {
                var select = new Func<ZEV, bool>(style =>
                {
                    // A new style is built from the piece's data through CreateStyle and only then
                    // edited. The EF call on its ConditionalFormats therefore does not go through
                    // the old Data object.
                    NHV fs = this.CreateStyle(this.stylers.worksheet, (NHV)style.Data);

                    fs.ConditionalFormats.EF(format);

                    style.Data = fs;

                    return true;
                });
                
                HashSet<ZEV> changes = null;
                HashSet<ZEV> inserted = null;

                bool track = IsTracking();
                if (track)
                {
                    changes = new HashSet<ZEV>();
                    inserted = new HashSet<ZEV>();
                }

                // The tracking sets are null when tracking is off, and the Clear methods skip the
                // bookkeeping in that case.
                Alter(select, changes, inserted);

                // Update runs after the tree edit and before recording. The cell version does
                // nothing, and the row and column versions call the worksheet.
                Update();

                if (track) RecordChanges(changes, inserted);
            }

            /// <summary>
            /// Removes format from the styles of every piece of the range. A piece whose edited
            /// style reports NK is dropped from the tree rather than kept.
            /// </summary>
            public void Remove(IConditionalFormat format)
            {
                var select = new Func<ZEV, bool>(style =>
                {
                    NHV fs = this.CreateStyle(this.stylers.worksheet, (NHV)style.Data);

                    fs.ConditionalFormats.Remove(format);

                    style.Data = fs;

                    if (fs.NK())
                        return false;

                    return true;
                });

                bool track = IsTracking();

                HashSet<ZEV> changes = null;
                HashSet<ZEV> inserted = null;
                
                if (track)
                {
                    changes = new HashSet<ZEV>();
                    inserted = new HashSet<ZEV>();
                }

                Alter(select, changes, inserted);

                Update();

                if (track) RecordChanges(changes, inserted);
            }

            /// <summary>
            /// Empties the conditional formats of every piece through ClearFormats, with the same
            /// tracking steps as Add and Remove.
            /// </summary>
            public void Clear()
            {
                bool track = IsTracking();

                HashSet<ZEV> changes = null;
                HashSet<ZEV> inserted = null;
                
                if (track)
                {
                    changes = new HashSet<ZEV>();
                    inserted = new HashSet<ZEV>();
                }

                Alter(this.ClearFormats, changes, inserted);

                Update();

                if (track)
                    RecordChanges(changes, inserted);
            }

            /// <summary>
            /// Used as the select callback of Clear: it edits a copy built by CreateStyle and keeps
            /// the piece only when NK reports false on it.
            /// </summary>
            private bool ClearFormats(ZEV box)
            {
                NHV fs = this.CreateStyle(this.stylers.worksheet, (NHV)box.Data);

                fs.ConditionalFormats.Clear();

                box.Data = fs;

                if (fs.NK())
                    return false;

                return true;
            }

            /// <summary>
            /// True when two or more boxes in the range have a non-empty format collection, even if
            /// those collections hold equal formats. This is the same test GetEnumerator uses to
            /// fall back on HVV.Instance.
            /// </summary>
            public bool HasMixedConditions
            {
                get
                {
                    System.Collections.IEnumerable styles = GetStyles();

                    EVV f = null;
                    foreach (NHV style in styles)
                    {
                        EVV c = style.ConditionalFormats;

                        if (c.Count == 0)
                            continue;

                        if (f == null)
                        {
                            f = c;
                        }
                        else
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }

            protected RangeStyleStore Styles
            {
                get
                {
                    return stylers;
                }
            }

            protected TEV Rect
            {
                get
                {
                    return rect;
                }
            }
        }

        /// <summary>
        /// Tracks ConditionalFormats for cells.
        /// </summary>
        class CellConditionalFormatAccessor : ConditionalFormatAccessor
        {
            public CellConditionalFormatAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
                : base(stylers, owner, rect)
            {
            }

            /// <summary>
            /// Routes the edit to ClearStyles with merge false.
            /// </summary>
            protected override void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearStyles(Rect, select, removed, inserted, false);
            }

            /// <summary>
            /// The piece data is cast to IStyle to pick the constructor that builds from an
            /// existing style.
            /// </summary>
            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new NHV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadStyles(Rect);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingStyles();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordStyleChanges(removed, inserted);
            }

            /// <summary>
            /// Cell styles need no follow-up step, unlike rows and columns.
            /// </summary>
            protected override void Update()
            {
            }
        }

        /// <summary>
        /// Tracks ConditionalFormats for a Row.
        /// </summary>
        class RowConditionalFormatAccessor : ConditionalFormatAccessor
        {
            public RowConditionalFormatAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
                : base(stylers, owner, rect)
            {
            }

            /// <summary>
            /// Routes the edit to ClearRows with merge false.
            /// </summary>
            protected override void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearRows(Rect, select, removed, inserted, false);
            }

            /// <summary>
            /// Row pieces get XHV data so that the row-only fields survive the edit.
            /// </summary>
            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new XHV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadRows(Rect);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingRows();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordRowChanges(removed, inserted);
            }

            /// <summary>
            /// Row edits call UpdateRows after the change.
            /// </summary>
            protected override void Update()
            {
                Styles.UpdateRows();
            }
        }

        /// <summary>
        /// Tracks ConditionalFormats for a Column.
        /// </summary>
        class ColumnConditionalFormatAccessor : ConditionalFormatAccessor
        {
            public ColumnConditionalFormatAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
                : base(stylers, owner, rect)
            {
            }

            protected override void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                // Routes the edit to ClearColumns with merge false.
                Styles.ClearColumns(Rect, select, removed, inserted, false);
            }

            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                // Column pieces get FVV data.
                return new FVV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadColumns(Rect);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingColumns();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordColumnChanges(removed, inserted);
            }

            protected override void Update()
            {
                // Column edits call UpdateColumns after the change.
                Styles.UpdateColumns();
            }
        }

        /// <summary> 
        /// Implements IStyle which is used by all apis that operate on styles. 
        /// </summary>
        abstract class StyleAccessor : IStyle
        {
            /// <summary>
            /// Id and Index are stored and returned as given. Nothing in this store reads them.
            /// </summary>
            private int id;

            private int index;

            private RangeStyleStore stylers;

            /// <summary>
            /// The rectangle the accessor covers, in cell form for cells and in band form for rows
            /// and columns.
            /// </summary>
            private TEV rect;

            /// <summary>
            /// Applies a per-piece edit over Rect. The cell, row and column versions call the
            /// four-argument Clear methods, so style writes merge equal neighbours afterwards.
            /// </summary>
            protected abstract void Alter(Func<ZEV, bool> alter, HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract NHV CreateStyle(Worksheet worksheet, NHV style);

            protected abstract System.Collections.IEnumerable GetStyles();

            protected abstract void ClearRange(HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract void ClearAll(HashSet<ZEV> removed);

            protected abstract bool IsTracking();

            protected abstract void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract void Update();

            public abstract IValidation Validation { get; }

            public abstract IConditionalFormatCollection ConditionalFormats { get; }

            /// <summary>
            /// When true, Reset removes every box in the tree, not just those in Rect.
            /// </summary>
            protected abstract bool IsFullCover { get; }

            /// <summary>
            /// Supplies values for boxes whose own value is null, and the result when Rect holds no
            /// boxes.
            /// </summary>
            protected abstract NHV DefaultStyle { get; }

            protected StyleAccessor(RangeStyleStore stylers, TEV rect)
            {
                this.stylers = stylers;
                this.rect = rect;
            }

            /// <summary>
            /// Removes styles in Rect. A full cover drops the whole tree and fills only removed.
            /// Otherwise Cut keeps the parts of boxes outside Rect.
            /// </summary>
            public void Reset()
            {
                HashSet<ZEV> removed = null;
                HashSet<ZEV> inserted = null;

                bool track = IsTracking();
                if (track)
                {
                    removed = new HashSet<ZEV>();
                    inserted = new HashSet<ZEV>();
                }

                if (IsFullCover)
                    ClearAll(removed);
                else
                    ClearRange(removed, inserted);

                Update();

                if (track)
                {
                    RecordChanges(removed, inserted);
                }
            }

            /// <summary>
            /// Clears the validation of each piece through SetValue, so pieces for which NK then
            /// reports true leave the tree.
            /// </summary>
            public void ResetValidation()
            {
                SetValue<IValidation>((s, a) => { s.ResetValidation(); }, null);
            }

            public void ResetConditionalFormats()
            {
                SetValue<IConditionalFormatCollection>((s, a) => { s.ResetConditionalFormats(); }, null);
            }

            /// <summary>
            /// Returns the value shared by every box in Rect, or default(T) when two boxes differ.
            /// Areas of Rect that no box covers are not consulted.
            /// </summary>
            protected T GetValue<T>(Func<NHV, T> get)
            {
                System.Collections.IEnumerable st = GetStyles();

                T o = default(T);
                foreach (NHV s in st)
                {
                    T w = get(s);

                    // A null value is replaced by the default style's value before comparing.
                    // Example: box A has FontSize 12 and box B has none, with a DefaultStyle of
                    // 11, so 12 and 11 differ and the result is null.
                    if (w == null)
                        w = get(DefaultStyle);

                    if (o == null)
                    {
                        o = w;
                    }
                    else
                    {
                        // Equals is called on o, which is non-null at this point.
                        if (((object)o).Equals((object)w) == false)
                        {
                            return default(T);
                        }
                    }
                }

                // No box in Rect gives a value, so the default style's value is returned.
                if (o == null)
                    o = get(DefaultStyle);

                return o;
            }

            /// <summary>
            /// Writes value into a fresh copy of each piece's style. Pieces whose copy reports NK
            /// are dropped from the tree, and the leftover area of Rect gets a new box when its
            /// copy does not.
            /// </summary>
            protected void SetValue<T>(Action<NHV, T> set, T value)
            {
                Func<ZEV, bool> alt = (bx) =>
                {
                    // CreateStyle builds the new style from the piece's Data, and set edits that
                    // new object before it replaces the Data.
                    NHV pl = CreateStyle(this.stylers.worksheet, (NHV)bx.Data);

                    set(pl, value);

                    bx.Data = pl;

                    if (pl.NK())
                        return false;

                    return true;
                };

                HashSet<ZEV> removed = null;
                HashSet<ZEV> changes = null;

                bool track = IsTracking();
                if (track)
                {
                    removed = new HashSet<ZEV>();
                    changes = new HashSet<ZEV>();
                }

                // Alter runs the lambda once for each covered piece and once more for the
                // uncovered leftover.
                Alter(alt, removed, changes);

                Update();

                if (track)
                    RecordChanges(removed, changes);
            }

            /// <summary>
            /// Like SetValue, but the edit reports whether it changed anything. Tracking sets are
            /// recorded only if at least one piece changed, while the tree edit and Update happen
            /// either way.
            /// </summary>
            protected void Modify(Func<NHV, bool> modify)
            {
                bool changed = false;
                Func<ZEV, bool> alt = (bx) =>
                {
                    NHV pl = CreateStyle(this.stylers.worksheet, (NHV)bx.Data);

                    // changed is captured by the lambda and set during Alter, so it is final only
                    // after Alter returns.
                    if (modify(pl))
                        changed = true;
    
                    bx.Data = pl;

                    if (pl.NK())
                        return false;

                    return true;
                };

                HashSet<ZEV> removed = null;
                HashSet<ZEV> inserted = null;

                bool track = IsTracking();
                if (track)
                {
                    removed = new HashSet<ZEV>();
                    inserted = new HashSet<ZEV>();
                }

                Alter(alt, removed, inserted);

                Update();

                if (track && changed)
                    RecordChanges(removed, inserted);
            }

            public int Id
            {
                get { return id; }
                set { id = value; }
            }

            public int Index
            {
                get { return index; }
                set { index = value; }
            }

            /// <summary>
            /// Every IStyle property below follows this pattern: the getter reads through GetValue,
            /// so mixed ranges give null, and the setter writes through SetValue.
            /// </summary>
            public System.Windows.Media.Brush Background
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.Background); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.Background = a; }, value); }
            }

            public System.Windows.Media.Brush BorderLeftBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.BorderLeftBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.BorderLeftBrush = a; }, value); }
            }

            public Measure BorderLeftSize
            {
                get { return this.GetValue<Measure>(f => f.BorderLeftSize); }
                set { this.SetValue<Measure>((s, a) => { s.BorderLeftSize = a; }, value); }
            }

            public System.Windows.Media.DashStyle BorderLeftStyle
            {
                get { return this.GetValue<System.Windows.Media.DashStyle>(f => f.BorderLeftStyle); }
                set { this.SetValue<System.Windows.Media.DashStyle>((s, a) => { s.BorderLeftStyle = a; }, value); }
            }

            public System.Windows.Media.Brush BorderTopBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.BorderTopBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.BorderTopBrush = a; }, value); }
            }

            public Measure BorderTopSize
            {
                get { return this.GetValue<Measure>(f => f.BorderTopSize); }
                set { this.SetValue<Measure>((s, a) => { s.BorderTopSize = a; }, value); }
            }

            public System.Windows.Media.DashStyle BorderTopStyle
            {
                get { return this.GetValue<System.Windows.Media.DashStyle>(f => f.BorderTopStyle); }
                set { this.SetValue<System.Windows.Media.DashStyle>((s, a) => { s.BorderTopStyle = a; }, value); }
            }

            public System.Windows.Media.Brush BorderRightBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.BorderRightBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.BorderRightBrush = a; }, value); }
            }

            public Measure BorderRightSize
            {
                get { return this.GetValue<Measure>(f => f.BorderRightSize); }
                set { this.SetValue<Measure>((s, a) => { s.BorderRightSize = a; }, value); }
            }

            public System.Windows.Media.DashStyle BorderRightStyle
            {
                get { return this.GetValue<System.Windows.Media.DashStyle>(f => f.BorderRightStyle); }
                set { this.SetValue<System.Windows.Media.DashStyle>((s, a) => { s.BorderRightStyle = a; }, value); }
            }

            public System.Windows.Media.Brush BorderBottomBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.BorderBottomBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.BorderBottomBrush = a; }, value); }
            }

            public Measure BorderBottomSize
            {
                get { return this.GetValue<Measure>(f => f.BorderBottomSize); }
                set { this.SetValue<Measure>((s, a) => { s.BorderBottomSize = a; }, value); }
            }

            public System.Windows.Media.DashStyle BorderBottomStyle
            {
                get { return this.GetValue<System.Windows.Media.DashStyle>(f => f.BorderBottomStyle); }
                set { this.SetValue<System.Windows.Media.DashStyle>((s, a) => { s.BorderBottomStyle = a; }, value); }
            }

            public System.Windows.Media.Brush PrimaryDiagonalBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.PrimaryDiagonalBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.PrimaryDiagonalBrush = a; }, value); }
            }

            public Measure PrimaryDiagonalSize
            {
                get { return this.GetValue<Measure>(f => f.PrimaryDiagonalSize); }
                set { this.SetValue<Measure>((s, a) => { s.PrimaryDiagonalSize = a; }, value); }
            }

            public System.Windows.Media.DashStyle PrimaryDiagonalStyle
            {
                get { return this.GetValue<System.Windows.Media.DashStyle>(f => f.PrimaryDiagonalStyle); }
                set { this.SetValue<System.Windows.Media.DashStyle>((s, a) => { s.PrimaryDiagonalStyle = a; }, value); }
            }

            public System.Windows.Media.Brush SecondaryDiagonalBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.SecondaryDiagonalBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.SecondaryDiagonalBrush = a; }, value); }
            }

            public Measure SecondaryDiagonalSize
            {
                get { return this.GetValue<Measure>(f => f.SecondaryDiagonalSize); }
                set { this.SetValue<Measure>((s, a) => { s.SecondaryDiagonalSize = a; }, value); }
            }

            public System.Windows.Media.DashStyle SecondaryDiagonalStyle
            {
                get { return this.GetValue<System.Windows.Media.DashStyle>(f => f.SecondaryDiagonalStyle); }
                set { this.SetValue<System.Windows.Media.DashStyle>((s, a) => { s.SecondaryDiagonalStyle = a; }, value); }
            }

            public string Format
            {
                get { return this.GetValue<string>(f => f.Format); }
                set { this.SetValue<string>((s, a) => { s.Format = a; }, value); }
            }

            public string FontName
            {
                get { return this.GetValue<string>(f => f.FontName); }
                set { this.SetValue<string>((s, a) => { s.FontName = a; }, value); }
            }

            /// <summary>
            /// For nullable types such as this one, GetValue's default(T) on mixed data is null,
            /// the same result as an unset value.
            /// </summary>
            public double? FontSize
            {
                get { return this.GetValue<double?>(f => f.FontSize); }
                set { this.SetValue<double?>((s, a) => { s.FontSize = a; }, value); }
            }

            public bool? FontBold
            {
                get { return this.GetValue<bool?>(f => f.FontBold); }
                set { this.SetValue<bool?>((s, a) => { s.FontBold = a; }, value); }
            }

            public bool? FontItalic
            {
                get { return this.GetValue<bool?>(f => f.FontItalic); }
                set { this.SetValue<bool?>((s, a) => { s.FontItalic = a; }, value); }
            }

            public bool? FontUnderline
            {
                get { return this.GetValue<bool?>(f => f.FontUnderline); }
                set { this.SetValue<bool?>((s, a) => { s.FontUnderline = a; }, value); }
            }

            public bool? FontStrikeout
            {
                get { return this.GetValue<bool?>(f => f.FontStrikeout); }
                set { this.SetValue<bool?>((s, a) => { s.FontStrikeout = a; }, value); }
            }

            public System.Windows.Media.Brush TextBrush
            {
                get { return this.GetValue<System.Windows.Media.Brush>(f => f.TextBrush); }
                set { this.SetValue<System.Windows.Media.Brush>((s, a) => { s.TextBrush = a; }, value); }
            }

            public HorizontalAlignment? HorizontalAlignment
            {
                get { return this.GetValue<HorizontalAlignment?>(f => f.HorizontalAlignment); }
                set { this.SetValue<HorizontalAlignment?>((s, a) => { s.HorizontalAlignment = a; }, value); }
            }

            public VerticalAlignment? VerticalAlignment
            {
                get { return this.GetValue<VerticalAlignment?>(f => f.VerticalAlignment); }
                set { this.SetValue<VerticalAlignment?>((s, a) => { s.VerticalAlignment = a; }, value); }
            }

            public bool? WrapText
            {
                get { return this.GetValue<bool?>(f => f.WrapText); }
                set { this.SetValue<bool?>((s, a) => { s.WrapText = a; }, value); }
            }

            public Measure Indent
            {
                get { return this.GetValue<Measure>(f => f.Indent); }
                set { this.SetValue<Measure>((s, a) => { s.Indent = a; }, value); }
            }

            public Measure PaddingLeft
            {
                get { return this.GetValue<Measure>(f => f.PaddingLeft); }
                set { this.SetValue<Measure>((s, a) => { s.PaddingLeft = a; }, value); }
            }

            public Measure PaddingTop
            {
                get { return this.GetValue<Measure>(f => f.PaddingTop); }
                set { this.SetValue<Measure>((s, a) => { s.PaddingTop = a; }, value); }
            }

            public Measure PaddingRight
            {
                get { return this.GetValue<Measure>(f => f.PaddingRight); }
                set { this.SetValue<Measure>((s, a) => { s.PaddingRight = a; }, value); }
            }

            public Measure PaddingBottom
            {
                get { return this.GetValue<Measure>(f => f.PaddingBottom); }
                set { this.SetValue<Measure>((s, a) => { s.PaddingBottom = a; }, value); }
            }

            /// <summary>
            /// Reads the worksheet straight from the store. LVV formats are created with it.
            /// </summary>
            public Worksheet Worksheet
            {
                get { return stylers.worksheet; }
            }

            protected RangeStyleStore Styles
            {
                get { return stylers; }
            }

            protected TEV Rect
            {
                get { return rect; }
            }
        }

        /// <summary>
        /// Implements IStyle and is used by Cell objects.
        /// </summary>
        class CellStyleAccessor : StyleAccessor
        {
            public CellStyleAccessor(RangeStyleStore stylers, TEV rect)
                : base(stylers, rect)
            {
            }

            protected override void Alter(Func<ZEV, bool> alter, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearStyles(Rect, alter, removed, inserted);
            }

            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new NHV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadStyles(Rect);
            }

            protected override void ClearRange(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.CutStyles(Rect, removed, inserted);
            }

            protected override void ClearAll(HashSet<ZEV> removed)
            {
                Styles.RemoveAllStyles(removed);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingStyles();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordStyleChanges(removed, inserted);
            }

            protected override void Update()
            {

            }

            public override IValidation Validation
            {
                get { return new CellValidationAccessor(Styles, this, Rect); }
            }

            public override IConditionalFormatCollection ConditionalFormats
            {
                get { return new CellConditionalFormatAccessor(Styles, this, Rect); }
            }

            protected override bool IsFullCover
            {
                // Full cover means Rect spans from (0, 0) with width XVV.P and height XVV.O. Only
                // then does Reset clear the whole styles tree.
                get { return Rect.X == 0 && Rect.Y == 0 && Rect.Width == XVV.P && Rect.Height == XVV.O; }
            }

            protected override NHV DefaultStyle
            {
                // NHV.RF gives the values for cells whose boxes leave a property null.
                get { return NHV.RF; }
            }
        }

        /// <summary>
        /// Implements IRowStyle which is returned from apis which manipulate
        /// Row structures. 
        /// </summary>
        class RowStyleAccessor : StyleAccessor, IRowStyle, IStyle
        {
            /// <summary>
            /// A single row becomes the band rectangle row..row+1 by 0..1.
            /// </summary>
            public RowStyleAccessor(RangeStyleStore stylers, int row) :
                base(stylers, TEV.J(row, 0, row + 1, 1))
            {
            }

            /// <summary>
            /// The rectangle ends at last + 1, so last is included.
            /// </summary>
            public RowStyleAccessor(RangeStyleStore stylers, int row, int last)
                : base(stylers, TEV.J(row, 0, last + 1, 1))
            {
            }

            protected override void Alter(Func<ZEV, bool> alter, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                // Uses the merging ClearRows, so equal neighbouring rows are joined after an edit.
                Styles.ClearRows(Rect, alter, removed, inserted);
            }

            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new XHV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadRows(Rect);
            }

            protected override void ClearRange(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                // A partial Reset cuts only the rows in Rect from the rows tree. Cell styles in
                // those rows are left as they are.
                Styles.CutRows(Rect, removed, inserted);
            }

            protected override void ClearAll(HashSet<ZEV> removed)
            {
                Styles.RemoveAllRows(removed);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingRows();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordRowChanges(removed, inserted);
            }

            protected override void Update()
            {
                Styles.UpdateRows();
            }

            /// <summary>
            /// Groups consequent rows
            /// </summary>
            public bool Group()
            {
                // grouped is set inside the Modify lambda when any piece's Group call returns
                // true. That lambda also tells Modify to record the change.
                bool grouped = false;
                Modify(row =>
                {
                    if (((XHV)row).Group())
                    {
                        grouped = true;
                        return true;
                    }
                    return false;
                });

                return grouped;
            }

            /// <summary>
            /// Ungroups consequent rows
            /// </summary>
            public bool Ungroup()
            {
                // Mirrors Group: it returns true when any piece's Ungroup call reports a change.
                bool ungrouped = false;
                Modify(row =>
                {
                    if (((XHV)row).Ungroup())
                    {
                        ungrouped = true;
                        return true;
                    }
                    return false;
                });

                return ungrouped;
            }

            public Measure Height
            {
                // The cast to XHV relies on every box in the rows tree and XHV.RF holding XHV
                // data.
                get { return this.GetValue<Measure>(f => ((XHV)f).Height); }
                set { this.SetValue<Measure>((s, a) => ((XHV)s).Height = a, value); }
            }

            public bool? IsHidden
            {
                get { return this.GetValue<bool?>(f => ((XHV)f).IsHidden); }
                set { this.SetValue<bool?>((s, a) => ((XHV)s).IsHidden = a, value); }
            }

            public int? OutlineLevel
            {
                get { return this.GetValue<int?>(f => ((XHV)f).OutlineLevel); }
                set { this.SetValue<int?>((s, a) => ((XHV)s).OutlineLevel = a, value); }
            }

            public override IValidation Validation
            {
                get { return new RowValidationAccessor(Styles, this, Rect); }
            }

            public override IConditionalFormatCollection ConditionalFormats
            {
                get { return new RowConditionalFormatAccessor(Styles, this, Rect); }
            }

            protected override bool IsFullCover
            {
                // Rect.Right is checked against XVV.O here, the bound that InsertRows uses for the
                // row axis.
                get { return Rect.Left == 0 && Rect.Right == XVV.O; }
            }

            protected override NHV DefaultStyle
            {
                get { return XHV.RF; }
            }
        }

        /// <summary>
        /// Implements IColumnStyle which is returned from apis which manipulate
        /// Column structures.
        /// </summary>
        class ColumnStyleAccessor : StyleAccessor, IColumnStyle, IStyle
        {
            public ColumnStyleAccessor(RangeStyleStore stylers, int column)
                : base(stylers, TEV.J(column, 0, column + 1, 1))
            {
            }

            public ColumnStyleAccessor(RangeStyleStore stylers, int column, int last)
                : base(stylers, TEV.J(column, 0, last + 1, 1))
            {
            }

            protected override void Alter(Func<ZEV, bool> alter, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearColumns(Rect, alter, removed, inserted);
            }

            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new FVV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadColumns(Rect);
            }

            protected override void ClearRange(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.CutColumns(Rect, removed, inserted);
            }

            protected override void ClearAll(HashSet<ZEV> removed)
            {
                Styles.RemoveAllColumns(removed);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingColumns();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordColumnChanges(removed, inserted);
            }

            protected override void Update()
            {
                Styles.UpdateColumns();
            }

            /// <summary>
            /// Works like RowStyleAccessor.Group on FVV data in the columns tree.
            /// </summary>
            public bool Group()
            {
                bool grouped = false;
                Modify(row =>
                {
                    if (((FVV)row).Group())
                    {
                        grouped = true;
                        return true;
                    }
                    return false;
                });

                return grouped;
            }

            public bool Ungroup()
            {
                bool ungrouped = false;
                Modify(row =>
                {
                    if (((FVV)row).Ungroup())
                    {
                        ungrouped = true;
                        return true;
                    }
                    return false;
                });

                return ungrouped;
            }

            public Measure Width
            {
                get { return GetValue<Measure>(f => ((FVV)f).Width); }
                // The cast to FVV relies on column boxes and FVV.RF holding FVV data.
                set { SetValue<Measure>((s, a) => ((FVV)s).Width = a, value); }
            }

            public bool? IsHidden
            {
                get { return this.GetValue<bool?>(f => ((FVV)f).IsHidden); }
                set { this.SetValue<bool?>((s, a) => ((FVV)s).IsHidden = a, value); }
            }

            public int? OutlineLevel
            {
                get { return this.GetValue<int?>(f => ((FVV)f).OutlineLevel); }
                set { this.SetValue<int?>((s, a) => ((FVV)s).OutlineLevel = a, value); }
            }

            public override IValidation Validation
            {
                get { return new ColumnValidationAccessor(Styles, this, Rect); }
            }

            public override IConditionalFormatCollection ConditionalFormats
            {
                get { return new ColumnConditionalFormatAccessor(Styles, this, Rect); }
            }

            protected override bool IsFullCover
            {
                // Rect.Right is checked against XVV.P, the bound that InsertColumns uses for the
                // column axis.
                get { return Rect.Left == 0 && Rect.Right == XVV.P; }
            }

            protected override NHV DefaultStyle
            {
                get { return FVV.RF; }
            }
        }

        /// <summary>
        /// Implements IValidation.
        /// </summary>
        abstract class ValidationAccessor : IValidation
        {
            private RangeStyleStore stylers;

            /// <summary>
            /// Accessor that created this object. Reset passes through to its ResetValidation.
            /// </summary>
            private StyleAccessor owner;

            private TEV rect;

            protected abstract System.Collections.IEnumerable GetStyles();

            protected abstract bool IsTracking();

            protected abstract void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted);

            protected abstract NHV CreateStyle(Worksheet worksheet, NHV style);

            protected ValidationAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
            {
                this.stylers = stylers;
                this.owner = owner;
                this.rect = rect;
            }

            public void Reset()
            {
                owner.ResetValidation();
            }

            /// <summary>
            /// Returns the value shared by every validation in Rect, or default(T) when two differ.
            /// Boxes without a validation are skipped, and when none has one, the value read from
            /// XGV.HF is returned.
            /// </summary>
            protected T GetValue<T>(Func<IValidation, T> get)
            {
                System.Collections.IEnumerable st = GetStyles();

                // The first flag, rather than a null check on o, lets a null value from the first
                // validation be compared with later ones through object.Equals.
                bool first = false;
                T o = get((IValidation)XGV.HF);
                
                foreach (NHV style in st)
                {
                    if (style.Validation == null)
                        continue;

                    // get the definition that has been set to the field
                    T w = get(style.Validation);

                    if (first == false)
                    {
                        o = w;
                        first = true;
                    }
                    else
                    {
                        if (object.Equals(o, w) == false)
                            return default(T);
                    }
                }

                return o;
            }

            /// <summary>
            /// Writes value into the validation of a copied style for each piece, creating an XGV
            /// on the copy when it has none. The set callback returns the previous value, which is
            /// not used here.
            /// </summary>
            protected void SetValue<T>(Func<IValidation, T, T> set, string name, T value)
            {
                var box = new Func<ZEV, bool>(bx =>
                {
                    var style = (NHV)bx.Data;
                    var copy = CreateStyle(stylers.worksheet, style);
                    var vd = copy.Validation;
                    if (vd == null)
                    {
                        // A new XGV is tied to the copy, which has not yet replaced the piece's
                        // Data, so the validation belongs to the style that goes into the tree.
                        vd = new XGV(stylers.worksheet, (IStyle)copy);
                        copy.Validation = vd;
                    }

                    set(vd, value);

                    bx.Data = copy; // NOTE: Data updated after the changes since this method runs for every overlaped rect

                    // A piece whose edited copy reports NK is not kept in the tree.
                    if (copy.NK())
                        return false;

                    return true;
                });

                HashSet<ZEV> removed = null;
                HashSet<ZEV> inserted = null;

                bool track = IsTracking();
                if (track)
                {
                    removed = new HashSet<ZEV>();
                    inserted = new HashSet<ZEV>();
                }

                // Each accessor edits and records changes in its own tree.
                Alter(box, removed, inserted);

                if (track)
                    RecordChanges(removed, inserted);
            }

            public Worksheet Worksheet
            {
                get { return stylers.worksheet; }
            }

            public ValidationType Type
            {
                get
                {
                    // The Type getter and setter show the pattern every property below repeats: a
                    // reader lambda for GetValue, and a setter lambda that returns the old value
                    // for SetValue.
                    Func<IValidation, ValidationType> a = wv => { return wv.Type; };
                    return GetValue<ValidationType>(a);
                }
                set
                {
                    Func<IValidation, ValidationType, ValidationType> a = (wv, v) => { ValidationType r = wv.Type; wv.Type = v; return r; };
                    // The second argument comes from VWV.V with a fixed number and is passed to
                    // SetValue together with the setter.
                    SetValue<ValidationType>(a, VWV.V(15253), value);
                }
            }

            public ComparisonOperator Operator
            {
                get
                {
                    Func<IValidation, ComparisonOperator> a = wv => { return wv.Operator; };
                    return GetValue<ComparisonOperator>(a);
                }
                set
                {
                    Func<IValidation, ComparisonOperator, ComparisonOperator> a = (wv, v) => { ComparisonOperator r = wv.Operator; wv.Operator = v; return r; };
                    SetValue<ComparisonOperator>(a, VWV.V(15262), value);
                }
            }

            public string First
            {
                get { var a = new Func<IValidation, string>(wv => wv.First); return GetValue<string>(a); }
                set { var a = new Func<IValidation, string, string>((wv, v) => { string r = wv.First; wv.First = v; return r; }); SetValue<string>(a, VWV.V(15279), value); }
            }

            public string FirstInvariant
            {
                get { var a = new Func<IValidation, string>(wv => wv.FirstInvariant); return GetValue<string>(a); }
                set { var a = new Func<IValidation, string, string>((wv, v) => { string r = wv.FirstInvariant; wv.FirstInvariant = v; return r; }); SetValue<string>(a, VWV.V(53974), value); }
            }

            public string Second
            {
                get { var a = new Func<IValidation, string>(wv => wv.Second); return GetValue<string>(a); }
                set { var a = new Func<IValidation, string, string>((wv, v) => { string r = wv.Second; wv.Second = v; return r; }); SetValue<string>(a, VWV.V(15290), value); }
            }

            public string SecondInvariant
            {
                get { var a = new Func<IValidation, string>(wv => wv.SecondInvariant); return GetValue<string>(a); }
                set { var a = new Func<IValidation, string, string>((wv, v) => { string r = wv.SecondInvariant; wv.SecondInvariant = v; return r; }); SetValue<string>(a, VWV.V(54003), value); }
            }

            public bool AllowBlankCells
            {
                get
                {
                    Func<IValidation, bool> a = wv => { return wv.AllowBlankCells; };
                    // For bool, default(T) is false, so mixed ranges read the same as ranges where
                    // the value is false.
                    return GetValue<bool>(a);
                }
                set
                {
                    Func<IValidation, bool, bool> a = (wv, v) => { bool r = wv.AllowBlankCells; wv.AllowBlankCells = v; return r; };
                    SetValue<bool>(a, VWV.V(54034), value);
                }
            }

            public bool ShowError
            {
                get
                {
                    Func<IValidation, bool> a = wv => { return wv.ShowError; };
                    return GetValue<bool>(a);
                }
                set
                {
                    Func<IValidation, bool, bool> a = (wv, v) => { bool r = wv.ShowError; wv.ShowError = v; return r; };
                    SetValue<bool>(a, VWV.V(54065), value);
                }
            }

            public bool ShowInputMessage
            {
                get
                {
                    Func<IValidation, bool> a = wv => { return wv.ShowInputMessage; };
                    return GetValue<bool>(a);
                
                }
                set
                {
                    Func<IValidation, bool, bool> a = (wv, v) => { bool r = wv.ShowInputMessage; wv.ShowInputMessage = v; return r; };
                    SetValue<bool>(a, VWV.V(54084), value);
                }
            }

            public bool ShowDropdownList
            {
                get
                {
                    Func<IValidation, bool> a = wv => { return wv.ShowDropdownList; };
                    return GetValue<bool>(a);
                }
                set
                {
                    Func<IValidation, bool, bool> a = (wv, v) => { bool r = wv.ShowDropdownList; wv.ShowDropdownList = v; return r; };
                    SetValue<bool>(a, VWV.V(54117), value);
                }
            }

            public bool SortListEntries
            {
                get
                {
                    Func<IValidation, bool> a = wv => { return wv.SortListEntries; };
                    return GetValue<bool>(a);
                }
                set
                {
                    Func<IValidation, bool, bool> a = (wv, v) => { var r = wv.SortListEntries; wv.SortListEntries = v; return r; };
                    SetValue<bool>(a, VWV.V(54150), value);
                }
            }

            public ValidationErrorAction ErrorAction
            {
                get
                {
                    Func<IValidation, ValidationErrorAction> a = wv => { return wv.ErrorAction; };
                    return GetValue<ValidationErrorAction>(a);
                }
                set
                {
                    Func<IValidation, ValidationErrorAction, ValidationErrorAction> a = (wv, v) => { ValidationErrorAction r = wv.ErrorAction; wv.ErrorAction = v; return r; };
                    SetValue<ValidationErrorAction>(a, VWV.V(54181), value);
                }
            }

            public string ErrorTitle
            {
                get
                {
                    Func<IValidation, string> a = wv => { return wv.ErrorTitle; };
                    return GetValue<string>(a);
                }
                set
                {
                    Func<IValidation, string, string> a = (wv, v) => { string r = wv.ErrorTitle; wv.ErrorTitle = v; return r; };
                    SetValue<string>(a, VWV.V(54204), value);
                }
            }

            public string ErrorMessage
            {
                get
                {
                    Func<IValidation, string> a = wv => { return wv.ErrorMessage; };
                    return GetValue<string>(a);
                }
                set
                {
                    Func<IValidation, string, string> a = (wv, v) => { string r = wv.ErrorMessage; wv.ErrorMessage = v; return r; };
                    SetValue<string>(a, VWV.V(54225), value);
                }
            }

            public string InputTitle
            {
                get { Func<IValidation, string> a = wv => wv.InputTitle; return GetValue<string>(a); }
                set { Func<IValidation, string, string> a = (wv, v) => { string r = wv.InputTitle; wv.InputTitle = v; return r; }; SetValue<string>(a, VWV.V(54250), value); }
            }

            public string InputMessage
            {
                get { Func<IValidation, string> a = wv => wv.InputMessage; return GetValue<string>(a); }
                set { Func<IValidation, string, string> a = (wv, v) => { string r = wv.InputMessage; wv.InputMessage = v; return r; }; SetValue<string>(a, VWV.V(54271), value); }
            }

            public int OriginColumn
            {
                get
                {
                    Func<IValidation, int> a = wv => { return wv.OriginColumn; };
                    // For int, default(T) is 0, so mixed ranges return 0.
                    return GetValue<int>(a);
                
                }
                set
                {
                    Func<IValidation, int, int> a = (wv, v) => { int r = wv.OriginColumn; wv.OriginColumn = v; return r; };
                    SetValue<int>(a, VWV.V(54296), value);
                }
            }

            public int OriginRow
            {
                get { Func<IValidation, int> a = wv => wv.OriginRow; return GetValue<int>(a); }
                set { Func<IValidation, int, int> a = (wv, v) => { int r = wv.OriginRow; wv.OriginRow = v; return r; }; SetValue<int>(a, VWV.V(54321), value); }
            }

            protected RangeStyleStore Styles
            {
                get
                {
                    return stylers;
                }
            }

            protected TEV Rect
            {
                get
                {
                    return rect;
                }
            }
        }

        /// <summary>
        /// Implements IValidation and works with Cell objects. 
        /// </summary>
        class CellValidationAccessor : ValidationAccessor
        {
            public CellValidationAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
                : base(stylers, owner, rect)
            {
            }

            /// <summary>
            /// Cell validation edits go through ClearStyles with merge false.
            /// </summary>
            protected override void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearStyles(Rect, select, removed, inserted, false);
            }

            /// <summary>
            /// The piece data is cast to IStyle so that the copy is built from the existing style.
            /// </summary>
            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new NHV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadStyles(Rect);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingStyles();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordStyleChanges(removed, inserted);
            }
        }

        /// <summary>
        /// Implements IValidation and works with Row objects.
        /// </summary>
        class RowValidationAccessor : ValidationAccessor
        {
            public RowValidationAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
                : base(stylers, owner, rect)
            {
            }

            /// <summary>
            /// Row validation edits go through ClearRows with merge false and use XHV copies.
            /// </summary>
            protected override void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearRows(Rect, select, removed, inserted, false);
            }

            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new XHV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadRows(Rect);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingRows();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordRowChanges(removed, inserted);
            }
        }

        /// <summary>
        /// Implements IValidation and works with Column objects.
        /// </summary>
        class ColumnValidationAccessor : ValidationAccessor
        {
            public ColumnValidationAccessor(RangeStyleStore stylers, StyleAccessor owner, TEV rect)
                : base(stylers, owner, rect)
            {
            }

            /// <summary>
            /// Column validation edits go through ClearColumns with merge false and use FVV copies.
            /// </summary>
            protected override void Alter(Func<ZEV, bool> select, HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.ClearColumns(Rect, select, removed, inserted, false);
            }

            protected override NHV CreateStyle(Worksheet worksheet, NHV style)
            {
                return new FVV(worksheet, (IStyle)style);
            }

            protected override System.Collections.IEnumerable GetStyles()
            {
                return Styles.ReadColumns(Rect);
            }

            protected override bool IsTracking()
            {
                return Styles.IsTrackingColumns();
            }

            protected override void RecordChanges(HashSet<ZEV> removed, HashSet<ZEV> inserted)
            {
                Styles.RecordColumnChanges(removed, inserted);
            }
        }
    }
}
