/*
 * Splits a rectangle into a tree of tiles around obstacle rectangles, links the leaf tiles to the
 * leaves they touch on each side, and answers lookups over that graph. AddObstacle cuts a leaf
 * into a grid of up to 3×3 cells, one of which covers the obstacle. After the obstacles are added,
 * UpdateNeighborLists on the root fills the per-side neighbor lists bottom-up from the children's
 * border leaves. GetTile, GetNearestNeighbor, the GetNeighbor overloads and AlignPoint then search
 * those leaves or project points onto their edges. Merge fuses two adjacent leaves, rewires their
 * neighbors' back-links and leaves a replacement chain that Get follows to the surviving tile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming
{
	internal class Tile
	{
		private DRect rect;
		/// <summary>
		/// Null for a leaf; otherwise a rows×cols grid of at most 3×3, stored top to bottom and
		/// left to right, with no zero-size cells.
		/// </summary>
		private Tile[,] children;
		private bool obstacle;
		/// <summary>
		/// Per-side lists of adjacent leaves. It is null until UpdateNeighborLists or Merge sets
		/// it, and inner tiles get empty lists, so the neighbor lookups below need it filled first.
		/// </summary>
		private TileAdjacency neighbors;

		// list of leaves on the outer border of the tile
		private TileAdjacency outerLeaves;

		/// <summary>
		/// Taken from the static lastId counter by both constructors, so ids follow creation order;
		/// ToString prints only this id.
		/// </summary>
		internal int id;
		private static int lastId;

		private bool removed;
		/// <summary>
		/// Set by Merge on both inputs; Get follows these links to the tile that finally replaced
		/// this one.
		/// </summary>
		internal Tile replacement;

		public Tile(double l, double t, double r, double b)
		{
			rect = new DRect(l, t, r, b);
			this.id = lastId++;
		}

		public Tile(DRect rect)
		{
			this.rect = rect;
			this.id = lastId++;
		}

		public DRect DRect
		{
			get { return rect; }
		}

		public void AddObstacle(DRect r)
		{
			// A tile already marked as obstacle absorbs any further obstacle, and an empty
			// rectangle changes nothing.
			if (obstacle || r.IsEmpty)
				return;

			// When r equals the tile's rect, the tile becomes an obstacle leaf and discards any
			// earlier subdivision.
			if (rect == r)
			{
				obstacle = true;
				children = null;
				return;
			}

			// Inner tile: the obstacle is clipped to each overlapping child, so every recursive
			// call gets an r inside that child's rect.
			if (children != null)
			{
				foreach (Tile t in children)
				{
					if (t.rect.IntersectsWith(r))
						t.AddObstacle(DRect.Intersect(t.rect, r));
				}
			}
			else
			{
				// column widths:
				// 1st column is left of r, it may have zero width
				// 2nd column is the r column
				// 3rd column is right of r, it may have zero width

				int cols = 3;
				int rows = 3;

				// x holds the four column boundaries; a coinciding pair marks a zero-width column
				// that is not created. Example: rect (0,0,10,10) and r (0,4,5,6) give x =
				// {0,0,5,10}, so cols = 2, and y = {0,4,6,10}, so rows = 3.
				double[] x = new double[4] { rect.Left, r.Left, r.Right, rect.Right };
				for (int i = -1; i < 2; ++i) if (FP.Equal(x[i + 1], x[i + 2])) cols--;

				double[] y = new double[4] { rect.Top, r.Top, r.Bottom, rect.Bottom };
				for (int i = -1; i < 2; ++i) if (FP.Equal(y[i + 1], y[i + 2])) rows--;

				// firstRow and firstCol are the grid indexes of r's band: 0 when r starts at the
				// tile's top or left edge, since no band precedes it, else 1. In the example
				// firstRow = 1 and firstCol = 0.
				int firstRow = FP.Equal(y[0], y[1]) ? 0 : 1;
				int firstCol = FP.Equal(x[0], x[1]) ? 0 : 1;

				children = new Tile[rows, cols];
				// i and j run -1, 0, 1 for the bands before, at and after r; adding firstRow or
				// firstCol packs them into indexes, and skipped zero bands get none, so the
				// example fills a 3×2 grid whose cell [1,0] is (0,4,5,6).
				for (int i = -1; i < 2; ++i)
				{
					if (FP.Equal(y[i + 1], y[i + 2])) continue;

					for (int j = -1; j < 2; ++j)
					{
						if (FP.Equal(x[j + 1], x[j + 2])) continue;

						children[firstRow + i, firstCol + j] = new Tile(
							x[j + 1], y[i + 1], x[j + 2], y[i + 2]);
					}
				}
				// The cell at r's band is flagged directly rather than through AddObstacle, so it
				// stays a leaf.
				children[firstRow, firstCol].Obstacle = true;
			}
		}

		// fills a list with all leaves in the tile
		public void GetLeaves(List<Tile> leaves)
		{
			// Depth-first, with children visited in row-major order; only leaves are added.
			if (children != null)
			{
				foreach (Tile child in children)
				{
					child.GetLeaves(leaves);
				}
			}
			else
			{
				leaves.Add(this);
			}
		}

		// This method resets neigbors list for all inner tiles and leaves
		// in the tile. Not nice code !
		public void UpdateNeighborLists()
		{
			// current tile and all children
			neighbors = new TileAdjacency();

			// Clearing neighbors first drops links from an earlier run or from Merge. A leaf's
			// links are refilled only by its ancestors' MatchNeighbors calls, so leaves in
			// different subtrees are linked only when this runs on the common ancestor, normally
			// the root.
			if (children == null)
			{
				// A leaf forms its own border on all four sides.
				outerLeaves = new TileAdjacency(this);
			}
			else
			{
				// Children go first so their outerLeaves are ready for the aggregation below.
				foreach (Tile child in children)
					child.UpdateNeighborLists();

				// outer leaves of the current tile
				outerLeaves = new TileAdjacency();
				int rows = children.GetLength(0);
				int cols = children.GetLength(1);

				// left border of the tile consists of left borders of
				// left border tiles
				for (int r = 0; r < rows; ++r)
					outerLeaves.left.AddRange(children[r, 0].outerLeaves.left);

				// top border of the tile consists of top borders of
				// top border tiles
				for (int c = 0; c < cols; ++c)
					outerLeaves.top.AddRange(children[0, c].outerLeaves.top);

				// right border of the tile consists of right borders of
				// right border tiles
				for (int r = 0; r < rows; ++r)
					outerLeaves.right.AddRange(
						children[r, cols - 1].outerLeaves.right);

				// bottom border of the tile consists of bottom borders of
				// bottom border tiles
				for (int c = 0; c < cols; ++c)
					outerLeaves.bottom.AddRange(
						children[rows - 1, c].outerLeaves.bottom);

				// Each internal grid edge is matched once: the right edge of [row,col] against the
				// left edge of [row,col+1], and its bottom against the top of the cell below.
				// Vertical edges are walked by bottom coordinate and horizontal edges by right
				// coordinate.
				for (int row = 0; row < rows; ++row)
				{
					for (int col = 0; col < cols; ++col)
					{
						// consider right neighbors of tile[row, col]
						if (col < cols - 1)
						{
							MatchNeighbors(
								children[row, col].outerLeaves.right,
								children[row, col + 1].outerLeaves.left,
								new GetPosition(GetB),
								new SetNeighbors(SetLeftRightNeighbors));
						}
						// consider bottom neighbors of tile[row, col]
						if (row < rows - 1)
						{
							MatchNeighbors(
								children[row, col].outerLeaves.bottom,
								children[row + 1, col].outerLeaves.top,
								new GetPosition(GetR),
								new SetNeighbors(SetTopBottomNeighbors));
						}
					}
				}
			}
		}

		// Consider two lists of tiles...
		private void MatchNeighbors(
			List<Tile> tiles1, List<Tile> tiles2,
			GetPosition getEnd, SetNeighbors setNeighbors)
		{
			// Two-pointer sweep along one shared edge; both lists must start at the same point and
			// be sorted by end coordinate. Each visited pair is linked, then the list whose tile
			// ends first advances, or both do when the ends are equal. Example: ends {3,10}
			// against {5,10} link (a1,b1), (a2,b1) and (a2,b2).
			int i = 0;
			int k = 0;

			while (i < tiles1.Count && k < tiles2.Count)
			{
				Tile t1 = tiles1[i];
				Tile t2 = tiles2[k];

				setNeighbors(t1, t2);

				double end1 = getEnd(t1);
				double end2 = getEnd(t2);

				// Equal ends advance both lists, so two tiles that only meet at a point are not
				// linked.
				if (end1 <= end2) i++;
				if (end1 >= end2) k++;
			}
		}

		// Returns the range of locations (location1, location2), they
		// located at (range.x, range.y) and (range.width, range.height),
		// can communicate. Only if that range is not empty!
		internal DPoint[] GetSharedRange(Tile other)
		{
			// The sides are tested in the order right, left, bottom, top, and only the first
			// coinciding edge is tried. Example: (0,0,5,5) against (5,3,8,9) overlaps on y 3 to 5
			// and gives (5,3) and (5,5).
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
			else return null;
		}

		// Returns the intersection of two ranges, (s1, e1) and (s2, e2).
		internal static double[] IntersectRanges(
			double s1, double e1, double s2, double e2)
		{
			// Ranges that only touch or do not overlap give null, so contact at a single corner is
			// not shared; otherwise the result is [larger start, smaller end].
			if (s1 >= e2) return null;
			if (s2 >= e1) return null;

			return new double[] { Math.Max(s1, s2), Math.Min(e1, e2) };
		}

		private static double GetL(Tile tile) { return tile.rect.Left; }
		private static double GetT(Tile tile) { return tile.rect.Top; }
		/// <summary>
		/// GetR and GetB supply the end coordinate MatchNeighbors compares, for horizontal and
		/// vertical edges respectively.
		/// </summary>
		private static double GetR(Tile tile) { return tile.rect.Right; }
		private static double GetB(Tile tile) { return tile.rect.Bottom; }

		/// <summary>
		/// Links both directions with tile1 above tile2; the Contains checks keep any pair in each
		/// list at most once.
		/// </summary>
		private static void SetTopBottomNeighbors(Tile tile1, Tile tile2)
		{
			if (!tile1.neighbors.bottom.Contains(tile2))
				tile1.neighbors.bottom.Add(tile2);
			if (!tile2.neighbors.top.Contains(tile1))
				tile2.neighbors.top.Add(tile1);
		}

		/// <summary>
		/// Links both directions with tile1 left of tile2, again at most once per list.
		/// </summary>
		private static void SetLeftRightNeighbors(Tile tile1, Tile tile2)
		{
			if (!tile1.neighbors.right.Contains(tile2))
				tile1.neighbors.right.Add(tile2);
			if (!tile2.neighbors.left.Contains(tile1))
				tile2.neighbors.left.Add(tile1);
		}

		public Tile GetTile(DPoint point)
		{
			// Descends into the first child, in row-major order, whose rect contains the point;
			// null if none does. A leaf answers through Get, so a merged-away leaf yields the tile
			// that replaced it.
			if (children != null)
			{
				foreach (Tile tile in children)
				{
					if (tile.DRect.Contains(point))
						return tile.GetTile(point);
				}
				return null;
			}
			else return Get();
		}

		// Any leaf tile is considered as terminal for my purpose. GetTile
		// and GetNearestNeighbor methods perform top-down search instead
		// of more usual bottom-up e.g. Looks along the lines of the 
		// 'AlignPoint' method
		public Tile GetNearestNeighbor(DPoint point, out DPoint alignedPoint)
		{
			// Sides are tried in the order left, right, top, bottom. A side is tried only if it is
			// strictly closer than the best so far, and it counts only if a neighbor there spans
			// the point's other coordinate (bounds inclusive). Example: rect (0,0,10,10), point
			// (2,7): left at distance 2 wins with (0,7) if a left neighbor spans y = 7; otherwise
			// bottom at distance 3 can win. No match returns null with alignedPoint = point.
			Tile tile = null;
			double minDist = double.MaxValue;

			alignedPoint = point;

			if (Math.Abs(point.X - rect.Left) < minDist)
			{
				foreach (Tile t in neighbors.left)
				{
					Tile child = t;
					if (child.rect.Top <= point.Y &&
						child.rect.Bottom >= point.Y)
					{
						tile = child;
						minDist = Math.Abs(point.X - rect.Left);
						alignedPoint = new DPoint(rect.Left, point.Y);
						break;
					}
				}
			}

			if (Math.Abs(point.X - rect.Right) < minDist)
			{
				foreach (Tile t in neighbors.right)
				{
					Tile child = t;
					if (child.rect.Top <= point.Y &&
						child.rect.Bottom >= point.Y)
					{
						tile = child;
						minDist = Math.Abs(point.X - rect.Right);
						alignedPoint = new DPoint(rect.Right, point.Y);
						break;
					}
				}
			}

			if (Math.Abs(point.Y - rect.Top) < minDist)
			{
				foreach (Tile t in neighbors.top)
				{
					Tile child = t;
					if (child.rect.Left <= point.X &&
						child.rect.Right >= point.X)
					{
						tile = child;
						minDist = Math.Abs(point.Y - rect.Top);
						alignedPoint = new DPoint(point.X, rect.Top);
						break;
					}
				}
			}

			if (Math.Abs(point.Y - rect.Bottom) < minDist)
			{
				foreach (Tile t in neighbors.bottom)
				{
					Tile child = t;
					if (child.rect.Left <= point.X &&
						child.rect.Right >= point.X)
					{
						tile = child;
						minDist = Math.Abs(point.Y - rect.Bottom);
						alignedPoint = new DPoint(point.X, rect.Bottom);
						break;
					}
				}
			}

			return tile;
		}

		// used in MakePath when it encounters a border point between
		// borderPoint and nextPoint points
		public Tile GetNeighbor(DPoint borderPoint, DPoint nextPoint)
		{
			// A horizontal step looks across whichever left or right edge holds borderPoint, and a
			// vertical step across the top or bottom edge; nextPoint sets only the axis, not the
			// side. The first neighbor spanning the point wins, so at a point shared by two
			// neighbors the list order decides.
			if (FP.Equal(borderPoint.Y, nextPoint.Y))
			{
				if (FP.Equal(borderPoint.X, rect.Left))
				{
					foreach (Tile t in neighbors.left)
					{
						Tile child = t;
						if (child.rect.Top <= borderPoint.Y &&
							child.rect.Bottom >= borderPoint.Y)
						{
							return child;
						}
					}
				}
				if (FP.Equal(borderPoint.X, rect.Right))
				{
					foreach (Tile t in neighbors.right)
					{
						Tile child = t;
						if (child.rect.Top <= borderPoint.Y &&
							child.rect.Bottom >= borderPoint.Y)
						{
							return child;
						}
					}
				}
			}
			
			if (FP.Equal(borderPoint.X, nextPoint.X))
			{
				if (FP.Equal(borderPoint.Y, rect.Top))
				{
					foreach (Tile t in neighbors.top)
					{
						Tile child = t;
						if (child.rect.Left <= borderPoint.X &&
							child.rect.Right >= borderPoint.X)
						{
							return child;
						}
					}
				}
				if (FP.Equal(borderPoint.Y, rect.Bottom))
				{
					foreach (Tile t in neighbors.bottom)
					{
						Tile child = t;
						if (child.rect.Left <= borderPoint.X &&
							child.rect.Right >= borderPoint.X)
						{
							return child;
						}
					}
				}
			}

			// Reached when the point lies on no matching edge or no neighbor spans it; the
			// assertion fails in debug builds, and otherwise the method returns null.
			Debug.Assert(false);
			return null;
		}

		public Tile GetNeighbor(DPoint internalPoint, int dx, int dy)
		{
			// Only axis-aligned moves are handled: the sign of dx or dy picks the side, and the
			// neighbor spanning internalPoint's other coordinate is returned.
			if (dy == 0)
			{
				if (dx < 0)
				{
					foreach (Tile t in neighbors.left)
					{
						Tile child = t;
						if (child.rect.Top <= internalPoint.Y &&
							child.rect.Bottom >= internalPoint.Y)
						{
							return child;
						}
					}
				}
				if (dx > 0)
				{
					foreach (Tile t in neighbors.right)
					{
						Tile child = t;
						if (child.rect.Top <= internalPoint.Y &&
							child.rect.Bottom >= internalPoint.Y)
						{
							return child;
						}
					}
				}
			}
			
			if (dx == 0)
			{
				if (dy < 0)
				{
					foreach (Tile t in neighbors.top)
					{
						Tile child = t;
						if (child.rect.Left <= internalPoint.X &&
							child.rect.Right >= internalPoint.X)
						{
							return child;
						}
					}
				}
				if (dy > 0)
				{
					foreach (Tile t in neighbors.bottom)
					{
						Tile child = t;
						if (child.rect.Left <= internalPoint.X &&
							child.rect.Right >= internalPoint.X)
						{
							return child;
						}
					}
				}
			}

			// Also reached for a zero or diagonal direction.
			Debug.Assert(false);
			return null;
		}

		public DPoint AlignPoint(DPoint point)
		{
			// Projects the point onto the nearest edge and keeps the other coordinate; on a tie
			// the side checked first wins (left, right, top, bottom). Example: rect (0,0,10,10),
			// point (3,4) has distances 3, 7, 4, 6 and gives (0,4). Neighbors are not consulted.
			double minDist = double.MaxValue;
			DPoint alignedPoint = point;

			if (Math.Abs(point.X - rect.Left) < minDist)
			{
				minDist = Math.Abs(point.X - rect.Left);
				alignedPoint = new DPoint(rect.Left, point.Y);
			}
			if (Math.Abs(point.X - rect.Right) < minDist)
			{
				minDist = Math.Abs(point.X - rect.Right);
				alignedPoint = new DPoint(rect.Right, point.Y);
			}
			if (Math.Abs(point.Y - rect.Top) < minDist)
			{
				minDist = Math.Abs(point.Y - rect.Top);
				alignedPoint = new DPoint(point.X, rect.Top);
			}
			if (Math.Abs(point.Y - rect.Bottom) < minDist)
			{
				minDist = Math.Abs(point.Y - rect.Bottom);
				alignedPoint = new DPoint(point.X, rect.Bottom);
			}

			return alignedPoint;
		}

		private delegate double GetPosition(Tile tile);
		private delegate void SetNeighbors(Tile tile1, Tile tile2);

		// resulting tile will replace tile1 and tile2 - they'll not be removed
		public static Tile Merge(Tile tile1, Tile tile2)
		{
			// tile1 must be left of or above tile2, because only tile1.Right == tile2.Left or
			// tile1.Bottom == tile2.Top is accepted; swapped arguments reach the throw below.
			if (tile1.obstacle != tile2.obstacle)
				throw new ArgumentException(
					"Obstacle values differ in Tile.Merge!");

			// The result is a new leaf spanning the union of both rects, with no children or
			// outerLeaves.
			Tile merged = new Tile(IxvoTran.Diagramming.DRect.Union(
				tile1.rect, tile2.rect));

			merged.obstacle = tile1.obstacle;
			merged.neighbors = new TileAdjacency();

			// Side by side: the outer left neighbors come from tile1 and the outer right from
			// tile2; top and bottom neighbors of both are combined, keeping a leaf that touches
			// both only once.
			if (FP.Equal(tile1.rect.Right, tile2.rect.Left))
			{
				merged.neighbors.left.AddRange(tile1.neighbors.left);
				merged.neighbors.right.AddRange(tile2.neighbors.right);

				merged.neighbors.top.AddRange(tile1.neighbors.top);
				merged.neighbors.top.AddRange(tile2.neighbors.top);
				merged.neighbors.top = RemoveDuplicates(merged.neighbors.top);

				merged.neighbors.bottom.AddRange(tile1.neighbors.bottom);
				merged.neighbors.bottom.AddRange(tile2.neighbors.bottom);
				merged.neighbors.bottom =
					RemoveDuplicates(merged.neighbors.bottom);

				// Back-links are rewritten to point at merged. Replace changes only the first
				// match, and a top or bottom neighbor can list both tile1 and tile2, so merged may
				// appear twice there and is deduplicated.
				foreach (Tile tile in merged.neighbors.left)
					Replace(tile.neighbors.right, tile1, merged);
				
				foreach (Tile tile in merged.neighbors.right)
					Replace(tile.neighbors.left, tile2, merged);
				
				foreach (Tile tile in merged.neighbors.top)
				{
					Replace(tile.neighbors.bottom, tile1, merged);
					Replace(tile.neighbors.bottom, tile2, merged);
					tile.neighbors.bottom =
						RemoveDuplicates(tile.neighbors.bottom);
				}
				
				foreach (Tile tile in merged.neighbors.bottom)
				{
					Replace(tile.neighbors.top, tile1, merged);
					Replace(tile.neighbors.top, tile2, merged);
					tile.neighbors.top =
						RemoveDuplicates(tile.neighbors.top);
				}
			}
			else if (FP.Equal(tile1.rect.Bottom, tile2.rect.Top))
			{
				// Stacked: the mirror of the case above, with top from tile1, bottom from tile2,
				// and the left and right lists combined.
				merged.neighbors.top.AddRange(tile1.neighbors.top);
				merged.neighbors.bottom.AddRange(tile2.neighbors.bottom);

				merged.neighbors.left.AddRange(tile1.neighbors.left);
				merged.neighbors.left.AddRange(tile2.neighbors.left);
				merged.neighbors.left = RemoveDuplicates(merged.neighbors.left);

				merged.neighbors.right.AddRange(tile1.neighbors.right);
				merged.neighbors.right.AddRange(tile2.neighbors.right);
				merged.neighbors.right =
					RemoveDuplicates(merged.neighbors.right);

				foreach (Tile tile in merged.neighbors.top)
					Replace(tile.neighbors.bottom, tile1, merged);
				
				foreach (Tile tile in merged.neighbors.bottom)
					Replace(tile.neighbors.top, tile2, merged);

				foreach (Tile tile in merged.neighbors.left)
				{
					Replace(tile.neighbors.right, tile1, merged);
					Replace(tile.neighbors.right, tile2, merged);
					tile.neighbors.right =
						RemoveDuplicates(tile.neighbors.right);
				}
				
				foreach (Tile tile in merged.neighbors.right)
				{
					Replace(tile.neighbors.left, tile1, merged);
					Replace(tile.neighbors.left, tile2, merged);
					tile.neighbors.left =
						RemoveDuplicates(tile.neighbors.left);
				}
			}
			else
			{
				throw new ArgumentException(
					"non-adjacent tiles in Tile.Merge!");
			}

			// The inputs keep their own lists but are flagged removed, and Get on either now leads
			// to merged or whatever later replaces it.
			tile1.removed = true;
			tile1.replacement = merged;

			tile2.removed = true;
			tile2.replacement = merged;

			return merged;
		}

		/// <summary>
		/// Returns a new list in first-occurrence order; callers store it back into the field in
		/// place of the old list object.
		/// </summary>
		private static List<Tile> RemoveDuplicates(List<Tile> list)
		{
			List<Tile> checkedList = new List<Tile>();

			foreach (Tile tile in list)
				if (!checkedList.Contains(tile))
					checkedList.Add(tile);

			return checkedList;
		}

		private static void Replace(List<Tile> list, Tile tile, Tile replacement)
		{
			// Only the first occurrence is replaced, in place; with no match the list is
			// unchanged.
			for (int i = 0; i < list.Count; ++i)
				if (list[i] == tile)
				{
					list[i] = replacement;
					return;
				}
		}

		public bool IsCorner(DPoint point)
		{
			// True only when the point matches one of the four vertices under FP.Equal.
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
			set { obstacle = value; }
			get { return obstacle; }
		}

		public bool Removed
		{
			set { removed = value; }
			get { return removed; }
		}

		public TileAdjacency Neighbors
		{
			get { return neighbors; }
		}

		public override string ToString()
		{
			return this.id.ToString();
		}

		public Tile Get()
		{
			// Recurses through replacement links until it reaches a tile that has not been merged
			// away.
			if (replacement == null) return this;
			return replacement.Get();
		}
	}

	/// <summary>
	/// Four per-side tile lists, used both for a tile's neighbors and for the leaves on its outer
	/// border.
	/// </summary>
	internal class TileAdjacency
	{
		internal List<Tile> left, top, right, bottom;

		internal TileAdjacency()
		{
			left = new List<Tile>();
			top = new List<Tile>();
			right = new List<Tile>();
			bottom = new List<Tile>();
		}

		/// <summary>
		/// For a leaf, the tile itself forms the border on every side.
		/// </summary>
		internal TileAdjacency(Tile tile)
			: this()
		{
			left.Add(tile);
			top.Add(tile);
			right.Add(tile);
			bottom.Add(tile);
		}

		/// <summary>
		/// Concatenates the sides in the order left, top, right, bottom without deduplication, so a
		/// tile listed on several sides appears several times.
		/// </summary>
		public List<Tile> GetAll()
		{
			List<Tile> all = new List<Tile>();

			all.AddRange(left);
			all.AddRange(top);
			all.AddRange(right);
			all.AddRange(bottom);

			return all;
		}

		/// <summary>
		/// One line per side listing tile ids, with each line ending in CR LF.
		/// </summary>
		public override string ToString()
		{
			return "l:" + GetAsString(left) + "\r\nt:" +
				GetAsString(top) + "\r\nr:" +
				GetAsString(right) + "\r\nb:" +
				GetAsString(bottom) + "\r\n";
		}

		private string GetAsString(List<Tile> list)
		{
			string result = "";

			foreach (Tile t in list)
				result += t.ToString() + " ";

			return result;
		}
	}
}
