/*
 * Splits a rectangle into a tree of tiles, up to 3×3 children per node, around obstacle
 * rectangles, so free and blocked leaf tiles and their side-by-side adjacency can be queried.
 * Callers add obstacles to the root with AddObstacle, then call UpdateNeighborLists on the root to
 * link every leaf to the leaves touching each of its sides. After that, GetTile, the GetNeighbor
 * overloads, GetNearestNeighbor and AlignPoint answer point and direction queries. Merge fuses two
 * adjacent tiles into a new tile that sits outside the tree, rewiring neighbor lists and leaving a
 * replacement link that GetTile follows through Get.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	class Tile
	{
		DRect rect;
		/// <summary>
		/// Null for a leaf; otherwise a [row, column] grid with rows running along Y, built by the
		/// split in AddObstacle.
		/// </summary>
		Tile[,] children;
		bool obstacle;
		/// <summary>
		/// Per-side lists of leaf tiles touching this tile, filled by UpdateNeighborLists and
		/// rewritten by Merge; internal nodes end up with empty lists.
		/// </summary>
		TileAdjacency neighbors;
		/// <summary>
		/// Leaves of this subtree lying on each outer side, ordered top to bottom for left/right
		/// and left to right for top/bottom; MatchNeighbors depends on that order.
		/// </summary>
		TileAdjacency outerLeaves;

		/// <summary>
		/// Sequential number from the static counter, shown by Draw and ToString.
		/// </summary>
		internal int id;
		static int lastId;

		bool removed;
		/// <summary>
		/// Set by Merge on both merged tiles; Get follows chains of these to the newest tile.
		/// </summary>
		internal Tile replacement;

		delegate double GetPosition(Tile tile);
		delegate void SetNeighbors(Tile tile1, Tile tile2);

		public Tile(double l, double t, double r, double b)
		{
			rect = new DRect(l, t, r, b);
			id = lastId++;
		}

		public Tile(DRect rect)
		{
			this.rect = rect;
			id = lastId++;
		}

		public DRect DRect => rect;

		/// <summary>
		/// Once a tile is an obstacle, further obstacles are ignored. If it already has children, r
		/// is clipped to each intersecting child, so a split only ever receives an r inside rect.
		/// </summary>
		public void AddObstacle(DRect r)
		{
			if (obstacle || r.IsEmpty)
				return;

			if (rect == r)
			{
				obstacle = true;
				children = null;
				return;
			}

			// propagate to children
			if (children != null)
			{
				foreach (Tile child in children)
					if (child.rect.IntersectsWith(r))
						child.AddObstacle(DRect.Intersect(child.rect, r));
				return;
			}

			// split
			int newRows = 3;
			int newCols = 3;

			double[] vert = { rect.Left, r.Left, r.Right, rect.Right };
			for (int i = -1; i <= 1; i++)
				if (FP.Equal(vert[i + 1], vert[i + 2]))
					newCols--;

			double[] hor = { rect.Top, r.Top, r.Bottom, rect.Bottom };
			for (int i = -1; i <= 1; i++)
				if (FP.Equal(hor[i + 1], hor[i + 2]))
					newRows--;

			// The obstacle cell's index is 0 when r shares this tile's top or left edge and 1
			// otherwise; the loops shift every cell by the same offset so the grid stays dense.
			int deltaTop = FP.Equal(hor[0], hor[1]) ? 0 : 1;
			int deltaLeft = FP.Equal(vert[0], vert[1]) ? 0 : 1;
			children = new Tile[newRows, newCols];

			for (int dy = -1; dy <= 1; dy++)
				if (!FP.Equal(hor[dy + 1], hor[dy + 2]))
				{
					for (int dx = -1; dx <= 1; dx++)
						if (!FP.Equal(vert[dx + 1], vert[dx + 2]))
							children[deltaTop + dy, deltaLeft + dx] =
								new Tile(vert[dx + 1], hor[dy + 1],
									vert[dx + 2], hor[dy + 2]);
				}

			// This cell spans exactly r. It is created as a leaf, so setting the flag directly is
			// enough.
			children[deltaTop, deltaLeft].Obstacle = true;
		}

		/// <summary>
		/// Appends leaves depth-first in row-major order; the caller supplies and owns the list.
		/// </summary>
		public void GetLeaves(List<Tile> leaves)
		{
			if (children != null)
			{
				foreach (Tile child in children)
					child.GetLeaves(leaves);
			}
			else leaves.Add(this);
		}

		/// <summary>
		/// Removed tiles are filled with a fixed colour instead of the brush. Internal nodes are
		/// filled before their children draw on top, and only leaves get an outline.
		/// </summary>
		public void Draw(DrawingContext graphics, Pen pen, Brush brush)
		{
			if (!removed)
			{
				graphics.DrawRectangle(brush, null, rect.ToRectangleF());
				if (children == null)
					GraphicsEx.DrawRectangle(graphics, pen, rect.ToRectangleF());
			}
			else
				graphics.DrawRectangle(Brushes.AliceBlue, null, rect.ToRectangleF());

			if (children != null)
			{
				foreach (Tile child in children)
					child.Draw(graphics, pen, brush);
				return;
			}

			// Only leaves reach this point, so ids are drawn once per visible cell at its top-left
			// corner.
			FormattedText text = new FormattedText(id.ToString(),
				System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
				new Typeface("Arial"), 8, Brushes.Black);

			graphics.DrawText(text, new Point(rect.Left, rect.Top));
		}

		/// <summary>
		/// Must run on the root after all obstacles are added. It resets neighbors at every level,
		/// so links made earlier, including by Merge, are discarded for tiles in the tree.
		/// </summary>
		public void UpdateNeighborLists()
		{
			neighbors = new TileAdjacency();

			if (children == null)
			{
				// leaf tile
				outerLeaves = new TileAdjacency(this);
				return;
			}
			else
			{
				// process children recursively
				foreach (Tile child in children)
					child.UpdateNeighborLists();
			}

			// collect outer leaves of this tile
			outerLeaves = new TileAdjacency();
			// Leaves on each outer side come only from the border row or column of children, kept
			// in grid order.
			int rows = children.GetLength(0);
			int cols = children.GetLength(1);

			for (int i = 0; i < rows; i++)
				outerLeaves.left.AddRange(children[i, 0].outerLeaves.left);

			for (int i = 0; i < cols; i++)
				outerLeaves.top.AddRange(children[0, i].outerLeaves.top);

			for (int i = 0; i < rows; i++)
				outerLeaves.right.AddRange(children[i, cols - 1].outerLeaves.right);

			for (int i = 0; i < cols; i++)
				outerLeaves.bottom.AddRange(children[rows - 1, i].outerLeaves.bottom);

			// match neighbor tiles
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					if (j < cols - 1)
						MatchNeighbors(
							children[i, j].outerLeaves.right, 
							children[i, j + 1].outerLeaves.left,
							GetB, SetLeftRightNeighbors);

					if (i < rows - 1)
						MatchNeighbors(
							children[i, j].outerLeaves.bottom, 
							children[i + 1 , j].outerLeaves.top,
							GetR, SetTopBottomNeighbors);
				}
			}
		}

		/// <summary>
		/// Walks two position-ordered lists of leaves along a shared edge, linking the current pair
		/// and then advancing whichever list's tile ends first, or both if they end together. For
		/// example, left tiles ending at y=3, 7, 10 and right tiles ending at 5, 10 give the links
		/// a-d, b-d, b-e, c-e.
		/// </summary>
		private void MatchNeighbors(
			List<Tile> tiles1, List<Tile> tiles2,
			GetPosition getEnd, SetNeighbors setNeighbors)
		{
			int idx1 = 0, idx2 = 0;
			while (idx1 < tiles1.Count && idx2 < tiles2.Count)
			{
				Tile tile1 = tiles1[idx1];
				Tile tile2 = tiles2[idx2];
				setNeighbors(tile1, tile2);

				double end1 = getEnd(tile1);
				double end2 = getEnd(tile2);

				if (end1 <= end2)
					idx1++;

				if (end1 >= end2)
					idx2++;
			}
		}

		// returns point pair that defines the shared side with given neighbor
		internal DPoint[] GetSharedRange(Tile other)
		{
			// Sides are tested in the order right, left, bottom, top; the first side that lines up
			// decides the result.
			if (FP.Equal(rect.Right, other.rect.Left))
			{
				double[] range = IntersectRanges(
					rect.Top, rect.Bottom, other.rect.Top, other.rect.Bottom);
				if (range == null)
					return null;
				return new DPoint[]
					{
						new DPoint(rect.Right, range[0]), 
						new DPoint(rect.Right, range[1])
					};
			}
			else if (FP.Equal(rect.Left, other.rect.Right))
			{
				double[] range = IntersectRanges(
					rect.Top, rect.Bottom, other.rect.Top, other.rect.Bottom);
				if (range == null)
					return null;
				return new DPoint[]
					{
						new DPoint(rect.Left, range[0]), 
						new DPoint(rect.Left, range[1])
					};
			}
			else if (FP.Equal(rect.Bottom, other.rect.Top))
			{
				double[] range = IntersectRanges(
					rect.Left, rect.Right, other.rect.Left, other.rect.Right);
				if (range == null)
					return null;
				return new DPoint[]
					{
						new DPoint(range[0], rect.Bottom), 
						new DPoint(range[1], rect.Bottom)
					};
			}
			else if (FP.Equal(rect.Top, other.rect.Bottom))
			{
				double[] range = IntersectRanges(
					rect.Left, rect.Right, other.rect.Left, other.rect.Right);
				if (range == null)
					return null;
				return new DPoint[]
					{
						new DPoint(range[0], rect.Top), 
						new DPoint(range[1], rect.Top)
					};
			}
			else
				return null;
		}

		/// <summary>
		/// Treats the ranges as open, so touching ends do not count. For example, (0,5) and (5,8)
		/// give null, while (0,5) and (3,8) give [3,5].
		/// </summary>
		internal static double[] IntersectRanges(double s1, double e1, double s2, double e2)
		{
			if (s1 >= e2)	// no intersection
				return null;
			if (s2 >= e1)
				return null;

			return new double[]
				{
					Math.Max(s1, s2),
					Math.Min(e1, e2)
				};
		}

		static double GetL(Tile tile)
		{
			return tile.rect.Left;
		}

		static double GetT(Tile tile)
		{
			return tile.rect.Top;
		}

		static double GetR(Tile tile)
		{
			return tile.rect.Right;
		}

		static double GetB(Tile tile)
		{
			return tile.rect.Bottom;
		}

		/// <summary>
		/// tile1 is the upper tile. The Contains checks keep each list free of duplicates, which
		/// lets Replace stop at the first match.
		/// </summary>
		static void SetTopBottomNeighbors(Tile tile1, Tile tile2)
		{
			if (!tile1.neighbors.bottom.Contains(tile2))
				tile1.neighbors.bottom.Add(tile2);

			if (!tile2.neighbors.top.Contains(tile1))
				tile2.neighbors.top.Add(tile1);
		}

		static void SetLeftRightNeighbors(Tile tile1, Tile tile2)
		{
			if (!tile1.neighbors.right.Contains(tile2))
				tile1.neighbors.right.Add(tile2);

			if (!tile2.neighbors.left.Contains(tile1))
				tile2.neighbors.left.Add(tile1);
		}

		/// <summary>
		/// Descends to the leaf whose rect contains the point, or returns null if no child contains
		/// it. The leaf is then resolved through Get to its latest merged replacement.
		/// </summary>
		public Tile GetTile(DPoint point)
		{
			if (children != null)
			{
				foreach (Tile child in children)
					if (child.DRect.Contains(point))
						return child.GetTile(point);
				return null;
			}
			else return Get();
		}

		/// <summary>
		/// Checks each side in turn. A side is taken only if it is strictly closer than the best so
		/// far and has a neighbor spanning the point's coordinate there, so ties go to the earlier
		/// side. With no match the result is null and alignedPoint stays equal to point.
		/// </summary>
		public Tile GetNearestNeighbor(DPoint point, out DPoint alignedPoint)
		{
			Tile result = null;
			double minDist = double.MaxValue;
			alignedPoint = point;

			// check left
			if (Math.Abs(point.X - rect.Left) < minDist)
				foreach (Tile left in neighbors.left)
					if (left.rect.Top <= point.Y && left.rect.Bottom >= point.Y)
					{
						result = left;
						minDist = Math.Abs(point.X - rect.Left);
						alignedPoint = new DPoint(rect.Left, point.Y);
						break;
					}

			// check right
			if (Math.Abs(point.X - rect.Right) < minDist)
				foreach (Tile right in neighbors.right)
					if (right.rect.Top <= point.Y && right.rect.Bottom >= point.Y)
					{
						result = right;
						minDist = Math.Abs(point.X - rect.Right);
						alignedPoint = new DPoint(rect.Right, point.Y);
						break;
					}

			// check top
			if (Math.Abs(point.Y - rect.Top) < minDist)
				foreach (Tile top in neighbors.top)
					if (top.rect.Left <= point.X && top.rect.Right >= point.X)
					{
						result = top;
						minDist = Math.Abs(point.Y - rect.Top);
						alignedPoint = new DPoint(point.X, rect.Top);
						break;
					}

			// check bottom
			if (Math.Abs(point.Y - rect.Bottom) < minDist)
				foreach (Tile bottom in neighbors.bottom)
					if (bottom.rect.Left <= point.X && bottom.rect.Right >= point.X)
					{
						result = bottom;
						minDist = Math.Abs(point.Y - rect.Bottom);
						alignedPoint = new DPoint(point.X, rect.Bottom);
						break;
					}

			return result;
		}

		/// <summary>
		/// The step from borderPoint to nextPoint picks horizontal or vertical. borderPoint must
		/// lie on the matching side of rect, and the span tests include endpoints, so at a corner
		/// the first listed neighbor wins.
		/// </summary>
		public Tile GetNeighbor(DPoint borderPoint, DPoint nextPoint)
		{
			// check horizontal neighbors
			if (FP.Equal(borderPoint.Y, nextPoint.Y))
			{
				if (FP.Equal(borderPoint.X, rect.Left))
					foreach (Tile left in neighbors.left)
						if (left.rect.Top <= borderPoint.Y &&
							left.rect.Bottom >= borderPoint.Y)
							return left;

				if (FP.Equal(borderPoint.X, rect.Right))
					foreach (Tile right in neighbors.right)
						if (right.rect.Top <= borderPoint.Y &&
							right.rect.Bottom >= borderPoint.Y)
							return right;
			}

			// check vertical neighbors
			if (FP.Equal(borderPoint.X, nextPoint.X))
			{
				if (FP.Equal(borderPoint.Y, rect.Top))
					foreach (Tile top in neighbors.top)
						if (top.rect.Left <= borderPoint.X &&
							top.rect.Right >= borderPoint.X)
							return top;

				if (FP.Equal(borderPoint.Y, rect.Bottom))
					foreach (Tile bottom in neighbors.bottom)
						if (bottom.rect.Left <= borderPoint.X &&
							bottom.rect.Right >= borderPoint.X)
							return bottom;
			}

			return null;
		}

		/// <summary>
		/// Only the signs of dx and dy matter. A diagonal step or a zero step returns null.
		/// </summary>
		public Tile GetNeighbor(DPoint internalPoint, int dx, int dy)
		{
			// check horizontal neighbors
			if (dy == 0)
			{
				if (dx < 0)
					foreach (Tile left in neighbors.left)
						if (left.rect.Top <= internalPoint.Y &&
							left.rect.Bottom >= internalPoint.Y)
							return left;

				if (dx > 0)
					foreach (Tile right in neighbors.right)
						if (right.rect.Top <= internalPoint.Y &&
							right.rect.Bottom >= internalPoint.Y)
							return right;
			}

			// check vertical neighbors
			if (dx == 0)
			{
				if (dy < 0)
					foreach (Tile top in neighbors.top)
						if (top.rect.Left <= internalPoint.X &&
							top.rect.Right >= internalPoint.X)
							return top;

				if (dy > 0)
					foreach (Tile bottom in neighbors.bottom)
						if (bottom.rect.Left <= internalPoint.X &&
							bottom.rect.Right >= internalPoint.X)
							return bottom;
			}

			return null;
		}

		/// <summary>
		/// Projects the point onto the nearest side, preferring left, right, top, bottom on ties.
		/// For example, in rect (0,0,10,10), point (3,8) has distances 3, 7, 8 and 2, giving
		/// (3,10).
		/// </summary>
		public DPoint AlignPoint(DPoint point)
		{
			double minDist = double.MaxValue;
			DPoint result = point;

			if (Math.Abs(point.X - rect.Left) < minDist)
			{
				minDist = Math.Abs(point.X - rect.Left);
				result = new DPoint(rect.Left, point.Y);
			}

			if (Math.Abs(point.X - rect.Right) < minDist)
			{
				minDist = Math.Abs(point.X - rect.Right);
				result = new DPoint(rect.Right, point.Y);
			}

			if (Math.Abs(point.Y - rect.Top) < minDist)
			{
				minDist = Math.Abs(point.Y - rect.Top);
				result = new DPoint(point.X, rect.Top);
			}

			if (Math.Abs(point.Y - rect.Bottom) < minDist)
			{
				minDist = Math.Abs(point.Y - rect.Bottom);
				result = new DPoint(point.X, rect.Bottom);
			}

			return result;
		}

		/// <summary>
		/// tile1 must be left of or above tile2, otherwise the adjacency tests fail and it throws.
		/// Both tiles must share the same obstacle flag.
		/// </summary>
		public static Tile Merge(Tile tile1, Tile tile2)
		{
			if (tile1.obstacle != tile2.obstacle)
				throw new ArgumentException("Obstacle values differ in Tile.Merge!");

			// Takes the bounding union of both rects and starts fresh neighbor lists; the old
			// tiles are not changed geometrically.
			Tile merged = new Tile(DRect.Union(tile1.rect, tile2.rect));
			merged.obstacle = tile1.obstacle;
			merged.neighbors = new TileAdjacency();

			if (FP.Equal(tile1.rect.Right, tile2.rect.Left))
			{
				merged.neighbors.left.AddRange(tile1.neighbors.left);
				merged.neighbors.right.AddRange(tile2.neighbors.right);

				merged.neighbors.top.AddRange(tile1.neighbors.top);
				merged.neighbors.top.AddRange(tile2.neighbors.top);
				// A tile above both parts appears in both lists. Deduplicating keeps the first
				// occurrence, so left-to-right order survives.
				merged.neighbors.top = RemoveDuplicates(merged.neighbors.top);

				merged.neighbors.bottom.AddRange(tile1.neighbors.bottom);
				merged.neighbors.bottom.AddRange(tile2.neighbors.bottom);
				merged.neighbors.bottom = RemoveDuplicates(merged.neighbors.bottom);

				foreach (Tile left in merged.neighbors.left)
					Replace(left.neighbors.right, tile1, merged);

				foreach (Tile right in merged.neighbors.right)
					Replace(right.neighbors.left, tile2, merged);

				// Back-references are redirected to the merged tile. A neighbor spanning both
				// parts would then hold merged twice, hence the deduplication.
				foreach (Tile top in merged.neighbors.top)
				{
					Replace(top.neighbors.bottom, tile1, merged);
					Replace(top.neighbors.bottom, tile2, merged);
					top.neighbors.bottom = RemoveDuplicates(top.neighbors.bottom);
				}

				foreach (Tile bottom in merged.neighbors.bottom)
				{
					Replace(bottom.neighbors.top, tile1, merged);
					Replace(bottom.neighbors.top, tile2, merged);
					bottom.neighbors.top = RemoveDuplicates(bottom.neighbors.top);
				}
			}
			else if (FP.Equal(tile1.rect.Bottom, tile2.rect.Top))
			{
				merged.neighbors.top.AddRange(tile1.neighbors.top);
				merged.neighbors.bottom.AddRange(tile2.neighbors.bottom);

				merged.neighbors.left.AddRange(tile1.neighbors.left);
				merged.neighbors.left.AddRange(tile2.neighbors.left);
				merged.neighbors.left = RemoveDuplicates(merged.neighbors.left);

				merged.neighbors.right.AddRange(tile1.neighbors.right);
				merged.neighbors.right.AddRange(tile2.neighbors.right);
				merged.neighbors.right = RemoveDuplicates(merged.neighbors.right);

				foreach (Tile top in merged.neighbors.top)
					Replace(top.neighbors.bottom, tile1, merged);

				foreach (Tile bottom in merged.neighbors.bottom)
					Replace(bottom.neighbors.top, tile2, merged);

				foreach (Tile left in merged.neighbors.left)
				{
					Replace(left.neighbors.right, tile1, merged);
					Replace(left.neighbors.right, tile2, merged);
					left.neighbors.right = RemoveDuplicates(left.neighbors.right);
				}

				foreach (Tile right in merged.neighbors.right)
				{
					Replace(right.neighbors.left, tile1, merged);
					Replace(right.neighbors.left, tile2, merged);
					right.neighbors.left = RemoveDuplicates(right.neighbors.left);
				}
			}
			else
				throw new ArgumentException("non-adjacent tiles in Tile.Merge!");

			// The old tiles stay in the tree but are forwarded, so GetTile and Get reach the
			// merged tile.
			tile1.removed = true;
			tile1.replacement = merged;
			tile2.removed = true;
			tile2.replacement = merged;
			return merged;
		}

		/// <summary>
		/// Returns a new list in first-occurrence order; the Contains check makes it quadratic in
		/// list length.
		/// </summary>
		static List<Tile> RemoveDuplicates(List<Tile> list)
		{
			List<Tile> result = new List<Tile>();
			foreach (Tile tile in list)
				if (!result.Contains(tile))
					result.Add(tile);

			return result;
		}

		/// <summary>
		/// Replaces only the first match in place; lists built by the Set methods hold each tile
		/// once.
		/// </summary>
		static void Replace(List<Tile> list, Tile tile, Tile replacement)
		{
			for (int i = 0; i < list.Count; i++)
				if (list[i] == tile)
				{
					list[i] = replacement;
					break;
				}
		}

		/// <summary>
		/// True for any of the four corners, within FP tolerance.
		/// </summary>
		public bool IsCorner(DPoint point)
		{
			return IsTopCorner(point) || IsBottomCorner(point);
		}

		public bool IsTopCorner(DPoint point)
		{
			return FP.Equal(point.Y, rect.Top) &&
				(FP.Equal(point.X, rect.Left) ||
				FP.Equal(point.X, rect.Right));
		}

		public bool IsBottomCorner(DPoint point)
		{
			return FP.Equal(point.Y, rect.Bottom) &&
				(FP.Equal(point.X, rect.Left) ||
				FP.Equal(point.X, rect.Right));
		}

		public bool Obstacle
		{
			get { return obstacle; }
			set { obstacle = value; }
		}

		public bool Removed
		{
			get { return removed; }
			set { removed = value; }
		}

		public TileAdjacency Neighbors => neighbors;

		public override string ToString()
		{
			return id.ToString();
		}

		/// <summary>
		/// Recursively follows replacement links, so a tile merged several times resolves to the
		/// last merged tile.
		/// </summary>
		public Tile Get()
		{
			if (replacement == null)
				return this;
			return replacement.Get();
		}
	}
}
