using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Drawing;
#if !MAUI
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif

class Tile
{
	private delegate double TileKeySelector(Tile tile);
	private delegate void TilePairAction(Tile tile1, Tile tile2);

	static void syncTop(Tile tile1, Tile tile2)
	{
		if (!tile1.neighbors.BottomTiles.Contains(tile2))
			tile1.neighbors.BottomTiles.Add(tile2);
		if (!tile2.neighbors.TopTiles.Contains(tile1))
			tile2.neighbors.TopTiles.Add(tile1);
	}

	static void syncLeft(Tile tile1, Tile tile2)
	{
		if (!tile1.neighbors.RightTiles.Contains(tile2))
			tile1.neighbors.RightTiles.Add(tile2);
		if (!tile2.neighbors.LeftTiles.Contains(tile1))
			tile2.neighbors.LeftTiles.Add(tile1);
	}

	/// <summary>
	/// Walks two edge lists that face each other across a shared line, both ordered along that
	/// line, and links each overlapping pair. After linking, the list whose current tile ends first
	/// moves on, and both move on when the ends coincide. For example, with source ends {5, 10} and
	/// target ends {3, 10}, the pairs linked are (s0,t0), (s0,t1) and (s1,t1).
	/// </summary>
	private void syncExtents(List<Tile> source, List<Tile> target, TileKeySelector bound, TilePairAction syncer)
	{
		int sourceIndex = 0;
		int targetIndex = 0;

		while (sourceIndex < source.Count && targetIndex < target.Count)
		{
			Tile sourceTile = source[sourceIndex];
			Tile targetTile = target[targetIndex];
			syncer(sourceTile, targetTile);

			double t1 = bound(sourceTile);
			double t2 = bound(targetTile);
			// Equal bounds advance both lists, so a tile is never paired with one that only
			// touches it at a corner.
			if (t1 <= t2)
				sourceIndex++;
			if (t1 >= t2)
				targetIndex++;
		}
	}

	DoubleRect rect;
	Tile[,] children;
	bool obstacle;
	TileNeighbors neighbors;
	TileNeighbors boundary;
	internal int id;
	/// <summary>
	/// Shared by every tile, so ids are unique across all maps built in the process, not just
	/// within one.
	/// </summary>
	internal static int NextIndex = 0;
	bool removed;
	internal Tile mergedInto;


	public Tile(double x, double y, double x2, double y2)
	{
		rect = new DoubleRect(x, y, x2, y2);
		id = NextIndex++;
	}
	public Tile(DoubleRect rect)
	{
		this.rect = rect;
		id = NextIndex++;
	}
	public DoubleRect DRect
	{
		get { return rect; }
	}
	/// <summary>
	/// Carves drawingArea out of this tile as an obstacle. Tiles that are already split pass the
	/// clipped area down to each child it intersects, so repeated calls refine the existing grid.
	/// </summary>
	public void Split(DoubleRect drawingArea)
	{
		// Obstacles are never subdivided further.
		if (obstacle || drawingArea.IsEmpty)
			return;
		// if the area covers the whole tile, make tile an obstacle
		if (rect == drawingArea)
		{
			obstacle = true;
			children = null;
			return;
		}
		if (children != null)
		{
			Tile[,] tiles = children;

			int hi1 = tiles.GetUpperBound(0);
			int hi2 = tiles.GetUpperBound(1);
			for (int i = tiles.GetLowerBound(0); i <= hi1; i++)
				for (int j = tiles.GetLowerBound(1); j <= hi2; j++)
				{
					Tile t = tiles[i, j];
					if (t.rect.Intersects(drawingArea))
						t.Split(DoubleRect.Intersect(t.rect, drawingArea));
				}
		}
		else
		{
			int widgetX = 3;
			int widgetY = 3;

			// The four x coordinates bound up to three columns: before the area, the area itself,
			// and after it. Each pair of equal neighbours removes one column. For example, a tile
			// spanning 0..10 with an area spanning 0..4 gives {0, 0, 4, 10}, so widgetX is 2.
			double[] xpos = { rect.Left, drawingArea.Left, drawingArea.Right, rect.Right };
			for (int i = -1; i <= 1; i++)
			{
				if (Precision.AreEqual(xpos[i + 1], xpos[i + 2]))
				{
					widgetX--;
				}
			}

			double[] ypos = { rect.Top, drawingArea.Top, drawingArea.Bottom, rect.Bottom };
			for (int i = -1; i <= 1; i++)
			{
				if (Precision.AreEqual(ypos[i + 1], ypos[i + 2]))
				{
					widgetY--;
				}
			}

			// k and m are the row and column of the cell covering drawingArea. They are 0 when the
			// area starts on the tile's top or left edge, because no leading band is created. In
			// the example above, m is 0.
			int k = Precision.AreEqual(ypos[0], ypos[1]) ? 0 : 1;
			int m = Precision.AreEqual(xpos[0], xpos[1]) ? 0 : 1;
			children = new Tile[widgetY, widgetX];
			// Loop index i or j paired with k or m maps a band to its array slot. Skipping
			// zero-width bands keeps the indices dense, so every slot of children is filled.
			for (int i = -1; i <= 1; i++)
				if (!(Precision.AreEqual(ypos[i + 1], ypos[i + 2])))
					for (int j = -1; j <= 1; j++)
						if (!(Precision.AreEqual(xpos[j + 1], xpos[j + 2])))
							children[k + i, m + j] = new Tile(xpos[j + 1], ypos[i + 1], xpos[j + 2], ypos[i + 2]);
			// The centre cell has exactly the bounds of drawingArea, so it becomes the obstacle.
			children[k, m].obstacle = true;
		}
	}

