using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using IxvoTran.Graphs;

namespace IxvoTran.Spreadsheet.Wpf
{
	using Rectangle = System.Drawing.Rectangle;
	/// <summary>
	/// Stores styles for worksheet cells.
	/// </summary>
	internal class StyleCollection
	{
		Worksheet worksheet;
		/// <summary>
		/// Keeps style of cells in the worksheet.
		/// </summary>
		SpatialTree cells;
		/// <summary>
		/// Keeps style of rows in the worksheet.
		/// </summary>
		SpatialTree rows;
		/// <summary>
		/// Keeps style of columns in the worksheet.
		/// </summary>
		SpatialTree columns;

		/// <summary>
		/// Creates a new instance of the StyleCollection class.
		/// </summary>
		/// <param name="worksheet"></param>
		public StyleCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
			this.cells = new SpatialTree(50);
			this.rows = new SpatialTree(50);
			this.columns = new SpatialTree(50);
		}

		/// <summary>
		/// Gets a style proxy for a row.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public IRowStyle GetRowProxy(int row)
		{
			return new RowStyleProxy(this, row);
		}

		/// <summary>
		/// Gets a style proxy for multiple rows.
		/// </summary>
		/// <param name="top"></param>
		/// <param name="bottom"></param>
		/// <returns></returns>
		public IRowStyle GetRowProxy(int top, int bottom)
		{
			return new RowStyleProxy(this, top, bottom);
		}

		/// <summary>
		/// Gets a style proxy for a column.
		/// </summary>
		/// <param name="column"></param>
		/// <returns></returns>
		public IColumnStyle GetColumnProxy(int column)
		{
			return new ColumnStyleProxy(this, column);
		}

		/// <summary>
		/// Gets a style proxy for multiple columns.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public IColumnStyle GetColumnProxy(int left, int right)
		{
			return new ColumnStyleProxy(this, left, right);
		}

		/// <summary>
		/// Gets a style proxy for a cell.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		public IStyle GetProxy(int column, int row)
		{
			Rectangle rect = new Rectangle(column, row, 1, 1);
			return new CellStyleProxy(this, rect);
		}
        
		/// <summary>
		/// Gets a style proxy for a cell range.
		/// </summary>
		/// <param name="cellRef"></param>
		/// <returns></returns>
		public IStyle GetProxy(CellRef cellRef)
		{
			// A `CellRef` has inclusive right and bottom edges, while the rectangle uses exclusive
			// ones, hence the + 1.
			Rectangle rect = Rectangle.FromLTRB(cellRef.Left, cellRef.Top, cellRef.Right + 1, cellRef.Bottom + 1);
			return new CellStyleProxy(this, rect);
		}

		/// <summary>
		/// Gets all cell regions with styles that intersect a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		private IEnumerable<Style> GetCellStyles(Rectangle rect)
		{
			// `GetRegions` may return regions whose bounds touch the rectangle but whose shape
			// does not. The exact intersection check filters those out.
			PlainRegion region = new PlainRegion();
			region.FromRect(rect);
			return  this.cells.GetRegions(rect)
				.Where(r => PlainRegion.Intersect(r, region) != null)
				.Select(r => (Style)r.Data);
		}

		/// <summary>
		/// Gets all row styles that intersect a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		private IEnumerable<RowStyle> GetRowStyles(Rectangle rect)
		{
			PlainRegion region = new PlainRegion();
			region.FromRect(rect);
			return this.rows.GetRegions(rect)
				.Where(r => PlainRegion.Intersect(r, region) != null)
				.Select(r => (RowStyle)r.Data);
		}

		/// <summary>
		/// Gets all column styles that intersect a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		private IEnumerable<ColumnStyle> GetColumnStyles(Rectangle rect)
		{
			PlainRegion region = new PlainRegion();
			region.FromRect(rect);
			return this.columns.GetRegions(rect)
				.Where(c => PlainRegion.Intersect(c, region) != null)
				.Select(c => (ColumnStyle)c.Data);
		}

		/// <summary>
		/// Gets cell style regions intersecting a rectangle.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <returns></returns>
		public IEnumerable<PlainRegion> GetCellRegions(int left, int top, int right, int bottom)
		{
			// Right and bottom are inclusive, so + 1 makes them exclusive rectangle edges.
			Rectangle rect = Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
			return this.cells.GetRegions(rect);
		}

		/// <summary>
		/// Gets row style regions intersecting a rectangle.
		/// </summary>
		/// <param name="top"></param>
		/// <param name="bottom"></param>
		/// <returns></returns>
		public IEnumerable<PlainRegion> GetRowRegions(int top, int bottom)
		{
			// An inverted range yields nothing.
			if (bottom < top)
				yield break;

			// Rows are stored along X with height 1, so the row range becomes an X range here.
			Rectangle rect = Rectangle.FromLTRB(top, 0, bottom + 1, 1);
			foreach (PlainRegion r in this.rows.GetRegions(rect))
			{
				if (r.Bounds.IntersectsWith(rect))
					yield return r;
			}
		}

		/// <summary>
		/// Gets column style regions intersecting a rectangle.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public IEnumerable<PlainRegion> GetColumnRegions(int left, int right)
		{
			if (right < left)
				yield break;

			Rectangle rect = Rectangle.FromLTRB(left, 0, right + 1, 1);
			foreach (PlainRegion c in this.columns.GetRegions(rect))
			{
				if (c.Bounds.IntersectsWith(rect))
					yield return c;
			}
		}

		/// <summary>
		/// Gets the style of a cell.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="row"></param>
		/// <returns></returns>
		public Style GetCellStyle(int column, int row)
		{
			// Returns null when no cell region covers the cell. Row and column styles are not
			// consulted here.
			PlainRegion region = this.cells.GetRegion(column, row);
			if (region != null)
				return (Style)region.Data;
			return null;
		}

		/// <summary>
		/// Gets the style of a row.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public RowStyle GetRowStyle(int row)
		{
			// Row and column trees are queried at Y 0, because every region there has a height of
			// 1.
			PlainRegion region = this.rows.GetRegion(row, 0);
			if (region != null)
				return (RowStyle)region.Data;
			return null;
		}

		/// <summary>
		/// Gets the style of a column.
		/// </summary>
		/// <param name="column"></param>
		/// <returns></returns>
		public ColumnStyle GetColumnStyle(int column)
		{
			PlainRegion region = this.columns.GetRegion(column, 0);
			if (region != null)
				return (ColumnStyle)region.Data;
			return null;
		}

