using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

#if WINFORMS
using IxvoTran.Drawing;
#endif

namespace IxvoTran.Spreadsheet
{
	internal class StyleCollection
	{
		private Worksheet owner;

		private SpatialTree cellTree;
		private SpatialTree rowTree;
		private SpatialTree columnTree;

		public StyleCollection(Worksheet worksheet)
		{
			owner = worksheet;

			cellTree = new SpatialTree(50);
			rowTree = new SpatialTree(50);
			columnTree = new SpatialTree(50);
		}

		public IRowStyle GetRowProxy(int row)
		{
			return new RowStyleProxy(this, row);
		}

		public IRowStyle GetRowProxy(int top, int bottom)
		{
			return new RowStyleProxy(this, top, bottom);
		}

		public IColumnStyle GetColumnProxy(int column)
		{
			return new ColumnStyleProxy(this, column);
		}

		public IColumnStyle GetColumnProxy(int left, int right)
		{
			return new ColumnStyleProxy(this, left, right);
		}

		public IStyle GetProxy(int column, int row)
		{
			Rectangle r = new Rectangle(column, row, 1, 1);
			return new CellStyleProxy(this, r);
		}

		public IStyle GetProxy(CellRef cellRef)
		{
			Rectangle r = Rectangle.FromLTRB(cellRef.Left, cellRef.Top, cellRef.Right + 1, cellRef.Bottom + 1);
			return new CellStyleProxy(this, r);
		}

		#region Queries

		private IEnumerable<Style> GetCellStyles(Rectangle r)
		{
			PlainRegion region = new PlainRegion();
			region.FromRect(r);

			return cellTree.GetRegions(r).Where(
				x => PlainRegion.Intersect(x, region) != null).Select(x => (Style)x.Data);
		}

		private IEnumerable<RowStyle> GetRowStyles(Rectangle r)
		{
			PlainRegion region = new PlainRegion();
			region.FromRect(r);

			return rowTree.GetRegions(r).Where(
				x => PlainRegion.Intersect(x, region) != null).Select(x => (RowStyle)x.Data);
		}

		private IEnumerable<ColumnStyle> GetColumnStyles(Rectangle r)
		{
			PlainRegion region = new PlainRegion();
			region.FromRect(r);

			return columnTree.GetRegions(r).Where(
				c => PlainRegion.Intersect(c, region) != null).Select(c => (ColumnStyle)c.Data);
		}

		public IEnumerable<PlainRegion> GetCellRegions(int left, int top, int right, int bottom)
		{
			Rectangle r = Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
			return cellTree.GetRegions(r);
		}

		public IEnumerable<PlainRegion> GetRowRegions(int top, int bottom)
		{
			if (bottom < top)
				yield break;

			Rectangle r = Rectangle.FromLTRB(top, 0, bottom + 1, 1);
			foreach (PlainRegion region in rowTree.GetRegions(r))
				if (region.Bounds.IntersectsWith(r))
					yield return region;
		}

		public IEnumerable<PlainRegion> GetColumnRegions(int left, int right)
		{
			if (right < left)
				yield break;

			Rectangle r = Rectangle.FromLTRB(left, 0, right + 1, 1);
			foreach (PlainRegion region in columnTree.GetRegions(r))
				if (region.Bounds.IntersectsWith(r))
					yield return region;
		}

		public Style GetCellStyle(int column, int row)
		{
			PlainRegion region = cellTree.GetRegion(column, row);
			if (region != null)
				return (Style)region.Data;

			return null;
		}

		public RowStyle GetRowStyle(int row)
		{
			PlainRegion region = rowTree.GetRegion(row, 0);
			if (region != null)
				return (RowStyle)region.Data;

			return null;
		}

		public ColumnStyle GetColumnStyle(int column)
		{
			PlainRegion region = columnTree.GetRegion(column, 0);
			if (region != null)
				return (ColumnStyle)region.Data;

			return null;
		}

		#endregion

		#region Updates

		public void ApplyCellTransform(Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			ApplyCellTransform(rect, transform, oldRegions, newRegions, true);
		}

		public void ApplyCellTransform(Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions, bool merge)
		{
			ApplyTransform(cellTree, rect, transform, oldRegions, newRegions, merge);
		}

		public void ApplyRowTransform(Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			ApplyRowTransform(rect, transform, oldRegions, newRegions, true);
		}

		public void ApplyRowTransform(Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions, bool merge)
		{
			ApplyTransform(rowTree, rect, transform, oldRegions, newRegions, merge);
		}

		public void ApplyColumnTransform(Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			ApplyColumnTransform(rect, transform, oldRegions, newRegions, true);
		}

		public void ApplyColumnTransform(Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions, bool merge)
		{
			ApplyTransform(columnTree, rect, transform, oldRegions, newRegions, merge);
		}

		private static void ApplyTransform(SpatialTree region, Rectangle rect, Func<PlainRegion, bool> transform, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions, bool merge)
		{
			PlainRegion query = new PlainRegion();
			query.FromRect(rect);
			
			IEnumerable<PlainRegion> regs = region.Neigbors(query);

			List<PlainRegion> synthetic = new List<PlainRegion>();

			foreach (PlainRegion r in regs)
			{
				if (query == null)
					break;

				if (r.IntersectsWith(query))
				{
					// modify only the intersection region
					PlainRegion intersect = PlainRegion.Intersect(r, query);
					
					if (intersect != null)
					{
						query = PlainRegion.Subtract(query, intersect);

						if (oldRegions != null)
							oldRegions.Add(r);

						region.RemoveRegion(r);

						if (transform == null || transform(intersect))
						{
							synthetic.Add(intersect);
							if (newRegions != null)
								newRegions.Add(intersect);

							region.AddRegion(intersect);
						}

						// modify the difference between the size of the new style and the existing
						PlainRegion diff = PlainRegion.Subtract(r, intersect);
						if (diff != null)
						{
							if (newRegions != null)
								newRegions.Add(diff);

							region.AddRegion(diff);
						}
					}
				}
			}

			// the part not covered by existing regions is added only if a transform accepts it
			if (query != null)
			{
				if (transform != null && transform(query))
				{
					if (newRegions != null)
						newRegions.Add(query);

					region.AddRegion(query);
				}

				synthetic.Add(query);
			}

			// optimize heap: check if transformed regions can merge with any neighbors
			if (merge)
			{
				PlainRegion stubRegion = new PlainRegion();
				stubRegion.FromRect(rect);
				IEnumerable<PlainRegion> regs2 = region.Neigbors(stubRegion);

				Queue<PlainRegion> source = new Queue<PlainRegion>(synthetic);
				LinkedList<PlainRegion> target = new LinkedList<PlainRegion>(regs2);
				HashSet<PlainRegion> deleted = new HashSet<PlainRegion>();

				while (source.Count > 0)
				{
					PlainRegion next = source.Dequeue();

					if (!deleted.Contains(next))
					{
						foreach (PlainRegion r in target)
						{
							if (r != next && r.AlignsWith(next) && Equals(next.Data, r.Data))
							{
								region.RemoveRegion(r);
								region.RemoveRegion(next);

								PlainRegion union = PlainRegion.Union(r, next);

								if (newRegions != null)
								{
									if (!newRegions.Remove(r) && oldRegions != null)
										oldRegions.Add(r);
									
									newRegions.Remove(next);
									newRegions.Add(union);
								}

								region.AddRegion(union);
								target.Remove(next);
								target.Remove(r);
								source.Enqueue(union);
								deleted.Add(r);

								break;
							}
						}
					}
				}
			}
		}