	/// <summary>
	/// Only leaves are added, in row-major order. Split tiles themselves are never included.
	/// </summary>
	public void CollectLeaves(List<Tile> list)
	{
		if (children != null)
		{
			Tile[,] tiles = children;
			int hi1 = tiles.GetUpperBound(0);
			int hi2 = tiles.GetUpperBound(1);
			for (int i = tiles.GetLowerBound(0); i <= hi1; i++)
				for (int j = tiles.GetLowerBound(1); j <= hi2; j++)
					tiles[i, j].CollectLeaves(list);
		}
		else
			list.Add(this);
	}

	public void Draw(IGraphics graphics, Pen p, Brush brush)
	{
		// A merged-away tile draws its replacement instead, so callers can keep old references.
		if (removed)
		{
			mergedInto.Draw(graphics, p, brush);
			return;
		}

		// draw a filled frame
		graphics.FillRectangle(brush, rect.ToRectangleF());
		if (children == null)
			RectangleDrawer.DrawRectangle(graphics, p, rect.ToRectangleF());

		if (children != null)
		{
			Tile[,] tiles = children;
			int hi1 = tiles.GetUpperBound(0);
			int hi2 = tiles.GetUpperBound(1);
			for (int i = tiles.GetLowerBound(0); i <= hi1; i++)
				for (int j = tiles.GetLowerBound(1); j <= hi2; j++)
					tiles[i, j].Draw(graphics, p, brush);
		}
		else
		{
			using (Font f = new Font("Arial", 8))
				graphics.DrawString(id.ToString(), f, Brushes.Black, rect.ToRectangleF());
		}
	}

	/// <summary>
	/// Children must be built first, because the parent's boundary is assembled from its children's
	/// boundaries. A leaf is its own boundary on all four sides.
	/// </summary>
	public void BuildNeighbors()
	{
		this.neighbors = new TileNeighbors();

		if (children == null)
		{
			this.boundary = new TileNeighbors(this);
			return;
		}

		int k;
		int l;

		Tile[,] tiles = children;
		int hi1 = tiles.GetUpperBound(0);
		int hi2 = tiles.GetUpperBound(1);
		for (int i = tiles.GetLowerBound(0); i <= hi1; i++)
			for (int j = tiles.GetLowerBound(1); j <= hi2; j++)
				tiles[i, j].BuildNeighbors();

		// Exchange extents
		this.boundary = new TileNeighbors();
		k = this.children.GetLength(0);
		l = this.children.GetLength(1);
		// Edge tiles are concatenated in child order, top to bottom or left to right. This gives
		// the ordered lists syncExtents relies on.
		for (int i = 0; i < k; i++)
			this.boundary.LeftTiles.AddRange(this.children[i, 0].boundary.LeftTiles);
		for (int j = 0; j < l; j++)
			this.boundary.TopTiles.AddRange(this.children[0, j].boundary.TopTiles);
		for (int i = 0; i < k; i++)
			this.boundary.RightTiles.AddRange(this.children[i, l - 1].boundary.RightTiles);
		for (int j = 0; j < l; j++)
			this.boundary.BottomTiles.AddRange(this.children[k - 1, j].boundary.BottomTiles);

		// Make neighbors
		for (int i = 0; i < k; i++)
		{
			for (int j = 0; j < l; j++)
			{
				if (j < l - 1)
				{
					List<Tile> RightExtent = this.children[i, j].boundary.RightTiles;
					List<Tile> LeftExtent = this.children[i, j + 1].boundary.LeftTiles;

					// The shared vertical edge is walked by each tile's bottom coordinate. The
					// shared horizontal edge below is walked by each tile's right coordinate.
					syncExtents(RightExtent, LeftExtent, maximalY, syncLeft);
				}
				if (i < k - 1)
				{
					List<Tile> BottomExtent = this.children[i, j].boundary.BottomTiles;
					List<Tile> TopExtent = this.children[i + 1, j].boundary.TopTiles;

					syncExtents(BottomExtent, TopExtent, maximalX, syncTop);
				}
			}
		}
	}

