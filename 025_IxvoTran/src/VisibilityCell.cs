/*
 * Models a rectangular region that is recursively cut around obstacle rectangles into grids of up
 * to three by three child cells, forming a tree whose childless cells are the leaves. After Split
 * has applied the obstacles, BuildNeighbors is run on the root to fill each leaf's Neighbors lists
 * with the leaves touching each of its four sides. FindNeighborAt, FindNeighborAlong and
 * FindNeighborInDirection then walk those lists. Merge fuses two adjacent cells into a new one,
 * rewires the surrounding neighbor lists to it, and records the link in mergedInto so that
 * FindLeaf and GetRoot resolve old leaves to the merged cell. A static counter shared by all
 * instances gives each cell a serial number, which Draw and ToString show.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

class VisibilityCell
{
	#region Construction

	/// <summary>
	/// Both constructors take the next serial from the shared static counter, so serials grow in
	/// creation order, including for cells made by Split and Merge.
	/// </summary>
	public VisibilityCell(double left, double top, double right, double bottom)
	{
		this.DRect = new Bounds2(left, top, right, bottom);
		this.serial = VisibilityCell.nextCellNumber++;
	}

	public VisibilityCell(Bounds2 rect)
	{
		this.DRect = rect;
		this.serial = VisibilityCell.nextCellNumber++;
	}

	#endregion
	#region Public Operations

	/// <summary>
	/// Fixed at construction, so Split and Merge create new cells rather than resizing existing
	/// ones.
	/// </summary>
	public Bounds2 DRect
	{ get; }

	/// <summary>
	/// Cuts this cell around an obstacle rectangle that lies inside DRect. The recursive call
	/// passes each child only its intersection, which keeps that precondition. A leaf becomes a
	/// grid of children, a split cell forwards the obstacle to the children it overlaps, and a cell
	/// equal to the obstacle is marked itself.
	/// </summary>
	public void Split(Bounds2 obstacle)
	{
		if (this.Obstacle || obstacle.IsEmpty)
			return;

		if (this.DRect == obstacle)
		{
			// An exact match makes the whole cell an obstacle and drops any child grid, so later
			// calls treat it as a leaf.
			this.Obstacle = true;
			SiblingCells = null;
			return;
		}

		// Already subdivided: each overlapping child gets only its part of the obstacle, so every
		// child sees an obstacle inside its own bounds.
		if (SiblingCells != null)
		{
			VisibilityCell[,] cells = SiblingCells;
			int	Rows = cells.GetUpperBound(0);
			int Cols = cells.GetUpperBound(1);

			for (int r = cells.GetLowerBound(0); r <= Rows; r++)
				for (int c = cells.GetLowerBound(1); c <= Cols; c++)
				{
					VisibilityCell cell = cells[r, c];
					if (cell.DRect.IntersectsWith(obstacle))
						cell.Split(Bounds2.Intersect(cell.DRect, obstacle));
				}

			return;
		}

		// Start from a full three-by-three grid and drop a row or column for each zero-width
		// strip, which occurs when the obstacle touches that side of the cell.
		int vertSplits = 3;
		int horzSplits = 3;

		// Column edges from left to right, with a strip between each pair of consecutive edges.
		// Example: cell x 0..10 and obstacle x 0..4 give edges 0,0,4,10, so the first strip is
		// empty and horzSplits becomes 2.
		double[] xSplits = { this.DRect.Left, obstacle.Left, obstacle.Right, this.DRect.Right };
		for (int i = -1; i <= 1; i++)
			if (DoubleUtil.AreEqual(xSplits[i + 1], xSplits[i + 2]))
				horzSplits--;

		double[] ySplits = { this.DRect.Top, obstacle.Top, obstacle.Bottom, this.DRect.Bottom };
		for (int i = -1; i <= 1; i++)
			if (DoubleUtil.AreEqual(ySplits[i + 1], ySplits[i + 2]))
				vertSplits--;

		// This is the index of the obstacle strip: 1 when a strip exists before it, otherwise 0.
		// In the 0..10 / 0..4 example ColBaseIndex is 0, j=-1 is skipped, and j=0 and j=1 land in
		// columns 0 and 1.
		int RowBaseIndex = (!DoubleUtil.AreEqual(ySplits[0], ySplits[1]) ? 1 : 0);
		int ColBaseIndex = (!DoubleUtil.AreEqual(xSplits[0], xSplits[1]) ? 1 : 0);

		SiblingCells = new VisibilityCell[vertSplits, horzSplits];

		for (int i = -1; i <= 1; i++)
		{
			if (DoubleUtil.AreEqual(ySplits[i + 1], ySplits[i + 2]))
				continue;

			for (int j = -1; j <= 1; j++)
			{
				if (DoubleUtil.AreEqual(xSplits[j + 1], xSplits[j + 2]))
					continue;

				// Adding the base index packs the surviving strips into consecutive array slots
				// with no gaps.
				SiblingCells[RowBaseIndex + i, ColBaseIndex + j] =
					new VisibilityCell(xSplits[j + 1], ySplits[i + 1], xSplits[j + 2], ySplits[i + 2]);
			}
		}

		// The middle strip in both directions is the obstacle itself.
		SiblingCells[RowBaseIndex, ColBaseIndex].Obstacle = true;
	}

	/// <summary>
	/// Appends leaves to the caller's list depth-first, visiting each grid in row-major order. A
	/// leaf adds only itself.
	/// </summary>
	public void CollectLeaves(List<VisibilityCell> cells)
	{
		if (SiblingCells != null)
		{
			VisibilityCell[,] cCells = SiblingCells;
			int	Rows = cCells.GetUpperBound(0);
			int Cols = cCells.GetUpperBound(1);

			for (int r = cCells.GetLowerBound(0); r <= Rows; r++)
				for (int c = cCells.GetLowerBound(1); c <= Cols; c++)
				{
					VisibilityCell cCell = cCells[r, c];
					cCell.CollectLeaves(cells);
				}
			return;
		}

		cells.Add(this);
	}

	/// <summary>
	/// Paints this cell, then its descendants on top. Every cell gets a fill, AliceBlue once
	/// removed by a merge. Non-removed leaves also get an outline, and every leaf gets its serial
	/// number at its top-left corner.
	/// </summary>
	public void Draw(DrawingContext context, Pen linePen, Brush cellBrush)
	{
		if (this.Removed)
			context.DrawRectangle(Brushes.AliceBlue,
									null,
									this.DRect.ToRect());
		else
		{
			context.DrawRectangle(cellBrush,
									null,
									this.DRect.ToRect());

			if (SiblingCells == null)
			{
				DrawingHelper.OutlineRect(context, linePen, this.DRect.ToRect());
			}
		}

		if (SiblingCells != null)
		{
			VisibilityCell[,] cells = SiblingCells;
			int	Rows = cells.GetUpperBound(0);
			int Cols = cells.GetUpperBound(1);

			for (int r = cells.GetLowerBound(0); r <= Rows; r++)
				for (int c = cells.GetLowerBound(1); c <= Cols; c++)
					cells[r, c].Draw(context, linePen, cellBrush);
			return;
		}

		FormattedText ft = new FormattedText(
									this.serial.ToString(),
									System.Globalization.CultureInfo.InvariantCulture,
									FlowDirection.LeftToRight,
									new Typeface("Verdana"),
									8.0,
									Brushes.Black);
		context.DrawText(ft, new Point(this.DRect.Left, this.DRect.Top));
	}

	#endregion
	#region Lookups

	/// <summary>
	/// Fills Neighbors for every leaf below this cell. Each cell also gets InternalNeighbors, which
	/// holds, per side, the leaves along that side of its rectangle. A parent builds these from its
	/// children's boundary lists and then links each pair of adjacent children along their shared
	/// edge. Neighbors is reset here, so links to cells outside this subtree are lost unless the
	/// call starts at the root.
	/// </summary>
	public void BuildNeighbors()
	{
		this.Neighbors = new NeighborLists();

		if (SiblingCells == null)
		{
			this.InternalNeighbors = new NeighborLists(this);
			return;
		}

		VisibilityCell[,] cells = SiblingCells;
		int Rows = cells.GetUpperBound(0);
		int Cols = cells.GetUpperBound(1);

		for (int r = cells.GetLowerBound(0); r <= Rows; r++)
			for (int c = cells.GetLowerBound(1); c <= Cols; c++)
				cells[r, c].BuildNeighbors();

		this.InternalNeighbors = new NeighborLists();

		// hSplits counts rows (dimension 0) and vSplits counts columns (dimension 1).
		int hSplits = cells.GetLength(0);
		int vSplits = cells.GetLength(1);

		// The parent's west boundary is the first column's west lists concatenated row by row.
		// North comes from the first row, east from the last column and south from the last row.
		for (int r = 0; r < hSplits; r++)
		{
			this.InternalNeighbors.ToWest.AddRange(cells[r, 0].InternalNeighbors.ToWest);
		}
		for (int c = 0; c < vSplits; c++)
		{
			this.InternalNeighbors.ToNorth.AddRange(cells[0, c].InternalNeighbors.ToNorth);
		}

		for (int r = 0; r < hSplits; r++)
		{
			this.InternalNeighbors.ToEast.AddRange(cells[r, vSplits - 1].InternalNeighbors.ToEast);
		}
		for (int c = 0; c < vSplits; c++)
		{
			this.InternalNeighbors.ToSouth.AddRange(cells[hSplits - 1, c].InternalNeighbors.ToSouth);
		}

		// Each child is linked to the child on its right through their facing east and west lists,
		// ordered by bottom edge. It is linked to the child below through the south and north
		// lists, ordered by right edge.
		for (int r = 0; r < hSplits; r++)
			for (int c = 0; c < vSplits; c++)
			{
				if (c < vSplits - 1)
				{
					List<VisibilityCell> l = cells[r, c].InternalNeighbors.ToEast;
					List<VisibilityCell> r2 = cells[r, c + 1].InternalNeighbors.ToWest;

					// Each delegate is created once and kept in a static field shared by all
					// cells.
					EdgeSelector nl = CachedDelegates.BottomSelector;
					if (nl == null)
					{
						nl = CachedDelegates.BottomSelector = new EdgeSelector(GetBottom);
					}
					LinkAction nr = CachedDelegates.HorizontalLinker;
					if (nr == null)
					{
						nr = CachedDelegates.HorizontalLinker = new LinkAction(Rel1ToRel2);
					}
					RelateNeighbors(l, r2, nl, nr);
				}
				if (r < hSplits - 1)
				{
					List<VisibilityCell> l = cells[r, c].InternalNeighbors.ToSouth;
					List<VisibilityCell> r2 = cells[r + 1, c].InternalNeighbors.ToNorth;

					EdgeSelector nl = CachedDelegates.RightSelector;
					if (nl == null)
					{
						nl = CachedDelegates.RightSelector = new EdgeSelector(GetRight);
					}
					LinkAction nr = CachedDelegates.VerticalLinker;
					if (nr == null)
					{
						nr = CachedDelegates.VerticalLinker = new LinkAction(Rel2ToRel1);
					}
					RelateNeighbors(l, r2, nl, nr);
				}
			}
	}

	/// <summary>
	/// Walks two lists of cells facing each other across one edge, both ordered along it, and links
	/// every overlapping pair. After each link it advances the list whose cell ends first, or both
	/// on a tie. Example with bottoms from=[2,5] and to=[3,5]: link (a,c) and advance from; link
	/// (b,c) and advance to; link (b,d), then both advance and the loop stops.
	/// </summary>
	private void RelateNeighbors(List<VisibilityCell> from, List<VisibilityCell> to, EdgeSelector sortKey, LinkAction comp)
	{
		int src = 0; int snk = 0;
		while (src < from.Count && snk < to.Count)
		{
			VisibilityCell l = from[src];
			VisibilityCell r = to[snk];
			comp(l, r);

			double lv = sortKey(l);
			double rv = sortKey(r);
			if (lv <= rv) src++;
			if (lv >= rv) snk++;
		}
	}

	/// <summary>
	/// Returns the end points of the segment along which the two cells touch, or null. Sides are
	/// tested right, left, bottom, top, and the first side whose coordinates match decides the
	/// result, even when its overlap is empty.
	/// </summary>
	internal EdgePoint[] GetSharedBorder(VisibilityCell other)
	{
		if (DoubleUtil.AreEqual(this.DRect.Right, other.DRect.Left))
		{
			double[] span = GetOverlap(this.DRect.Top, this.DRect.Bottom, other.DRect.Top, other.DRect.Bottom);
			if (span == null)
				return null;

			return new EdgePoint[] { new EdgePoint(this.DRect.Right, span[0]), new EdgePoint(this.DRect.Right, span[1]) };
		}

		if (DoubleUtil.AreEqual(this.DRect.Left, other.DRect.Right))
		{
			double[] span = GetOverlap(this.DRect.Top, this.DRect.Bottom, other.DRect.Top, other.DRect.Bottom);
			if (span == null)
				return null;

			return new EdgePoint[] { new EdgePoint(this.DRect.Left, span[0]), new EdgePoint(this.DRect.Left, span[1]) };
		}

		if (DoubleUtil.AreEqual(this.DRect.Bottom, other.DRect.Top))
		{
			double[] span = GetOverlap(this.DRect.Left, this.DRect.Right, other.DRect.Left, other.DRect.Right);
			if (span == null)
				return null;

			return new EdgePoint[] { new EdgePoint(span[0], this.DRect.Bottom), new EdgePoint(span[1], this.DRect.Bottom) };
		}

		if (DoubleUtil.AreEqual(this.DRect.Top, other.DRect.Bottom))
		{
			double[] span = GetOverlap(this.DRect.Left, this.DRect.Right, other.DRect.Left, other.DRect.Right);
			if (span == null)
				return null;

			return new EdgePoint[] { new EdgePoint(span[0], this.DRect.Top), new EdgePoint(span[1], this.DRect.Top) };
		}

		return null;
	}

	/// <summary>
	/// Returns null when the intervals are disjoint or meet only at a point. For example, (0,5) and
	/// (3,8) give [3,5], while (0,5) and (5,8) give null.
	/// </summary>
	internal static double[] GetOverlap(double start1, double end1, double start2, double end2)
	{
		if (start1 >= end2)
			return null;

		if (start2 >= end1)
			return null;

		return new double[] { Math.Max(start1, start2), Math.Min(end1, end2) };
	}

	/// <summary>
	/// These are the sort key that RelateNeighbors merges on and the action that records one link
	/// between two facing cells.
	/// </summary>
	private delegate double EdgeSelector(VisibilityCell cell);
	private delegate void LinkAction(VisibilityCell first, VisibilityCell second);

	private static class CachedDelegates
	{
		public static EdgeSelector BottomSelector;
		public static LinkAction HorizontalLinker;
		public static EdgeSelector RightSelector;
		public static LinkAction VerticalLinker;
	}

	static private double GetLeft(VisibilityCell cell)
	{
		return cell.DRect.Left;
	}

	static private double GetTop(VisibilityCell cell)
	{
		return cell.DRect.Top;
	}

	static private double GetRight(VisibilityCell cell)
	{
		return cell.DRect.Right;
	}

	static private double GetBottom(VisibilityCell cell)
	{
		return cell.DRect.Bottom;
	}

	/// <summary>
	/// Links first above second: second is added to first's south list and first to second's north
	/// list, each only if not already there.
	/// </summary>
	static private void Rel2ToRel1(VisibilityCell first, VisibilityCell second)
	{
		if (!first.Neighbors.ToSouth.Contains(second)) first.Neighbors.ToSouth.Add(second);
		if (!second.Neighbors.ToNorth.Contains(first)) second.Neighbors.ToNorth.Add(first);
	}

	/// <summary>
	/// Links first to the left of second through the east and west lists, skipping links already
	/// present.
	/// </summary>
	static private void Rel1ToRel2(VisibilityCell first, VisibilityCell second)
	{
		if (!first.Neighbors.ToEast.Contains(second)) first.Neighbors.ToEast.Add(second);
		if (!second.Neighbors.ToWest.Contains(first)) second.Neighbors.ToWest.Add(first);
	}

	/// <summary>
	/// Descends to the leaf whose rectangle contains pt and returns the cell it was merged into, or
	/// the leaf itself. Children are tried in row-major order, so a point contained by several goes
	/// to the first. The result is null when no child contains pt.
	/// </summary>
	public VisibilityCell FindLeaf(EdgePoint pt)
	{
		if (SiblingCells != null)
		{
			VisibilityCell[,] cells = SiblingCells;
			int Rows = cells.GetUpperBound(0);
			int Cols = cells.GetUpperBound(1);

			for (int r = cells.GetLowerBound(0); r <= Rows; r++)
				for (int c = cells.GetLowerBound(1); c <= Cols; c++)
				{
					VisibilityCell sb = cells[r, c];
					if (sb.DRect.Contains(pt))
						return sb.FindLeaf(pt);
				}

			return null;
		}

		return this.GetRoot();
	}

	/// <summary>
	/// Picks the side nearest to pos that has a neighbor spanning pos, returns that neighbor and
	/// sets newPos to pos projected onto that side. Sides are tried west, east, north, south, and
	/// the strict less-than keeps the earlier side on a tie. With no match it returns null and
	/// newPos stays pos.
	/// </summary>
	public VisibilityCell FindNeighborAt(EdgePoint pos, out EdgePoint newPos)
	{
		VisibilityCell neighbor = null;
		double eps = Double.MaxValue;

		newPos = pos;

		if (Math.Abs(pos.X - this.DRect.Left) < eps)
			foreach (VisibilityCell sample in this.Neighbors.ToWest)
				if (sample.DRect.Top <= pos.Y && sample.DRect.Bottom >= pos.Y)
				{
					neighbor = sample;
					eps = Math.Abs(pos.X - this.DRect.Left);
					newPos = new EdgePoint(this.DRect.Left, pos.Y);
					break;
				}

		if (Math.Abs(pos.X - this.DRect.Right) < eps)
			foreach (VisibilityCell sample in this.Neighbors.ToEast)
				if (sample.DRect.Top <= pos.Y && sample.DRect.Bottom >= pos.Y)
				{
					neighbor = sample;
					eps = Math.Abs(pos.X - this.DRect.Right);
					newPos = new EdgePoint(this.DRect.Right, pos.Y);
					break;
				}

		if (Math.Abs(pos.Y - this.DRect.Top) < eps)
			foreach (VisibilityCell sample in this.Neighbors.ToNorth)
				if (sample.DRect.Left <= pos.X && sample.DRect.Right >= pos.X)
				{
					neighbor = sample;
					eps = Math.Abs(pos.Y - this.DRect.Top);
					newPos = new EdgePoint(pos.X, this.DRect.Top);
					break;
				}

		if (Math.Abs(pos.Y - this.DRect.Bottom) < eps)
			foreach (VisibilityCell sample in this.Neighbors.ToSouth)
				if (sample.DRect.Left <= pos.X && sample.DRect.Right >= pos.X)
				{
					neighbor = sample;
					eps = Math.Abs(pos.Y - this.DRect.Bottom);
					newPos = new EdgePoint(pos.X, this.DRect.Bottom);
					break;
				}

		return neighbor;
	}

	/// <summary>
	/// Returns the neighbor across the side that from lies on: a horizontal segment checks west and
	/// east, a vertical one north and south. Only the segment's axis matters, not its direction.
	/// The result is null when from is on no matching side or no neighbor spans it.
	/// </summary>
	public VisibilityCell FindNeighborAlong(EdgePoint from, EdgePoint to)
	{
		if (DoubleUtil.AreEqual(from.Y, to.Y))
		{
			if (DoubleUtil.AreEqual(from.X, this.DRect.Left))
			{
				foreach (VisibilityCell sample in this.Neighbors.ToWest)
				{
					if (sample.DRect.Top <= from.Y && sample.DRect.Bottom >= from.Y)
					{
						return sample;
					}
				}
			}
			if (DoubleUtil.AreEqual(from.X, this.DRect.Right))
			{
				foreach (VisibilityCell sample in this.Neighbors.ToEast)
				{
					if (sample.DRect.Top <= from.Y && sample.DRect.Bottom >= from.Y)
					{
						return sample;
					}
				}
			}
		}

		if (DoubleUtil.AreEqual(from.X, to.X))
		{
			if (DoubleUtil.AreEqual(from.Y, this.DRect.Top))
			{
				foreach (VisibilityCell sample in this.Neighbors.ToNorth)
				{
					if (sample.DRect.Left <= from.X && sample.DRect.Right >= from.X)
					{
						return sample;
					}
				}
			}
			if (DoubleUtil.AreEqual(from.Y, this.DRect.Bottom))
			{
				foreach (VisibilityCell sample in this.Neighbors.ToSouth)
				{
					if (sample.DRect.Left <= from.X && sample.DRect.Right >= from.X)
					{
						return sample;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// x and y give a direction. When exactly one is zero, the sign of the other picks west/east or
	/// north/south, with negative y meaning north. Diagonal or all-zero directions give null.
	/// </summary>
	public VisibilityCell FindNeighborInDirection(EdgePoint at, int x, int y)
	{
		if (y == 0)
		{
			if (x < 0)
			{
				foreach (VisibilityCell sample in this.Neighbors.ToWest)
				{
					if (sample.DRect.Top <= at.Y && sample.DRect.Bottom >= at.Y)
						return sample;
				}
			}

			if (x > 0)
			{
				foreach (VisibilityCell sample in this.Neighbors.ToEast)
				{
					if (sample.DRect.Top <= at.Y && sample.DRect.Bottom >= at.Y)
						return sample;
				}

			}
		}

		if (x == 0)
		{
			if (y < 0)
			{
				foreach (VisibilityCell sample in this.Neighbors.ToNorth)
				{
					if (sample.DRect.Left <= at.X && sample.DRect.Right >= at.X)
						return sample;
				}
			}

			if (y > 0)
			{
				foreach (VisibilityCell sample in this.Neighbors.ToSouth)
				{
					if (sample.DRect.Left <= at.X && sample.DRect.Right >= at.X)
						return sample;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Projects pos onto the nearest side, with ties going left, right, top, bottom in that order.
	/// Example: rect x 0..10, y 0..20 and pos (2,19) give distances 2, 8, 19 and 1, so the result
	/// is (2,20).
	/// </summary>
	public EdgePoint SnapToBorder(EdgePoint pos)
	{
		double eps = double.MaxValue;
		EdgePoint result = pos;

		if (Math.Abs(pos.X - this.DRect.Left) < eps)
		{
			eps = Math.Abs(pos.X - this.DRect.Left);
			result = new EdgePoint(this.DRect.Left, pos.Y);
		}
		if (Math.Abs(pos.X - this.DRect.Right) < eps)
		{
			eps = Math.Abs(pos.X - this.DRect.Right);
			result = new EdgePoint(this.DRect.Right, pos.Y);
		}
		if (Math.Abs(pos.Y - this.DRect.Top) < eps)
		{
			eps = Math.Abs(pos.Y - this.DRect.Top);
			result = new EdgePoint(pos.X, this.DRect.Top);
		}
		if (Math.Abs(pos.Y - this.DRect.Bottom) < eps)
		{
			eps = Math.Abs(pos.Y - this.DRect.Bottom);
			result = new EdgePoint(pos.X, this.DRect.Bottom);
		}

		return result;
	}

	#endregion
	#region Merging

	/// <summary>
	/// Fuses two adjacent cells with equal Obstacle flags into a new cell with a fresh serial.
	/// first must be the west cell (its right edge on second's left) or the north cell (its bottom
	/// on second's top); any other arrangement throws. The new cell takes each input's outer-side
	/// list, plus deduplicated unions for the two sides both inputs share. Every neighbor's
	/// back-reference is then redirected to it.
	/// </summary>
	public static VisibilityCell Merge(VisibilityCell first, VisibilityCell second)
	{
		if (first.Obstacle != second.Obstacle)
			throw new ArgumentException("An obstracle cell cannot be merged with a non-obstacle cell.");

		VisibilityCell result = new VisibilityCell(Bounds2.Union(first.DRect, second.DRect));
		result.Obstacle = first.Obstacle;
		result.Neighbors = new NeighborLists();

		if (DoubleUtil.AreEqual(first.DRect.Right, second.DRect.Left))
		{
			result.Neighbors.ToWest.AddRange(first.Neighbors.ToWest);
			result.Neighbors.ToEast.AddRange(second.Neighbors.ToEast);

			result.Neighbors.ToNorth.AddRange(first.Neighbors.ToNorth);
			result.Neighbors.ToNorth.AddRange(second.Neighbors.ToNorth);
			// Both inputs can share a neighbor above, so the combined list is deduplicated.
			result.Neighbors.ToNorth = DeduceList(result.Neighbors.ToNorth);

			result.Neighbors.ToSouth.AddRange(first.Neighbors.ToSouth);
			result.Neighbors.ToSouth.AddRange(second.Neighbors.ToSouth);
			result.Neighbors.ToSouth = DeduceList(result.Neighbors.ToSouth);

			// West neighbors listed only first and east neighbors only second, so one replacement
			// each is enough.
			foreach (VisibilityCell cell in result.Neighbors.ToWest)
			{
				ReplaceCell(cell.Neighbors.ToEast, first, result);
			}
			foreach (VisibilityCell cell in result.Neighbors.ToEast)
			{
				ReplaceCell(cell.Neighbors.ToWest, second, result);
			}
			// A neighbor above may list both inputs, so both become result, and DeduceList then
			// removes the repeat.
			foreach (VisibilityCell cell in result.Neighbors.ToNorth)
			{
				ReplaceCell(cell.Neighbors.ToSouth, first, result);
				ReplaceCell(cell.Neighbors.ToSouth, second, result);

				cell.Neighbors.ToSouth = DeduceList(cell.Neighbors.ToSouth);
			}
			foreach (VisibilityCell cell in result.Neighbors.ToSouth)
			{
				ReplaceCell(cell.Neighbors.ToNorth, first, result);
				ReplaceCell(cell.Neighbors.ToNorth, second, result);

				cell.Neighbors.ToNorth = DeduceList(cell.Neighbors.ToNorth);
			}
		}
		else if (DoubleUtil.AreEqual(first.DRect.Bottom, second.DRect.Top))
		{
			// Same rewiring as the side-by-side case with the axes swapped: first is on top and
			// second is below.
			result.Neighbors.ToNorth.AddRange(first.Neighbors.ToNorth);
			result.Neighbors.ToSouth.AddRange(second.Neighbors.ToSouth);

			result.Neighbors.ToWest.AddRange(first.Neighbors.ToWest);
			result.Neighbors.ToWest.AddRange(second.Neighbors.ToWest);
			result.Neighbors.ToWest = DeduceList(result.Neighbors.ToWest);

			result.Neighbors.ToEast.AddRange(first.Neighbors.ToEast);
			result.Neighbors.ToEast.AddRange(second.Neighbors.ToEast);
			result.Neighbors.ToEast = DeduceList(result.Neighbors.ToEast);


			foreach (VisibilityCell cell in result.Neighbors.ToNorth)
			{
				ReplaceCell(cell.Neighbors.ToSouth, first, result);
			}
			foreach (VisibilityCell cell in result.Neighbors.ToSouth)
			{
				ReplaceCell(cell.Neighbors.ToNorth, second, result);
			}
			foreach (VisibilityCell cell in result.Neighbors.ToWest)
			{
				ReplaceCell(cell.Neighbors.ToEast, first, result);
				ReplaceCell(cell.Neighbors.ToEast, second, result);

				cell.Neighbors.ToEast = DeduceList(cell.Neighbors.ToEast);
			}
			foreach (VisibilityCell cell in result.Neighbors.ToEast)
			{
				ReplaceCell(cell.Neighbors.ToWest, first, result);
				ReplaceCell(cell.Neighbors.ToWest, second, result);

				cell.Neighbors.ToWest = DeduceList(cell.Neighbors.ToWest);
			}
		}
		else
			throw new ArgumentException("Cannot merge non-adjacent line grid squares.");

		// The inputs stay in place but are flagged and point at result, which Draw, FindLeaf and
		// GetRoot rely on. Their own neighbor lists are left unchanged.
		first.Removed = true;
		first.mergedInto = result;

		second.Removed = true;
		second.mergedInto = result;

		return result;
	}

	/// <summary>
	/// Builds a new list with duplicates removed, keeping first occurrences in their order.
	/// </summary>
	private static List<VisibilityCell> DeduceList(List<VisibilityCell> cells)
	{
		List<VisibilityCell> set = new List<VisibilityCell>();
		foreach (VisibilityCell cell in cells)
			if (!set.Contains(cell))
				set.Add(cell);

		return set;
	}

	/// <summary>
	/// Replaces only the first entry that is the same object as old; later repeats stay.
	/// </summary>
	private static void ReplaceCell(List<VisibilityCell> cells, VisibilityCell old, VisibilityCell replacee)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			if ((object)cells[i] == (object)old)
			{
				cells[i] = replacee;
				return;
			}
		}
	}

	#endregion
	#region Lookups

	/// <summary>
	/// True when pt matches any of the four corners within DoubleUtil tolerance.
	/// </summary>
	public bool IsCorner(EdgePoint pt)
	{
		return this.IsTopCorner(pt) || this.IsBottomCorner(pt);
	}

	public bool IsTopCorner(EdgePoint pt)
	{
		return DoubleUtil.AreEqual(pt.Y, this.DRect.Top) &&
			(DoubleUtil.AreEqual(pt.X, this.DRect.Left) || DoubleUtil.AreEqual(pt.X, this.DRect.Right));
	}

	public bool IsBottomCorner(EdgePoint pt)
	{
		return DoubleUtil.AreEqual(pt.Y, this.DRect.Bottom) &&
			(DoubleUtil.AreEqual(pt.X, this.DRect.Left) || DoubleUtil.AreEqual(pt.X, this.DRect.Right));
	}

	#endregion
	#region Properties

	/// <summary>
	/// Set by Split on the cell matching an obstacle; Merge only joins cells whose flags agree.
	/// </summary>
	public bool Obstacle { get; set; }

	public bool Removed { get; set; }

	/// <summary>
	/// Adjacent leaves per side, filled by BuildNeighbors and, for merged cells, by Merge.
	/// </summary>
	public NeighborLists Neighbors { get; private set; }

	#endregion
	#region Object Overrides

	public override string ToString()
	{
		return this.serial.ToString();
	}

	#endregion
	#region Implementation

	/// <summary>
	/// Follows the mergedInto chain to a cell not merged into anything, so a leaf merged repeatedly
	/// resolves to the latest result.
	/// </summary>
	public VisibilityCell GetRoot()
	{
		if (this.mergedInto == null)
			return this;

		return this.mergedInto.GetRoot();
	}

	/// <summary>
	/// Child grid indexed [row, column]; null for a leaf.
	/// </summary>
	VisibilityCell[,] SiblingCells;

	/// <summary>
	/// Per side, the leaves along this cell's boundary; a parent's BuildNeighbors uses these lists
	/// to link across its children.
	/// </summary>
	private NeighborLists InternalNeighbors;

	internal int serial;

	/// <summary>
	/// Shared by all instances and incremented in each constructor.
	/// </summary>
	static int nextCellNumber;

	/// <summary>
	/// Set by Merge; null until the cell is merged.
	/// </summary>
	internal VisibilityCell mergedInto;

	#endregion

}