		public List<PlainRegion> CopyCellStyles(Rectangle rect)
		{
			return CopyStyles(cellTree, rect);
		}

		public List<PlainRegion> CopyRowStyles(Rectangle rect)
		{
			return CopyStyles(rowTree, rect);
		}

		public List<PlainRegion> CopyColumnStyles(Rectangle rect)
		{
			return CopyStyles(columnTree, rect);
		}

		private List<PlainRegion> CopyStyles(SpatialTree tree, Rectangle rect)
		{
			PlainRegion query = new PlainRegion();
			query.FromRect(rect);

			List<PlainRegion> copies = new List<PlainRegion>();
			IEnumerable<PlainRegion> regs = tree.Neigbors(query);

			foreach (PlainRegion r in regs)
			{
				if (query == null)
					break;

				if (r.IntersectsWith(query))
				{
					// modify only the intersection region
					PlainRegion intersect = PlainRegion.Intersect(r, query);

					if (intersect != null)
					{
						query = PlainRegion.Subtract(query, intersect);
						copies.Add(intersect);
					}
				}
			}

			foreach (PlainRegion r in copies)
				r.Data = ((Style)r.Data).Clone();

			return copies;
		}

		public void PasteCellStyles(Rectangle sourceRect, Rectangle targetRect, Rectangle clipRect, List<PlainRegion> styles, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			PasteStyles(cellTree, sourceRect, targetRect, clipRect, styles, oldRegions, newRegions);
		}

		private void PasteStyles(SpatialTree tree, Rectangle sourceRect, Rectangle targetRect, Rectangle clipRect, List<PlainRegion> styles, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			PlainRegion tq = new PlainRegion();
			tq.FromRect(targetRect);

			int columnShift = targetRect.X - sourceRect.X;
			int rowShift = targetRect.Y - sourceRect.Y;

			foreach (PlainRegion r in styles)
			{
				PlainRegion n = PlainRegion.OffsetAndClip(r, columnShift, rowShift, clipRect);

				if (n != null)
				{
					Style style = n.Data as Style;
					if (style != null)
						n.Data = style.Clone(owner);

					if (newRegions != null)
						newRegions.Add(n);
						
					tree.AddRegion(n);

					n.Data = ((Style)n.Data).Clone();
				}
 			}
		}

		#endregion

		#region Sort/Shift

		public void ApplySort(Rectangle rect, SortDirection direction, List<int> entries, int minEntry, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			List<int> bounds = new List<int>();

			int previousEntry = -1;
			for (int i = 0; i < entries.Count; i++)
			{
				int previous = previousEntry;
				previousEntry = entries[i];

				if (previous == -1)
					bounds.Add(minEntry + i);
				else if (previousEntry != previous + 1)
					bounds.Add(minEntry + i);
			}

			int maxEntry = direction == SortDirection.TopToBottom ? rect.Bottom : rect.Right;
			if (bounds.Count > 0 && bounds[bounds.Count - 1] != maxEntry)
				bounds.Add(maxEntry);

			ApplyShift(rect, direction == SortDirection.TopToBottom, bounds, entries, minEntry, oldRegions, newRegions);
		}

		private void ApplyShift(Rectangle rect, bool vertical, List<int> bounds, List<int> entries, int index, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			PlainRegion query = new PlainRegion();
			query.FromRect(rect);

			IEnumerable<PlainRegion> cell = cellTree.Neigbors(query);
			foreach (PlainRegion r in cell)
			{
				if (r.IntersectsWith(query))
				{
					bool modified = false;
					Rectangle rb = r.Bounds;
					PlainRegion rr = r;
					int old = index;

					for (int i = 0; i < bounds.Count; i++)
					{
						if (bounds[i] != index)
						{
							Rectangle b = Rectangle.Empty;
							if (vertical)
								b = Rectangle.FromLTRB(
									rect.Left, old, rect.Right, bounds[i]);
							else
								b = Rectangle.FromLTRB(
									old, rect.Top, bounds[i], rect.Bottom);

							int index2 = entries[old - index] - (old - index);
							old = bounds[i];

							if (index2 == 0)
								continue;

							if (Utilities.Intersect(b, rb))
							{
								PlainRegion pr = new PlainRegion();
								pr.FromRect(b);

								PlainRegion bt = PlainRegion.Intersect(rr, pr);

								if (bt != null)
								{
									if (!modified)
									{
										if (oldRegions != null)
											oldRegions.Add(r);

										cellTree.RemoveRegion(r);
										modified = true;
									}

									int cx = vertical ? 0 : index2;
									int cy = vertical ? index2 : 0;

									PlainRegion p = PlainRegion.OffsetAndClip(bt, cx, cy, null);

									if (newRegions != null)
										newRegions.Add(p);
									
									cellTree.AddRegion(p);

									rr = PlainRegion.Subtract(rr, bt);
									if (rr == null)
										break;
								}
							}
						}
					}

					if (modified && rr != null)
					{
						if (newRegions != null)
							newRegions.Add(rr);

						cellTree.AddRegion(rr);
					}
				}
			}
		}

		private void ApplyShift(SpatialTree tree, Rectangle rect, List<int> bounds, List<int> entries, int index, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			PlainRegion query = new PlainRegion();
			query.FromRect(Rectangle.FromLTRB(rect.Top, 0, rect.Bottom, 1));

			IEnumerable<PlainRegion> range = tree.Neigbors(query);
			foreach (PlainRegion r in range)
			{
				if (r.IntersectsWith(query))
				{
					bool modified = false;
					Rectangle rb = r.Bounds;
					PlainRegion rr = r;
					int old = index;

					for (int i = 0; i < bounds.Count; i++)
					{
						if (bounds[i] != index)
						{
							Rectangle b = Rectangle.FromLTRB(
								old, 0, bounds[i], 1);

							int index2 = entries[old - index] - (old - index);
							old = bounds[i];

							if (index2 == 0)
								continue;

							if (Utilities.Intersect(b, rb))
							{
								PlainRegion pr = new PlainRegion();
								pr.FromRect(b);

								PlainRegion bt = PlainRegion.Intersect(rr, pr);

								if (bt != null)
								{
									if (!modified)
									{
										if (oldRegions != null)
											oldRegions.Add(r);

										tree.RemoveRegion(r);
										modified = true;
									}

									PlainRegion p = PlainRegion.OffsetAndClip(bt, index2, 0, null);

									if (newRegions != null)
										newRegions.Add(p);

									tree.AddRegion(p);

									rr = PlainRegion.Subtract(rr, bt);
									if (rr == null)
										break;
								}
							}
						}
					}

					if (modified && rr != null)
					{
						if (newRegions != null)
							newRegions.Add(rr);

						tree.AddRegion(rr);
					}
				}
			}
		}

		#endregion

		#region Indexed operations