	/// <summary>
	/// Returns the two end points of the segment shared with other. Null is returned when the tiles
	/// do not abut, or when they touch only at a corner.
	/// </summary>
	internal DoublePoint[] GetBoundaryCrossings(Tile other)
	{
		if (Precision.AreEqual(this.rect.Right, other.rect.Left))
		{
			double[] ySplit = OverlapRange(this.rect.Top, this.rect.Bottom, other.rect.Top, other.rect.Bottom);
			if (ySplit == null)
				return null;
			return new DoublePoint[] { new DoublePoint(this.rect.Right, ySplit[0]), new DoublePoint(this.rect.Right, ySplit[1]) };
		}

		if (Precision.AreEqual(this.rect.Left, other.rect.Right))
		{
			double[] ySplit = OverlapRange(this.rect.Top, this.rect.Bottom, other.rect.Top, other.rect.Bottom);
			if (ySplit == null)
				return null;
			return new DoublePoint[] { new DoublePoint(this.rect.Left, ySplit[0]), new DoublePoint(this.rect.Left, ySplit[1]) };
		}

		if (Precision.AreEqual(this.rect.Bottom, other.rect.Top))
		{
			double[] xSplit = OverlapRange(this.rect.Left, this.rect.Right, other.rect.Left, other.rect.Right);
			if (xSplit == null)
				return null;
			return new DoublePoint[] { new DoublePoint(xSplit[0], this.rect.Bottom), new DoublePoint(xSplit[1], this.rect.Bottom) };
		}

		if (Precision.AreEqual(this.rect.Top, other.rect.Bottom))
		{
			double[] xSplit = OverlapRange(this.rect.Left, this.rect.Right, other.rect.Left, other.rect.Right);
			if (xSplit == null)
				return null;
			return new DoublePoint[] { new DoublePoint(xSplit[0], this.rect.Top), new DoublePoint(xSplit[1], this.rect.Top) };
		}

		return null;
	}

	/// <summary>
	/// The comparisons use &gt;=, so ranges that only touch give null rather than a zero-length
	/// overlap. For example, 0..5 and 5..8 give null, while 0..5 and 3..8 give {3, 5}.
	/// </summary>
	static internal double[] OverlapRange(double thisMin, double thisMax, double otherMin, double otherMax)
	{
		if (thisMin >= otherMax)
			return null;

		if (otherMin >= thisMax)
			return null;

		return new double[] { Math.Max(thisMin, otherMin), Math.Min(thisMax, otherMax) };
	}

	static double minimalX(Tile tile) { return tile.rect.Left; }
	static double minimalY(Tile tile) { return tile.rect.Top; }
	static double maximalX(Tile tile) { return tile.rect.Right; }
	static double maximalY(Tile tile) { return tile.rect.Bottom; }

	public Tile FindLeafAt(DoublePoint p)
	{
		if (children != null)
		{
			Tile[,] tiles = this.children;
			int hi1 = tiles.GetUpperBound(0);
			int hi2 = tiles.GetUpperBound(1);
			for (int i = tiles.GetLowerBound(0); i <= hi1; i++)
				for (int j = tiles.GetLowerBound(1); j <= hi2; j++)
				{
					Tile t = tiles[i, j];
					if (t.DRect.Contains(p))
						return t.FindLeafAt(p);
				}

			return null;
		}

		return this.GetRoot();
	}