		/// <summary>
		/// Applies a transform function to cell styles within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplyCellTransform(
			Rectangle rect, 
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions, 
			HashSet<PlainRegion> newRegions)
		{
			ApplyTransform(this.cells, rect, transform, oldRegions, newRegions, true);
		}

		/// <summary>
		/// Applies a transform function to cell styles within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplyCellTransform(
			Rectangle rect,
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions,
			bool merge)
		{
			ApplyTransform(this.cells, rect, transform, oldRegions, newRegions, merge);
		}

		/// <summary>
		/// Applies a transform function to row styles within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplyRowTransform(
			Rectangle rect,
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions)
		{
			ApplyTransform(this.rows, rect, transform, oldRegions, newRegions, true);
		}

		/// <summary>
		/// Applies a transform function to row styles within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplyRowTransform(
			Rectangle rect,
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions,
			bool merge)
		{
			ApplyTransform(this.rows, rect, transform, oldRegions, newRegions, merge);
		}

		/// <summary>
		/// Applies a transform function to column styles within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplyColumnTransform(
			Rectangle rect,
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions)
		{
			ApplyTransform(this.columns, rect, transform, oldRegions, newRegions, true);
		}

		/// <summary>
		/// Applies a transform function to column styles within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplyColumnTransform(
			Rectangle rect,
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions,
			bool merge)
		{
			ApplyTransform(this.columns, rect, transform, oldRegions, newRegions, merge);
		}

		/// <summary>
		/// Applies a transform function within a rectangle.
		/// </summary>
		/// <param name="tree"></param>
		/// <param name="rect"></param>
		/// <param name="transform"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		private static void ApplyTransform(
			SpatialTree tree, 
			Rectangle rect,
			Func<PlainRegion, bool> transform,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions, 
			bool merge)
		{
			PlainRegion rectRegion = new PlainRegion();
			rectRegion.FromRect(rect);

			List<PlainRegion> result = new List<PlainRegion>();

			// Regions touching the rectangle are visited one by one. `rectRegion` shrinks by each
			// covered intersection, so afterwards it holds only the part of the rectangle that had
			// no style yet.
			IEnumerable<PlainRegion> neighbours = tree.Neigbors(rectRegion);
			foreach (PlainRegion r in neighbours)
			{
				// Once the rectangle is fully covered by existing regions, nothing is left to
				// split, so the loop stops early.
				if (rectRegion == null)
					break;

				if (r.IntersectsWith(rectRegion))
				{
					PlainRegion intersection = PlainRegion.Intersect(r, rectRegion);
					if (intersection != null)
					{
						// The covered part is subtracted before the tree changes, so the same
						// cells are never handed to `transform` twice.
						rectRegion = PlainRegion.Subtract(rectRegion, intersection);

						if (oldRegions != null)
							oldRegions.Add(r);

						// The original region always leaves the tree. Its inside part comes back
						// only if `transform` accepts it. Its outside part comes back unchanged as
						// `diff`.
						tree.RemoveRegion(r);

						// A null transform only splits: every intersection is re-added with its
						// data untouched. A transform that returns false drops the style from
						// those cells.
						if (transform == null || transform(intersection))
						{
							result.Add(intersection);
							if (newRegions != null)
								newRegions.Add(intersection);
							tree.AddRegion(intersection);
						}

						// `diff` is the part of the old region outside the rectangle. It keeps its
						// old data, so edits never leak past the rectangle.
						PlainRegion diff = PlainRegion.Subtract(r, intersection);
						if (diff != null)
						{
							if (newRegions != null)
								newRegions.Add(diff);
							tree.AddRegion(diff);
						}
					}
				}
			}

			// This is the part of the rectangle that had no style. It is added only when a
			// transform exists and accepts it, but it stays in `result` either way, so the merge
			// pass may look at it.
			if (rectRegion != null)
			{
				if (transform != null && transform(rectRegion))
				{
					if (newRegions != null)
						newRegions.Add(rectRegion);
					tree.AddRegion(rectRegion);
				}
				result.Add(rectRegion);
			}

			// The merge pass joins touching regions with equal data. Without it, repeated edits
			// would leave the tree fragmented into many small regions.
			if (merge)
			{
				// Try to merge styles with same data if possible
				// This might happen if a neighbour region is completely covered 
				// by the transformation rectangle without any change.
				PlainRegion queryRegion = new PlainRegion();
				queryRegion.FromRect(rect);
				IEnumerable<PlainRegion> neighbours2 = tree.Neigbors(queryRegion);

				// Merged regions are queued again, so a chain collapses step by step. Three
				// aligned strips with the same data become one region after two merges.
				Queue<PlainRegion> queue = new Queue<PlainRegion>(result);
				LinkedList<PlainRegion> regions = new LinkedList<PlainRegion>(neighbours2);
				HashSet<PlainRegion> removed = new HashSet<PlainRegion>();
				while (queue.Count > 0)
				{
					PlainRegion r = queue.Dequeue();
					if (!removed.Contains(r))
					{
						foreach (PlainRegion n in regions)
						{
							// Regions are joined only when they align and their data is equal.
							// Regions with equal data that do not align stay separate.
							if (n != r && n.AlignsWith(r) && Object.Equals(r.Data, n.Data))
							{
								// We have a merge
								tree.RemoveRegion(n);
								tree.RemoveRegion(r);
								PlainRegion merged = PlainRegion.Union(n, r);

								if (newRegions != null)
								{
									// If `n` was not created during this call, it existed before,
									// so it is recorded as an old region. If it was created here,
									// it simply vanishes from the new set.
									if (!newRegions.Remove(n))
									{
										if (oldRegions != null)
											oldRegions.Add(n);
									}
									newRegions.Remove(r);
									newRegions.Add(merged);
								}

								tree.AddRegion(merged);
								// Both parts are dropped from the candidate list, so neither is
								// merged a second time.
								regions.Remove(r);
								regions.Remove(n);
								queue.Enqueue(merged);
								// `n` is marked because it may still be waiting in the queue. It
								// is no longer in the tree, so it must be skipped when dequeued.
								removed.Add(n);
								// The loop stops after one merge, because `regions` was just
								// modified while being enumerated. The merged region is retried
								// when it is dequeued.
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies cell styles within a rectangle into a list of plain regions with cloned styles.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public List<PlainRegion> CopyCellStyles(Rectangle rect)
		{
			return CopyStyles(this.cells, rect);
		}

		/// <summary>
		/// Copies row styles within a rectangle into a list of plain regions with cloned styles.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public List<PlainRegion> CopyRowStyles(Rectangle rect)
		{
			return CopyStyles(this.rows, rect);
		}

		/// <summary>
		/// Copies column styles within a rectangle into a list of plain regions with cloned styles.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public List<PlainRegion> CopyColumnStyles(Rectangle rect)
		{
			return CopyStyles(this.columns, rect);
		}

		/// <summary>
		/// Copies styles within a rectangle into a list of plain regions with cloned styles.
		/// </summary>
		/// <param name="tree"></param>
		/// <param name="rect"></param>
		/// <returns></returns>
		private List<PlainRegion> CopyStyles(SpatialTree tree, Rectangle rect)
		{
			// This uses the same walk as `ApplyTransform`, but the tree is left untouched. Only
			// the intersections inside the rectangle are collected.
			PlainRegion rectRegion = new PlainRegion();
			rectRegion.FromRect(rect);

			List<PlainRegion> result = new List<PlainRegion>();

			IEnumerable<PlainRegion> neighbours = tree.Neigbors(rectRegion);

			foreach (PlainRegion r in neighbours)
			{
				if (rectRegion == null)
					break;

				if (r.IntersectsWith(rectRegion))
				{
					PlainRegion intersection = PlainRegion.Intersect(r, rectRegion);
					if (intersection != null)
					{
						rectRegion = PlainRegion.Subtract(rectRegion, intersection);
						result.Add(intersection);
					}
				}
			}

			// Styles are cloned so the copied regions do not share style instances with the tree.
			// Later edits to the sheet then leave the copy as it was.
			foreach (PlainRegion r in result)
				r.Data = ((Style)r.Data).Clone();

			return result;
		}

		/// <summary>
		/// Pastes cell styles into a rectangle, transforming and clipping the original styles.
		/// </summary>
		/// <param name="sourceRect"></param>
		/// <param name="targetRect"></param>
		/// <param name="clipRect"></param>
		/// <param name="styles"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void PasteCellStyles(Rectangle sourceRect, Rectangle targetRect, Rectangle clipRect, List<PlainRegion> styles, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			PasteStyles(this.cells, sourceRect, targetRect, clipRect, styles, oldRegions, newRegions);
		}

		/// <summary>
		/// Pastes styles into a rectangle, transforming and clipping the original styles.
		/// </summary>
		/// <param name="tree"></param>
		/// <param name="sourceRect"></param>
		/// <param name="targetRect"></param>
		/// <param name="clipRect"></param>
		/// <param name="styles"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		private void PasteStyles(SpatialTree tree, Rectangle sourceRect, Rectangle targetRect, Rectangle clipRect, List<PlainRegion> styles, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			// The offset is the distance from the source corner to the target corner. Every copied
			// region is moved by it and then clipped to `clipRect`.
			int xOffest = targetRect.X - sourceRect.X;
			int yOffset = targetRect.Y - sourceRect.Y;

			foreach (PlainRegion r in styles)
			{
				PlainRegion region = PlainRegion.OffsetAndClip(r, xOffest, yOffset, clipRect);
				if (region != null)
				{
					// The copy is rebound to this worksheet before it enters the tree, because
					// copied styles may come from another sheet.
					Style style = region.Data as Style;
					if (style != null)
						region.Data = style.Clone(this.worksheet);

					if (newRegions != null)
						newRegions.Add(region);

					tree.AddRegion(region);

					// After insertion, the region handed out in `newRegions` gets a clone of its
					// style. Later changes to one of them do not reach the other.
					region.Data = ((Style)region.Data).Clone();
				}
			}
		}

		/// <summary>
		/// Applies sort to a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="direction"></param>
		/// <param name="entries"></param>
		/// <param name="minEntry"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ApplySort(
			Rectangle rect, 
			SortDirection direction, 
			List<int> entries, 
			int minEntry,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			// A border is placed at every index where the sorted entries stop being consecutive.
			// Each run between two borders moves as one block. Example: entries [2,3,0,1] with
			// minEntry 5 give borders 5 and 7. With rect.Bottom 9 the list becomes [5,7,9].
			List<int> borders = new List<int>();
			int oldEntry = -1;
			for (int i = 0; i < entries.Count; i++)
			{
				int newEntry = oldEntry;
				oldEntry = entries[i];

				// The first entry always opens a block.
				if (newEntry == -1)
				{
					borders.Add(minEntry + i);
				}
				else if (oldEntry != newEntry + 1)
				{
					borders.Add(minEntry + i);
				}
			}

			// The rectangle's end closes the last block, unless the last border already equals it.
			int lastB = 
				direction == SortDirection.TopToBottom ? rect.Bottom : rect.Right;

			// With no entries, `borders` stays empty and no region is moved.
			if (borders.Count > 0 && borders[borders.Count - 1] != lastB)
				borders.Add(lastB);

			ApplySortCore(
				rect, 
				direction == SortDirection.TopToBottom,
				borders,
				entries, minEntry,
				oldRegions,
				newRegions);
		}

		/// <summary>
		/// Offsets cell style regions within a rectangle.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="vertical"></param>
		/// <param name="borders"></param>
		/// <param name="entryMap"></param>
		/// <param name="offset"></param>
		private void ApplySortCore(
			Rectangle rect, 
			bool vertical,
			List<int> borders, 
			List<int> entryMap, 
			int offset,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions)
		{
			// `entryMap[i]` is the new relative position of the entry at relative position `i`. A
			// block starting at `prev` therefore moves by `entryMap[prev - offset] - (prev -
			// offset)`.
			PlainRegion region = new PlainRegion();
			region.FromRect(rect);
			IEnumerable<PlainRegion> neigbors = this.cells.Neigbors(region);

			// Each region touching the rectangle is cut into pieces along the block borders. Each
			// piece is moved by its block's delta.
			foreach (PlainRegion r in neigbors)
			{
				if (r.IntersectsWith(region))
				{
					bool changed = false;
					Rectangle stBounds = r.Bounds;
					PlainRegion stRemaining = r;

					int prev = offset;
					for (int i = 0; i < borders.Count; i++)
					{
						// A border equal to `offset` is the start of the first block. It produces
						// an empty segment, so it is skipped.
						if (borders[i] != offset)
						{
							Rectangle segment = Rectangle.Empty;
							if (vertical)
								segment = Rectangle.FromLTRB(rect.Left, prev, rect.Right, borders[i]);
							else
								segment = Rectangle.FromLTRB(prev, rect.Top, borders[i], rect.Bottom);


							// Example: `entryMap` [2,3,0,1] with offset 2 and borders [2,4,6]. The
							// block 2..4 gets delta 2 and moves to 4..6. The block 4..6 gets delta
							// -2 and moves to 2..4.
							int delta = entryMap[prev - offset] - (prev - offset);
							prev = borders[i];

							// Blocks that stay in place are not touched, so a region is only split
							// when part of it actually moves.
							if (delta != 0 && segment.IntersectsWithInclusive(stBounds))
							{
								PlainRegion src = new PlainRegion();
								src.FromRect(segment);

								PlainRegion intersection = PlainRegion.Intersect(stRemaining, src);

								if (intersection != null)
								{
									// The original region is removed and recorded once, when its
									// first piece moves, no matter how many pieces follow.
									if (!changed)
									{
										if (oldRegions != null)
											oldRegions.Add(r);
										this.cells.RemoveRegion(r);
										changed = true;
									}

									int xOffset = vertical ? 0 : delta;
									int yOffset = vertical ? delta : 0;
									PlainRegion target = PlainRegion.OffsetAndClip(intersection, xOffset, yOffset, null);

									if (newRegions != null)
										newRegions.Add(target);

									this.cells.AddRegion(target);

									// The moved piece is taken out of what is left of the region.
									// When nothing is left, the remaining blocks are skipped.
									stRemaining = PlainRegion.Subtract(stRemaining, intersection);
									if (stRemaining == null)
										break;
								}
							}
						}
					}

					// Any part that lay in unmoved blocks, or outside the rectangle, goes back
					// into the tree at its old place.
					if (changed)
					{
						if (stRemaining != null)
						{
							if (newRegions != null)
								newRegions.Add(stRemaining);
							this.cells.AddRegion(stRemaining);
						}
					}
				}
			}
		}

		/// <summary>
		/// Offsets row  styles within a rectangle.
		/// </summary>
		/// <param name="tree"></param>
		/// <param name="rect"></param>
		/// <param name="borders"></param>
		/// <param name="entryMap"></param>
		/// <param name="offset"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		private void ApplyRowSortCore(
			SpatialTree tree,
			Rectangle rect,
			List<int> borders,
			List<int> entryMap,
			int offset,
			HashSet<PlainRegion> oldRegions,
			HashSet<PlainRegion> newRegions)
		{
			// Row and column trees store the index along X with a height of 1. The rectangle's top
			// and bottom are therefore turned into an X range here.
			PlainRegion region = new PlainRegion();
			region.FromRect(Rectangle.FromLTRB(rect.Top, 0, rect.Bottom, 1));
			IEnumerable<PlainRegion> neigbors = tree.Neigbors(region);

			foreach (PlainRegion r in neigbors)
			{
				if (r.IntersectsWith(region))
				{
					bool changed = false;
					Rectangle stBounds = r.Bounds;
					PlainRegion stRemaining = r;

					int prev = offset;
					for (int i = 0; i < borders.Count; i++)
					{
						if (borders[i] != offset)
						{
							Rectangle segment = Rectangle.FromLTRB(prev, 0, borders[i], 1);
							// The delta follows the same mapping as in `ApplySortCore`, but the
							// shift is applied only along X.
							int delta = entryMap[prev - offset] - (prev - offset);
							prev = borders[i];

							if (delta != 0 && segment.IntersectsWithInclusive(stBounds))
							{
								PlainRegion src = new PlainRegion();
								src.FromRect(segment);

								PlainRegion intersection = PlainRegion.Intersect(stRemaining, src);

								if (intersection != null)
								{
									if (!changed)
									{
										if (oldRegions != null)
											oldRegions.Add(r);
										tree.RemoveRegion(r);
										changed = true;
									}

									PlainRegion target = PlainRegion.OffsetAndClip(intersection, delta, 0, null);

									if (newRegions != null)
										newRegions.Add(target);

									tree.AddRegion(target);

									stRemaining = PlainRegion.Subtract(stRemaining, intersection);
									if (stRemaining == null)
										break;
								}
							}
						}
					}

					if (changed)
					{
						if (stRemaining != null)
						{
							if (newRegions != null)
								newRegions.Add(stRemaining);
							tree.AddRegion(stRemaining);
						}
					}
				}
			}
		}

		/// <summary>
		/// Inserts a new empty row.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="row"></param>
		/// <param name="count"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		/// <param name="oldRowRegions"></param>
		/// <param name="newRowRegions"></param>
		public void InsertDown(
			int left, int right,
			int row, int count,
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			HashSet<PlainRegion> oldRowRegions,
			HashSet<PlainRegion> newRowRegions)
		{
			// When the insertion spans every column, no cell region needs to be cut at the column
			// edges, and the row styles shift as well.
			bool fullCover = (left == 0 && right == Constants.MaxColumn);
			// Split cell styles:
			if (!fullCover)
			{
				// Cell regions are first cut at the left and right edges, with merging off. Only
				// the parts between those edges then shift down, so cells outside the columns stay
				// where they are.
				ApplyCellTransform(Rectangle.FromLTRB(left, 0, right, Constants.MaxRow), null, oldCellRegions, newCellRegions, false);
			}

			// Update old styles
			IEnumerable<PlainRegion> neigbors = this.cells.GetRegions(Rectangle.FromLTRB(left, row - 1, right, Constants.MaxRow));
			foreach (PlainRegion r in neigbors)
			{
				Rectangle rect = r.Bounds;
				// These bounds checks are cheap and skip regions that lie entirely outside the
				// columns, or end above the insertion row.
				if (rect.Right > left && rect.Left < right && rect.Bottom >= row)
				{
					bool intersects = false;
					// The bounds may overlap the columns while the region's actual scan lines do
					// not. Only regions with real cells inside the columns are shifted.
					foreach (ScanLine scanLine in r.ScanLines)
					{
						if (scanLine.IntersectsWithSegment(left, right))
						{
							intersects = true;
							break;
						}
					}

					if (intersects)
					{
						PlainRegion inflated = PlainRegion.InflateVertically(r, left, right, row, count);

						if (oldCellRegions != null && newCellRegions != null)
						{
							// Regions not inside newCellRegions are recorded as oldRegions
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);
						}
						this.cells.RemoveRegion(r);
						
						if (newCellRegions != null)
							newCellRegions.Add(inflated);
						this.cells.AddRegion(inflated);
					}
				}
			}

			if (fullCover)
			{
				// Update old row styles
				IEnumerable<PlainRegion> neigbors2 = this.rows.GetRegions(Rectangle.FromLTRB(row - 1, 0, Constants.MaxRow, 1));
				foreach (PlainRegion r in neigbors2)
				{
					// Row regions live on the X axis with height 1, so they are inflated
					// horizontally up to `Constants.MaxRow`.
					PlainRegion inflated = PlainRegion.InflateHorizontally(r, 0, 1, row, count, Constants.MaxRow);

					if (oldRowRegions != null && newRowRegions != null)
					{
						// Regions not inside newRowRegions are recorded as oldRegions
						if (!newRowRegions.Remove(r))
							oldRowRegions.Add(r);
					}
					this.rows.RemoveRegion(r);

					if (newRowRegions != null)
						newRowRegions.Add(inflated);
					this.rows.AddRegion(inflated);
				}
			}
		}

		/// <summary>
		/// Inserts a new empty column.
		/// </summary>
		/// <param name="top"></param>
		/// <param name="bottom"></param>
		/// <param name="column"></param>
		/// <param name="count"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		/// <param name="oldColumnRegions"></param>
		/// <param name="newColumnRegions"></param>
		public void InsertRight(
			int top, int bottom,
			int column, int count,
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			HashSet<PlainRegion> oldColumnRegions,
			HashSet<PlainRegion> newColumnRegions)
		{
			// This is the column counterpart of `InsertDown`. Cell regions are cut at the top and
			// bottom edges, and column styles shift only when the insertion spans every row.
			bool fullCover = (top == 0 && bottom == Constants.MaxRow);
			// Split cell styles:
			if (!fullCover)
			{
				ApplyCellTransform(Rectangle.FromLTRB(0, top, Constants.MaxColumn, bottom), null, oldCellRegions, newCellRegions, false);
			}

			// Update old styles
			IEnumerable<PlainRegion> neigbors = this.cells.GetRegions(Rectangle.FromLTRB(column - 1, top, Constants.MaxColumn, bottom));
			foreach (PlainRegion r in neigbors)
			{
				Rectangle rect = r.Bounds;
				if (rect.Bottom > top && rect.Top < bottom && rect.Right >= column)
				{
					bool intersects = false;
					foreach (ScanLine scanLine in r.ScanLines)
					{
						if (scanLine.IntersectsWithRange(top, bottom))
						{
							intersects = true;
							break;
						}
					}

					if (intersects)
					{
						PlainRegion inflated = PlainRegion.InflateHorizontally(r, top, bottom, column, count);

						if (oldCellRegions != null && newCellRegions != null)
						{
							// Regions not inside newCellRegions are recorded as oldRegions
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);
						}
						this.cells.RemoveRegion(r);
						
						if (newCellRegions != null)
							newCellRegions.Add(inflated);
						this.cells.AddRegion(inflated);
					}
				}
			}

			if (fullCover)
			{
				// Update old column styles
				IEnumerable<PlainRegion> neigbors2 = this.columns.GetRegions(Rectangle.FromLTRB(column - 1, 0, Constants.MaxColumn, 1));
				foreach (PlainRegion r in neigbors2)
				{
					PlainRegion inflated = PlainRegion.InflateHorizontally(r, 0, 1, column, count, Constants.MaxColumn);

					if (oldColumnRegions != null && newColumnRegions != null)
					{
						// Regions not inside newColumnRegions are recorded as oldRegions
						if (!newColumnRegions.Remove(r))
							oldColumnRegions.Add(r);
					}
					this.columns.RemoveRegion(r);

					if (newColumnRegions != null)
						newColumnRegions.Add(inflated);
					this.columns.AddRegion(inflated);
				}
			}
		}

		/// <summary>
		/// Removes the styles of rows.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="row"></param>
		/// <param name="count"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		/// <param name="oldRowRegions"></param>
		/// <param name="newRowRegions"></param>
		public void RemoveUp(
			int left, int right,
			int row, int count,
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			HashSet<PlainRegion> oldRowRegions,
			HashSet<PlainRegion> newRowRegions)
		{
			// When the removal spans every column, the row styles shrink too. Otherwise cell
			// regions are first cut at the column edges so only those columns close up.
			bool fullCover = (left == 0 && right == Constants.MaxColumn);
			// Split cell styles:
			if (!fullCover)
			{
				ApplyCellTransform(Rectangle.FromLTRB(left, 0, right, Constants.MaxRow), null, oldCellRegions, newCellRegions, false);
			}

			// Update old styles
			IEnumerable<PlainRegion> neigbors = this.cells.GetRegions(Rectangle.FromLTRB(left, row, right, Constants.MaxRow));
			foreach (PlainRegion r in neigbors)
			{
				Rectangle rect = r.Bounds;
				if (rect.Right > left && rect.Left < right && rect.Bottom > row)
				{
					bool intersects = false;
					foreach (ScanLine scanLine in r.ScanLines)
					{
						if (scanLine.IntersectsWithSegment(left, right))
						{
							intersects = true;
							break;
						}
					}

					if (intersects)
					{
						PlainRegion deflated = PlainRegion.DeflateVertically(r, left, right, row, count);
						if (oldCellRegions != null && newCellRegions != null)
						{
							// Regions not inside newCellRegions are recorded as oldRegions
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);
						}

						this.cells.RemoveRegion(r);
						// A region lying wholly in the removed rows deflates to nothing. It is
						// removed and not re-added.
						if (deflated != null && deflated.ScanLines.Count > 0)
						{
							if (newCellRegions != null)
								newCellRegions.Add(deflated);
							this.cells.AddRegion(deflated);
						}
					}
				}
			}

			if (fullCover)
			{
				// Update old row styles
				IEnumerable<PlainRegion> neigbors2 = this.rows.GetRegions(Rectangle.FromLTRB(row, 0, Constants.MaxRow, 1));
				foreach (PlainRegion r in neigbors2)
				{
					PlainRegion deflated = PlainRegion.DeflateHorizontally(r, 0, 1, row, count, Constants.MaxRow);
					if (oldRowRegions != null && newRowRegions != null)
					{
						// Regions not inside newRowRegions are recorded as oldRegions
						if (!newRowRegions.Remove(r))
							oldRowRegions.Add(r);
					}
					this.rows.RemoveRegion(r);

					// A row region removed entirely leaves no remainder, so nothing is re-added.
					if (deflated != null && deflated.ScanLines.Count > 0)
					{
						if (newRowRegions != null)
							newRowRegions.Add(deflated);
						this.rows.AddRegion(deflated);
					}
				}
			}
		}

		/// <summary>
		/// Removes the styles of a column.
		/// </summary>
		/// <param name="top"></param>
		/// <param name="bottom"></param>
		/// <param name="column"></param>
		/// <param name="count"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		/// <param name="oldColumnRegions"></param>
		/// <param name="newColumnRegions"></param>
		public void RemoveLeft(
			int top, int bottom,
			int column, int count,
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			HashSet<PlainRegion> oldColumnRegions,
			HashSet<PlainRegion> newColumnRegions)
		{
			// This is the column counterpart of `RemoveUp`. Cell regions are cut at the top and
			// bottom edges unless the removal spans every row.
			bool fullCover = (top == 0 && bottom == Constants.MaxRow);
			// Split cell styles:
			if (!fullCover)
			{
				ApplyCellTransform(Rectangle.FromLTRB(0, top, Constants.MaxColumn, bottom), null, oldCellRegions, newCellRegions, false);
			}

			// Update old styles
			IEnumerable<PlainRegion> neigbors = this.cells.GetRegions(Rectangle.FromLTRB(column, top, Constants.MaxColumn, bottom));
			foreach (PlainRegion r in neigbors)
			{
				Rectangle rect = r.Bounds;
				if (rect.Bottom > top && rect.Top < bottom && rect.Right > column)
				{
					bool intersects = false;
					foreach (ScanLine scanLine in r.ScanLines)
					{
						if (scanLine.IntersectsWithRange(top, bottom))
						{
							intersects = true;
							break;
						}
					}

					if (intersects)
					{
						PlainRegion deflated = PlainRegion.DeflateHorizontally(r, top, bottom, column, count);
						if (oldCellRegions != null && newCellRegions != null)
						{
							// Regions not inside newCellRegions are recorded as oldRegions
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);
						}

						this.cells.RemoveRegion(r);
						if (deflated != null && deflated.ScanLines.Count > 0)
						{
							if (newCellRegions != null)
								newCellRegions.Add(deflated);
							this.cells.AddRegion(deflated);
						}
					}
				}
			}

			if (fullCover)
			{
				// Update old column styles
				IEnumerable<PlainRegion> neigbors2 = this.columns.GetRegions(Rectangle.FromLTRB(column, 0, Constants.MaxColumn, 1));
				foreach (PlainRegion r in neigbors2)
				{
					PlainRegion deflated = PlainRegion.DeflateHorizontally(r, 0, 1, column, count, Constants.MaxColumn);
					if (oldColumnRegions != null && newColumnRegions != null)
					{
						// Regions not inside newColumnRegions are recorded as oldRegions
						if (!newColumnRegions.Remove(r))
							oldColumnRegions.Add(r);
					}
					this.columns.RemoveRegion(r);

					if (deflated != null && deflated.ScanLines.Count > 0)
					{
						if (newColumnRegions != null)
							newColumnRegions.Add(deflated);
						this.columns.AddRegion(deflated);
					}
				}
			}
		}

		/// <summary>
		/// Move cell styles within a rectangle.
		/// </summary>
		/// <param name="sourceColumn"></param>
		/// <param name="sourceRow"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="targetColumn"></param>
		/// <param name="targetRow"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		public void Move(
			int sourceColumn, int sourceRow,
			int width, int height,
			int targetColumn, int targetRow,
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions)
		{
			Rectangle sourceRect = new Rectangle(sourceColumn, sourceRow, width, height);
			Rectangle targetRect = new Rectangle(targetColumn, targetRow, width, height);

			// The order matters. The source pieces are captured before the target is cleared, so
			// cells where source and target overlap still move with the source.
			HashSet<PlainRegion> styles = new HashSet<PlainRegion>();
			// Remove styles from old rectangle.
			RemoveRegion(this.cells, sourceRect, oldCellRegions, newCellRegions, styles);
			// Clear styles from target rectangle.
			RemoveRegion(this.cells, targetRect, oldCellRegions, newCellRegions, null);


			int deltaX = targetColumn - sourceColumn;
			int deltaY = targetRow - sourceRow;

			// The captured pieces are intersections, not the tree's own regions. They can be
			// offset and inserted without touching existing entries.
			foreach (PlainRegion r in styles)
			{
				r.Offset(deltaX, deltaY);
				this.cells.AddRegion(r);
				if (newCellRegions != null)
					newCellRegions.Add(r);
			}
		}

		/// <summary>
		/// Move rows styles within a range.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="count"></param>
		/// <param name="target"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		/// <param name="oldRowRegions"></param>
		/// <param name="newRowRegions"></param>
		public void MoveVertical(
			int index, int count, int target, 
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			HashSet<PlainRegion> oldRowRegions,
			HashSet<PlainRegion> newRowRegions)
		{
			// Moving rows is treated as swapping two adjacent blocks. Example: index 2, count 2,
			// target 6 give min 2, mid 4, max 6. The moved block 2..4 and the block 4..6 trade
			// places.
			int min = index < target ? index : target;
			int max = index < target ? target : index + count;
			int mid = index < target ? index + count : index;

			List<int> borders = new List<int>();
			borders.Add(min);
			borders.Add(mid);
			borders.Add(max);

			// `entryMap` is built from these blocks. With the numbers above it is [2,3,0,1]:
			// relative rows 0 and 1 go to 2 and 3, and rows 2 and 3 go to 0 and 1.
			List<int> entryMap = new List<int>();
			for (int i = min; i < mid; i++)
				entryMap.Add(max - mid + i - min);
			for (int i = mid; i < max; i++)
				entryMap.Add(i - mid);

			// The cell regions are shifted across the full width of the sheet, so every column
			// moves with its row.
			ApplySortCore(
				Rectangle.FromLTRB(0, min, Constants.MaxColumn, max),
				true,
				borders,
				entryMap,
				min,
				oldCellRegions,
				newCellRegions);

			// The row styles get the same block mapping, so row height and visibility follow the
			// moved rows.
			ApplyRowSortCore(
				this.rows,
				Rectangle.FromLTRB(0, min, Constants.MaxColumn, max),
				borders,
				entryMap,
				min,
				oldRowRegions,
				newRowRegions);
		}

		/// <summary>
		/// Move column styles within a sheet.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="count"></param>
		/// <param name="target"></param>
		/// <param name="oldCellRegions"></param>
		/// <param name="newCellRegions"></param>
		/// <param name="oldColumnRegions"></param>
		/// <param name="newColumnRegions"></param>
		public void MoveHorizontal(
			int index, int count, int target, 
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			HashSet<PlainRegion> oldColumnRegions,
			HashSet<PlainRegion> newColumnRegions)
		{
			// The blocks are the same as in `MoveVertical`, measured in columns.
			int min = index < target ? index : target;
			int max = index < target ? target : index + count;
			int mid = index < target ? index + count : index;

			List<int> borders = new List<int>();
			borders.Add(min);
			borders.Add(mid);
			borders.Add(max);

			List<int> entryMap = new List<int>();
			for (int i = min; i < mid; i++)
				entryMap.Add(max - mid + i - min);
			for (int i = mid; i < max; i++)
				entryMap.Add(i - mid);

			ApplySortCore(
				Rectangle.FromLTRB(min, 0, max, Constants.MaxRow),
				false,
				borders,
				entryMap,
				min,
				oldCellRegions,
				newCellRegions);

			ApplyRowSortCore(
				this.columns,
				Rectangle.FromLTRB(0, min, Constants.MaxRow, max),
				borders,
				entryMap,
				min,
				oldColumnRegions,
				newColumnRegions);
		}

		/// <summary>
		/// Clear all cell styles.
		/// </summary>
		/// <param name="oldRegions"></param>
		public void ClearCellStyles(HashSet<PlainRegion> oldRegions)
		{
			// All regions are recorded before the tree is cleared, so the change event can report
			// what was removed.
			if (oldRegions != null)
				oldRegions.UnionWith(this.cells.GetRegions());
			this.cells.Clear();
		}

		/// <summary>
		/// Clear all row styles.
		/// </summary>
		/// <param name="oldRegions"></param>
		public void ClearRowStyles(HashSet<PlainRegion> oldRegions)
		{
			if (oldRegions != null)
				oldRegions.UnionWith(this.rows.GetRegions());
			this.rows.Clear();
		}

		/// <summary>
		/// Clear all column styles.
		/// </summary>
		/// <param name="oldRegions"></param>
		public void ClearColumnStyles(HashSet<PlainRegion> oldRegions)
		{
			if (oldRegions != null)
				oldRegions.UnionWith(this.columns.GetRegions());
			this.columns.Clear();
		}

		/// <summary>
		/// Clear cell styles with a region.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ClearCellStyle(Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			RemoveRegion(this.cells, rect, oldRegions, newRegions, null);
		}

		/// <summary>
		/// Clear row styles with a region.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ClearRowStyle(Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			RemoveRegion(this.rows, rect, oldRegions, newRegions, null);
		}

		/// <summary>
		/// Clear column styles with a region.
		/// </summary>
		/// <param name="rect"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		public void ClearColumnStyle(Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			RemoveRegion(this.columns, rect, oldRegions, newRegions, null);
		}

		/// <summary>
		/// Removes styles restricted to a region.
		/// </summary>
		/// <param name="tree"></param>
		/// <param name="rect"></param>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		/// <param name="removedRegions"></param>
		private void RemoveRegion(SpatialTree tree, Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions, HashSet<PlainRegion> removedRegions)
		{
			// Unlike `ApplyTransform`, every touching region is cut, and only the part outside the
			// rectangle is kept.
			PlainRegion region = new PlainRegion();
			region.FromRect(rect);

			IEnumerable<PlainRegion> neigbors = tree.Neigbors(region);
			foreach (PlainRegion r in neigbors)
			{
				if (r.IntersectsWith(region))
				{
					// A region created in this same operation is removed from the new set instead
					// of being recorded as old.
					if (newRegions != null && newRegions.Contains(r))
						newRegions.Remove(r);
					else if (oldRegions != null)
						oldRegions.Add(r);

					tree.RemoveRegion(r);

					// When a caller passes a set, it receives the removed parts, clipped to the
					// rectangle. `Move` uses this to pick up the source styles.
					if (removedRegions != null)
					{
						PlainRegion remSrc = PlainRegion.Intersect(r, region);
						if (remSrc != null)
							removedRegions.Add(remSrc);
					}

					PlainRegion diff = PlainRegion.Subtract(r, region);
					if (diff != null)
					{
						if (newRegions != null)
							newRegions.Add(diff);
						tree.AddRegion(diff);
					}
				}
			}
		}

		/// <summary>
		/// gets all cell style regions.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<PlainRegion> GetCellRegions()
		{
			return this.cells.GetRegions();
		}

		/// <summary>
		/// Sets all cell style regions.
		/// </summary>
		/// <param name="styleRegions"></param>
		public void SetCellRegions(List<PlainRegion> styleRegions)
		{
			// The existing regions are replaced without any old or new bookkeeping, and no event
			// is raised.
			this.cells.Clear();
			foreach (var regions in styleRegions)
				this.cells.AddRegion(regions);
		}

		/// <summary>
		/// Add cell styles.
		/// </summary>
		/// <param name="regions"></param>
		public void AddCellRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (var region in regions)
				this.cells.AddRegion(region);
		}

		/// <summary>
		/// Remove cell styles.
		/// </summary>
		/// <param name="regions"></param>
		public void RemoveCellRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (var region in regions)
				this.cells.RemoveRegion(region);
		}

		/// <summary>
		/// gets all row style regions.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<PlainRegion> GetRowRegions()
		{
			return this.rows.GetRegions();
		}

		/// <summary>
		/// Sets all row styles.
		/// </summary>
		/// <param name="styleRegions"></param>
		public void SetRowRegions(List<PlainRegion> styleRegions)
		{
			this.rows.Clear();
			foreach (var regions in styleRegions)
				this.rows.AddRegion(regions);
		}

		/// <summary>
		/// Add row styles.
		/// </summary>
		/// <param name="regions"></param>
		public void AddRowRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (var region in regions)
				this.rows.AddRegion(region);
		}

		/// <summary>
		/// Remove row styles.
		/// </summary>
		/// <param name="regions"></param>
		public void RemoveRowRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (var region in regions)
				this.rows.RemoveRegion(region);
		}

		/// <summary>
		/// gets all column style regions.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<PlainRegion> GetColumnRegions()
		{
			return this.columns.GetRegions();
		}

		/// <summary>
		/// Sets all column styles.
		/// </summary>
		/// <param name="styleRegions"></param>
		public void SetColumnRegions(List<PlainRegion> styleRegions)
		{
			this.columns.Clear();
			foreach (var regions in styleRegions)
				this.columns.AddRegion(regions);
		}

		/// <summary>
		/// Add column styles.
		/// </summary>
		/// <param name="regions"></param>
		public void AddColumnRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (var region in regions)
				this.columns.AddRegion(region);
		}

		/// <summary>
		/// Remove column styles.
		/// </summary>
		/// <param name="regions"></param>
		public void RemoveColumnRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (var region in regions)
				this.columns.RemoveRegion(region);
		}

		/// <summary>
		/// Checks whether a CellStyleChanged-Event should be raised.
		/// </summary>
		/// <returns></returns>
		private bool ShouldRaiseCellStyleChanged()
		{
			return this.worksheet.ShouldRaiseCellStyleChanged();
		}

		/// <summary>
		/// Raises the CellStyleChanged-Event.
		/// </summary>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		private void RaiseCellStyleChanged(ICollection<PlainRegion> oldRegions, ICollection<PlainRegion> newRegions)
		{
			// No event is raised when the operation changed nothing.
			if (oldRegions.Count == 0 && newRegions.Count == 0)
				return;

			this.worksheet.RaiseCellStyleChanged(oldRegions, newRegions);
		}

		/// <summary>
		/// Checks whether a RowStyleChanged-Event should be raised.
		/// </summary>
		/// <returns></returns>
		private bool ShouldRaiseRowStyleChanged()
		{
			return this.worksheet.ShouldRaiseRowStyleChanged();
		}

		/// <summary>
		/// Raises the RowStyleChanged-Event.
		/// </summary>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		private void RaiseRowStyleChanged(ICollection<PlainRegion> oldRegions, ICollection<PlainRegion> newRegions)
		{
			if (oldRegions.Count == 0 && newRegions.Count == 0)
				return;

			this.worksheet.RaiseRowStyleChanged(oldRegions, newRegions);
		}

		/// <summary>
		/// Raises the NotifyRowStyleChanged-Event.
		/// </summary>
		private void RaiseNotifyRowStyleChanged()
		{
			this.worksheet.RaiseNotifyRowStyleChanged();
		}

		/// <summary>
		/// Checks whether a ColumnStyleChanged-Event should be raised.
		/// </summary>
		/// <returns></returns>
		private bool ShouldRaiseColumnStyleChanged()
		{
			return this.worksheet.ShouldRaiseColumnStyleChanged();
		}

		/// <summary>
		/// Raises the ColumnStyleChanged-Event.
		/// </summary>
		/// <param name="oldRegions"></param>
		/// <param name="newRegions"></param>
		private void RaiseColumnStyleChanged(ICollection<PlainRegion> oldRegions, ICollection<PlainRegion> newRegions)
		{
			if (oldRegions.Count == 0 && newRegions.Count == 0)
				return;

			this.worksheet.RaiseColumnStyleChanged(oldRegions, newRegions);
		}

		/// <summary>
		/// Raises the NotifyColumnStyleChanged-Event.
		/// </summary>
		private void RaiseNotifyColumnStyleChanged()
		{
			this.worksheet.RaiseNotifyColumnStyleChanged();
		}

		/// <summary>
		/// Provides a common ConditionalFormatCollection for multiple styles.
		/// </summary>
		private abstract class ConditionalFormatCollectionProxy : IConditionalFormatCollection
		{
			StyleCollection styles;
			StyleProxy style;
			Rectangle rect;
			
			/// <summary>
			/// Implemented by derrived classes
			/// </summary>
			/// <param name="transform"></param>
			/// <param name="oldRegions"></param>
			/// <param name="newRegions"></param>
			protected abstract void ApplyTransform(
				Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions,
				HashSet<PlainRegion> newRegions);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="worksheet"></param>
			/// <param name="style"></param>
			/// <returns></returns>
			protected abstract Style CloneStyle(Worksheet worksheet, Style style);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <returns></returns>
			protected abstract IEnumerable GetStyles();

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <returns></returns>
			protected abstract bool ShouldRaiseChangedEvent();

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="oldRegions"></param>
			/// <param name="newRegions"></param>
			protected abstract void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			protected abstract void RaiseNotifyChangedEvent();

			/// <summary>
			/// Creates a new instance of the ConditionalFormatCollectionProxy class.
			/// </summary>
			/// <param name="styles"></param>
			/// <param name="style"></param>
			/// <param name="rect"></param>
			protected ConditionalFormatCollectionProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
			{
				this.styles = styles;
				this.style = style;
				this.rect = rect;
			}

			/// <summary>
			/// Gets an enumerator.
			/// </summary>
			/// <returns></returns>
			public IEnumerator<IConditionalFormat> GetEnumerator()
			{
				IEnumerable styleEnumerable = this.GetStyles();

				ConditionalFormatCollection collectionToUse = null;
				// An enumerator is returned only when exactly one style in the range has
				// conditional formats. Two or more non-empty collections count as mixed, even if
				// their contents are equal, and give an empty enumeration.
				foreach (Style s in styleEnumerable)
				{
					ConditionalFormatCollection collection = s.ConditionalFormats;
					if (collection.Count == 0)
						continue;

					if (collectionToUse == null)
					{
						collectionToUse = collection;
						continue;
					}

					return EmptyConditionalFormatEnumerator.Instance;
				}

				if (collectionToUse == null)
					return EmptyConditionalFormatEnumerator.Instance;

				return collectionToUse.GetEnumerator();
			}

			/// <summary>
			/// Gets an enumerator.
			/// </summary>
			/// <returns></returns>
			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			/// <summary>
			/// Adds a conditional format to the current range.
			/// </summary>
			/// <returns></returns>
			public IConditionalFormat Add()
			{
				ConditionalFormat result = new ConditionalFormat(this.style.Worksheet, this.style);
				AddFormatCore(result);
				return result;
			}

			/// <summary>
			/// Adds a conditional format to the current range.
			/// </summary>
			/// <param name="type"></param>
			/// <param name="op"></param>
			/// <param name="first"></param>
			/// <param name="second"></param>
			/// <returns></returns>
			public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
			{
				ConditionalFormat result = new ConditionalFormat(this.style.Worksheet, this.style);
				result.Type = type;
				result.Operator = op;
				result.First = first;
				result.Second = second;
				AddFormatCore(result);
				return result;
			}

			/// <summary>
			/// Adds a conditional format.
			/// </summary>
			/// <param name="format"></param>
			private void AddFormatCore(IConditionalFormat format)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				// The region sets are allocated only when someone listens, so unobserved edits
				// skip the bookkeeping.
				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						// Each region's style is cloned before the format is added, so a style
						// instance shared with other regions is left untouched.
						Style cloned = CloneStyle(this.styles.worksheet, (Style)r.Data);
						cloned.ConditionalFormats.Add(format);
						r.Data = cloned;
						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();

				if (raiseChanged)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Removes a conditional format from the collection.
			/// </summary>
			/// <param name="format"></param>
			public void Remove(IConditionalFormat format)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						Style cloned = CloneStyle(this.styles.worksheet, (Style)r.Data);
						cloned.ConditionalFormats.Remove(format);
						r.Data = cloned;

						// A style left empty after the removal returns false, so `ApplyTransform`
						// drops it from the tree instead of storing an empty region.
						if (cloned.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();

				if (raiseChanged)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Removes all conditional formats from the current range.
			/// </summary>
			public void Clear()
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						Style cloned = CloneStyle(this.styles.worksheet, (Style)r.Data);
						cloned.ConditionalFormats.Clear();
						r.Data = cloned;

						if (cloned.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();

				if (raiseChanged)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Gets whether the current range contains styles with mixed condtional formats.
			/// </summary>
			public bool HasMixedConditions
			{
				get 
				{
					IEnumerable styleEnumerable = this.GetStyles();

					ConditionalFormatCollection collectionToUse = null;
					// This uses the same rule as `GetEnumerator`: it is true as soon as a second
					// style with a non-empty collection is found.
					foreach (Style s in styleEnumerable)
					{
						ConditionalFormatCollection collection = s.ConditionalFormats;
						if (collection.Count == 0)
							continue;

						if (collectionToUse == null)
						{
							collectionToUse = collection;
							continue;
						}

				    	return true;
					}

					return false;
				}
			}

			/// <summary>
			/// Gets the styles proxy owner.
			/// </summary>
			protected StyleCollection Styles { get { return this.styles; } }

			/// <summary>
			/// Gets the rectangle styles are restricted to.
			/// </summary>
			protected Rectangle Rect { get { return this.rect; } }
		}

		/// <summary>
		/// Representas a conditional format collection for cells.
		/// </summary>
		private class CellConditionalFormatCollectionProxy : ConditionalFormatCollectionProxy
		{
			/// <summary>
			/// Creates a new instance of the CellConditionalFormatCollectionProxy class.
			/// </summary>
			/// <param name="styles"></param>
			/// <param name="style"></param>
			/// <param name="rect"></param>
			public CellConditionalFormatCollectionProxy(StyleCollection styles, StyleProxy style, Rectangle rect) : base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				// Merging is off here, so adding a conditional format never joins the affected
				// regions with neighbours.
				Styles.ApplyCellTransform(
					Rect,
					transform,
					oldRegions,
					newRegions,
					false);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new Style(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return Styles.GetCellStyles(Rect);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return Styles.ShouldRaiseCellStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.RaiseCellStyleChanged(oldRegions, newRegions);
			}

			/// <summary>
			/// Cells have no notify event. Only the changed event is raised for them.
			/// </summary>
			protected override void RaiseNotifyChangedEvent()
			{
			}
		}

		/// <summary>
		/// Representas a conditional format collection for rows.
		/// </summary>
		private class RowConditionalFormatCollectionProxy : ConditionalFormatCollectionProxy
		{
			/// <summary>
			/// Creates a new instance of the RowConditionalFormatCollectionProxy class.
			/// </summary>
			/// <param name="styles"></param>
			/// <param name="style"></param>
			/// <param name="rect"></param>
			public RowConditionalFormatCollectionProxy(StyleCollection styles, StyleProxy style, Rectangle rect) : base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyRowTransform(
					Rect,
					transform,
					oldRegions,
					newRegions,
					false);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new RowStyle(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return Styles.GetRowStyles(Rect);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return Styles.ShouldRaiseRowStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.RaiseRowStyleChanged(oldRegions, newRegions);
			}

			protected override void RaiseNotifyChangedEvent()
			{
				Styles.RaiseNotifyRowStyleChanged();
			}
		}

		/// <summary>
		/// Representas a conditional format collection for columns.
		/// </summary>
		private class ColumnConditionalFormatCollectionProxy : ConditionalFormatCollectionProxy
		{
			/// <summary>
			/// Creates a new instance of the ColumnConditionalFormatCollectionProxy class.
			/// </summary>
			/// <param name="styles"></param>
			/// <param name="style"></param>
			/// <param name="rect"></param>
			public ColumnConditionalFormatCollectionProxy(StyleCollection styles, StyleProxy style, Rectangle rect) : base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyColumnTransform(
					Rect,
					transform,
					oldRegions,
					newRegions,
					false);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new ColumnStyle(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return Styles.GetColumnStyles(Rect);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return Styles.ShouldRaiseColumnStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.RaiseColumnStyleChanged(oldRegions, newRegions);
			}

			protected override void RaiseNotifyChangedEvent()
			{
				Styles.RaiseNotifyColumnStyleChanged();
			}
		}

		/// <summary>
		/// Provides  a common style proxy for multiple cells.
		/// </summary>
		private abstract class StyleProxy : IStyle
		{
			int id;
			int index;
			StyleCollection styles;
			Rectangle rect;

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="transform"></param>
			/// <param name="oldRegions"></param>
			/// <param name="newRegions"></param>
			protected abstract void ApplyTransform(
				Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions,
				HashSet<PlainRegion> newRegions);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="worksheet"></param>
			/// <param name="style"></param>
			/// <returns></returns>
			protected abstract Style CloneStyle(Worksheet worksheet, Style style);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <returns></returns>
			protected abstract IEnumerable GetStyles();

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="oldRegions"></param>
			/// <param name="newRegions"></param>
			protected abstract void ClearStyle(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="oldRegions"></param>
			protected abstract void ClearStyles(HashSet<PlainRegion> oldRegions);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <returns></returns>
			protected abstract bool ShouldRaiseChangedEvent();

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="oldRegions"></param>
			/// <param name="newRegions"></param>
			protected abstract void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			protected abstract void RaiseNotifyChangedEvent();

			/// <summary>
			/// Gets value validation used by entries.
			/// </summary>
			public abstract IValidation Validation { get; }

			/// <summary>
			/// Gets conditional formating used by entries.
			/// </summary>
			public abstract IConditionalFormatCollection ConditionalFormats { get; }

			/// <summary>
			/// Gets whether the proxy covers the whole sheet.
			/// </summary>
			protected abstract bool IsFullCover { get; }

			/// <summary>
			/// Gets the style used when no value is set.
			/// </summary>
			protected abstract Style DefaultStyle { get; }

			/// <summary>
			/// Creates a new instance of the StyleProxy class.
			/// </summary>
			/// <param name="styles"></param>
			/// <param name="rect"></param>
			protected StyleProxy(StyleCollection styles, Rectangle rect)
			{
				this.styles = styles;
				this.rect = rect;
			}

			/// <summary>
			/// Resets the cell # style.
			/// </summary>
			public void Reset()
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				// When the proxy covers the whole sheet, the tree is cleared in one step instead
				// of being cut region by region.
				if (this.IsFullCover)
					ClearStyles(oldRegions);
				else
					ClearStyle(oldRegions, newRegions);

				RaiseNotifyChangedEvent();

				if (raiseChanged)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Resets the #nth cell validation.
			/// </summary>
			public void ResetValidation()
			{
				// Passing null through `SetValue` clones each style, resets its validation, and
				// drops any style left empty.
				this.SetValue<IValidation>(
					(s, v) =>
					{
						s.ResetValidation();
					}, 
					null);
			}

			/// <summary>
			/// Resets the nth cell condition formats.
			/// </summary>
			public void ResetConditionalFormats()
			{
				this.SetValue<IConditionalFormatCollection>(
					(s, v) =>
					{
						s.ResetConditionalFormats();
					}, 
					null);
			}

			/// <summary>
			/// Gets the common value used by all styles.
			/// </summary>
			/// <typeparam name="T"></typeparam>
			/// <param name="getValue"></param>
			/// <returns></returns>
			protected T GetValue<T>(Func<Style, T> getValue)
			{
				// A null value from a style falls back to the default style's value. If two styles
				// disagree, `default(T)` is returned to signal a mixed value.
				T result = default(T);
				IEnumerable styleEnumerable = this.GetStyles();
				foreach (Style s in styleEnumerable)
				{
					T temp = getValue(s);

					if (temp == null)
						temp = getValue(this.DefaultStyle);

					if (result == null)
					{
						result = temp;
						continue;
					}

					if (Object.Equals(result, temp))
						continue;

					return default(T);
				}

				// A range with no stored styles reports the default style's value.
				if (result == null)
					result = getValue(this.DefaultStyle);

				return result;
			}

			/// <summary>
			/// Sets the common value for all styles.
			/// </summary>
			/// <typeparam name="T"></typeparam>
			/// <param name="setValue"></param>
			/// <param name="value"></param>
			protected void SetValue<T>(Action<Style, T> setValue, T value)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						// Styles are cloned because regions may share instances. Changing one in
						// place would affect cells outside the range.
						Style cloned = CloneStyle(this.styles.worksheet, (Style)r.Data);
						setValue(cloned, value);
						r.Data = cloned;

						// A style that becomes empty returns false, so it is removed from the tree
						// rather than kept as an empty region.
						if (cloned.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();

				if (raiseChanged)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Transform values for all styles.
			/// </summary>
			/// <param name="transformValue"></param>
			protected void TransformValue(Func<Style, bool> transformValue)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				// The changed event fires only when at least one style reported a change, so no-op
				// group operations stay silent.
				bool hasChange = false;
				ApplyTransform(
					r =>
					{
						Style cloned = CloneStyle(this.styles.worksheet, (Style)r.Data);
						if (transformValue(cloned))
							hasChange = true;

						r.Data = cloned;

						if (cloned.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();

				if (raiseChanged && hasChange)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Gets or sets the style index.
			/// </summary>
			public int Id
			{
				get { return this.id; }
				set { this.id = value; }
			}

			/// <summary>
			/// Gets or sets an index associated with the style.
			/// </summary>
			public int Index
			{
				get { return this.index; }
				set { this.index = value; }
			}

			/// <summary>
			/// Gets or sets the color to use for the interior of cells.
			/// </summary>
			public Brush Background
			{
				get { return this.GetValue(s => s.Background); }
				set { this.SetValue((s, v) => s.Background = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the left border of cells.
			/// </summary>
			public Brush BorderLeftBrush
			{
				get { return this.GetValue(s => s.BorderLeftBrush); }
				set { this.SetValue((s, v) => s.BorderLeftBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the size of the left border of cells.
			/// </summary>
			public Measure BorderLeftSize
			{
				get { return this.GetValue(s => s.BorderLeftSize); }
				set { this.SetValue((s, v) => s.BorderLeftSize = v, value); }
			}

			/// <summary>
			/// Gets or sets the style to of the left border of cells.
			/// </summary>
			public System.Windows.Media.DashStyle BorderLeftStyle
			{
				get { return this.GetValue(s => s.BorderLeftStyle); }
				set { this.SetValue((s, v) => s.BorderLeftStyle = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the top border of cells.
			/// </summary>
			public Brush BorderTopBrush
			{
				get { return this.GetValue(s => s.BorderTopBrush); }
				set { this.SetValue((s, v) => s.BorderTopBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the size of the top border of cells.
			/// </summary>
			public Measure BorderTopSize
			{
				get { return this.GetValue(s => s.BorderTopSize); }
				set { this.SetValue((s, v) => s.BorderTopSize = v, value); }
			}

			/// <summary>
			/// Gets or sets the style to of the top border of cells.
			/// </summary>
			public System.Windows.Media.DashStyle BorderTopStyle
			{
				get { return this.GetValue(s => s.BorderTopStyle); }
				set { this.SetValue((s, v) => s.BorderTopStyle = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the right border of cells.
			/// </summary>
			public Brush BorderRightBrush
			{
				get { return this.GetValue(s => s.BorderRightBrush); }
				set { this.SetValue((s, v) => s.BorderRightBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the size of the right border of cells.
			/// </summary>
			public Measure BorderRightSize
			{
				get { return this.GetValue(s => s.BorderRightSize); }
				set { this.SetValue((s, v) => s.BorderRightSize = v, value); }
			}

			/// <summary>
			/// Gets or sets the style to of the right border of cells.
			/// </summary>
			public System.Windows.Media.DashStyle BorderRightStyle
			{
				get { return this.GetValue(s => s.BorderRightStyle); }
				set { this.SetValue((s, v) => s.BorderRightStyle = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the bottom border of cells.
			/// </summary>
			public Brush BorderBottomBrush
			{
				get { return this.GetValue(s => s.BorderBottomBrush); }
				set { this.SetValue((s, v) => s.BorderBottomBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the size of the bottom border of cells.
			/// </summary>
			public Measure BorderBottomSize
			{
				get { return this.GetValue(s => s.BorderBottomSize); }
				set { this.SetValue((s, v) => s.BorderBottomSize = v, value); }
			}

			/// <summary>
			/// Gets or sets the style to of the bottom border of cells.
			/// </summary>
			public System.Windows.Media.DashStyle BorderBottomStyle
			{
				get { return this.GetValue(s => s.BorderBottomStyle); }
				set { this.SetValue((s, v) => s.BorderBottomStyle = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the diagonal border of cells.
			/// </summary>
			public Brush PrimaryDiagonalBrush
			{
				get { return this.GetValue(s => s.PrimaryDiagonalBrush); }
				set { this.SetValue((s, v) => s.PrimaryDiagonalBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the size of the diagonal border of cells.
			/// </summary>
			public Measure PrimaryDiagonalSize
			{
				get { return this.GetValue(s => s.PrimaryDiagonalSize); }
				set { this.SetValue((s, v) => s.PrimaryDiagonalSize = v, value); }
			}

			/// <summary>
			/// Gets or sets the style to of the diagonal border of cells.
			/// </summary>
			public System.Windows.Media.DashStyle PrimaryDiagonalStyle
			{
				get { return this.GetValue(s => s.PrimaryDiagonalStyle); }
				set { this.SetValue((s, v) => s.PrimaryDiagonalStyle = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the diagonal border of cells.
			/// </summary>
			public Brush SecondaryDiagonalBrush
			{
				get { return this.GetValue(s => s.SecondaryDiagonalBrush); }
				set { this.SetValue((s, v) => s.SecondaryDiagonalBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the size of the diagonal border of cells.
			/// </summary>
			public Measure SecondaryDiagonalSize
			{
				get { return this.GetValue(s => s.SecondaryDiagonalSize); }
				set { this.SetValue((s, v) => s.SecondaryDiagonalSize = v, value); }
			}

			/// <summary>
			/// Gets or sets the style to of the diagonal border of cells.
			/// </summary>
			public System.Windows.Media.DashStyle SecondaryDiagonalStyle
			{
				get { return this.GetValue(s => s.SecondaryDiagonalStyle); }
				set { this.SetValue((s, v) => s.SecondaryDiagonalStyle = v, value); }
			}

			/// <summary>
			/// Gets or sets the format to use for cell values.
			/// </summary>
			public string Format
			{
				get { return this.GetValue(s => s.Format); }
				set { this.SetValue((s, v) => s.Format = v, value); }
			}

			/// <summary>
			/// Gets or sets the name of the font to use to draw cell contents.
			/// </summary>
			public string FontName
			{
				get { return this.GetValue(s => s.FontName); }
				set { this.SetValue((s, v) => s.FontName = v, value); }
			}

			/// <summary>
			/// Gets or sets the font size to use for cell contents.
			/// </summary>
			public double? FontSize
			{
				get { return this.GetValue(s => s.FontSize); }
				set { this.SetValue((s, v) => s.FontSize = v, value); }
			}

			/// <summary>
			/// Gets or sets whether to use bold font for text in cells.
			/// </summary>
			public bool? FontBold
			{
				get { return this.GetValue(s => s.FontBold); }
				set { this.SetValue((s, v) => s.FontBold = v, value); }
			}

			/// <summary>
			/// Gets or sets whether to use italic font for text in cells.
			/// </summary>
			public bool? FontItalic
			{
				get { return this.GetValue(s => s.FontItalic); }
				set { this.SetValue((s, v) => s.FontItalic = v, value); }
			}

			/// <summary>
			/// Gets or sets whether to underline text in cells.
			/// </summary>
			public bool? FontUnderline
			{
				get { return this.GetValue(s => s.FontUnderline); }
				set { this.SetValue((s, v) => s.FontUnderline = v, value); }
			}

			/// <summary>
			/// Gets or sets whether to strikeout text in cells.
			/// </summary>
			public bool? FontStrikeout
			{
				get { return this.GetValue(s => s.FontStrikeout); }
				set { this.SetValue((s, v) => s.FontStrikeout = v, value); }
			}

			/// <summary>
			/// Gets or sets the color to use for the text in cells.
			/// </summary>
			public Brush TextBrush
			{
				get { return this.GetValue(s => s.TextBrush); }
				set { this.SetValue((s, v) => s.TextBrush = v, value); }
			}

			/// <summary>
			/// Gets or sets the alignment of contents horizontally in cells.
			/// </summary>
			public HorizontalAlignment? HorizontalAlignment
			{
				get { return this.GetValue(s => s.HorizontalAlignment); }
				set { this.SetValue((s, v) => s.HorizontalAlignment = v, value); }
			}

			/// <summary>
			/// Gets or sets the alignment of contents vertically in cells.
			/// </summary>
			public VerticalAlignment? VerticalAlignment
			{
				get { return this.GetValue(s => s.VerticalAlignment); }
				set { this.SetValue((s, v) => s.VerticalAlignment = v, value); }
			}

			/// <summary>
			/// Gets or sets whether to wrap contents when their size exceed the size of cell.
			/// </summary>
			public bool? WrapText
			{
				get { return this.GetValue(s => s.WrapText); }
				set { this.SetValue((s, v) => s.WrapText = v, value); }
			}

			/// <summary>
			/// Gets or sets the left indent of contents in cells.
			/// </summary>
			public Measure Indent
			{
				get { return this.GetValue(s => s.Indent); }
				set { this.SetValue((s, v) => s.Indent = v, value); }
			}

			/// <summary>
			/// Gets or sets padding at the left side of contents in cells.
			/// </summary>
			public Measure PaddingLeft
			{
				get { return this.GetValue(s => s.PaddingLeft); }
				set { this.SetValue((s, v) => s.PaddingLeft = v, value); }
			}

			/// <summary>
			/// Gets or sets padding at the top side of contents in cells.
			/// </summary>
			public Measure PaddingTop
			{
				get { return this.GetValue(s => s.PaddingTop); }
				set { this.SetValue((s, v) => s.PaddingTop = v, value); }
			}

			/// <summary>
			/// Gets or sets padding at the right side of contents in cells.
			/// </summary>
			public Measure PaddingRight
			{
				get { return this.GetValue(s => s.PaddingRight); }
				set { this.SetValue((s, v) => s.PaddingRight = v, value); }
			}

			/// <summary>
			/// Gets or sets padding at the bottom side of contents in cells.
			/// </summary>
			public Measure PaddingBottom
			{
				get { return this.GetValue(s => s.PaddingBottom); }
				set { this.SetValue((s, v) => s.PaddingBottom = v, value); }
			}

			/// <summary>
			/// Gets the source worksheet.
			/// </summary>
			public Worksheet Worksheet { get { return this.styles.worksheet; } }

			/// <summary>
			/// Gets the styles proxy owner.
			/// </summary>
			protected StyleCollection Styles { get { return this.styles; } }

			/// <summary>
			/// Gets the rectangle styles are restricted to.
			/// </summary>
			protected Rectangle Rect { get { return this.rect; } }
		}

		/// <summary>
		/// Represents a cell proxy for multiple styles.
		/// </summary>
		private class CellStyleProxy : StyleProxy
		{
			public CellStyleProxy(StyleCollection styles, Rectangle rect) : base(styles, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyCellTransform(
					Rect,
					transform,
					oldRegions,
					newRegions);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new Style(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return Styles.GetCellStyles(Rect);
			}

			protected override void ClearStyle(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ClearCellStyle(Rect, oldRegions, newRegions);
			}

			protected override void ClearStyles(HashSet<PlainRegion> oldRegions)
			{
				Styles.ClearCellStyles(oldRegions);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return Styles.ShouldRaiseCellStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.RaiseCellStyleChanged(oldRegions, newRegions);
			}

			protected override void RaiseNotifyChangedEvent()
			{
			}

			/// <summary>
			/// Gets or sets value validation used by entries.
			/// </summary>
			public override IValidation Validation 
			{
				get
				{
					return new CellValidationProxy(Styles, this, Rect);
				}
			}

			/// <summary>
			/// Gets or sets conditional formating used by entries.
			/// </summary>
			public override IConditionalFormatCollection ConditionalFormats
			{
				get
				{
					return new CellConditionalFormatCollectionProxy(Styles, this, Rect);
				}
			}

			protected override bool IsFullCover
			{
				// The cell proxy counts as full cover only when it starts at 0,0 and spans
				// `Constants.MaxColumn` by `Constants.MaxRow`.
				get { return (Rect.X == 0 && Rect.Y == 0 && Rect.Width == Constants.MaxColumn && Rect.Height == Constants.MaxRow); }
			}

			protected override Style DefaultStyle
			{
				get { return Style.DefaultStyle; }
			}
		}

		/// <summary>
		/// Represents a row style proxy for multiple rows.
		/// </summary>
		private class RowStyleProxy : StyleProxy, IRowStyle
		{
			/// <summary>
			/// A row proxy keeps its row range along X, with top inclusive and bottom + 1
			/// exclusive, and a height of 1.
			/// </summary>
			public RowStyleProxy(StyleCollection styles, int row) : base(styles, Rectangle.FromLTRB(row, 0, row + 1, 1))
			{
			}

			public RowStyleProxy(StyleCollection styles, int top, int bottom) : base(styles, Rectangle.FromLTRB(top, 0, bottom + 1, 1))
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyRowTransform(
					Rect,
					transform,
					oldRegions,
					newRegions);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new RowStyle(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return Styles.GetRowStyles(Rect);
			}

			protected override void ClearStyle(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ClearRowStyle(Rect, oldRegions, newRegions);
			}

			protected override void ClearStyles(HashSet<PlainRegion> oldRegions)
			{
				Styles.ClearRowStyles(oldRegions);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return Styles.ShouldRaiseRowStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.RaiseRowStyleChanged(oldRegions, newRegions);
			}

			protected override void RaiseNotifyChangedEvent()
			{
				Styles.RaiseNotifyRowStyleChanged();
			}

			/// <summary>
			/// Groups styles by increasing group level.
			/// </summary>
			public bool Group()
			{
				bool result = false;
				// The result is true when any style in the range changed its group level.
				TransformValue(s =>
				{
					if (((RowStyle)s).Group())
					{
						result = true;
						return true;
					}
					return false;
				});
				return result;
			}

			/// <summary>
			/// Groups styles by decreasing group level.
			/// </summary>
			public bool Ungroup()
			{
				bool result = false;
				TransformValue(s =>
				{
					if (((RowStyle)s).Ungroup())
					{
						result = true;
						return true;
					}
					return false;
				});
				return result;
			}

			/// <summary>
			/// Gets or sets row height. 
			/// </summary>
			public Measure Height
			{
				get { return this.GetValue(s => ((RowStyle)s).Height); }
				set { this.SetValue((s, v) => ((RowStyle)s).Height = v, value); }
			}

			/// <summary>
			/// Gets or sets whether styles are hidden.
			/// </summary>
			public bool? IsHidden
			{
				get 
				{ 
					var value = this.GetValue(s => ((RowStyle)s).IsHidden);
					return value;
				}
				set { this.SetValue((s, v) => ((RowStyle)s).IsHidden = v, value); }
			}

			/// <summary>
			/// Gets outline level.
			/// </summary>
			public int? OutlineLevel
			{
				get { return this.GetValue(s => ((RowStyle)s).OutlineLevel); }
				set { this.SetValue((s, v) => ((RowStyle)s).OutlineLevel = v, value); }
			}

			/// <summary>
			/// Gets or sets value validation used by entries.
			/// </summary>
			public override IValidation Validation
			{
				get
				{
					return new RowValidationProxy(Styles, this, Rect);
				}
			}

			/// <summary>
			/// Gets or sets conditional formating used by entries.
			/// </summary>
			public override IConditionalFormatCollection ConditionalFormats
			{
				get
				{
					return new RowConditionalFormatCollectionProxy(Styles, this, Rect);
				}
			}

			protected override bool IsFullCover
			{
				// The row proxy compares its exclusive right edge with `Constants.MaxRow` to
				// detect full cover.
				get { return (Rect.Left == 0 && Rect.Right == Constants.MaxRow); }
			}

			protected override Style DefaultStyle
			{
				get { return RowStyle.DefaultStyle; }
			}
		}

		/// <summary>
		/// Represents a column style proxy for multiple columns.
		/// </summary>
		private class ColumnStyleProxy : StyleProxy, IColumnStyle
		{
			public ColumnStyleProxy(StyleCollection styles, int column) : base(styles, Rectangle.FromLTRB(column, 0, column + 1, 1))
			{
			}

			public ColumnStyleProxy(StyleCollection styles, int left, int right) : base(styles, Rectangle.FromLTRB(left, 0, right + 1, 1))
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyColumnTransform(
					Rect,
					transform,
					oldRegions,
					newRegions);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new ColumnStyle(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return Styles.GetColumnStyles(Rect);
			}

			protected override void ClearStyle(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ClearColumnStyle(Rect, oldRegions, newRegions);
			}

			protected override void ClearStyles(HashSet<PlainRegion> oldRegions)
			{
				Styles.ClearColumnStyles(oldRegions);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return Styles.ShouldRaiseColumnStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.RaiseColumnStyleChanged(oldRegions, newRegions);
			}

			protected override void RaiseNotifyChangedEvent()
			{
				Styles.RaiseNotifyColumnStyleChanged();
			}

			/// <summary>
			/// Groups styles by increasing group level.
			/// </summary>
			public bool Group()
			{
				bool result = false;
				TransformValue(s =>
				{
					if (((ColumnStyle)s).Group())
					{
						result = true;
						return true;
					}
					return false;
				});
				return result;
			}

			/// <summary>
			/// Groups styles by decreasing group level.
			/// </summary>
			public bool Ungroup()
			{
				bool result = false;
				TransformValue(s =>
				{
					if (((ColumnStyle)s).Ungroup())
					{
						result = true;
						return true;
					}
					return false;
				});
				return result;
			}

			/// <summary>
			/// Gets or sets column width. 
			/// </summary>
			public Measure Width
			{
				get { return this.GetValue(s => ((ColumnStyle)s).Width); }
				set { this.SetValue((s, v) => ((ColumnStyle)s).Width = v, value); }
			}

			/// <summary>
			/// Gets or sets whether columns are hidden.
			/// </summary>
			public bool? IsHidden
			{
				get 
				{
					var value = this.GetValue(s => ((ColumnStyle)s).IsHidden);
					return value;
				}
				set { this.SetValue((s, v) => ((ColumnStyle)s).IsHidden = v, value); }
			}

			/// <summary>
			/// Gets outline level.
			/// </summary>
			public int? OutlineLevel
			{
				get { return this.GetValue(s => ((ColumnStyle)s).OutlineLevel); }
				set { this.SetValue((s, v) => ((ColumnStyle)s).OutlineLevel = v, value); }
			}

			/// <summary>
			/// Gets or sets value validation used by entries.
			/// </summary>
			public override IValidation Validation
			{
				get
				{
					return new ColumnValidationProxy(Styles, this, Rect);
				}
			}

			/// <summary>
			/// Gets or sets conditional formating used by entries.
			/// </summary>
			public override IConditionalFormatCollection ConditionalFormats
			{
				get
				{
					return new ColumnConditionalFormatCollectionProxy(Styles, this, Rect);
				}
			}

			protected override bool IsFullCover
			{
				get { return (Rect.Left == 0 && Rect.Right == Constants.MaxColumn); }
			}

			protected override Style DefaultStyle
			{
				get { return ColumnStyle.DefaultStyle; }
			}
		}

		/// <summary>
		/// Provides a common validation proxy for multiple styles.
		/// </summary>
		private abstract class ValidationProxy : IValidation
		{
			StyleCollection styles;
			StyleProxy style;
			Rectangle rect;

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <returns></returns>
			protected abstract IEnumerable GetStyles();

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <returns></returns>
			protected abstract bool ShouldRaiseChangedEvent();

			/// <summary>
			/// Implemented by derrived classes.
			/// </summary>
			/// <param name="oldRegions"></param>
			/// <param name="newRegions"></param>
			protected abstract void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract Style CloneStyle(Worksheet worksheet, Style style);

			/// <summary>
			/// Creates a new instance of the ValidationProxy class.
			/// </summary>
			/// <param name="styles"></param>
			/// <param name="style"></param>
			/// <param name="rect"></param>
			protected ValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
			{
				this.styles = styles;
				this.style = style;
				this.rect = rect;
			}


			/// <summary>
			/// Resets value validation.
			/// </summary>
			public void Reset()
			{
				this.style.ResetValidation();
			}

			/// <summary>
			/// Gets the common value used by all styles.
			/// </summary>
			/// <typeparam name="T"></typeparam>
			/// <param name="getValue"></param>
			/// <returns></returns>
			protected T GetValue<T>(Func<IValidation, T> getValue)
			{
				IEnumerable styleEnumerable = this.GetStyles();
				// The default validation value is the starting point, so a range whose styles have
				// no validation reports the defaults.
				T result = getValue(Validation.DefaultValidation);
				bool setResult = false;
				foreach (Style s in styleEnumerable)
				{
					// Styles without a validation do not take part in the comparison. They never
					// make the result mixed.
					if (s.Validation == null)
						continue;

					T temp = getValue(s.Validation);

					if (!setResult)
					{
						result = temp;
						setResult = true;
						continue;
					}

					if (Object.Equals(result, temp))
						continue;

					// Two validations with different values make the result mixed, reported as
					// `default(T)`.
					return default(T);
				}

				return result;
			}

			/// <summary>
			/// Sets the common value for all styles.
			/// </summary>
			/// <typeparam name="T"></typeparam>
			/// <param name="setValue"></param>
			/// <param name="propertyName"></param>
			/// <param name="value"></param>
			protected void SetValue<T>(Func<IValidation, T, T> setValue, string propertyName, T value)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raiseChanged = ShouldRaiseChangedEvent();
				if (raiseChanged)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				// Each touched style is cloned, and it gets a validation object if it has none,
				// before the value is set. Merging is off.
				ApplyTransform(
					r =>
					{
						Style original = (Style)r.Data;
						Style cloned = CloneStyle(this.styles.worksheet, original);
						IValidation valid = cloned.Validation;
						if (valid == null)
						{
							valid = new Validation(this.styles.worksheet, cloned);
							cloned.Validation = valid;
						}

						setValue(valid, value);
						r.Data = cloned;
						// A style that ends up empty returns false, so it is removed instead of
						// stored.
						if (cloned.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				if (raiseChanged)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			/// <summary>
			/// Gets the source worksheet.
			/// </summary>
			public Worksheet Worksheet { get { return this.styles.worksheet; } }

			/// <summary>
			/// Gets or sets the type of value validation used by entries.
			/// </summary>
			public ValidationType Type
			{
				get { return this.GetValue(v => v.Type); }
				set { this.SetValue((v, val) => { var temp = v.Type; v.Type = val; return temp; } , "Type", value); }
			}

			/// <summary>
			/// Gets of sets the type of comparison for validated values.
			/// </summary>
			public ComparisonOperator Operator
			{
				get { return this.GetValue(v => v.Operator); }
				set { this.SetValue((v, val) => { var temp = v.Operator; v.Operator = val; return temp; }, "Operator", value); }
			}

			/// <summary>
			/// Gets or sets the value validation formula. 
			/// Whenever used, default invariant culture will be used.
			/// </summary>
			public string First
			{
				get { return this.GetValue(v => v.First); }
				set { this.SetValue((v, val) => { var temp = v.First; v.First = val; return temp; }, "First", value); }
			}

			/// <summary>
			/// Gets or sets the invariant culture value validation formula.
			/// </summary>
			public string FirstInvariant
			{
				get { return this.GetValue(v => v.FirstInvariant); }
				set { this.SetValue((v, val) => { var temp = v.FirstInvariant; v.FirstInvariant = val; return temp; }, "FirstInvariant", value); }
			}

			/// <summary>
			/// Gets or sets the secondary value validation formula.
			/// Whenever used, default invariant culture will be used.
			/// </summary>
			public string Second
			{
				get { return this.GetValue(v => v.Second); }
				set { this.SetValue((v, val) => { var temp = v.Second; v.Second = val; return temp; }, "Second", value); }
			}

			/// <summary>
			/// Gets or sets the invariant culture secondary value validation formula.
			/// </summary>
			public string SecondInvariant
			{
				get {return  this.GetValue(v => v.SecondInvariant);	}
				set { this.SetValue((v, val) => { var temp = v.SecondInvariant; v.SecondInvariant = val; return temp; }, "SecondInvariant", value); }
			}

			/// <summary>
			/// Gets or sets whether to allow blank cell values.
			/// </summary>
			public bool AllowBlankCells
			{
				get { return this.GetValue(v => v.AllowBlankCells); }
				set { this.SetValue((v, val) => { var temp = v.AllowBlankCells; v.AllowBlankCells = val; return temp; }, "AllowBlankCells", value); }
			}

			/// <summary>
			/// Gets or sets whether to display an error message when invalid values are entered.
			/// </summary>
			public bool ShowError
			{
				get { return this.GetValue(v => v.ShowError); }
				set { this.SetValue((v, val) => { var temp = v.ShowError; v.ShowError = val; return temp; }, "ShowError", value); }
			}

			/// <summary>
			/// Gets or sets whether to display a message when input focus is move to validated cells.
			/// </summary>
			public bool ShowInputMessage
			{
				get { return this.GetValue(v => v.ShowInputMessage); }
				set { this.SetValue((v, val) => { var temp = v.ShowInputMessage; v.ShowInputMessage = val; return temp; }, "ShowInputMessage", value); }
			}

			/// <summary>
			/// Gets or sets whether to display a dropdown list with all possible values.
			/// </summary>
			public bool ShowDropdownList
			{
				get { return this.GetValue(v => v.ShowDropdownList); }
				set { this.SetValue((v, val) => { var temp = v.ShowDropdownList; v.ShowDropdownList = val; return temp; }, "ShowDropdownList", value); }
			}

			/// <summary>
			/// Gets or sets whether to sort list entries in dropdowns.
			/// </summary>
			public bool SortListEntries
			{
				get { return this.GetValue(v => v.SortListEntries); }
				set { this.SetValue((v, val) => { var temp = v.SortListEntries; v.SortListEntries = val; return temp; }, "SortListEntries", value); }
			}

			/// <summary>
			/// Gets or sets what actions to perform when user tries to enter invalid values in a cell.
			/// </summary>
			public ValidationErrorAction ErrorAction
			{
				get { return this.GetValue(v => v.ErrorAction); }
				set { this.SetValue((v, val) => { var temp = v.ErrorAction; v.ErrorAction = val; return temp; }, "ErrorAction", value); }
			}

			/// <summary>
			/// Gets or sets the title of the error message that will be displayed 
			/// when an invalid value is input in validated cells.
			/// </summary>
			public string ErrorTitle
			{
				get { return this.GetValue(v => v.ErrorTitle); }
				set { this.SetValue((v, val) => { var temp = v.ErrorTitle; v.ErrorTitle = val; return temp; }, "ErrorTitle", value); }
			}

			/// <summary>
			/// Gets or sets the error message to display when the user tries to input 
			/// an incorrect value in a cell.
			/// </summary>
			public string ErrorMessage
			{
				get { return this.GetValue(v => v.ErrorMessage); }
				set { this.SetValue((v, val) => { var temp = v.ErrorMessage; v.ErrorMessage = val; return temp; }, "ErrorMessage", value); }
			}
			/// <summary>
			/// Gets or sets the title of the message shown when user clicks on validated cells.
			/// </summary>
			public string InputTitle
			{
				get { return this.GetValue(v => v.InputTitle); }
				set { this.SetValue((v, val) => { var temp = v.InputTitle; v.InputTitle = val; return temp; }, "InputTitle", value); }
			}
			/// <summary>
			/// Gets or sets the message that is displayed when the cell receives focus.
			/// </summary>
			public string InputMessage
			{
				get { return this.GetValue(v => v.InputMessage); }
				set { this.SetValue((v, val) => { var temp = v.InputMessage; v.InputMessage = val; return temp; }, "InputMessage", value); }
			}

			/// <summary>
			/// Gets or sets the column of the cell from which validation was copied.
			/// </summary>
			public int OriginColumn
			{
				get { return this.GetValue(v => v.OriginColumn); }
				set { this.SetValue((v, val) => { var temp = v.OriginColumn; v.OriginColumn = val; return temp; }, "OriginColumn", value); }
			}

			/// <summary>
			/// Gets or sets the row of the cell from which validation was copied.
			/// </summary>
			public int OriginRow
			{
				get { return this.GetValue(v => v.OriginRow); }
				set { this.SetValue((v, val) => { var temp = v.OriginRow; v.OriginRow = val; return temp; }, "OriginRow", value); }
			}

			/// <summary>
			/// Gets the styles proxy owner.
			/// </summary>
			protected StyleCollection Styles { get { return this.styles; } }

			/// <summary>
			/// Gets the rectangle styles are restricted to.
			/// </summary>
			protected Rectangle Rect { get { return this.rect; } }
		}

		private class CellValidationProxy : ValidationProxy
		{
			public CellValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				this.Styles.ApplyCellTransform(this.Rect, transform, oldRegions, newRegions, false);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new Style(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return this.Styles.GetCellStyles(this.Rect);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return this.Styles.ShouldRaiseCellStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				this.Styles.RaiseCellStyleChanged(oldRegions, newRegions);
			}

		}

		private class RowValidationProxy : ValidationProxy
		{
			public RowValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				this.Styles.ApplyRowTransform(this.Rect, transform, oldRegions, newRegions, false);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new RowStyle(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return this.Styles.GetRowStyles(this.Rect);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return this.Styles.ShouldRaiseRowStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				this.Styles.RaiseRowStyleChanged(oldRegions, newRegions);
			}
		}

		private class ColumnValidationProxy : ValidationProxy
		{
			public ColumnValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				this.Styles.ApplyColumnTransform(this.Rect, transform, oldRegions, newRegions, false);
			}

			protected override Style CloneStyle(Worksheet worksheet, Style style)
			{
				return new ColumnStyle(worksheet, style);
			}

			protected override IEnumerable GetStyles()
			{
				return this.Styles.GetColumnStyles(this.Rect);
			}

			protected override bool ShouldRaiseChangedEvent()
			{
				return this.Styles.ShouldRaiseColumnStyleChanged();
			}

			protected override void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				this.Styles.RaiseColumnStyleChanged(oldRegions, newRegions);
			}
		}
	}
}