		public void InsertDown(int left, int right, int row, int count, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions, HashSet<PlainRegion> oldRowRegions, HashSet<PlainRegion> newRowRegions)
		{
			bool whole = left == 0 && right == Constants.MaxColumn;

			if (!whole)
				ApplyCellTransform(Rectangle.FromLTRB(left, 0, right, Constants.MaxRow), null, oldCellRegions, newCellRegions, false);
			
			foreach (PlainRegion r in cellTree.GetRegions(
				Rectangle.FromLTRB(left, row - 1, right, Constants.MaxRow)))
			{
				Rectangle b = r.Bounds;
				// inspect only cell regions that intersect or start at the inserted rows
				if (b.Right > left && b.Left < right && b.Bottom >= row)
				{
					// inflate only regions that have a scan line within the affected columns
					bool modify = false;
					foreach (ScanLine seg in r.ScanLines)
						if (seg.IntersectsWithSegment(left, right))
						{
							modify = true;
							break;
						}

					if (modify)
					{
						PlainRegion ir = PlainRegion.InflateVertically(
							r, left, right, row, count);

						if (oldCellRegions != null && newCellRegions != null)
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);

						cellTree.RemoveRegion(r);

						if (newCellRegions != null)
							newCellRegions.Add(ir);

						cellTree.AddRegion(ir);
					}
				}
			}

			if (whole)
				foreach (PlainRegion r in rowTree.GetRegions(
					Rectangle.FromLTRB(row - 1, 0, Constants.MaxRow, 1)))
				{
					PlainRegion ir = PlainRegion.InflateHorizontally(r, 0, 1, row, count, Constants.MaxRow);

					if (oldRowRegions != null && newRowRegions != null)
						if (!newRowRegions.Remove(r))
							oldRowRegions.Add(r);

					rowTree.RemoveRegion(r);

					if (newRowRegions != null)
						newRowRegions.Add(ir);

					rowTree.AddRegion(ir);
				}
		}

		public void InsertRight(int top, int bottom, int column, int count, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions, HashSet<PlainRegion> oldColumnRegions, HashSet<PlainRegion> newColumnRegions)
		{
			bool whole = top == 0 && bottom == Constants.MaxRow;

			if (!whole)
				ApplyCellTransform(Rectangle.FromLTRB(0, top, Constants.MaxColumn, bottom), null, oldCellRegions, newCellRegions, false);

			foreach (PlainRegion r in cellTree.GetRegions(
				Rectangle.FromLTRB(column - 1, top, Constants.MaxColumn, bottom)))
			{
				Rectangle b = r.Bounds;
				if (b.Bottom > top && b.Top < bottom && b.Right >= column)
				{
					bool modify = false;
					foreach (ScanLine seg in r.ScanLines)
						if (seg.IntersectsWithRange(top, bottom))
						{
							modify = true;
							break;
						}

					if (modify)
					{
						PlainRegion ir = PlainRegion.InflateHorizontally(
							r, top, bottom, column, count);

						if (oldCellRegions != null && newCellRegions != null)
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);

						cellTree.RemoveRegion(r);

						if (newCellRegions != null)
							newCellRegions.Add(ir);

						cellTree.AddRegion(ir);
					}
				}
			}