	/// <summary>
	/// Moves p to the nearest side that has a neighbour spanning p, and returns that neighbour.
	/// Because the comparisons are strict, ties keep the earlier side in the order left, right,
	/// top, bottom. When no side has a spanning neighbour, the result is null and newPoint stays p.
	/// </summary>
	public Tile FindNearestExit(DoublePoint p, out DoublePoint newPoint)
	{
		Tile result = null;
		double dist = double.MaxValue;
		newPoint = p;

		if (Math.Abs(p.X - rect.Left) < dist)
		{
			foreach (Tile physic in this.neighbors.LeftTiles)
			{
				// The range test includes both ends, so a neighbour that only touches p at its
				// corner can be chosen.
				if (physic.rect.Top <= p.Y && physic.rect.Bottom >= p.Y)
				{
					result = physic;
					dist = Math.Abs(p.X - rect.Left);
					newPoint = new DoublePoint(rect.Left, p.Y);
					break;
				}
			}
		}

		if (Math.Abs(p.X - rect.Right) < dist)
		{
			foreach (Tile physic in this.neighbors.RightTiles)
			{
				if (physic.rect.Top <= p.Y && physic.rect.Bottom >= p.Y)
				{
					result = physic;
					dist = Math.Abs(p.X - rect.Right);
					newPoint = new DoublePoint(rect.Right, p.Y);
					break;
				}
			}
		}

		if (Math.Abs(p.Y - rect.Top) < dist)
		{
			foreach (Tile physic in this.neighbors.TopTiles)
			{
				if (physic.rect.Left <= p.X && physic.rect.Right >= p.X)
				{
					result = physic;
					dist = Math.Abs(p.Y - rect.Top);
					newPoint = new DoublePoint(p.X, rect.Top);
					break;
				}
			}
		}

		if (Math.Abs(p.Y - rect.Bottom) < dist)
		{
			foreach (Tile physic in this.neighbors.BottomTiles)
			{
				if (physic.rect.Left <= p.X && physic.rect.Right >= p.X)
				{
					result = physic;
					dist = Math.Abs(p.Y - rect.Bottom);
					newPoint = new DoublePoint(p.X, rect.Bottom);
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Only horizontal or vertical moves are handled. The point must lie exactly on the side it
	/// leaves through.
	/// </summary>
	public Tile FindNeighborAt(DoublePoint p, DoublePoint next)
	{
		if (Precision.AreEqual(p.Y, next.Y))
		{
			if (Precision.AreEqual(p.X, rect.Left))
			{
				foreach (Tile physic in this.neighbors.LeftTiles)
				{
					if (physic.rect.Top <= p.Y && physic.rect.Bottom >= p.Y)
						return physic;
				}
			}
			if (Precision.AreEqual(p.X, rect.Right))
			{
				foreach (Tile physic in this.neighbors.RightTiles)
				{
					if (physic.rect.Top <= p.Y && physic.rect.Bottom >= p.Y)
						return physic;
				}
			}
		}

		if (Precision.AreEqual(p.X, next.X))
		{
			if (Precision.AreEqual(p.Y, rect.Top))
			{
				foreach (Tile physic in this.neighbors.TopTiles)
				{
					if (physic.rect.Left <= p.X && physic.rect.Right >= p.X)
						return physic;
				}
			}
			if (Precision.AreEqual(p.Y, rect.Bottom))
			{
				foreach (Tile physic in this.neighbors.BottomTiles)
				{
					if (physic.rect.Left <= p.X && physic.rect.Right >= p.X)
						return physic;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Only pure axis directions are handled. Diagonal or zero directions give null.
	/// </summary>
	public Tile FindNeighborInDirection(DoublePoint p, int dx, int dy)
	{
		if (dy == 0)
		{
			if (dx < 0)
			{
				foreach (Tile physic in this.neighbors.LeftTiles)
				{
					if (physic.rect.Top <= p.Y && physic.rect.Bottom >= p.Y)
						return physic;
				}
			}
			if (dx > 0)
			{
				foreach (Tile physic in this.neighbors.RightTiles)
				{
					if (physic.rect.Top <= p.Y && physic.rect.Bottom >= p.Y)
						return physic;
				}
			}
		}

		if (dx == 0)
		{
			if (dy < 0)
			{
				foreach (Tile physic in this.neighbors.TopTiles)
				{
					if (physic.rect.Left <= p.X && physic.rect.Right >= p.X)
						return physic;
				}
			}
			if (dy > 0)
			{
				foreach (Tile physic in this.neighbors.BottomTiles)
				{
					if (physic.rect.Left <= p.X && physic.rect.Right >= p.X)
						return physic;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Ties are resolved in the same order as FindNearestExit: left, right, top, bottom. For
	/// example, a point at (2, 2) inside 0..10 by 0..10 snaps to (0, 2).
	/// </summary>
	public DoublePoint SnapToBoundary(DoublePoint p)
	{
		double dist = double.MaxValue;
		DoublePoint result = p;

		if (Math.Abs(p.X - rect.Left) < dist)
		{
			dist = Math.Abs(p.X - rect.Left);
			result = new DoublePoint(rect.Left, p.Y);
		}
		if (Math.Abs(p.X - rect.Right) < dist)
		{
			dist = Math.Abs(p.X - rect.Right);
			result = new DoublePoint(rect.Right, p.Y);
		}
		if (Math.Abs(p.Y - rect.Top) < dist)
		{
			dist = Math.Abs(p.Y - rect.Top);
			result = new DoublePoint(p.X, rect.Top);
		}
		if (Math.Abs(p.Y - rect.Bottom) < dist)
		{
			dist = Math.Abs(p.Y - rect.Bottom);
			result = new DoublePoint(p.X, rect.Bottom);
		}

		return result;
	}

	/// <summary>
	/// first must lie directly left of second or directly above it, and both must have the same
	/// obstacle flag. The inputs are marked removed and point to the result, so they stay in the
	/// neighbours' lists only until they are replaced below.
	/// </summary>
	public static Tile Merge(Tile first, Tile second)
	{
		if (first.obstacle != second.obstacle)
			throw new ArgumentException(StringDecoder.Lookup(53132));

		Tile merged = new Tile(DoubleRect.Union(first.rect, second.rect));
		merged.obstacle = first.obstacle;
		merged.neighbors = new TileNeighbors();

		if (Precision.AreEqual(first.rect.Right, second.rect.Left))
		{
			merged.neighbors.LeftTiles.AddRange(first.neighbors.LeftTiles);
			merged.neighbors.RightTiles.AddRange(second.neighbors.RightTiles);
			merged.neighbors.TopTiles.AddRange(first.neighbors.TopTiles);
			// A tile touching both inputs along the merged side would otherwise be listed twice.
			merged.neighbors.TopTiles.AddRange(second.neighbors.TopTiles);
			merged.neighbors.TopTiles = removeDuplicates(merged.neighbors.TopTiles);
			merged.neighbors.BottomTiles.AddRange(first.neighbors.BottomTiles);
			merged.neighbors.BottomTiles.AddRange(second.neighbors.BottomTiles);
			merged.neighbors.BottomTiles = removeDuplicates(merged.neighbors.BottomTiles);

			// Neighbours on the outer ends saw only one input, so a single replacement is enough
			// there.
			foreach (Tile t in merged.neighbors.LeftTiles)
				replaceTile(t.neighbors.RightTiles, first, merged);
			foreach (Tile t in merged.neighbors.RightTiles)
				replaceTile(t.neighbors.LeftTiles, second, merged);
			foreach (Tile t in merged.neighbors.TopTiles)
			{
				replaceTile(t.neighbors.BottomTiles, first, merged);
				// A neighbour spanning the seam lists both inputs. Replacing each one puts merged
				// in twice, so the list is deduplicated afterwards.
				replaceTile(t.neighbors.BottomTiles, second, merged);
				t.neighbors.BottomTiles = removeDuplicates(t.neighbors.BottomTiles);
			}
			foreach (Tile t in merged.neighbors.BottomTiles)
			{
				replaceTile(t.neighbors.TopTiles, first, merged);
				replaceTile(t.neighbors.TopTiles, second, merged);
				t.neighbors.TopTiles = removeDuplicates(t.neighbors.TopTiles);
			}
		}
		else if (Precision.AreEqual(first.rect.Bottom, second.rect.Top))
		{
			merged.neighbors.TopTiles.AddRange(first.neighbors.TopTiles);
			merged.neighbors.BottomTiles.AddRange(second.neighbors.BottomTiles);
			merged.neighbors.LeftTiles.AddRange(first.neighbors.LeftTiles);
			merged.neighbors.LeftTiles.AddRange(second.neighbors.LeftTiles);
			merged.neighbors.LeftTiles = removeDuplicates(merged.neighbors.LeftTiles);
			merged.neighbors.RightTiles.AddRange(first.neighbors.RightTiles);
			merged.neighbors.RightTiles.AddRange(second.neighbors.RightTiles);
			merged.neighbors.RightTiles = removeDuplicates(merged.neighbors.RightTiles);

			foreach (Tile t in merged.neighbors.TopTiles)
				replaceTile(t.neighbors.BottomTiles, first, merged);
			foreach (Tile t in merged.neighbors.BottomTiles)
				replaceTile(t.neighbors.TopTiles, second, merged);
			foreach (Tile t in merged.neighbors.LeftTiles)
			{
				replaceTile(t.neighbors.RightTiles, first, merged);
				replaceTile(t.neighbors.RightTiles, second, merged);
				t.neighbors.RightTiles = removeDuplicates(t.neighbors.RightTiles);
			}
			foreach (Tile t in merged.neighbors.RightTiles)
			{
				replaceTile(t.neighbors.LeftTiles, first, merged);
				replaceTile(t.neighbors.LeftTiles, second, merged);
				t.neighbors.LeftTiles = removeDuplicates(t.neighbors.LeftTiles);
			}
		}
		else
		{
			throw new ArgumentException(StringDecoder.Lookup(53074));
		}

		// Marking both inputs lets GetRoot and Draw redirect old references to the merged tile.
		first.removed = true;
		first.mergedInto = merged;
		second.removed = true;
		second.mergedInto = merged;
		return merged;
	}

	private static List<Tile> removeDuplicates(List<Tile> list)
	{
		List<Tile> result = new List<Tile>();
		foreach (Tile t in list)
		{
			if (!result.Contains(t))
				result.Add(t);
		}
		return result;
	}

	private static void replaceTile(List<Tile> list, Tile oldTile, Tile newTile)
	{
		for (int i = 0; i < list.Count; i++)
		{
			// Compares references directly, so any equality defined on tiles is ignored.
			if ((object)list[i] == (object)oldTile)
			{
				list[i] = newTile;
				// Only the first occurrence is replaced. The callers rely on the lists holding no
				// duplicates.
				return;
			}
		}
	}

	public bool IsOnBoundary(DoublePoint p)
	{
		return IsOnTopEdge(p) || IsOnBottomEdge(p);
	}

	public bool IsOnTopEdge(DoublePoint p)
	{
		return Precision.AreEqual(p.Y, rect.Top) && (Precision.AreEqual(p.X, rect.Left) || Precision.AreEqual(p.X, rect.Right));
	}

	public bool IsOnBottomEdge(DoublePoint p)
	{
		return Precision.AreEqual(p.Y, rect.Bottom) && (Precision.AreEqual(p.X, rect.Left) || Precision.AreEqual(p.X, rect.Right));
	}

	public bool Obstacle
	{
		get { return this.obstacle; }
		set { this.obstacle = value; }
	}

	public bool Removed
	{
		get { return this.removed; }
		set { this.removed = value; }
	}

	public TileNeighbors Neighbors
	{
		get { return this.neighbors; }
	}

	public override string ToString()
	{
		return id.ToString();
	}

	/// <summary>
	/// Follows the merge chain, so a tile merged several times resolves to the newest surviving
	/// tile.
	/// </summary>
	public Tile GetRoot()
	{
		if (this.mergedInto == null)
			return this;
		return this.mergedInto.GetRoot();
	}
}

class TileNeighbors
{
	internal List<Tile> LeftTiles;
	internal List<Tile> TopTiles;
	internal List<Tile> RightTiles;
	internal List<Tile> BottomTiles;

	internal TileNeighbors()
	{
		this.LeftTiles = new List<Tile>();
		this.TopTiles = new List<Tile>();
		this.RightTiles = new List<Tile>();
		this.BottomTiles = new List<Tile>();
	}

	/// <summary>
	/// A leaf's boundary on every side is the leaf itself.
	/// </summary>
	internal TileNeighbors(Tile tile)
		: this()
	{
		LeftTiles.Add(tile);
		TopTiles.Add(tile);
		RightTiles.Add(tile);
		BottomTiles.Add(tile);
	}

	/// <summary>
	/// A tile touching on more than one side appears once for each side.
	/// </summary>
	public List<Tile> ToList()
	{
		List<Tile> neighbors = new List<Tile>();

		neighbors.AddRange(LeftTiles);
		neighbors.AddRange(TopTiles);
		neighbors.AddRange(RightTiles);
		neighbors.AddRange(BottomTiles);

		return neighbors;
	}

	public override string ToString()
	{
		return "Top : " + neighborsToString(this.LeftTiles) + " \r\n" +
			"Right : " + neighborsToString(this.TopTiles) + " \r\n" +
			"Bottom: " + neighborsToString(this.RightTiles) + " \r\n" +
			"Left: " + neighborsToString(this.BottomTiles) + " \r\n";
	}

	private string neighborsToString(List<Tile> list)
	{
		string s = "";
		foreach (Tile n in list)
		{
			s += n.ToString() + " ";
		}
		return s;
	}
}
