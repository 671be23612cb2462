/*
 * Keeps a worksheet's formatting as shaped pieces (FlexRange) in three spatial trees: one for cell
 * areas, and one each for whole rows and whole columns, where a row or column index lies on the X
 * axis of a strip one unit high. Most edits query pieces by bounds, cut the ones that meet the
 * target area, reinsert the parts outside it and, when asked, merge equal neighbours. Along the
 * way they fill caller-supplied removed/added sets with the net change. The nested view classes
 * expose one area of one tree as style, row, column, validation or conditional-format objects.
 * Their getters reduce the pieces to one shared value; their setters push a per-piece update
 * through the matching edit method, then invalidate and notify the worksheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Owns the three trees for one worksheet. The worksheet is used only for tracking checks,
	/// change notifications, invalidation, and as the owner passed to new or cloned styles.
	/// </summary>
	internal class StyleGraph
	{
		private Worksheet worksheet;
		/// <summary>
		/// Pieces covering arbitrary cell areas; each piece's Data is a Style.
		/// </summary>
		private RangeTree rangeTree;
		/// <summary>
		/// Row pieces: X is the row index and Y spans 0 to 1, so row r is the rect from (r, 0) to
		/// (r + 1, 1); Data is a RowStyleEntry.
		/// </summary>
		private RangeTree rowTree;
		/// <summary>
		/// Column pieces, laid out like the row tree with the column index on X; Data is a
		/// ColumnStyleEntry.
		/// </summary>
		private RangeTree columnTree;

		public StyleGraph(Worksheet worksheet)
		{
			this.worksheet = worksheet;

			rangeTree = new RangeTree(50);
			rowTree = new RangeTree(50);
			columnTree = new RangeTree(50);
		}

		/// <summary>
		/// Views hold only this graph and an area and are created fresh per call, so every getter
		/// and setter works on the trees as they are at that moment.
		/// </summary>
		public IRowStyle RowStyle(int row) => new RowStyleView(this, row);

		/// <summary>
		/// Both bounds are inclusive and the view makes the end exclusive, so RowStyle(3, 5) covers
		/// rows 3, 4 and 5.
		/// </summary>
		public IRowStyle RowStyle(int top, int bottom) => new RowStyleView(this, top, bottom);

		public IColumnStyle ColumnStyle(int column) => new ColumnStyleView(this, column);

		public IColumnStyle ColumnStyle(int left, int right) => new ColumnStyleView(this, left, right);

		public IStyle RangeStyle(int column, int row)
		{
			// A single cell: width and height 1 at (column, row).
			CellRect range = new CellRect(column, row, 1, 1);
			return new RangeStyleView(this, range);
		}

		public IStyle RangeStyle(CellRef cellRef)
		{
			// CellRef edges are inclusive while CellRect's right and bottom are exclusive, hence
			// the +1. A ref with Left 1, Top 1, Right 2, Bottom 3 becomes FromLTRB(1, 1, 3, 4).
			CellRect range = CellRect.FromLTRB(cellRef.Left, cellRef.Top, cellRef.Right + 1, cellRef.Bottom + 1);
			return new RangeStyleView(this, range);
		}

		/// <summary>
		/// Returns the Style of each piece whose cells overlap range; the result is lazy and reads
		/// the tree when enumerated.
		/// </summary>
		private IEnumerable<Style> GetRangeStyles(CellRect range)
		{
			FlexRange look = new FlexRange();
			look.SetRect(range);
			// The tree query matches bounding boxes; the Intersect test against the piece's real
			// shape drops pieces whose box overlaps range but whose cells do not.
			return rangeTree.Query(range).Where(fr => FlexRange.Intersect(fr, look) != null).Select(fr => (Style)fr.Data);
		}

		/// <summary>
		/// Same filtering as GetRangeStyles, but range must be given in row-tree coordinates, with
		/// rows on X.
		/// </summary>
		private IEnumerable<RowStyleEntry> GetRowStyles(CellRect range)
		{
			FlexRange look = new FlexRange();
			look.SetRect(range);
			return rowTree.Query(range).Where(fr => FlexRange.Intersect(fr, look) != null).Select(fr => (RowStyleEntry)fr.Data);
		}

		private IEnumerable<ColumnStyleEntry> GetColumnStyles(CellRect range)
		{
			FlexRange look = new FlexRange();
			look.SetRect(range);
			return columnTree.Query(range).Where(fr => FlexRange.Intersect(fr, look) != null).Select(fr => (ColumnStyleEntry)fr.Data);
		}

		/// <summary>
		/// Inclusive x1..x2 and y1..y2 become an exclusive rect. Unlike the row and column queries,
		/// the tree's bounding-box result is returned with no further check.
		/// </summary>
		public IEnumerable<FlexRange> QueryRangeStyles(int x1, int y1, int x2, int y2)
		{
			CellRect look = CellRect.FromLTRB(x1, y1, x2 + 1, y2 + 1);
			return rangeTree.Query(look);
		}

		/// <summary>
		/// Yields row pieces whose bounds meet rows first..last inclusive; an inverted range yields
		/// nothing. As an iterator, it queries the tree only when enumerated.
		/// </summary>
		public IEnumerable<FlexRange> QueryRowStyles(int first, int last)
		{
			if (last < first)
				yield break;

			CellRect rect = CellRect.FromLTRB(first, 0, last + 1, 1);
			foreach (FlexRange fr in rowTree.Query(rect))
			{
				// Keeps only pieces whose bounds intersect the strip of rows asked for.
				if (fr.Bounds.Intersects(rect))
					yield return fr;
			}
		}

		public IEnumerable<FlexRange> QueryColumnStyles(int first, int last)
		{
			if (last < first)
				yield break;

			CellRect rect = CellRect.FromLTRB(first, 0, last + 1, 1);
			foreach (FlexRange fr in columnTree.Query(rect))
			{
				if (fr.Bounds.Intersects(rect))
					yield return fr;
			}
		}

		/// <summary>
		/// Returns the Style of the piece covering cell (x, y), or null when no piece covers it.
		/// </summary>
		public Style RangeStyleAt(int x, int y)
		{
			FlexRange fr = rangeTree.At(x, y);
			return fr != null ? (Style)fr.Data : null;
		}

		public RowStyleEntry RowStyleAt(int row)
		{
			// Row pieces lie at Y 0, so the row index goes in as X.
			FlexRange fr = rowTree.At(row, 0);
			return fr != null ? (RowStyleEntry)fr.Data : null;
		}

		public ColumnStyleEntry ColumnStyleAt(int column)
		{
			FlexRange fr = columnTree.At(column, 0);
			return fr != null ? (ColumnStyleEntry)fr.Data : null;
		}

		/// <summary>
		/// These overloads merge equal neighbours after the edit; the ones taking merge let callers
		/// turn that off.
		/// </summary>
		public void EditRangeStyles(CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			Edit(rangeTree, loc, pred, removed, added, true);
		}

		public void EditRangeStyles(CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added, bool merge)
		{
			Edit(rangeTree, loc, pred, removed, added, merge);
		}

		/// <summary>
		/// Row-tree versions; loc must be in row-tree coordinates, with rows on X and Y from 0 to
		/// 1.
		/// </summary>
		public void EditRowStyles(CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			Edit(rowTree, loc, pred, removed, added, true);
		}

		public void EditRowStyles(CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added, bool merge)
		{
			Edit(rowTree, loc, pred, removed, added, merge);
		}

		public void EditColumnStyles(CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			Edit(columnTree, loc, pred, removed, added, true);
		}

		public void EditColumnStyles(CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added, bool merge)
		{
			Edit(columnTree, loc, pred, removed, added, merge);
		}

		/// <summary>
		/// Rewrites area loc of one tree. Each piece meeting loc is removed and split into the part
		/// inside loc (cut) and the part outside (rest). pred may change cut.Data and returns
		/// whether cut is kept; rest is reinserted unchanged. A null pred keeps every cut, so the
		/// call only splits pieces at loc's edges. Parts of loc that no piece covered go to pred at
		/// the end and are inserted only if pred is non-null and accepts them. removed and added,
		/// when given, collect the pieces taken out and put in.
		/// </summary>
		private static void Edit(RangeTree src, CellRect loc, Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added, bool merge)
		{
			FlexRange look = new FlexRange();
			look.SetRect(loc);

			IEnumerable<FlexRange> range = src.Query(look);
			List<FlexRange> edited = new List<FlexRange>();
			foreach (FlexRange fr in range)
			{
				// look shrinks by each cut. Once it is null, every cell of loc has been handled
				// and the loop stops.
				if (look == null)
					break;

				if (fr.Intersects(look))
				{
					FlexRange cut = FlexRange.Intersect(fr, look);
					if (cut != null)
					{
						// Example: a piece over columns 0-4 of one row and loc over columns 2-6
						// give cut 2-4 and rest 0-1. look shrinks to columns 5-6, which reach the
						// final step if no other piece covers them.
						look = FlexRange.Subtract(look, cut);
						if (removed != null)
							removed.Add(fr);
						src.Remove(fr);

						// A false result from pred drops the cut. The style-view updates use this
						// to delete pieces whose style became empty.
						if (pred == null || pred(cut))
						{
							edited.Add(cut);
							if (added != null)
								added.Add(cut);
							src.Insert(cut);
						}

						FlexRange rest = FlexRange.Subtract(fr, cut);
						if (rest != null)
						{
							if (added != null)
								added.Add(rest);
							src.Insert(rest);
						}
					}
				}
			}

			// Cells of loc still in look had no piece before the edit.
			if (look != null)
			{
				if (pred != null && pred(look))
				{
					if (added != null)
						added.Add(look);
					src.Insert(look);
				}
				edited.Add(look);
			}

			// Merging joins each edited piece with an adjacent piece holding equal Data. The union
			// replaces both in the tree and goes back on the queue so it can absorb further
			// neighbours. Candidates are the pieces found in loc after the edit. A candidate
			// already joined is recorded in merged, so if it is also queued it is skipped when
			// dequeued.
			if (merge)
			{
				FlexRange area = new FlexRange();
				area.SetRect(loc);

				IEnumerable<FlexRange> neighbours = src.Query(area);
				// The queue starts with every piece this call edited, including the leftover part
				// of loc.
				Queue<FlexRange> pending = new Queue<FlexRange>(edited);
				LinkedList<FlexRange> candidates = new LinkedList<FlexRange>(neighbours);
				HashSet<FlexRange> merged = new HashSet<FlexRange>();
				while (pending.Count > 0)
				{
					FlexRange current = pending.Dequeue();
					if (merged.Contains(current))
						continue;

					foreach (FlexRange candidate in candidates)
					{
						// Data is compared with Equals, so whether two pieces merge depends on how
						// Style implements equality.
						if (!ReferenceEquals(candidate, current) && candidate.IsAdjacentTo(current) && Equals(current.Data, candidate.Data))
						{
							src.Remove(candidate);
							src.Remove(current);
							FlexRange union = FlexRange.Union(candidate, current);
							// The sets are kept as a net change. A candidate created earlier in
							// this call is dropped from added; otherwise it is reported as
							// removed. current is dropped from added, leaving only the union
							// there.
							if (added != null)
							{
								if (!added.Remove(candidate) && removed != null)
									removed.Add(candidate);
								added.Remove(current);
								added.Add(union);
							}
							src.Insert(union);
							// Both halves leave the candidate list. The union is not added to that
							// list; it takes part again only through the queue.
							candidates.Remove(current);
							candidates.Remove(candidate);
							pending.Enqueue(union);
							merged.Add(candidate);
							// Scanning stops after one merge: the candidate list was just changed,
							// and changing a LinkedList during foreach would make its enumerator
							// throw.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the pieces of loc as new FlexRange objects with cloned styles, leaving the tree
		/// unchanged.
		/// </summary>
		public List<FlexRange> CopyRangeStyles(CellRect loc)
		{
			return Copy(rangeTree, loc);
		}

		public List<FlexRange> CopyRowStyles(CellRect loc)
		{
			return Copy(rowTree, loc);
		}

		public List<FlexRange> CopyColumnStyles(CellRect loc)
		{
			return Copy(columnTree, loc);
		}

		/// <summary>
		/// Walks the pieces the way Edit does, shrinking look by each cut so the results never
		/// overlap, but only collects the cuts.
		/// </summary>
		private List<FlexRange> Copy(RangeTree src, CellRect loc)
		{
			FlexRange look = new FlexRange();
			look.SetRect(loc);

			List<FlexRange> ret = new List<FlexRange>();
			IEnumerable<FlexRange> range = src.Query(look);
			foreach (FlexRange fr in range)
			{
				if (look == null)
					break;

				if (fr.Intersects(look))
				{
					FlexRange cut = FlexRange.Intersect(fr, look);
					if (cut != null)
					{
						look = FlexRange.Subtract(look, cut);
						ret.Add(cut);
					}
				}
			}

			// Cloning happens after the walk and replaces each cut's Data, so the returned pieces
			// hold clones rather than the Style objects held by the tree's pieces.
			foreach (FlexRange fr in ret)
				fr.Data = ((Style)fr.Data).Clone();

			return ret;
		}

		/// <summary>
		/// Inserts pieces produced by CopyRangeStyles, moved by the offset from from to to and
		/// limited by clip.
		/// </summary>
		public void PasteRangeStyles(CellRect from, CellRect to, CellRect clip, List<FlexRange> cloned, HashSet<FlexRange> oldZones, HashSet<FlexRange> newZones)
		{
			Paste(rangeTree, from, to, clip, cloned, oldZones, newZones);
		}

		private void Paste(RangeTree src, CellRect from, CellRect to, CellRect clip, List<FlexRange> cloned, HashSet<FlexRange> oldZones, HashSet<FlexRange> newZones)
		{
			// Example: from at (2, 3) and to at (5, 3) give dx 3 and dy 0, so a copied piece over
			// columns 2-4 lands on columns 5-7.
			int dx = to.X - from.X;
			int dy = to.Y - from.Y;
			foreach (FlexRange fr in cloned)
			{
				FlexRange copy = FlexRange.Offset(fr, dx, dy, clip);

				// Pieces for which Offset returns null are skipped and not reported.
				if (copy != null)
				{
					Style style = copy.Data as Style;
					// The style is cloned against this graph's worksheet before the piece enters
					// the tree.
					if (style != null)
						copy.Data = style.Clone(worksheet);

					if (newZones != null)
						newZones.Add(copy);

					src.Insert(copy);
					copy.Data = ((Style)copy.Data).Clone();
				}
			}
		}

		/// <summary>
		/// order[k] is the new position, relative to first, of the line at first + k along the sort
		/// direction. Consecutive runs in order move as one block, so breaks marks where each run
		/// starts.
		/// </summary>
		public void SortRangeStyles(CellRect rect, SortDirection direction, List<int> order, int first, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			List<int> breaks = new List<int>();
			int current = -1;
			for (int i = 0; i < order.Count; i++)
			{
				int previous = current;
				current = order[i];
				if (previous == -1 || current != previous + 1)
					breaks.Add(first + i);
			}

			// end closes the last block; it is appended only if some break exists and differs from
			// the last one.
			int end = direction == SortDirection.TopToBottom ? rect.Bottom : rect.Right;
			if (breaks.Count > 0 && breaks[breaks.Count - 1] != end)
				breaks.Add(end);

			MoveSortedRanges(rect, direction == SortDirection.TopToBottom, breaks, order, first, removed, added);
		}

		/// <summary>
		/// For each piece meeting rect, splits it along the blocks between consecutive breaks. Each
		/// block shifts by order[start - first] - (start - first) along the sort axis, and blocks
		/// with offset 0 stay. The piece is removed once, at its first moving part, and whatever
		/// did not move is reinserted as one remainder. Continuing the example: block 10-12 has
		/// offset 0, block 12-13 offset 1 (to 13), and block 13-14 offset -1 (to 12).
		/// </summary>
		private void MoveSortedRanges(CellRect rect, bool vertical, List<int> breaks, List<int> order, int first, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			FlexRange look = new FlexRange();
			look.SetRect(rect);
			foreach (FlexRange it in rangeTree.Query(look))
			{
				if (it.Intersects(look))
				{
					bool detached = false;
					CellRect bounds = it.Bounds;
					FlexRange rest = it;
					int start = first;
					for (int i = 0; i < breaks.Count; i++)
					{
						// A break equal to first would make an empty block.
						if (breaks[i] == first)
							continue;

						CellRect block = vertical ?
							CellRect.FromLTRB(rect.Left, start, rect.Right, breaks[i]) :
							CellRect.FromLTRB(start, rect.Top, breaks[i], rect.Bottom);
						int offset = order[start - first] - (start - first);
						start = breaks[i];
						// A split is made only for blocks that both move and overlap the piece's
						// bounds.
						if (offset != 0 && block.Overlaps(bounds))
						{
							FlexRange blockRange = new FlexRange();
							blockRange.SetRect(block);
							FlexRange part = FlexRange.Intersect(rest, blockRange);
							if (part != null)
							{
								if (!detached)
								{
									if (removed != null)
										removed.Add(it);
									rangeTree.Remove(it);
									detached = true;
								}

								FlexRange moved = FlexRange.Offset(part, vertical ? 0 : offset, vertical ? offset : 0, null);
								if (added != null)
									added.Add(moved);
								rangeTree.Insert(moved);

								rest = FlexRange.Subtract(rest, part);
								// Nothing of the piece is left to move, so the remaining blocks
								// are skipped.
								if (rest == null)
									break;
							}
						}
					}

					// A piece with no moving part stays in the tree untouched and is not reported.
					if (detached && rest != null)
					{
						if (added != null)
							added.Add(rest);
						rangeTree.Insert(rest);
					}
				}
			}
		}

		/// <summary>
		/// One-dimensional form of MoveSortedRanges for the row or column tree. rect.Top and
		/// rect.Bottom give the line span, used as X in the line tree, and every moving block
		/// shifts along X.
		/// </summary>
		private void MoveSortedLines(RangeTree src, CellRect rect, List<int> breaks, List<int> order, int first, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			FlexRange look = new FlexRange();
			// Line-tree coordinates: the span lies on X, with Y from 0 to 1.
			look.SetRect(CellRect.FromLTRB(rect.Top, 0, rect.Bottom, 1));
			foreach (FlexRange it in src.Query(look))
			{
				if (it.Intersects(look))
				{
					bool detached = false;
					CellRect bounds = it.Bounds;
					FlexRange rest = it;
					int start = first;
					for (int i = 0; i < breaks.Count; i++)
					{
						if (breaks[i] == first)
							continue;

						CellRect block = CellRect.FromLTRB(start, 0, breaks[i], 1);
						int offset = order[start - first] - (start - first);
						start = breaks[i];
						if (offset != 0 && block.Overlaps(bounds))
						{
							FlexRange blockRange = new FlexRange();
							blockRange.SetRect(block);
							FlexRange part = FlexRange.Intersect(rest, blockRange);
							if (part != null)
							{
								if (!detached)
								{
									if (removed != null)
										removed.Add(it);
									src.Remove(it);
									detached = true;
								}

								FlexRange moved = FlexRange.Offset(part, offset, 0, null);
								if (added != null)
									added.Add(moved);
								src.Insert(moved);

								rest = FlexRange.Subtract(rest, part);
								if (rest == null)
									break;
							}
						}
					}

					if (detached && rest != null)
					{
						if (added != null)
							added.Add(rest);
						src.Insert(rest);
					}
				}
			}
		}

		/// <summary>
		/// Shifts styles down by count rows at row, within columns left to right. Only when the
		/// columns cover the whole sheet (left 0, right MaxColumn) does the row tree shift too.
		/// Otherwise range pieces are first split at the band's edges.
		/// </summary>
		public void InsertRows(int left, int right, int row, int count, HashSet<FlexRange> removedRanges, HashSet<FlexRange> addedRanges, HashSet<FlexRange> removedRows, HashSet<FlexRange> addedRows)
		{
			bool wholeRows = left == 0 && right == Constants.MaxColumn;
			if (!wholeRows)
				EditRangeStyles(CellRect.FromLTRB(left, 0, right, Constants.MaxRow), null, removedRanges, addedRanges, false);

			// The query starts one row above row, so pieces ending right at row - 1 are passed to
			// FlexRange.InsertRows as well.
			foreach (FlexRange it in rangeTree.Query(CellRect.FromLTRB(left, row - 1, right, Constants.MaxRow)))
			{
				CellRect look = it.Bounds;
				if (look.Right > left && look.Left < right && look.Bottom >= row)
				{
					bool found = false;
					// A piece's bounds can overlap the band while none of its scan lines do; such
					// pieces are left alone.
					foreach (ScanLine at in it.ScanLines)
					{
						if (at.IntersectsColumns(left, right))
						{
							found = true;
							break;
						}
					}

					if (found)
					{
						FlexRange shifted = FlexRange.InsertRows(it, left, right, row, count);
						// If it was added earlier in this call, for example by the split above, it
						// is dropped from the added set instead of being reported as removed, so
						// the sets hold net change. This runs only when both sets are given.
						if (removedRanges != null && addedRanges != null)
						{
							if (!addedRanges.Remove(it))
								removedRanges.Add(it);
						}

						rangeTree.Remove(it);
						if (addedRanges != null)
							addedRanges.Add(shifted);
						rangeTree.Insert(shifted);
					}
				}
			}

			if (wholeRows)
			{
				foreach (FlexRange it in rowTree.Query(CellRect.FromLTRB(row - 1, 0, Constants.MaxRow, 1)))
				{
					// Rows lie on X, so the row tree uses the column operation on the 0..1 strip,
					// bounded by MaxRow.
					FlexRange shifted = FlexRange.InsertColumns(it, 0, 1, row, count, Constants.MaxRow);
					if (removedRows != null && addedRows != null)
					{
						if (!addedRows.Remove(it))
							removedRows.Add(it);
					}

					rowTree.Remove(it);
					if (addedRows != null)
						addedRows.Add(shifted);
					rowTree.Insert(shifted);
				}
			}
		}

		public void InsertColumns(int top, int bottom, int column, int count, HashSet<FlexRange> removedRanges, HashSet<FlexRange> addedRanges, HashSet<FlexRange> removedColumns, HashSet<FlexRange> addedColumns)
		{
			// Mirror of InsertRows with rows and columns swapped; a full-height band (top 0,
			// bottom MaxRow) also shifts the column tree.
			bool wholeColumns = top == 0 && bottom == Constants.MaxRow;
			if (!wholeColumns)
				EditRangeStyles(CellRect.FromLTRB(0, top, Constants.MaxColumn, bottom), null, removedRanges, addedRanges, false);

			foreach (FlexRange it in rangeTree.Query(CellRect.FromLTRB(column - 1, top, Constants.MaxColumn, bottom)))
			{
				CellRect look = it.Bounds;
				if (look.Bottom > top && look.Top < bottom && look.Right >= column)
				{
					bool found = false;
					foreach (ScanLine at in it.ScanLines)
					{
						if (at.IntersectsRows(top, bottom))
						{
							found = true;
							break;
						}
					}

					if (found)
					{
						FlexRange shifted = FlexRange.InsertColumns(it, top, bottom, column, count);
						if (removedRanges != null && addedRanges != null)
						{
							if (!addedRanges.Remove(it))
								removedRanges.Add(it);
						}

						rangeTree.Remove(it);
						if (addedRanges != null)
							addedRanges.Add(shifted);
						rangeTree.Insert(shifted);
					}
				}
			}

			if (wholeColumns)
			{
				foreach (FlexRange it in columnTree.Query(CellRect.FromLTRB(column - 1, 0, Constants.MaxColumn, 1)))
				{
					FlexRange shifted = FlexRange.InsertColumns(it, 0, 1, column, count, Constants.MaxColumn);
					if (removedColumns != null && addedColumns != null)
					{
						if (!addedColumns.Remove(it))
							removedColumns.Add(it);
					}

					columnTree.Remove(it);
					if (addedColumns != null)
						addedColumns.Add(shifted);
					columnTree.Insert(shifted);
				}
			}
		}

		/// <summary>
		/// Like InsertRows but removes count rows at row. Pieces must reach row itself (Bottom &gt;
		/// row), and the query starts at row rather than one above.
		/// </summary>
		public void DeleteRows(int left, int right, int row, int count, HashSet<FlexRange> removedRanges, HashSet<FlexRange> addedRanges, HashSet<FlexRange> removedRows, HashSet<FlexRange> addedRows)
		{
			bool wholeRows = left == 0 && right == Constants.MaxColumn;
			if (!wholeRows)
				EditRangeStyles(CellRect.FromLTRB(left, 0, right, Constants.MaxRow), null, removedRanges, addedRanges, false);

			foreach (FlexRange it in rangeTree.Query(CellRect.FromLTRB(left, row, right, Constants.MaxRow)))
			{
				CellRect look = it.Bounds;
				if (look.Right > left && look.Left < right && look.Bottom > row)
				{
					bool found = false;
					foreach (ScanLine at in it.ScanLines)
					{
						if (at.IntersectsColumns(left, right))
						{
							found = true;
							break;
						}
					}

					if (found)
					{
						FlexRange remaining = FlexRange.DeleteRows(it, left, right, row, count);
						if (removedRanges != null && addedRanges != null)
						{
							if (!addedRanges.Remove(it))
								removedRanges.Add(it);
						}

						rangeTree.Remove(it);
						// A result that is null or has no scan lines is not reinserted, so that
						// piece disappears and is only reported as removed.
						if (remaining != null && remaining.ScanLines.Count > 0)
						{
							if (addedRanges != null)
								addedRanges.Add(remaining);
							rangeTree.Insert(remaining);
						}
					}
				}
			}

			if (wholeRows)
			{
				foreach (FlexRange it in rowTree.Query(CellRect.FromLTRB(row, 0, Constants.MaxRow, 1)))
				{
					FlexRange remaining = FlexRange.DeleteColumns(it, 0, 1, row, count, Constants.MaxRow);
					if (removedRows != null && addedRows != null)
					{
						if (!addedRows.Remove(it))
							removedRows.Add(it);
					}

					rowTree.Remove(it);
					if (remaining != null && remaining.ScanLines.Count > 0)
					{
						if (addedRows != null)
							addedRows.Add(remaining);
						rowTree.Insert(remaining);
					}
				}
			}
		}

		/// <summary>
		/// Mirror of DeleteRows for columns; a full-height band also updates the column tree.
		/// </summary>
		public void DeleteColumns(int top, int bottom, int column, int count, HashSet<FlexRange> removedRanges, HashSet<FlexRange> addedRanges, HashSet<FlexRange> removedColumns, HashSet<FlexRange> addedColumns)
		{
			bool wholeColumns = top == 0 && bottom == Constants.MaxRow;
			if (!wholeColumns)
				EditRangeStyles(CellRect.FromLTRB(0, top, Constants.MaxColumn, bottom), null, removedRanges, addedRanges, false);

			foreach (FlexRange it in rangeTree.Query(CellRect.FromLTRB(column, top, Constants.MaxColumn, bottom)))
			{
				CellRect look = it.Bounds;
				if (look.Bottom > top && look.Top < bottom && look.Right > column)
				{
					bool found = false;
					foreach (ScanLine at in it.ScanLines)
					{
						if (at.IntersectsRows(top, bottom))
						{
							found = true;
							break;
						}
					}

					if (found)
					{
						FlexRange remaining = FlexRange.DeleteColumns(it, top, bottom, column, count);
						if (removedRanges != null && addedRanges != null)
						{
							if (!addedRanges.Remove(it))
								removedRanges.Add(it);
						}

						rangeTree.Remove(it);
						if (remaining != null && remaining.ScanLines.Count > 0)
						{
							if (addedRanges != null)
								addedRanges.Add(remaining);
							rangeTree.Insert(remaining);
						}
					}
				}
			}

			if (wholeColumns)
			{
				foreach (FlexRange it in columnTree.Query(CellRect.FromLTRB(column, 0, Constants.MaxColumn, 1)))
				{
					FlexRange remaining = FlexRange.DeleteColumns(it, 0, 1, column, count, Constants.MaxColumn);
					if (removedColumns != null && addedColumns != null)
					{
						if (!addedColumns.Remove(it))
							removedColumns.Add(it);
					}

					columnTree.Remove(it);
					if (remaining != null && remaining.ScanLines.Count > 0)
					{
						if (addedColumns != null)
							addedColumns.Add(remaining);
						columnTree.Insert(remaining);
					}
				}
			}
		}

		/// <summary>
		/// Moves the styles of a width by height block to a new top-left corner. First the source
		/// is cut out, with its parts collected in candidates. Then the target area is cleared, and
		/// only then are the parts translated and inserted. So clearing the target cannot touch the
		/// moved parts, even when source and target overlap.
		/// </summary>
		public void MoveRangeStyles(int startCol, int startRow, int width, int height, int newStartCol, int newStartRow, HashSet<FlexRange> processedRanges, HashSet<FlexRange> newRanges)
		{
			CellRect range = new CellRect(startCol, startRow, width, height);
			CellRect rangeTo = new CellRect(newStartCol, newStartRow, width, height);
			HashSet<FlexRange> candidates = new HashSet<FlexRange>();
			Cut(rangeTree, range, processedRanges, newRanges, candidates);
			Cut(rangeTree, rangeTo, processedRanges, newRanges, null);

			int dx = newStartCol - startCol;
			int dy = newStartRow - startRow;
			foreach (FlexRange it in candidates)
			{
				// Example: moving from (2, 3) to (4, 3) gives dx 2, dy 0. The candidates came from
				// Intersect and are not in the tree, so they can be translated in place before
				// Insert.
				it.Translate(dx, dy);
				rangeTree.Insert(it);
				if (newRanges != null)
					newRanges.Add(it);
			}
		}

		/// <summary>
		/// Moves count rows starting at start and shifts the rows in between the other way.
		/// first..last is the affected span, and middle splits it into the two blocks that swap
		/// places. order feeds MoveSortedRanges and MoveSortedLines as a sort would.
		/// </summary>
		public void MoveRows(int start, int count, int target, HashSet<FlexRange> removedRanges, HashSet<FlexRange> addedRanges, HashSet<FlexRange> removedRows, HashSet<FlexRange> addedRows)
		{
			int first = start < target ? start : target;
			int last = start < target ? target : start + count;
			int middle = start < target ? start + count : start;

			List<int> breaks = new List<int>();
			breaks.Add(first);
			breaks.Add(middle);
			breaks.Add(last);

			List<int> order = new List<int>();
			// Example: start 2, count 2, target 6 give first 2, middle 4, last 6 and order [2, 3,
			// 0, 1], so rows 2-3 go to 4-5 and rows 4-5 to 2-3. With start 6, count 2, target 2:
			// first 2, middle 6, last 8, order [2, 3, 4, 5, 0, 1], so rows 6-7 go to 2-3.
			for (int i = first; i < middle; i++)
				order.Add(last - middle + i - first);
			for (int i = middle; i < last; i++)
				order.Add(i - middle);

			// The range tree gets the full-width rect with the vertical flag; the row tree reads
			// the same span from rect.Top and rect.Bottom.
			MoveSortedRanges(CellRect.FromLTRB(0, first, Constants.MaxColumn, last), true, breaks, order, first, removedRanges, addedRanges);
			MoveSortedLines(rowTree, CellRect.FromLTRB(0, first, Constants.MaxColumn, last), breaks, order, first, removedRows, addedRows);
		}

		/// <summary>
		/// Column version of MoveRows. Range pieces move horizontally, and the column tree is
		/// updated from a rect whose Top and Bottom carry first and last.
		/// </summary>
		public void MoveColumns(int start, int count, int target, HashSet<FlexRange> removedRanges, HashSet<FlexRange> addedRanges, HashSet<FlexRange> removedColumns, HashSet<FlexRange> addedColumns)
		{
			int first = start < target ? start : target;
			int last = start < target ? target : start + count;
			int middle = start < target ? start + count : start;

			List<int> breaks = new List<int>();
			breaks.Add(first);
			breaks.Add(middle);
			breaks.Add(last);

			List<int> order = new List<int>();
			for (int i = first; i < middle; i++)
				order.Add(last - middle + i - first);
			for (int i = middle; i < last; i++)
				order.Add(i - middle);

			MoveSortedRanges(CellRect.FromLTRB(first, 0, last, Constants.MaxRow), false, breaks, order, first, removedRanges, addedRanges);
			MoveSortedLines(columnTree, CellRect.FromLTRB(0, first, Constants.MaxRow, last), breaks, order, first, removedColumns, addedColumns);
		}

		/// <summary>
		/// Every piece is recorded in history before the tree is emptied.
		/// </summary>
		public void ClearRangeStyles(HashSet<FlexRange> history)
		{
			if (history != null)
				history.UnionWith(rangeTree.Items());

			rangeTree.Clear();
		}

		public void ClearRowStyles(HashSet<FlexRange> history)
		{
			if (history != null)
				history.UnionWith(rowTree.Items());

			rowTree.Clear();
		}

		public void ClearColumnStyles(HashSet<FlexRange> history)
		{
			if (history != null)
				history.UnionWith(columnTree.Items());

			columnTree.Clear();
		}

		/// <summary>
		/// Removes the styling inside loc and reinserts what lies outside it; nothing new is
		/// inserted.
		/// </summary>
		public void ResetRangeStyles(CellRect loc, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			Cut(rangeTree, loc, removed, added, null);
		}

		public void ResetRowStyles(CellRect loc, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			Cut(rowTree, loc, removed, added, null);
		}

		public void ResetColumnStyles(CellRect loc, HashSet<FlexRange> removed, HashSet<FlexRange> added)
		{
			Cut(columnTree, loc, removed, added, null);
		}

		/// <summary>
		/// Removes every piece meeting loc and reinserts its part outside loc. When extracted is
		/// given, the part inside loc goes there instead of being discarded; those parts are not in
		/// the tree. A piece already in added is dropped from it rather than reported as removed.
		/// </summary>
		private void Cut(RangeTree src, CellRect loc, HashSet<FlexRange> removed, HashSet<FlexRange> added, HashSet<FlexRange> extracted)
		{
			FlexRange look = new FlexRange();
			look.SetRect(loc);

			foreach (FlexRange it in src.Query(look))
			{
				if (it.Intersects(look))
				{
					if (added != null && added.Contains(it))
						added.Remove(it);
					else if (removed != null)
						removed.Add(it);

					src.Remove(it);
					if (extracted != null)
					{
						FlexRange cut = FlexRange.Intersect(it, look);
						if (cut != null)
							extracted.Add(cut);
					}

					FlexRange rest = FlexRange.Subtract(it, look);
					if (rest != null)
					{
						if (added != null)
							added.Add(rest);
						src.Insert(rest);
					}
				}
			}
		}

		/// <summary>
		/// The item accessors work on whole pieces, with no splitting or merging. SetRangeItems
		/// empties the tree first; AddRangeItems and RemoveRangeItems do not.
		/// </summary>
		public IEnumerable<FlexRange> GetRangeItems()
		{
			return rangeTree.Items();
		}

		public void SetRangeItems(List<FlexRange> insert)
		{
			rangeTree.Clear();
			foreach (FlexRange fr in insert)
				rangeTree.Insert(fr);
		}

		public void AddRangeItems(IEnumerable<FlexRange> insert)
		{
			foreach (FlexRange fr in insert)
				rangeTree.Insert(fr);
		}

		public void RemoveRangeItems(IEnumerable<FlexRange> removed)
		{
			foreach (FlexRange fr in removed)
				rangeTree.Remove(fr);
		}

		public IEnumerable<FlexRange> GetRowItems()
		{
			return rowTree.Items();
		}

		public void SetRowItems(List<FlexRange> insert)
		{
			rowTree.Clear();
			foreach (FlexRange fr in insert)
				rowTree.Insert(fr);
		}

		public void AddRowItems(IEnumerable<FlexRange> insert)
		{
			foreach (FlexRange fr in insert)
				rowTree.Insert(fr);
		}

		public void RemoveRowItems(IEnumerable<FlexRange> removed)
		{
			foreach (FlexRange fr in removed)
				rowTree.Remove(fr);
		}

		public IEnumerable<FlexRange> GetColumnItems()
		{
			return columnTree.Items();
		}

		public void SetColumnItems(List<FlexRange> insert)
		{
			columnTree.Clear();
			foreach (FlexRange fr in insert)
				columnTree.Insert(fr);
		}

		public void AddColumnItems(IEnumerable<FlexRange> insert)
		{
			foreach (FlexRange fr in insert)
				columnTree.Insert(fr);
		}

		public void RemoveColumnItems(IEnumerable<FlexRange> removed)
		{
			foreach (FlexRange fr in removed)
				columnTree.Remove(fr);
		}

		/// <summary>
		/// When the worksheet does not track a tree, the views pass null sets, which turns off all
		/// set bookkeeping in the edit methods.
		/// </summary>
		private bool TracksRangeStyles()
		{
			return worksheet.TracksRangeStyles();
		}

		/// <summary>
		/// Skips the worksheet call when both sets are empty; the views call it only with sets they
		/// created.
		/// </summary>
		private void NotifyRangeStylesChanged(ICollection<FlexRange> removed, ICollection<FlexRange> added)
		{
			if (removed.Count == 0 && added.Count == 0)
				return;

			worksheet.OnRangeStylesChanged(removed, added);
		}

		private bool TracksRowStyles()
		{
			return worksheet.TracksRowStyles();
		}

		private void NotifyRowStylesChanged(ICollection<FlexRange> removed, ICollection<FlexRange> added)
		{
			if (removed.Count == 0 && added.Count == 0)
				return;

			worksheet.OnRowStylesChanged(removed, added);
		}

		private void InvalidateRowStyles()
		{
			worksheet.InvalidateRowStyles();
		}

		private bool TracksColumnStyles()
		{
			return worksheet.TracksColumnStyles();
		}

		private void NotifyColumnStylesChanged(ICollection<FlexRange> removed, ICollection<FlexRange> added)
		{
			if (removed.Count == 0 && added.Count == 0)
				return;

			worksheet.OnColumnStylesChanged(removed, added);
		}

		private void InvalidateColumnStyles()
		{
			worksheet.InvalidateColumnStyles();
		}

		/// <summary>
		/// Conditional-format collection over one area of one tree. Each change copies each piece's
		/// style through CreateStyle, changes the copy's formats and runs the update through
		/// EditStyles without merging. Subclasses pick the tree, the style type, and the
		/// invalidation and notifications.
		/// </summary>
		private abstract class ConditionalFormatView : IConditionalFormatCollection
		{
			private StyleGraph styles;
			private StyleView stylable;
			private CellRect rect;

			protected abstract void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added);
			protected abstract Style CreateStyle(Worksheet worksheet, Style v);
			protected abstract System.Collections.IEnumerable GetStyles();
			protected abstract bool IsTracked();
			protected abstract void Notify(HashSet<FlexRange> removed, HashSet<FlexRange> added);
			protected abstract void Invalidate();

			protected ConditionalFormatView(StyleGraph styles, StyleView stylable, CellRect rect)
			{
				this.styles = styles;
				this.stylable = stylable;
				this.rect = rect;
			}

			/// <summary>
			/// Returns the formats of the only style in the area that has any. If none has any, or
			/// two or more do, the enumerator is empty; styles are not compared, so two pieces with
			/// equal formats also give an empty result.
			/// </summary>
			public IEnumerator<IConditionalFormat> GetEnumerator()
			{
				System.Collections.IEnumerable it = GetStyles();
				ConditionalFormatCollection compare = null;
				foreach (Style s in it)
				{
					ConditionalFormatCollection current = s.ConditionalFormats;
					if (current.Count != 0)
					{
						if (compare == null)
							compare = current;
						else
							return EmptyConditionalFormatEnumerator.Instance;
					}
				}

				if (compare == null)
					return EmptyConditionalFormatEnumerator.Instance;

				return compare.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public IConditionalFormat Add()
			{
				// The new format is tied to the style view that created this collection and is
				// inserted into each piece's style in the area.
				StyleConditionalFormat copy = new StyleConditionalFormat(stylable.Worksheet, stylable);
				AddFormat(copy);
				return copy;
			}

			public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
			{
				StyleConditionalFormat copy = new StyleConditionalFormat(stylable.Worksheet, stylable);
				copy.Type = type;
				copy.Operator = op;
				copy.First = first;
				copy.Second = second;
				AddFormat(copy);
				return copy;
			}

			private void AddFormat(IConditionalFormat format)
			{
				// Update always returns true, so every piece in the area stays, and uncovered
				// parts of the area are inserted as well.
				bool Update(FlexRange set)
				{
					Style v = CreateStyle(styles.worksheet, (Style)set.Data);
					v.ConditionalFormats.Insert(format);
					set.Data = v;
					return true;
				}

				HashSet<FlexRange> changes = null, diffs = null;
				// Change sets exist only when the worksheet tracks this tree; otherwise EditStyles
				// runs with null sets and no notification is sent.
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					changes = new HashSet<FlexRange>();
					diffs = new HashSet<FlexRange>();
				}

				// Invalidate runs whether or not the tree is tracked; Notify runs only when it is.
				EditStyles(Update, changes, diffs);
				Invalidate();

				if (checkRecalc)
					Notify(changes, diffs);
			}

			public void Remove(IConditionalFormat format)
			{
				bool Update(FlexRange set)
				{
					Style v = CreateStyle(styles.worksheet, (Style)set.Data);
					v.ConditionalFormats.Remove(format);
					set.Data = v;
					// Returning false drops the piece, so a style left with nothing once the
					// format is removed disappears from the tree.
					if (v.IsEmpty())
					{
						return false;
					}
					return true;
				}

				HashSet<FlexRange> changes = null, diffs = null;
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					changes = new HashSet<FlexRange>();
					diffs = new HashSet<FlexRange>();
				}

				EditStyles(Update, changes, diffs);
				Invalidate();

				if (checkRecalc)
					Notify(changes, diffs);
			}

			/// <summary>
			/// Clearing every format may leave a style empty; such pieces are dropped from the
			/// tree.
			/// </summary>
			public void Clear()
			{
				bool Update(FlexRange set)
				{
					Style v = CreateStyle(styles.worksheet, (Style)set.Data);
					v.ConditionalFormats.Clear();
					set.Data = v;
					if (v.IsEmpty())
					{
						return false;
					}
					return true;
				}

				HashSet<FlexRange> changes = null, diffs = null;
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					changes = new HashSet<FlexRange>();
					diffs = new HashSet<FlexRange>();
				}

				EditStyles(Update, changes, diffs);
				Invalidate();

				if (checkRecalc)
					Notify(changes, diffs);
			}

			/// <summary>
			/// True when two or more styles in the area carry conditional formats, whatever their
			/// contents.
			/// </summary>
			public bool HasMixedConditions
			{
				get
				{
					System.Collections.IEnumerable it = GetStyles();
					ConditionalFormatCollection compare = null;
					foreach (Style s in it)
					{
						ConditionalFormatCollection current = s.ConditionalFormats;
						if (current.Count != 0)
						{
							if (compare == null)
								compare = current;
							else
								return true;
						}
					}

					return false;
				}
			}

			protected StyleGraph Styles
			{
				get
				{
					return styles;
				}
			}

			protected CellRect Rect
			{
				get
				{
					return rect;
				}
			}
		}

		/// <summary>
		/// Range-tree binding with plain Style copies; its Invalidate does nothing.
		/// </summary>
		private class RangeConditionalFormatView : ConditionalFormatView
		{
			public RangeConditionalFormatView(StyleGraph styles, StyleView stylable, CellRect rect) : base(styles, stylable, rect)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditRangeStyles(Rect, pred, removed, added, false);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new Style(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetRangeStyles(Rect);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksRangeStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyRangeStylesChanged(original, diff);
			}

			protected override void Invalidate()
			{
			}
		}

		/// <summary>
		/// Row-tree binding: styles are copied as RowStyleEntry, and each change ends with the
		/// worksheet's row-style invalidation.
		/// </summary>
		private class RowConditionalFormatView : ConditionalFormatView
		{
			public RowConditionalFormatView(StyleGraph styles, StyleView stylable, CellRect rect) : base(styles, stylable, rect)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditRowStyles(Rect, pred, removed, added, false);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new RowStyleEntry(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetRowStyles(Rect);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksRowStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyRowStylesChanged(original, diff);
			}

			protected override void Invalidate()
			{
				Styles.InvalidateRowStyles();
			}
		}

		/// <summary>
		/// Column-tree binding, copying styles as ColumnStyleEntry and invalidating column styles.
		/// </summary>
		private class ColumnConditionalFormatView : ConditionalFormatView
		{
			public ColumnConditionalFormatView(StyleGraph styles, StyleView stylable, CellRect rect) : base(styles, stylable, rect)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditColumnStyles(Rect, pred, removed, added, false);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new ColumnStyleEntry(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetColumnStyles(Rect);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksColumnStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyColumnStylesChanged(original, diff);
			}

			protected override void Invalidate()
			{
				Styles.InvalidateColumnStyles();
			}
		}

		/// <summary>
		/// IStyle over one area of one tree. Getters use Reduce to return the value shared by the
		/// stored pieces in the area. Setters use Apply to set it on each piece through EditStyles,
		/// which for these views also merges equal neighbours. Id and Index are stored on the view
		/// alone.
		/// </summary>
		private abstract class StyleView : IStyle
		{
			private StyleGraph graphs;
			private CellRect range;

			protected abstract void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added);
			protected abstract Style CreateStyle(Worksheet worksheet, Style v);
			protected abstract System.Collections.IEnumerable GetStyles();
			protected abstract void ResetStyles(HashSet<FlexRange> original, HashSet<FlexRange> diff);
			protected abstract void ClearStyles(HashSet<FlexRange> original);
			protected abstract bool IsTracked();
			protected abstract void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff);
			protected abstract void Invalidate();
			public abstract IValidation Validation
			{
				get;
			}
			public abstract IConditionalFormatCollection ConditionalFormats
			{
				get;
			}
			protected abstract bool IsFullCover
			{
				get;
			}
			protected abstract Style DefaultStyle
			{
				get;
			}

			protected StyleView(StyleGraph graphs, CellRect range)
			{
				this.graphs = graphs;
				this.range = range;
			}

			/// <summary>
			/// A view covering the whole sheet, or every row or column, empties its tree outright.
			/// Any smaller view cuts its area and keeps the parts outside. The clearing path fills
			/// only the first change set.
			/// </summary>
			public void Reset()
			{
				HashSet<FlexRange> changes = null, diffs = null;
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					changes = new HashSet<FlexRange>();
					diffs = new HashSet<FlexRange>();
				}

				if (IsFullCover)
					ClearStyles(changes);
				else
					ResetStyles(changes, diffs);

				Invalidate();
				if (checkRecalc)
					Notify(changes, diffs);
			}

			public void ResetValidation()
			{
				// Runs Style.ResetValidation on each piece through Apply, with no value.
				Apply<IValidation>((s, v) => s.ResetValidation(), null);
			}

			public void ResetConditionalFormats()
			{
				Apply<IConditionalFormatCollection>((s, v) => s.ResetConditionalFormats(), null);
			}

			/// <summary>
			/// Folds one property over the styles in the area. A null from a piece becomes the
			/// default style's value, and the first value becomes the result. Any later value not
			/// equal to it makes the result default(T), meaning mixed. Only cells with a stored
			/// piece count; with no piece at all, the default style's value is returned. Example:
			/// FontBold true on one piece and false on another returns null.
			/// </summary>
			protected T Reduce<T>(Func<Style, T> a)
			{
				System.Collections.IEnumerable it = GetStyles();
				T s = default(T);

				foreach (Style v in it)
				{
					T f = a(v);
					if (f == null)
						f = a(DefaultStyle);

					if (s == null)
					{
						s = f;
					}
					else if (!Equals(s, f))
					{
						return default(T);
					}
				}
				if (s == null)
					s = a(DefaultStyle);

				return s;
			}

			/// <summary>
			/// Update copies the piece's style through CreateStyle, applies the setter to the copy
			/// and stores it on the piece. A style left empty makes Update return false, so Edit
			/// drops the piece rather than keep an empty style. Uncovered parts of the area also
			/// pass through Update and are inserted when not empty.
			/// </summary>
			protected void Apply<T>(Action<Style, T> a, T k)
			{
				bool Update(FlexRange set)
				{
					Style v = CreateStyle(graphs.worksheet, (Style)set.Data);
					a(v, k);
					set.Data = v;
					if (v.IsEmpty())
					{
						return false;
					}
					return true;
				}

				HashSet<FlexRange> changes = null, diffs = null;
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					changes = new HashSet<FlexRange>();
					diffs = new HashSet<FlexRange>();
				}

				EditStyles(Update, changes, diffs);
				Invalidate();
				if (checkRecalc)
					Notify(changes, diffs);
			}

			/// <summary>
			/// Like Apply, but pred reports whether it changed the style. The change sets are sent
			/// only if some piece changed; the tree edit and invalidation happen either way.
			/// </summary>
			protected void ApplyFilter(Func<Style, bool> pred)
			{
				bool changed = false;

				bool Update(FlexRange set)
				{
					Style v = CreateStyle(graphs.worksheet, (Style)set.Data);
					if (pred(v))
						changed = true;
					set.Data = v;
					if (v.IsEmpty())
					{
						return false;
					}
					return true;
				}

				HashSet<FlexRange> changes = null, diffs = null;
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					changes = new HashSet<FlexRange>();
					diffs = new HashSet<FlexRange>();
				}

				EditStyles(Update, changes, diffs);
				Invalidate();
				if (checkRecalc && changed)
					Notify(changes, diffs);
			}

			public int Id
			{
				get;
				set;
			}

			public int Index
			{
				get;
				set;
			}

			/// <summary>
			/// Every property below pairs a Reduce getter with an Apply setter on the same Style
			/// member; a null value is written to every piece like any other.
			/// </summary>
			public Brush Background
			{
				get { return Reduce<Brush>(b => b.Background); }
				set { Apply((a, v) => a.Background = v, value); }
			}

			public Brush BorderLeftBrush
			{
				get { return Reduce<Brush>(b => b.BorderLeftBrush); }
				set { Apply((a, v) => a.BorderLeftBrush = v, value); }
			}

			public Measure BorderLeftSize
			{
				get { return Reduce<Measure>(b => b.BorderLeftSize); }
				set { Apply((a, v) => a.BorderLeftSize = v, value); }
			}

			public DashStyle BorderLeftStyle
			{
				get { return Reduce<DashStyle>(b => b.BorderLeftStyle); }
				set { Apply((a, v) => a.BorderLeftStyle = v, value); }
			}

			public Brush BorderTopBrush
			{
				get { return Reduce<Brush>(b => b.BorderTopBrush); }
				set { Apply((a, v) => a.BorderTopBrush = v, value); }
			}

			public Measure BorderTopSize
			{
				get { return Reduce<Measure>(b => b.BorderTopSize); }
				set { Apply((a, v) => a.BorderTopSize = v, value); }
			}

			public DashStyle BorderTopStyle
			{
				get { return Reduce<DashStyle>(b => b.BorderTopStyle); }
				set { Apply((a, v) => a.BorderTopStyle = v, value); }
			}

			public Brush BorderRightBrush
			{
				get { return Reduce<Brush>(b => b.BorderRightBrush); }
				set { Apply((a, v) => a.BorderRightBrush = v, value); }
			}

			public Measure BorderRightSize
			{
				get { return Reduce<Measure>(b => b.BorderRightSize); }
				set { Apply((a, v) => a.BorderRightSize = v, value); }
			}

			public DashStyle BorderRightStyle
			{
				get { return Reduce<DashStyle>(b => b.BorderRightStyle); }
				set { Apply((a, v) => a.BorderRightStyle = v, value); }
			}

			public Brush BorderBottomBrush
			{
				get { return Reduce<Brush>(b => b.BorderBottomBrush); }
				set { Apply((a, v) => a.BorderBottomBrush = v, value); }
			}

			public Measure BorderBottomSize
			{
				get { return Reduce<Measure>(b => b.BorderBottomSize); }
				set { Apply((a, v) => a.BorderBottomSize = v, value); }
			}

			public DashStyle BorderBottomStyle
			{
				get { return Reduce<DashStyle>(b => b.BorderBottomStyle); }
				set { Apply((a, v) => a.BorderBottomStyle = v, value); }
			}

			public Brush PrimaryDiagonalBrush
			{
				get { return Reduce<Brush>(b => b.PrimaryDiagonalBrush); }
				set { Apply((a, v) => a.PrimaryDiagonalBrush = v, value); }
			}

			public Measure PrimaryDiagonalSize
			{
				get { return Reduce<Measure>(b => b.PrimaryDiagonalSize); }
				set { Apply((a, v) => a.PrimaryDiagonalSize = v, value); }
			}

			public DashStyle PrimaryDiagonalStyle
			{
				get { return Reduce<DashStyle>(b => b.PrimaryDiagonalStyle); }
				set { Apply((a, v) => a.PrimaryDiagonalStyle = v, value); }
			}

			public Brush SecondaryDiagonalBrush
			{
				get { return Reduce<Brush>(b => b.SecondaryDiagonalBrush); }
				set { Apply((a, v) => a.SecondaryDiagonalBrush = v, value); }
			}

			public Measure SecondaryDiagonalSize
			{
				get { return Reduce<Measure>(b => b.SecondaryDiagonalSize); }
				set { Apply((a, v) => a.SecondaryDiagonalSize = v, value); }
			}

			public DashStyle SecondaryDiagonalStyle
			{
				get { return Reduce<DashStyle>(b => b.SecondaryDiagonalStyle); }
				set { Apply((a, v) => a.SecondaryDiagonalStyle = v, value); }
			}

			public string Format
			{
				get { return Reduce<string>(b => b.Format); }
				set { Apply((a, v) => a.Format = v, value); }
			}

			public string FontName
			{
				get { return Reduce<string>(b => b.FontName); }
				set { Apply((a, v) => a.FontName = v, value); }
			}

			public double? FontSize
			{
				get { return Reduce<double?>(b => b.FontSize); }
				set { Apply((a, v) => a.FontSize = v, value); }
			}

			public bool? FontBold
			{
				get { return Reduce<bool?>(b => b.FontBold); }
				set { Apply((a, v) => a.FontBold = v, value); }
			}

			public bool? FontItalic
			{
				get { return Reduce<bool?>(b => b.FontItalic); }
				set { Apply((a, v) => a.FontItalic = v, value); }
			}

			public bool? FontUnderline
			{
				get { return Reduce<bool?>(b => b.FontUnderline); }
				set { Apply((a, v) => a.FontUnderline = v, value); }
			}

			public bool? FontStrikeout
			{
				get { return Reduce<bool?>(b => b.FontStrikeout); }
				set { Apply((a, v) => a.FontStrikeout = v, value); }
			}

			public Brush TextBrush
			{
				get { return Reduce<Brush>(b => b.TextBrush); }
				set { Apply((a, v) => a.TextBrush = v, value); }
			}

			public HorizontalAlignment? HorizontalAlignment
			{
				get { return Reduce<HorizontalAlignment?>(b => b.HorizontalAlignment); }
				set { Apply((a, v) => a.HorizontalAlignment = v, value); }
			}

			public VerticalAlignment? VerticalAlignment
			{
				get { return Reduce<VerticalAlignment?>(b => b.VerticalAlignment); }
				set { Apply((a, v) => a.VerticalAlignment = v, value); }
			}

			public bool? WrapText
			{
				get { return Reduce<bool?>(b => b.WrapText); }
				set { Apply((a, v) => a.WrapText = v, value); }
			}

			public Measure Indent
			{
				get { return Reduce<Measure>(b => b.Indent); }
				set { Apply((a, v) => a.Indent = v, value); }
			}

			public Measure PaddingLeft
			{
				get { return Reduce<Measure>(b => b.PaddingLeft); }
				set { Apply((a, v) => a.PaddingLeft = v, value); }
			}

			public Measure PaddingTop
			{
				get { return Reduce<Measure>(b => b.PaddingTop); }
				set { Apply((a, v) => a.PaddingTop = v, value); }
			}

			public Measure PaddingRight
			{
				get { return Reduce<Measure>(b => b.PaddingRight); }
				set { Apply((a, v) => a.PaddingRight = v, value); }
			}

			public Measure PaddingBottom
			{
				get { return Reduce<Measure>(b => b.PaddingBottom); }
				set { Apply((a, v) => a.PaddingBottom = v, value); }
			}

			public Worksheet Worksheet
			{
				get
				{
					return graphs.worksheet;
				}
			}

			protected StyleGraph Styles
			{
				get
				{
					return graphs;
				}
			}

			protected CellRect Rect
			{
				get
				{
					return range;
				}
			}
		}

		/// <summary>
		/// IStyle over a cell rectangle of the range tree, merging equal neighbours on each edit.
		/// </summary>
		private class RangeStyleView : StyleView
		{
			public RangeStyleView(StyleGraph graphs, CellRect range) : base(graphs, range)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditRangeStyles(Rect, pred, removed, added);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new Style(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetRangeStyles(Rect);
			}

			protected override void ResetStyles(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.ResetRangeStyles(Rect, original, diff);
			}

			protected override void ClearStyles(HashSet<FlexRange> original)
			{
				Styles.ClearRangeStyles(original);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksRangeStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyRangeStylesChanged(original, diff);
			}

			protected override void Invalidate()
			{
			}

			public override IValidation Validation
			{
				get
				{
					return new RangeValidationView(Styles, this, Rect);
				}
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get
				{
					return new RangeConditionalFormatView(Styles, this, Rect);
				}
			}

			protected override bool IsFullCover
			{
				get
				{
					// Full cover means exactly the sheet's rectangle; only then does Reset clear
					// the whole range tree.
					return Rect.X == 0 && Rect.Y == 0 && Rect.Width == Constants.MaxColumn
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
		/// IRowStyle over a span of rows in the row tree; the constructors turn inclusive row
		/// indexes into an X span on the 0..1 strip.
		/// </summary>
		private class RowStyleView : StyleView, IRowStyle, IStyle
		{
			public RowStyleView(StyleGraph graphs, int rowIndex) : base(graphs, CellRect.FromLTRB(rowIndex, 0, rowIndex + 1, 1))
			{
			}

			public RowStyleView(StyleGraph graphs, int top, int bottom) : base(graphs, CellRect.FromLTRB(top, 0, bottom + 1, 1))
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditRowStyles(Rect, pred, removed, added);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new RowStyleEntry(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetRowStyles(Rect);
			}

			protected override void ResetStyles(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.ResetRowStyles(Rect, original, diff);
			}

			protected override void ClearStyles(HashSet<FlexRange> original)
			{
				Styles.ClearRowStyles(original);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksRowStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyRowStylesChanged(original, diff);
			}

			protected override void Invalidate()
			{
				Styles.InvalidateRowStyles();
			}

			/// <summary>
			/// Returns true when at least one row entry reported a change from Group; only then are
			/// the change sets sent to the worksheet.
			/// </summary>
			public bool Group()
			{
				bool changed = false;

				bool Update(Style set)
				{
					if (((RowStyleEntry)set).Group())
					{
						changed = true;
						return true;
					}
					return false;
				}

				ApplyFilter(Update);

				return changed;
			}

			public bool Ungroup()
			{
				bool changed = false;

				bool Update(Style set)
				{
					if (((RowStyleEntry)set).Ungroup())
					{
						changed = true;
						return true;
					}
					return false;
				}

				ApplyFilter(Update);

				return changed;
			}

			public Measure Height
			{
				// The row-only properties cast each stored style to RowStyleEntry, the type
				// CreateStyle builds for this tree.
				get { return Reduce(a => ((RowStyleEntry)a).Height); }
				set { Apply((a, v) => ((RowStyleEntry)a).Height = v, value); }
			}

			public bool? IsHidden
			{
				get { return Reduce(a => ((RowStyleEntry)a).IsHidden); }
				set { Apply((a, v) => ((RowStyleEntry)a).IsHidden = v, value); }
			}

			public int? OutlineLevel
			{
				get { return Reduce(a => ((RowStyleEntry)a).OutlineLevel); }
				set { Apply((a, v) => ((RowStyleEntry)a).OutlineLevel = v, value); }
			}

			public override IValidation Validation
			{
				get
				{
					return new RowValidationView(Styles, this, Rect);
				}
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get
				{
					return new RowConditionalFormatView(Styles, this, Rect);
				}
			}

			protected override bool IsFullCover
			{
				get
				{
					// Full cover is the span from row 0 to MaxRow on X.
					return Rect.Left == 0 && Rect.Right == Constants.MaxRow;
				}
			}

			protected override Style DefaultStyle
			{
				get
				{
					return RowStyleEntry.Default;
				}
			}
		}

		/// <summary>
		/// Column counterpart of RowStyleView over the column tree, with Width in place of Height.
		/// </summary>
		private class ColumnStyleView : StyleView, IColumnStyle, IStyle
		{
			public ColumnStyleView(StyleGraph graphs, int colIndex) : base(graphs, CellRect.FromLTRB(colIndex, 0, colIndex + 1, 1))
			{
			}

			public ColumnStyleView(StyleGraph graphs, int col1, int col2) : base(graphs, CellRect.FromLTRB(col1, 0, col2 + 1, 1))
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditColumnStyles(Rect, pred, removed, added);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new ColumnStyleEntry(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetColumnStyles(Rect);
			}

			protected override void ResetStyles(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.ResetColumnStyles(Rect, original, diff);
			}

			protected override void ClearStyles(HashSet<FlexRange> original)
			{
				Styles.ClearColumnStyles(original);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksColumnStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyColumnStylesChanged(original, diff);
			}

			protected override void Invalidate()
			{
				Styles.InvalidateColumnStyles();
			}

			public bool Group()
			{
				bool changed = false;

				bool Update(Style set)
				{
					if (((ColumnStyleEntry)set).Group())
					{
						changed = true;
						return true;
					}
					return false;
				}

				ApplyFilter(Update);

				return changed;
			}

			public bool Ungroup()
			{
				bool changed = false;

				bool Update(Style set)
				{
					if (((ColumnStyleEntry)set).Ungroup())
					{
						changed = true;
						return true;
					}
					return false;
				}

				ApplyFilter(Update);

				return changed;
			}

			public Measure Width
			{
				get { return Reduce(a => ((ColumnStyleEntry)a).Width); }
				set { Apply((a, v) => ((ColumnStyleEntry)a).Width = v, value); }
			}

			public bool? IsHidden
			{
				get { return Reduce(a => ((ColumnStyleEntry)a).IsHidden); }
				set { Apply((a, v) => ((ColumnStyleEntry)a).IsHidden = v, value); }
			}

			public int? OutlineLevel
			{
				get { return Reduce(a => ((ColumnStyleEntry)a).OutlineLevel); }
				set { Apply((a, v) => ((ColumnStyleEntry)a).OutlineLevel = v, value); }
			}

			public override IValidation Validation
			{
				get
				{
					return new ColumnValidationView(Styles, this, Rect);
				}
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get
				{
					return new ColumnConditionalFormatView(Styles, this, Rect);
				}
			}

			protected override bool IsFullCover
			{
				get
				{
					return Rect.Left == 0 && Rect.Right == Constants.MaxColumn;
				}
			}

			protected override Style DefaultStyle
			{
				get
				{
					return ColumnStyleEntry.Default;
				}
			}
		}

		/// <summary>
		/// IValidation over one area of one tree. The settings live in the Validation object of
		/// each stored style, and edits go through EditStyles without merging.
		/// </summary>
		private abstract class ValidationView : IValidation
		{
			private StyleGraph graphs;
			private StyleView stylable;
			private CellRect rect;

			protected ValidationView(StyleGraph graphs, StyleView stylable, CellRect rect)
			{
				this.graphs = graphs;
				this.stylable = stylable;
				this.rect = rect;
			}

			public void Reset()
			{
				// Goes back to the owning style view, so the reset runs through its Apply and
				// therefore merges equal neighbours.
				stylable.ResetValidation();
			}

			/// <summary>
			/// Starts from the default validation's value, then takes the first style that has a
			/// Validation; a later one with a different value gives default(T). Styles without a
			/// Validation are skipped rather than counted as default, so an area where only one
			/// piece has a validation reports that piece's values.
			/// </summary>
			protected T Reduce<T>(Func<IValidation, T> a)
			{
				System.Collections.IEnumerable it = GetStyles();
				bool found = false;
				T s = a((IValidation)Wpf.Validation.DefaultValidation);
				foreach (Style set in it)
				{
					if (set.Validation != null)
					{
						T f = a(set.Validation);
						if (!found)
						{
							s = f;
							found = true;
						}
						else if (!Equals(s, f))
						{
							return default(T);
						}
					}
				}
				return s;
			}

			/// <summary>
			/// Update copies the style, creates a Validation on the copy if it has none, then lets
			/// a write the new value. The piece is dropped if the copy ends up empty.
			/// </summary>
			protected void Apply<T>(Func<IValidation, T, T> a, string n, T k)
			{
				bool Update(FlexRange set)
				{
					Style source = (Style)set.Data;
					Style v = CreateStyle(graphs.worksheet, source);
					IValidation s = v.Validation;
					if (s == null)
					{
						s = new Validation(graphs.worksheet, (IStyle)v);
						v.Validation = s;
					}

					a(s, k);
					set.Data = v;
					if (v.IsEmpty())
					{
						return false;
					}
					return true;
				}

				HashSet<FlexRange> original = null, diff = null;
				bool checkRecalc = IsTracked();
				if (checkRecalc)
				{
					original = new HashSet<FlexRange>();
					diff = new HashSet<FlexRange>();
				}

				// Validation lives on styles in the tree of this view, so edits go there and are
				// reported as changes of that tree.
				EditStyles(Update, original, diff);
				if (checkRecalc)
					Notify(original, diff);
			}

			public Worksheet Worksheet
			{
				get
				{
					return graphs.worksheet;
				}
			}

			public ValidationType Type
			{
				get { return Reduce(v => v.Type); }
				// Each setter lambda writes n and returns the previous value; the string passed
				// alongside is the property's name.
				set { Apply((v, n) => { ValidationType s = v.Type; v.Type = n; return s; }, "ValidationType", value); }
			}

			public ComparisonOperator Operator
			{
				get { return Reduce(v => v.Operator); }
				set { Apply((v, n) => { ComparisonOperator s = v.Operator; v.Operator = n; return s; }, "Operator", value); }
			}

			public string First
			{
				get { return Reduce(v => v.First); }
				set { Apply((v, n) => { string s = v.First; v.First = n; return s; }, "First", value); }
			}

			public string FirstInvariant
			{
				get { return Reduce(v => v.FirstInvariant); }
				set { Apply((v, n) => { string s = v.FirstInvariant; v.FirstInvariant = n; return s; }, "FirstInvariant", value); }
			}

			public string Second
			{
				get { return Reduce(v => v.Second); }
				set { Apply((v, n) => { string s = v.Second; v.Second = n; return s; }, "Second", value); }
			}

			public string SecondInvariant
			{
				get { return Reduce(v => v.SecondInvariant); }
				set { Apply((v, n) => { string s = v.SecondInvariant; v.SecondInvariant = n; return s; }, "SecondInvariant", value); }
			}

			public bool AllowBlankCells
			{
				get { return Reduce(v => v.AllowBlankCells); }
				set { Apply((v, n) => { bool s = v.AllowBlankCells; v.AllowBlankCells = n; return s; }, "AllowBlankCells", value); }
			}

			public bool ShowError
			{
				get { return Reduce(v => v.ShowError); }
				set { Apply((v, n) => { bool s = v.ShowError; v.ShowError = n; return s; }, "ShowError", value); }
			}

			public bool ShowInputMessage
			{
				get { return Reduce(v => v.ShowInputMessage); }
				set { Apply((v, n) => { bool s = v.ShowInputMessage; v.ShowInputMessage = n; return s; }, "ShowInputMessage", value); }
			}

			public bool ShowDropdownList
			{
				get { return Reduce(v => v.ShowDropdownList); }
				set { Apply((v, n) => { bool s = v.ShowDropdownList; v.ShowDropdownList = n; return s; }, "ShowDropdownList", value); }
			}

			public bool SortListEntries
			{
				get { return Reduce(v => v.SortListEntries); }
				set { Apply((v, n) => { bool s = v.SortListEntries; v.SortListEntries = n; return s; }, "SortListEntries", value); }
			}

			public ValidationErrorAction ErrorAction
			{
				get { return Reduce(v => v.ErrorAction); }
				set { Apply((v, n) => { ValidationErrorAction s = v.ErrorAction; v.ErrorAction = n; return s; }, "ErrorAction", value); }
			}

			public string ErrorTitle
			{
				get { return Reduce(v => v.ErrorTitle); }
				set { Apply((v, n) => { string s = v.ErrorTitle; v.ErrorTitle = n; return s; }, "ErrorTitle", value); }
			}

			public string ErrorMessage
			{
				get { return Reduce(v => v.ErrorMessage); }
				set { Apply((v, n) => { string s = v.ErrorMessage; v.ErrorMessage = n; return s; }, "ErrorMessage", value); }
			}

			public string InputTitle
			{
				get { return Reduce(v => v.InputTitle); }
				set { Apply((v, n) => { string s = v.InputTitle; v.InputTitle = n; return s; }, "InputTitle", value); }
			}

			public string InputMessage
			{
				get { return Reduce(v => v.InputMessage); }
				set { Apply((v, n) => { string s = v.InputMessage; v.InputMessage = n; return s; }, "InputMessage", value); }
			}

			public int OriginColumn
			{
				get { return Reduce(v => v.OriginColumn); }
				set { Apply((v, n) => { int s = v.OriginColumn; v.OriginColumn = n; return s; }, "OriginColumn", value); }
			}

			public int OriginRow
			{
				get { return Reduce(v => v.OriginRow); }
				set { Apply((v, n) => { int s = v.OriginRow; v.OriginRow = n; return s; }, "OriginRow", value); }
			}

			protected StyleGraph Styles
			{
				get
				{
					return graphs;
				}
			}

			protected CellRect Rect
			{
				get
				{
					return rect;
				}
			}

			protected abstract System.Collections.IEnumerable GetStyles();

			protected abstract bool IsTracked();

			protected abstract void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff);

			protected abstract void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added);

			protected abstract Style CreateStyle(Worksheet worksheet, Style v);
		}

		/// <summary>
		/// Range-tree binding that copies pieces as plain Style and reports range-style changes.
		/// </summary>
		private class RangeValidationView : ValidationView
		{
			public RangeValidationView(StyleGraph graphs, StyleView stylable, CellRect rect) : base(graphs, stylable, rect)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditRangeStyles(Rect, pred, removed, added, false);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new Style(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetRangeStyles(Rect);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksRangeStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyRangeStylesChanged(original, diff);
			}
		}

		/// <summary>
		/// Row-tree binding that copies pieces as RowStyleEntry and reports row-style changes.
		/// </summary>
		private class RowValidationView : ValidationView
		{
			public RowValidationView(StyleGraph graphs, StyleView stylable, CellRect rect) : base(graphs, stylable, rect)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditRowStyles(Rect, pred, removed, added, false);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new RowStyleEntry(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetRowStyles(Rect);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksRowStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyRowStylesChanged(original, diff);
			}
		}

		/// <summary>
		/// Column-tree binding that copies pieces as ColumnStyleEntry and reports column-style
		/// changes.
		/// </summary>
		private class ColumnValidationView : ValidationView
		{
			public ColumnValidationView(StyleGraph graphs, StyleView stylable, CellRect rect) : base(graphs, stylable, rect)
			{
			}

			protected override void EditStyles(Func<FlexRange, bool> pred, HashSet<FlexRange> removed, HashSet<FlexRange> added)
			{
				Styles.EditColumnStyles(Rect, pred, removed, added, false);
			}

			protected override Style CreateStyle(Worksheet worksheet, Style v)
			{
				return new ColumnStyleEntry(worksheet, (IStyle)v);
			}

			protected override System.Collections.IEnumerable GetStyles()
			{
				return Styles.GetColumnStyles(Rect);
			}

			protected override bool IsTracked()
			{
				return Styles.TracksColumnStyles();
			}

			protected override void Notify(HashSet<FlexRange> original, HashSet<FlexRange> diff)
			{
				Styles.NotifyColumnStylesChanged(original, diff);
			}
		}
	}
}