			if (whole)
				foreach (PlainRegion r in columnTree.GetRegions(
					Rectangle.FromLTRB(column - 1, 0, Constants.MaxColumn, 1)))
				{
					PlainRegion ir = PlainRegion.InflateHorizontally(r, 0, 1, column, count, Constants.MaxColumn);

					if (oldColumnRegions != null && newColumnRegions != null)
						if (!newColumnRegions.Remove(r))
							oldColumnRegions.Add(r);

					columnTree.RemoveRegion(r);

					if (newColumnRegions != null)
						newColumnRegions.Add(ir);

					columnTree.AddRegion(ir);
				}
		}

		public void RemoveUp(int left, int right, int row, int count, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions, HashSet<PlainRegion> oldRowRegions, HashSet<PlainRegion> newRowRegions)
		{
			bool whole = left == 0 && right == Constants.MaxColumn;

			if (!whole)
				ApplyCellTransform(Rectangle.FromLTRB(left, 0, right, Constants.MaxRow), null, oldCellRegions, newCellRegions, false);

			foreach (PlainRegion r in cellTree.GetRegions(
				Rectangle.FromLTRB(left, row, right, Constants.MaxRow)))
			{
				Rectangle b = r.Bounds;
				if (b.Right > left && b.Left < right && b.Bottom > row)
				{
					bool modify = false;
					foreach (ScanLine seg in r.ScanLines)
						if (seg.IntersectsWithSegment(left, right))
						{
							modify = true;
							break;
						}

					if (modify)
					{
						PlainRegion ir = PlainRegion.DeflateVertically(
							r, left, right, row, count);

						if (oldCellRegions != null && newCellRegions != null)
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);

						cellTree.RemoveRegion(r);
						if (ir != null && ir.ScanLines.Count > 0)
						{
							if (newCellRegions != null)
								newCellRegions.Add(ir);
							
							cellTree.AddRegion(ir);
						}
					}
				}
			}

			if (whole)
				foreach (PlainRegion r in rowTree.GetRegions(
					Rectangle.FromLTRB(row, 0, Constants.MaxRow, 1)))
				{
					PlainRegion ir = PlainRegion.DeflateHorizontally(r, 0, 1, row, count, Constants.MaxRow);

					if (oldRowRegions != null && newRowRegions != null)
						if (!newRowRegions.Remove(r))
							oldRowRegions.Add(r);

					rowTree.RemoveRegion(r);

					if (ir != null && ir.ScanLines.Count > 0)
					{
						if (newRowRegions != null)
							newRowRegions.Add(ir);
						
						rowTree.AddRegion(ir);
					}
				}
		}

		public void RemoveLeft(int top, int bottom, int column, int count, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions, HashSet<PlainRegion> oldColumnRegions, HashSet<PlainRegion> newColumnRegions)
		{
			bool whole = top == 0 && bottom == Constants.MaxRow;

			if (!whole)
				ApplyCellTransform(Rectangle.FromLTRB(0, top, Constants.MaxColumn, bottom), null, oldCellRegions, newCellRegions, false);

			foreach (PlainRegion r in cellTree.GetRegions(
				Rectangle.FromLTRB(column, top, Constants.MaxColumn, bottom)))
			{
				Rectangle b = r.Bounds;
				if (b.Bottom > top && b.Top < bottom && b.Right > column)
				{
					bool modify = false;
					foreach (ScanLine seg in r.ScanLines)
						if (seg.IntersectsWithRange(top, bottom))
						{
							modify = true;
							break;
						}

					if (modify)
					{
						PlainRegion ir = PlainRegion.DeflateHorizontally(
							r, top, bottom, column, count);

						if (oldCellRegions != null && newCellRegions != null)
							if (!newCellRegions.Remove(r))
								oldCellRegions.Add(r);

						cellTree.RemoveRegion(r);
						if (ir != null && ir.ScanLines.Count > 0)
						{
							if (newCellRegions != null)
								newCellRegions.Add(ir);
							
							cellTree.AddRegion(ir);
						}
					}
				}
			}
            
			if (whole)
				foreach (PlainRegion r in columnTree.GetRegions(
					Rectangle.FromLTRB(column, 0, Constants.MaxColumn, 1)))
				{
					PlainRegion ir = PlainRegion.DeflateHorizontally(r, 0, 1, column, count, Constants.MaxColumn);

					if (oldColumnRegions != null && newColumnRegions != null)
						if (!newColumnRegions.Remove(r))
							oldColumnRegions.Add(r);

					columnTree.RemoveRegion(r);

					if (ir != null && ir.ScanLines.Count > 0)
					{
						if (newColumnRegions != null)
							newColumnRegions.Add(ir);
						
						columnTree.AddRegion(ir);
					}
				}
		}

		public void Move(int sourceColumn, int sourceRow, int width, int height, int targetColumn, int targetRow, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions)
		{
			Rectangle rSource = new Rectangle(sourceColumn, sourceRow, width, height);
			Rectangle rTarget = new Rectangle(targetColumn, targetRow, width, height);

			HashSet<PlainRegion> regsRemove = new HashSet<PlainRegion>();

			ClearCellStyle(cellTree, rSource, oldCellRegions, newCellRegions, regsRemove);
			ClearCellStyle(cellTree, rTarget, oldCellRegions, newCellRegions, null);

			int columnShift = targetColumn - sourceColumn;
			int rowShift = targetRow - sourceRow;

			foreach (PlainRegion r in regsRemove)
			{
				r.Offset(columnShift, rowShift);
				cellTree.AddRegion(r);

				if (newCellRegions != null)
					newCellRegions.Add(r);
			}
		}

		public void MoveVertical(int index, int count, int target, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions, HashSet<PlainRegion> oldRowRegions, HashSet<PlainRegion> newRowRegions)
		{
			int top = index < target ? index : target;
			int bottom = index < target ? target : index + count;
			int middle = index < target ? index + count : index;

			List<int> indices = new List<int>();
			indices.Add(top);
			indices.Add(middle);
			indices.Add(bottom);

			List<int> entries = new List<int>();

			for (int i = top; i < middle; i++)
				entries.Add(bottom - middle + i - top);

			for (int j = middle; j < bottom; j++)
				entries.Add(j - middle);

			// apply to cells
			ApplyShift(
				Rectangle.FromLTRB(0, top, Constants.MaxColumn, bottom), 
				true, indices,
				entries, top, 
				oldCellRegions, 
				newCellRegions);

			// apply to rows
			ApplyShift(rowTree,
				Rectangle.FromLTRB(0, top, Constants.MaxColumn, bottom),
				indices, entries, top, oldRowRegions, newRowRegions);
		}

		public void MoveHorizontal(int index, int count, int target, HashSet<PlainRegion> oldCellRegions, HashSet<PlainRegion> newCellRegions, HashSet<PlainRegion> oldColumnRegions, HashSet<PlainRegion> newColumnRegions)
		{
			int left = index < target ? index : target;
			int right = index < target ? target : index + count;
			int middle = index < target ? index + count : index;

			List<int> indices = new List<int>();
			indices.Add(left);
			indices.Add(middle);
			indices.Add(right);

			List<int> entries = new List<int>();

			for (int i = left; i < middle; i++)
				entries.Add(right - middle + i - left);

			for (int j = middle; j < right; j++)
				entries.Add(j - middle);

			// apply to cells
			ApplyShift(
				Rectangle.FromLTRB(left, 0, right, Constants.MaxRow), 
				false, indices,
				entries, left, 
				oldCellRegions, 
				newCellRegions);

			// apply to columns
			ApplyShift(columnTree,
				Rectangle.FromLTRB(0, left, Constants.MaxRow, right),
				indices, entries, left, oldColumnRegions, newColumnRegions);
		}

		#endregion

		#region Clear methods

		public void ClearCellStyles(HashSet<PlainRegion> oldRegions)
		{
			if (oldRegions != null)
				oldRegions.UnionWith(cellTree.GetRegions());
			
			cellTree.Clear();
		}

		public void ClearRowStyles(HashSet<PlainRegion> oldRegions)
		{
			if (oldRegions != null)
				oldRegions.UnionWith(rowTree.GetRegions());
			
			rowTree.Clear();
		}
		
		public void ClearColumnStyles(HashSet<PlainRegion> oldRegions)
		{
			if (oldRegions != null)
				oldRegions.UnionWith(columnTree.GetRegions());
			
			columnTree.Clear();
		}

		public void ClearCellStyle(Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			ClearCellStyle(cellTree, rect, oldRegions, newRegions, null);
		}
		
		public void ClearRowStyle(Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			ClearCellStyle(rowTree, rect, oldRegions, newRegions, null);
		}
		
		public void ClearColumnStyle(Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
		{
			ClearCellStyle(columnTree, rect, oldRegions, newRegions, null);
		}

		private void ClearCellStyle(SpatialTree region, Rectangle rect, HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions, HashSet<PlainRegion> removedPart)
		{
			PlainRegion query = new PlainRegion();
			query.FromRect(rect);
			IEnumerable<PlainRegion> regs = region.Neigbors(query);

			foreach (PlainRegion r in regs)
			{
				if (r.IntersectsWith(query))
				{
					if (newRegions != null && newRegions.Contains(r))
						newRegions.Remove(r);
					else if (oldRegions != null)
						oldRegions.Add(r);

					region.RemoveRegion(r);

					if (removedPart != null)
					{
						PlainRegion rePart = PlainRegion.Intersect(r, query);
						if (rePart != null)
							removedPart.Add(rePart);
					}

					PlainRegion rr = PlainRegion.Subtract(r, query);
					if (rr != null)
					{
						if (newRegions != null)
							newRegions.Add(rr);
						
						region.AddRegion(rr);
					}
				}
			}
		}

		#endregion

		#region High-level regions access

		public IEnumerable<PlainRegion> GetCellRegions()
		{
			return cellTree.GetRegions();
		}

		public void SetCellRegions(List<PlainRegion> styleRegions)
		{
			cellTree.Clear();
			foreach (PlainRegion r in styleRegions)
				cellTree.AddRegion(r);
		}

		public void AddCellRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (PlainRegion r in regions)
				cellTree.AddRegion(r);
		}

		public void RemoveCellRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (PlainRegion r in regions)
				cellTree.RemoveRegion(r);
		}

		public IEnumerable<PlainRegion> GetRowRegions()
		{
			return rowTree.GetRegions();
		}

		public void SetRowRegions(List<PlainRegion> styleRegions)
		{
			rowTree.Clear();
			foreach (PlainRegion r in styleRegions)
				rowTree.AddRegion(r);
		}

		public void AddRowRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (PlainRegion r in regions)
				rowTree.AddRegion(r);
		}

		public void RemoveRowRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (PlainRegion r in regions)
				rowTree.RemoveRegion(r);
		}

		public IEnumerable<PlainRegion> GetColumnRegions()
		{
			return columnTree.GetRegions();
		}

		public void SetColumnRegions(List<PlainRegion> styleRegions)
		{
			columnTree.Clear();
			foreach (PlainRegion r in styleRegions)
				columnTree.AddRegion(r);
		}

		public void AddColumnRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (PlainRegion r in regions)
				columnTree.AddRegion(r);
		}

		public void RemoveColumnRegions(IEnumerable<PlainRegion> regions)
		{
			foreach (PlainRegion r in regions)
				columnTree.RemoveRegion(r);
		}

		#endregion

		#region Interface access

		private bool ShouldRaiseCellStyleChanged()
		{
			return owner.ShouldRaiseCellStyleChanged();
		}

		private void RaiseCellStyleChanged(IEnumerable<PlainRegion> oldRegions, IEnumerable<PlainRegion> newRegions)
		{
			owner.RaiseCellStyleChanged(oldRegions, newRegions);
		}

		private bool ShouldRaiseRowStyleChanged()
		{
			return owner.ShouldRaiseRowStyleChanged();
		}

		private void RaiseRowStyleChanged(IEnumerable<PlainRegion> oldRegions, IEnumerable<PlainRegion> newRegions)
		{
			owner.RaiseRowStyleChanged(oldRegions, newRegions);
		}

		private void RaiseNotifyRowStyleChanged()
		{
			owner.RaiseNotifyRowStyleChanged();
		}

		private bool ShouldRaiseColumnStyleChanged()
		{
			return owner.ShouldRaiseColumnStyleChanged();
		}

		private void RaiseColumnStyleChanged(IEnumerable<PlainRegion> oldRegions, IEnumerable<PlainRegion> newRegions)
		{
			owner.RaiseColumnStyleChanged(oldRegions, newRegions);
		}

		private void RaiseNotifyColumnStyleChanged()
		{
			owner.RaiseNotifyColumnStyleChanged();
		}

		#endregion

		#region ConditionalFormatCollection

		abstract class ConditionalFormatReadOnlyCollection : IConditionalFormatCollection
		{
			private StyleCollection styles;
			private StyleProxy proxy;
			private Rectangle range;

			protected ConditionalFormatReadOnlyCollection(StyleCollection styles, StyleProxy style, Rectangle rect)
			{
				this.styles = styles;
				this.proxy = style;
				this.range = rect;
			}

			#region IEnumerable<IConditionalFormat> Members

			public IEnumerator<IConditionalFormat> GetEnumerator()
			{
				IEnumerable regions = GetStyles();

				ConditionalFormatCollection match = null;
				foreach (Style r in regions)
				{
					ConditionalFormatCollection conditionalFormats = r.ConditionalFormats;
					if (conditionalFormats.Count == 0)
						continue;
					else if (match == null)
						match = conditionalFormats;
					else
						return EmptyConditionalFormatEnumerator.Instance;
				}

				if (match == null)
					return EmptyConditionalFormatEnumerator.Instance;

				return match.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			#endregion

			#region IConditionalFormatCollection Members

			public IConditionalFormat Add()
			{
				ConditionalFormat format = new ConditionalFormat(proxy.Worksheet, proxy);
				Add(format);
				return format;
			}

			public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
			{
				ConditionalFormat format = new ConditionalFormat(proxy.Worksheet, proxy);
				format.Type = type;
				format.Operator = op;
				format.First = first;
				format.Second = second;
				Add(format);
				return format;
			}

			private void Add(IConditionalFormat format)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						Style s = CloneStyle(styles.owner, (Style)r.Data);
						s.ConditionalFormats.Add(format);
						r.Data = s;
						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();
				if (raise)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			public void Remove(IConditionalFormat format)
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						Style s = CloneStyle(styles.owner, (Style)r.Data);
						s.ConditionalFormats.Remove(format);
						r.Data = s;

						if (s.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();
				if (raise)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			public void Clear()
			{
				HashSet<PlainRegion> oldRegions = null;
				HashSet<PlainRegion> newRegions = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					oldRegions = new HashSet<PlainRegion>();
					newRegions = new HashSet<PlainRegion>();
				}

				ApplyTransform(
					r =>
					{
						Style s = CloneStyle(styles.owner, (Style)r.Data);
						s.ConditionalFormats.Clear();
						r.Data = s;

						if (s.IsEmpty())
							return false;

						return true;
					},
					oldRegions,
					newRegions);

				RaiseNotifyChangedEvent();
				if (raise)
					RaiseChangedEvent(oldRegions, newRegions);
			}

			public bool HasMixedConditions
			{
				get
				{
					IEnumerable regions = GetStyles();

					ConditionalFormatCollection match = null;
					foreach (Style r in regions)
					{
						ConditionalFormatCollection conditionalFormats = r.ConditionalFormats;
						if (conditionalFormats.Count == 0)
							continue;
						else if (match == null)
							match = conditionalFormats;
						else
							return true;
					}

					return false;
				}
			}

			#endregion

			#region Abstract parts

			protected StyleCollection Styles
			{
				get { return styles; }
			}

			protected Rectangle Rect
			{
				get { return range; }
			}

			protected abstract void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract Style CloneStyle(Worksheet worksheet, Style style);

			protected abstract IEnumerable GetStyles();

			protected abstract bool ShouldRaiseChangedEvent();

			protected abstract void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract void RaiseNotifyChangedEvent();

			#endregion
		}

		class CellConditionalFormatReadOnlyCollection : ConditionalFormatReadOnlyCollection
		{
			public CellConditionalFormatReadOnlyCollection(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyCellTransform(Rect, transform, oldRegions, newRegions, false);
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

			protected override void RaiseNotifyChangedEvent()
			{
			}
		}

		class RowConditionalFormatReadOnlyCollection : ConditionalFormatReadOnlyCollection
		{
			public RowConditionalFormatReadOnlyCollection(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyRowTransform(Rect, transform, oldRegions, newRegions, false);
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

		class ColumnConditionalFormatReadOnlyCollection : ConditionalFormatReadOnlyCollection
		{
			public ColumnConditionalFormatReadOnlyCollection(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyColumnTransform(Rect, transform, oldRegions, newRegions, false);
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

		#endregion

		#region Proxy Classes

		abstract class StyleProxy : IStyle
		{
			int id;
			int index;
			StyleCollection styles;
			Rectangle range;

			protected StyleProxy(StyleCollection styles, Rectangle rect)
			{
				this.styles = styles;
				this.range = rect;
			}

			public void Reset()
			{
				HashSet<PlainRegion> regsOld = null;
				HashSet<PlainRegion> regsNew = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					regsOld = new HashSet<PlainRegion>();
					regsNew = new HashSet<PlainRegion>();
				}

				if (IsFullCover)
					ClearStyles(regsOld);
				else
					ClearStyle(regsOld, regsNew);

				RaiseNotifyChangedEvent();
				if (raise)
					RaiseChangedEvent(regsOld, regsNew);
			}

			public void ResetValidation()
			{
				SetValue<IValidation>(delegate(Style s, IValidation v) { s.ResetValidation(); }, null);
			}

			public void ResetConditionalFormats()
			{
				SetValue<IConditionalFormatCollection>(delegate(Style s, IConditionalFormatCollection v) { s.ResetConditionalFormats(); }, null);
			}

			protected T GetValue<T>(Func<Style, T> getValue)
			{
				IEnumerable regs = GetStyles();

				T first = default(T);

				foreach (Style r in regs)
				{
					T current = getValue(r);
					if (current == null)
						current = getValue(DefaultStyle);

					if (first == null)
						first = current;
					else if (!first.Equals(current))
						return default(T);
				}

				if (first == null)
					first = getValue(DefaultStyle);
				return first;
			}

			protected void SetValue<T>(Action<Style, T> setValue, T value)
			{
				HashSet<PlainRegion> regOld = null;
				HashSet<PlainRegion> regNew = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					regOld = new HashSet<PlainRegion>();
					regNew = new HashSet<PlainRegion>();
				}

				ApplyTransform(delegate(PlainRegion r)
							   {
								   Style copy = CloneStyle(styles.owner, (Style)r.Data);

								   setValue(copy, value);

								   r.Data = copy;

								   if (copy.IsEmpty())
									   return false;
								   return true;
							   }, regOld, regNew);

				RaiseNotifyChangedEvent();
				if (raise)
					RaiseChangedEvent(regOld, regNew);
			}

			protected void TransformValue(Func<Style, bool> transformValue)
			{
				HashSet<PlainRegion> regOld = null;
				HashSet<PlainRegion> regNew = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					regOld = new HashSet<PlainRegion>();
					regNew = new HashSet<PlainRegion>();
				}

				bool hasChange = false;

				ApplyTransform(delegate(PlainRegion r)
							   {
								   Style copy = CloneStyle(styles.owner, (Style)r.Data);

								   if (transformValue(copy))
								   		hasChange = true;

								   r.Data = copy;

								   if (copy.IsEmpty())
									   return false;
								   return true;
							   }, regOld, regNew);

				RaiseNotifyChangedEvent();
				if (raise && hasChange)
					RaiseChangedEvent(regOld, regNew);
			}

			#region IStyle implementation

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

			#endregion

			#region IContentFormatStyle implementation

			public IxvoTran.Drawing.Brush Background
			{
				get { return GetValue(s => s.Background); }
				set { SetValue(delegate(Style s, IxvoTran.Drawing.Brush v) { s.Background = v; }, value); }
			}

			public Color? BorderLeftColor
			{
				get { return GetValue(s => s.BorderLeftColor); }
				set { SetValue(delegate(Style s, Color? v) { s.BorderLeftColor = v; }, value); }
			}

			public Measure BorderLeftSize
			{
				get { return GetValue(s => s.BorderLeftSize); }
				set { SetValue(delegate(Style s, Measure v) { s.BorderLeftSize = v; }, value); }
			}

			public System.Drawing.Drawing2D.DashStyle? BorderLeftStyle
			{
				get { return GetValue(s => s.BorderLeftStyle); }
				set { SetValue(delegate(Style s, System.Drawing.Drawing2D.DashStyle? v) { s.BorderLeftStyle = v; }, value); }
			}

			public Color? BorderTopColor
			{
				get { return GetValue(s => s.BorderTopColor); }
				set { SetValue(delegate(Style s, Color? v) { s.BorderTopColor = v; }, value); }
			}

			public Measure BorderTopSize
			{
				get { return GetValue(s => s.BorderTopSize); }
				set { SetValue(delegate(Style s, Measure v) { s.BorderTopSize = v; }, value); }
			}

			public System.Drawing.Drawing2D.DashStyle? BorderTopStyle
			{
				get { return GetValue(s => s.BorderTopStyle); }
				set { SetValue(delegate(Style s, System.Drawing.Drawing2D.DashStyle? v) { s.BorderTopStyle = v; }, value); }
			}

			public Color? BorderRightColor
			{
				get { return GetValue(s => s.BorderRightColor); }
				set { SetValue(delegate(Style s, Color? v) { s.BorderRightColor = v; }, value); }
			}

			public Measure BorderRightSize
			{
				get { return GetValue(s => s.BorderRightSize); }
				set { SetValue(delegate(Style s, Measure v) { s.BorderRightSize = v; }, value); }
			}

			public System.Drawing.Drawing2D.DashStyle? BorderRightStyle
			{
				get { return GetValue(s => s.BorderRightStyle); }
				set { SetValue(delegate(Style s, System.Drawing.Drawing2D.DashStyle? v) { s.BorderRightStyle = v; }, value); }
			}

			public Color? BorderBottomColor
			{
				get { return GetValue(s => s.BorderBottomColor); }
				set { SetValue(delegate(Style s, Color? v) { s.BorderBottomColor = v; }, value); }
			}

			public Measure BorderBottomSize
			{
				get { return GetValue(s => s.BorderBottomSize); }
				set { SetValue(delegate(Style s, Measure v) { s.BorderBottomSize = v; }, value); }
			}

			public System.Drawing.Drawing2D.DashStyle? BorderBottomStyle
			{
				get { return GetValue(s => s.BorderBottomStyle); }
				set { SetValue(delegate(Style s, System.Drawing.Drawing2D.DashStyle? v) { s.BorderBottomStyle = v; }, value); }
			}

			public Color? PrimaryDiagonalColor
			{
				get { return GetValue(s => s.PrimaryDiagonalColor); }
				set { SetValue(delegate(Style s, Color? v) { s.PrimaryDiagonalColor = v; }, value); }
			}

			public Measure PrimaryDiagonalSize
			{
				get { return GetValue(s => s.PrimaryDiagonalSize); }
				set { SetValue(delegate(Style s, Measure v) { s.PrimaryDiagonalSize = v; }, value); }
			}

			public System.Drawing.Drawing2D.DashStyle? PrimaryDiagonalStyle
			{
				get { return GetValue(s => s.PrimaryDiagonalStyle); }
				set { SetValue(delegate(Style s, System.Drawing.Drawing2D.DashStyle? v) { s.PrimaryDiagonalStyle = v; }, value); }
			}

			public Color? SecondaryDiagonalColor
			{
				get { return GetValue(s => s.SecondaryDiagonalColor); }
				set { SetValue(delegate(Style s, Color? v) { s.SecondaryDiagonalColor = v; }, value); }
			}

			public Measure SecondaryDiagonalSize
			{
				get { return GetValue(s => s.SecondaryDiagonalSize); }
				set { SetValue(delegate(Style s, Measure v) { s.SecondaryDiagonalSize = v; }, value); }
			}

			public System.Drawing.Drawing2D.DashStyle? SecondaryDiagonalStyle
			{
				get { return GetValue(s => s.SecondaryDiagonalStyle); }
				set { SetValue(delegate(Style s, System.Drawing.Drawing2D.DashStyle? v) { s.SecondaryDiagonalStyle = v; }, value); }
			}

			#endregion

			#region ContentFormatStyle Members

			public string Format
			{
				get { return GetValue(s => s.Format); }
				set { SetValue(delegate(Style s, string v) { s.Format = v; }, value); }
			}

			#endregion

			#region FontStyle Members

			public string FontName
			{
				get { return GetValue(s => s.FontName); }
				set { SetValue(delegate(Style s, string v) { s.FontName = v; }, value); }
			}

			public double? FontSize
			{
				get { return GetValue(s => s.FontSize); }
				set { SetValue(delegate(Style s, double? v) { s.FontSize = v; }, value); }
			}

			public bool? FontBold
			{
				get { return GetValue(s => s.FontBold); }
				set { SetValue(delegate(Style s, bool? v) { s.FontBold = v; }, value); }
			}

			public bool? FontItalic
			{
				get { return GetValue(s => s.FontItalic); }
				set { SetValue(delegate(Style s, bool? v) { s.FontItalic = v; }, value); }
			}

			public bool? FontUnderline
			{
				get { return GetValue(s => s.FontUnderline); }
				set { SetValue(delegate(Style s, bool? v) { s.FontUnderline = v; }, value); }
			}

			public bool? FontStrikeout
			{
				get { return GetValue(s => s.FontStrikeout); }
				set { SetValue(delegate(Style s, bool? v) { s.FontStrikeout = v; }, value); }
			}

			public Color? TextColor
			{
				get { return GetValue(s => s.TextColor); }
				set { SetValue(delegate(Style s, Color? v) { s.TextColor = v; }, value); }
			}

			#endregion

			#region AlignmentStyle Members

			public HorizontalAlignment? HorizontalAlignment
			{
				get { return GetValue(s => s.HorizontalAlignment); }
				set { SetValue(delegate(Style s, HorizontalAlignment? v) { s.HorizontalAlignment = v; }, value); }
			}

			public VerticalAlignment? VerticalAlignment
			{
				get { return GetValue(s => s.VerticalAlignment ); }
				set { SetValue(delegate(Style s, VerticalAlignment? v) { s.VerticalAlignment = v; }, value); }
			}

			public bool? WrapText
			{
				get { return GetValue(s => s.WrapText); }
				set { SetValue(delegate(Style s, bool? v) { s.WrapText = v; }, value); }
			}

			public Measure Indent
			{
				get { return GetValue(s => s.Indent); }
				set { SetValue(delegate(Style s, Measure v) { s.Indent = v; }, value); }
			}

			public Measure PaddingLeft
			{
				get { return GetValue(s => s.PaddingLeft); }
				set { SetValue(delegate(Style s, Measure v) { s.PaddingLeft = v; }, value); }
			}

			public Measure PaddingTop
			{
				get { return GetValue(s => s.PaddingTop); }
				set { SetValue(delegate(Style s, Measure v) { s.PaddingTop = v; }, value); }
			}

			public Measure PaddingRight
			{
				get { return GetValue(s => s.PaddingRight); }
				set { SetValue(delegate(Style s, Measure v) { s.PaddingRight = v; }, value); }
			}

			public Measure PaddingBottom
			{
				get { return GetValue(s => s.PaddingBottom); }
				set { SetValue(delegate(Style s, Measure v) { s.PaddingBottom = v; }, value); }
			}

			#endregion

			public Worksheet Worksheet
			{
				get { return styles.owner; }
			}

			protected StyleCollection Styles
			{
				get { return styles; }
			}

			protected Rectangle Rect
			{
				get { return range; }
			}

			protected abstract void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions,
				HashSet<PlainRegion> newRegions);

			protected abstract Style CloneStyle(Worksheet worksheet, Style style);

			protected abstract IEnumerable GetStyles();

			protected abstract void ClearStyle(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract void ClearStyles(HashSet<PlainRegion> oldRegions);

			protected abstract bool ShouldRaiseChangedEvent();

			protected abstract void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract void RaiseNotifyChangedEvent();

			public abstract IValidation Validation { get; }

			public abstract IConditionalFormatCollection ConditionalFormats { get; }

			protected abstract bool IsFullCover { get; }

			protected abstract Style DefaultStyle { get; }
		}

		class CellStyleProxy : StyleProxy
		{
			public CellStyleProxy(StyleCollection styles, Rectangle rect)
				: base(styles, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions,
				HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyCellTransform(Rect, transform, oldRegions, newRegions);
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

			#region IValidatedStyle Members

			public override IValidation Validation
			{
				get
				{
					return new CellValidationProxy(this.Styles, this, Rect);
				}
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get { return new CellConditionalFormatReadOnlyCollection(this.Styles, this, Rect); }
			}

			#endregion

			protected override bool IsFullCover
			{
				get
				{
					return
						Rect.X == 0
						&& Rect.Y == 0
						&& Rect.Width == Constants.MaxColumn
						&& Rect.Height == Constants.MaxRow;
				}
			}

			protected override Style DefaultStyle
			{
				get { return Style.DefaultStyle; }
			}

		}

		class RowStyleProxy : StyleProxy, IRowStyle
		{
			public RowStyleProxy(StyleCollection styles, int row)
				: base(styles, Rectangle.FromLTRB(row, 0, row + 1, 1))
			{
			}

			public RowStyleProxy(StyleCollection styles, int top, int bottom)
				: base(styles, Rectangle.FromLTRB(top, 0, bottom + 1, 1))
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions,
				HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyRowTransform(Rect, transform, oldRegions, newRegions);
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

			#region IRowStyle Members

			public bool Group()
			{
				bool result = false;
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

			public Measure Height
			{
				get { return GetValue(s => ((RowStyle)s).Height); }
				set { SetValue(delegate(Style s, Measure v) { ((RowStyle)s).Height = v; }, value); }
			}

			public bool? IsHidden
			{
				get { return GetValue(s => ((RowStyle)s).IsHidden); }
				set { SetValue(delegate(Style s, bool? v) { ((RowStyle)s).IsHidden = v; }, value); }
			}

			public int? OutlineLevel
			{
				get { return GetValue(s => ((RowStyle)s).OutlineLevel); }
				set { SetValue(delegate(Style s, int? v) { ((RowStyle)s).OutlineLevel = v; }, value); }
			}

			#endregion

			#region IValidatedStyle Members

			public override IValidation Validation
			{
				get { return new RowValidationProxy(this.Styles, this, Rect); }
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get { return new RowConditionalFormatReadOnlyCollection(this.Styles, this, Rect); }
			}

			#endregion

			protected override bool IsFullCover
			{
				get { return Rect.Left == 0 && Rect.Right == Constants.MaxRow; }
			}

			protected override Style DefaultStyle
			{
				get { return RowStyle.DefaultStyle; }
			}
		}

		class ColumnStyleProxy : StyleProxy, IColumnStyle
		{
			public ColumnStyleProxy(StyleCollection styles, int column)
				: base(styles, Rectangle.FromLTRB(column, 0, column + 1, 1))
			{
			}

			public ColumnStyleProxy(StyleCollection styles, int left, int right)
				: base(styles, Rectangle.FromLTRB(left, 0, right + 1, 1))
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions,
				HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyColumnTransform(Rect, transform, oldRegions, newRegions);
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

			#region IColumnStyle Members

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

			public Measure Width
			{
				get { return GetValue(s => ((ColumnStyle)s).Width); }
				set { SetValue(delegate(Style s, Measure v) { ((ColumnStyle)s).Width = v; }, value); }
			}

			public bool? IsHidden
			{
				get { return GetValue(s => ((ColumnStyle)s).IsHidden); }
				set { SetValue(delegate(Style s, bool? v) { ((ColumnStyle)s).IsHidden = v; }, value); }
			}

			public int? OutlineLevel
			{
				get { return GetValue(s => ((ColumnStyle)s).OutlineLevel); }
				set { SetValue(delegate(Style s, int? v) { ((ColumnStyle)s).OutlineLevel = v; }, value); }
			}

			#endregion

			#region IValidationStyle Members

			public override IValidation Validation
			{
				get { return new ColumnValidationProxy(this.Styles, this, Rect); }
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get { return new ColumnConditionalFormatReadOnlyCollection(this.Styles, this, Rect); }
			}

			#endregion

			protected override bool IsFullCover
			{
				get { return Rect.Left == 0 && Rect.Right == Constants.MaxColumn; }
			}

			protected override Style DefaultStyle
			{
				get { return ColumnStyle.DefaultStyle; }
			}
		}

		abstract class ValidationProxy : IValidation
		{
			StyleCollection styles;
			StyleProxy proxy;
			Rectangle range;

			protected ValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
			{
				this.styles = styles;
				this.proxy = style;
				this.range = rect;
			}

			public void Reset()
			{
				proxy.ResetValidation();
			}

			protected T GetValue<T>(Func<IValidation, T> getValue)
			{
				IEnumerable regs = GetStyles();

				bool hasFirst = false;
				T first = getValue(Validation.DefaultValidation);

				foreach (Style r in regs)
				{
					if (r.Validation == null)
						continue;

					T current = getValue(r.Validation);

					if (!hasFirst)
					{
						first = current;
						hasFirst = true;
					}
					else if (!Equals(first, current))
						return default(T);
				}

				return first;
			}

			protected void SetValue<T>(Func<IValidation, T, T> setValue, string propertyName, T value)
			{
				HashSet<PlainRegion> regOld = null;
				HashSet<PlainRegion> regNew = null;

				bool raise = ShouldRaiseChangedEvent();
				if (raise)
				{
					regOld = new HashSet<PlainRegion>();
					regNew = new HashSet<PlainRegion>();
				}

				ApplyTransform(delegate(PlainRegion r)
				{
					Style s = (Style)r.Data;
					Style copy = CloneStyle(Worksheet, s);

					IValidation v = copy.Validation;
					if (v == null)
					{
						v = new Validation(Worksheet, copy);
						copy.Validation = v;
					}

					setValue(v, value);

					r.Data = copy;

					if (copy.IsEmpty())
						return false;
					return true;
				}, regOld, regNew);

				if (raise)
					RaiseChangedEvent(regOld, regNew);
			}

			protected StyleCollection Styles
			{
				get { return styles; }
			}

			protected Rectangle Rect
			{
				get { return range; }
			}

			protected abstract IEnumerable GetStyles();

			protected abstract bool ShouldRaiseChangedEvent();

			protected abstract void RaiseChangedEvent(HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions);

			protected abstract Style CloneStyle(Worksheet worksheet, Style style);

			#region IValidation Members

			public Worksheet Worksheet
			{
				get { return styles.owner; }
			}

			public ValidationType Type
			{
				get { return GetValue(t => t.Type); }
				set { SetValue(delegate(IValidation t, ValidationType v) { ValidationType f = t.Type; t.Type = v; return f; }, "Type", value); }
			}

			public ComparisonOperator Operator
			{
				get { return GetValue(t => t.Operator); }
				set { SetValue(delegate(IValidation t, ComparisonOperator v) { ComparisonOperator f = t.Operator; t.Operator = v; return f; }, "Operator", value); }
			}

			public string First
			{
				get { return GetValue(t => t.First); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.First; t.First = v; return f; }, "First", value); }
			}

			public string FirstInvariant
			{
				get { return GetValue(t => t.FirstInvariant); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.FirstInvariant; t.FirstInvariant = v; return f; }, "FirstInvariant", value); }
			}

			public string Second
			{
				get { return GetValue(t => t.Second); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.Second; t.Second = v; return f; }, "Second", value); }
			}

			public string SecondInvariant
			{
				get { return GetValue(t => t.SecondInvariant); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.SecondInvariant; t.SecondInvariant = v; return f; }, "SecondInvariant", value); }
			}

			public bool AllowBlankCells
			{
				get { return GetValue(t => t.AllowBlankCells); }
				set { SetValue(delegate(IValidation t, bool v) { bool f = t.AllowBlankCells; t.AllowBlankCells = v; return f; }, "AllowBlankCells", value); }
			}

			public bool ShowError
			{
				get { return GetValue(t => t.ShowError); }
				set { SetValue(delegate(IValidation t, bool v) { bool f = t.ShowError; t.ShowError = v; return f; }, "ShowError", value); }
			}

			public bool ShowInputMessage
			{
				get { return GetValue(t => t.ShowInputMessage); }
				set { SetValue(delegate(IValidation t, bool v) { bool f = t.ShowInputMessage; t.ShowInputMessage = v; return f; }, "ShowInputMessage", value); }
			}

			public bool ShowDropdownList
			{
				get { return GetValue(t => t.ShowDropdownList); }
				set { SetValue(delegate(IValidation t, bool v) { bool f = t.ShowDropdownList; t.ShowDropdownList = v; return f; }, "ShowDropdownList", value); }
			}

			public bool SortListEntries
			{
				get { return GetValue(t => t.SortListEntries); }
				set { SetValue(delegate(IValidation t, bool v) { bool f = t.SortListEntries; t.SortListEntries = v; return f; }, "SortListEntries", value); }
			}

			public ValidationErrorAction ErrorAction
			{
				get { return GetValue(t => t.ErrorAction); }
				set { SetValue(delegate(IValidation t, ValidationErrorAction v) { ValidationErrorAction f = t.ErrorAction; t.ErrorAction = v; return f; }, "ErrorAction", value); }
			}

			public string ErrorTitle
			{
				get { return GetValue(t => t.ErrorTitle); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.ErrorTitle; t.ErrorTitle = v; return f; }, "ErrorTitle", value); }
			}

			public string ErrorMessage
			{
				get { return GetValue(t => t.ErrorMessage); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.ErrorMessage; t.ErrorMessage = v; return f; }, "ErrorMessage", value); }
			}

			public string InputTitle
			{
				get { return GetValue(t => t.InputTitle); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.InputTitle; t.InputTitle = v; return f; }, "InputTitle", value); }
			}

			public string InputMessage
			{
				get { return GetValue(t => t.InputMessage); }
				set { SetValue(delegate(IValidation t, string v) { string f = t.InputMessage; t.InputMessage = v; return f; }, "InputMessage", value); }
			}

			public int OriginColumn
			{
				get { return GetValue(t => t.OriginColumn); }
				set { SetValue(delegate(IValidation t, int v) { int f = t.OriginColumn; t.OriginColumn = v; return f; }, "OriginColumn", value); }
			}

			public int OriginRow
			{
				get { return GetValue(t => t.OriginRow); }
				set { SetValue(delegate(IValidation t, int v) { int f = t.OriginRow; t.OriginRow = v; return f; }, "OriginRow", value); }
			}

			#endregion
		}

		class CellValidationProxy : ValidationProxy
		{
			public CellValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyCellTransform(Rect, transform, oldRegions, newRegions, false);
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
		}

		class RowValidationProxy : ValidationProxy
		{
			public RowValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyRowTransform(Rect, transform, oldRegions, newRegions, false);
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
		}

		class ColumnValidationProxy : ValidationProxy
		{
			public ColumnValidationProxy(StyleCollection styles, StyleProxy style, Rectangle rect)
				: base(styles, style, rect)
			{
			}

			protected override void ApplyTransform(Func<PlainRegion, bool> transform,
				HashSet<PlainRegion> oldRegions, HashSet<PlainRegion> newRegions)
			{
				Styles.ApplyColumnTransform(Rect, transform, oldRegions, newRegions, false);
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
		}

		#endregion
	}
}
