using System;
using System.Collections.Generic;


namespace IxvoTran.Diagramming
{
  internal class Tile
  {
	/// <summary>
	/// Initialize a new instance of the Tile class.
	/// </summary>
	/// <param name="left">X coordinate of the top-left corner of the tile.</param>
	/// <param name="top">Y coordinate of the top-left corner of the tile.</param>
	/// <param name="right">X coordinate of the bottom-right corner of the tile.</param>
	/// <param name="bottom">Y coordinate of the bottom-right corner of the tile.</param>
	public Tile(double left, double top, double right, double bottom)
	{
	  this.bounds = new DRect(left, top, right, bottom);
	  this.number = number_counter++;
	}

	/// <summary>
	/// Initialize a new instance of the Tile class.
	/// </summary>
	/// <param name="bounds">Position and size of the tile.</param>
	public Tile(DRect bounds)
	{
	  this.bounds = bounds;
	  this.number = number_counter++;
	}

	/// <summary>
	/// Gets the bounds of the tile.
	/// </summary>
	/// <value>A DRect which represents the tile bounds.</value>
	public DRect Bounds
	{
	  get { return this.bounds; }
	}

	/// <summary>
	/// Exclude a rectangle from the tile.
	/// </summary>
	/// <param name="exclude">Bounds of the rectangle to exclude.</param>
	/// <remarks>The tile is recursively divided in sub-tiles if
	/// the rectangle intersects it.</remarks>
	public void ExcludeRect(DRect exclude)
	{
	  // an excluded tile is not divided any further
	  if (this.inTemplate == true)
		return;

	  // nothing to exclude
	  if (exclude.Empty)
		return;

	  // the whole tile is excluded
	  if (this.bounds == exclude)
	  {
		this.inTemplate = true;
		this.children = null;
		return;
	  }

	  // has children: exclusion propagates
	  if (this.children != null)
	  {
		int maxX = this.children.GetUpperBound(0);
		int maxY = this.children.GetUpperBound(1);

		for (int i = this.children.GetLowerBound(0); i <= maxX; i++)
		  for (int j = this.children.GetLowerBound(1); j <= maxY; j++)
		  {
			Tile child = this.children[i, j];

			// Only children the rectangle touches are split, and each receives only the part that
			// overlaps it.
			if (child.bounds.IntersectsWith(exclude))
			  child.ExcludeRect(DRect.Intersect(child.bounds, exclude));
		  }
	  }
	  else
	  {
		// will be dividing: must initialize children
		int columns = 3;
		// Up to a 3x3 grid around the excluded rectangle. Each band whose two dividers coincide
		// removes one row or column.
		int rows = 3;

		// get divisions on X (columns) and Y (rows)
		double[] dividersX = new double[4] { this.bounds.Left, exclude.Left, exclude.Right, this.bounds.Right };

		// get rid of zero-width columns
		for (int i = -1; i <= 1; i++)
		  if (FP.Equal(dividersX[i + 1], dividersX[i + 2]))
			columns--;

		double[] dividersY = new double[4] { this.bounds.Top, exclude.Top, exclude.Bottom, this.bounds.Bottom };

		// get rid of zero-height rows
		for (int i = -1; i <= 1; i++)
		  if (FP.Equal(dividersY[i + 1], dividersY[i + 2]))
			rows--;

		// initialize children
		int rowOffset = FP.Equal(dividersY[0], dividersY[1]) ? 0 : 1;
		// Where the excluded rectangle sits in the child grid. If a leading divider pair
		// coincides, that row or column was dropped, so the rectangle moves to index 0. Example:
		// bounds X 0..100 and exclude X 0..40 give dividers 0,0,40,100, so columns = 2,
		// columnOffset = 0, and the excluded child is in column 0.
		int columnOffset = FP.Equal(dividersX[0], dividersX[1]) ? 0 : 1;
		this.children = new Tile[rows, columns];
		// i and j run from -1 to 1 so that rowOffset + i and columnOffset + j address the before,
		// inside and after bands. Band k uses dividers k+1 and k+2, and skipped zero-size bands
		// never take a grid slot.
		for (int i = -1; i <= 1; i++)
		{
		  // don't create rows with zero height
		  if (FP.Equal(dividersY[i + 1], dividersY[i + 2]))
			continue;

		  for (int j = -1; j <= 1; j++)
		  {
			// don't create columns with zero width
			if (FP.Equal(dividersX[j + 1], dividersX[j + 2]))
			  continue;

			// create sub-tile at current position
			this.children[rowOffset + i, columnOffset + j] =
			    new Tile(dividersX[j + 1], dividersY[i + 1], dividersX[j + 2], dividersY[i + 2]);
		  }
		}

		// mark our intersecting child
		this.children[rowOffset, columnOffset].IsExcluded = true;
	  }
	}

	/// <summary>
	/// Collects leaf tiles depth-first, in child grid order. Tiles that were split never appear,
	/// only their descendants.
	/// </summary>
	public void InTileList(List<Tile> tiles)
	{
	  if (this.children != null)
	  {
		int maxX = this.children.GetUpperBound(0);
		int maxY = this.children.GetUpperBound(1);

		for (int i = this.children.GetLowerBound(0); i <= maxX; i++)
		  for (int j = this.children.GetLowerBound(1); j <= maxY; j++)
			this.children[i, j].InTileList(tiles);
	  }
	  else
		tiles.Add(this);
	}

	/// <summary>
	/// Determines the neighbors of each leaf tile.
	/// </summary>
	public void UpdateNeighbors()
	{
	  // Every tile's adjacency is reset on each run, so neighbor links always start empty before
	  // the inner borders are rebuilt below.
	  this.adjacency = new TileAdjacency();

	  if (this.children != null)
	  {
		int maxX = this.children.GetUpperBound(0);
		int maxY = this.children.GetUpperBound(1);

		for (int i = this.children.GetLowerBound(0); i <= maxX; i++)
		  for (int j = this.children.GetLowerBound(1); j <= maxY; j++)
			this.children[i, j].UpdateNeighbors();

		// neighbors holds the leaf tiles along each outer edge of this subtree, in order. Left and
		// Right run top to bottom; Top and Bottom run left to right. Parents use these lists to
		// link leaves across sibling borders.
		this.neighbors = new TileAdjacency();

		// collect each border tiles 

		int rows = this.children.GetLength(0);
		int columns = this.children.GetLength(1);

		for (int i = 0; i < rows; i++)
		  this.neighbors.Left.AddRange(this.children[i, 0].neighbors.Left);

		for (int j = 0; j < columns; j++)
		  this.neighbors.Top.AddRange(this.children[0, j].neighbors.Top);

		for (int i = 0; i < rows; i++)
		  this.neighbors.Right.AddRange(this.children[i, columns - 1].neighbors.Right);

		for (int j = 0; j < columns; j++)
		  this.neighbors.Bottom.AddRange(this.children[rows - 1, j].neighbors.Bottom);

		// process inner borders

		for (int i = 0; i < rows; i++)
		{
		  for (int j = 0; j < columns; j++)
		  {
			// Vertical border between horizontal siblings. Both lists are ordered top to bottom,
			// so progress is measured by Bottom.
			if (j < columns - 1)
			  TransferPaths(
				  this.children[i, j].neighbors.Right,
                  this.children[i, j + 1].neighbors.Left,
                  GetBottom, SetNeighborsLeftRight);

			// Horizontal border between vertical siblings. Both lists are ordered left to right,
			// so progress is measured by Right.
			if (i < rows - 1)
            TransferPaths(
				  this.children[i, j].neighbors.Bottom,
				  this.children[i + 1, j].neighbors.Top,
                  GetRight, SetNeighborsTopBottom);
		  }
		}
	  }
	  else
	  {
		// A leaf is its own border on all four sides.
		this.neighbors = new TileAdjacency(this);
	  }
	}

    /// <summary>
    /// Connects the tiles along a common border.
    /// </summary>
    private void TransferPaths(
      List<Tile> collection1, List<Tile> collection2, 
      GetPosition getter, SetNeighbors setter)
	{
      int i1 = 0;
      int i2 = 0;
      while (i1 < collection1.Count && i2 < collection2.Count)
      {
        Tile tile1 = collection1[i1];
        Tile tile2 = collection2[i2];

        setter(tile1, tile2);

        double pos1 = getter(tile1);
        double pos2 = getter(tile2);

        if (pos1 <= pos2)
          i1++;

        if (pos1 >= pos2)
          i2++;
      }
	}

	/// <summary>
	/// Gets the part of the border that this tile shares with another tile.
	/// </summary>
	/// <param name="a">The other tile.</param>
	/// <returns>
	/// End points of the common border part, null if the tiles
	/// do not share a border.
	/// </returns>
    internal DPoint[] CommonPart(Tile a)
    {
	  // Sides are tested in the order right, left, bottom, top, and the first side whose
	  // coordinates match decides the result.
	  if (FP.Equal(this.bounds.Right, a.bounds.Left))
	  {
		double[] common =
          TileIntersection(this.bounds.Top, this.bounds.Bottom, a.bounds.Top, a.bounds.Bottom);

		if (common == null)
		  return null;

		return new DPoint[]{
		  new DPoint(this.bounds.Right, common[0]),
		  new DPoint(this.bounds.Right, common[1])
		};
	  }
	  else
	  if (FP.Equal(this.bounds.Left, a.bounds.Right))
	  {
		double[] common =
			TileIntersection(this.bounds.Top, this.bounds.Bottom, a.bounds.Top, a.bounds.Bottom);

		if (common == null)
		  return null;

		return new DPoint[]{
            new DPoint(this.bounds.Left, common[0]),
            new DPoint(this.bounds.Left, common[1])
        };
	  }
	  else
	  if (FP.Equal(this.bounds.Bottom, a.bounds.Top))
	  {
		double[] common =
            TileIntersection(this.bounds.Left, this.bounds.Right, a.bounds.Left, a.bounds.Right);

		if (common == null)
		  return null;

		return new DPoint[]{
		  new DPoint(common[0], this.bounds.Bottom),
		  new DPoint(common[1], this.bounds.Bottom)
		};
	  }
	  else
	  if (FP.Equal(this.bounds.Top, a.bounds.Bottom))
	  {
		double[] common =
          TileIntersection(this.bounds.Left, this.bounds.Right, a.bounds.Left, a.bounds.Right);

		if (common == null)
		  return null;

		return new DPoint[]{
		  new DPoint(common[0], this.bounds.Top),
		  new DPoint(common[1], this.bounds.Top)
		};
	  }

	  return null;
	}

	/// <summary>
	/// Gets the portion of the [x1, x2] segment that
	/// overlaps [y1, y2].
	/// </summary>
	/// <param name="x1">Start coordinate in [x1, x2].</param>
	/// <param name="x2">End coordinat in [x1, x2].</param>
	/// <param name="y1">Start coordinate in [y1, y2].</param>
	/// <param name="y2">End coordinate in [y1, y2].</param>
	/// <returns>[start x, end x] pair like [x1, x2], null
	/// if no such portion exists.</returns>
	internal static double[] TileIntersection(double x1, double x2, double y1, double y2)
	{
	  // The comparisons are strict, so ranges that only touch at an end point do not overlap.
	  // Example: [0,10] and [10,20] gives null, while [0,10] and [5,20] gives [5,10].
	  if (x1 >= y2)
		return null;

	  if (y1 >= x2)
		return null;

	  return new double[] { Math.Max(x1, y1), Math.Min(x2, y2) };
	}

	// ------------ position getters used for adjacency transfers

	private static double GetLeft(Tile tile)
	{
	  return tile.bounds.Left;
	}

	private static double GetTop(Tile tile)
	{
	  return tile.bounds.Top;
	}

	private static double GetRight(Tile tile)
	{
	  return tile.bounds.Right;
	}

	private static double GetBottom(Tile tile)
	{
	  return tile.bounds.Bottom;
	}

	// ------------ neighbor setters used in adjacency transfers

	private static void SetNeighborsTopBottom(Tile a, Tile b)
	{
	  // Contains checks keep a pair from being linked twice when TransferPaths meets the same
	  // tiles more than once.
	  if (!a.adjacency.Bottom.Contains(b))
		a.adjacency.Bottom.Add(b);

	  if (!b.adjacency.Top.Contains(a))
		b.adjacency.Top.Add(a);
	}

	private static void SetNeighborsLeftRight(Tile a, Tile b)
	{
	  if (!a.adjacency.Right.Contains(b))
		a.adjacency.Right.Add(b);

	  if (!b.adjacency.Left.Contains(a))
		b.adjacency.Left.Add(a);
	}

	/// <summary>
	/// Gets the tile that contains a point.
	/// </summary>
	/// <param name="point">A position in the diagram.</param>
	/// <returns>A tile that contains the point, null if no such tile exists.</returns>
	public Tile GetTileAt(DPoint point)
	{
	  // Returns null when no child contains the point.
	  if (this.children != null)
	  {
		int maxX = this.children.GetUpperBound(0);
		int maxY = this.children.GetUpperBound(1);

		for (int i = this.children.GetLowerBound(0); i <= maxX; i++)
		  for (int j = this.children.GetLowerBound(1); j <= maxY; j++)
		  {
			Tile child = this.children[i, j];
			if (child.Bounds.Contains(point))
			  return child.GetTileAt(point);
		  }

		return null;
	  }

	  // A leaf answers with the tile it was finally merged into, so callers get the tile that is
	  // currently live.
	  return GetParent();
	}

	/// <summary>
	/// Gets the neighbor tile that lines up with a point.
	/// </summary>
	/// <param name="point">A position in the diagram.</param>
	/// <param name="position">Receives the position on the border of this tile.</param>
	/// <returns>The neighbor tile, null if no such tile exists.</returns>
	public Tile GetFirstTile(DPoint point, out DPoint position)
	{
	  // Sides are tested in the order left, right, top, bottom. A later side replaces the earlier
	  // one only if it is strictly closer, so on a tie the earlier side wins. On each side, the
	  // first neighbor whose span covers the point is taken.
	  Tile neighbor = null;
	  double distance = Double.MaxValue;
	  // When no neighbor lines up, position stays equal to the input point and the method returns
	  // null.
	  position = point;

	  if (Math.Abs(point.X - this.bounds.Left) < distance)
		foreach (Tile tile in this.adjacency.Left)
		{
		  if (tile.bounds.Top <= point.Y && tile.bounds.Bottom >= point.Y)
		  {
			neighbor = tile;
			distance = Math.Abs(point.X - this.bounds.Left);
			position = new DPoint(this.bounds.Left, point.Y);
			break;
		  }
		}

	  if (Math.Abs(point.X - this.bounds.Right) < distance)
		foreach (Tile tile in this.adjacency.Right)
		{
		  if (tile.bounds.Top <= point.Y && tile.bounds.Bottom >= point.Y)
		  {
			neighbor = tile;
			distance = Math.Abs(point.X - this.bounds.Right);
			position = new DPoint(this.bounds.Right, point.Y);
			break;
		  }
		}

	  if (Math.Abs(point.Y - this.bounds.Top) < distance)
		foreach (Tile tile in this.adjacency.Top)
		{
		  if (tile.bounds.Left <= point.X && tile.bounds.Right >= point.X)
		  {
			neighbor = tile;
			distance = Math.Abs(point.Y - this.bounds.Top);
			position = new DPoint(point.X, this.bounds.Top);
			break;
		  }
		}

	  if (Math.Abs(point.Y - this.bounds.Bottom) < distance)
		foreach (Tile tile in this.adjacency.Bottom)
		{
		  if (tile.bounds.Left <= point.X && tile.bounds.Right >= point.X)
		  {
			neighbor = tile;
			distance = Math.Abs(point.Y - this.bounds.Bottom);
			position = new DPoint(point.X, this.bounds.Bottom);
			break;
		  }
		}

	  return neighbor;
	}

	/// <summary>
	/// Gets the neighbor tile that a segment leaves this tile to.
	/// </summary>
	/// <param name="point">A position on the border of this tile.</param>
	/// <param name="previousPoint">The previous point of the segment.</param>
	/// <returns>The neighbor tile, null if no such tile exists.</returns>
	public Tile GetFirstTile(DPoint point, DPoint previousPoint)
	{
	  // A horizontal step can only leave through the left or right side, and a vertical step only
	  // through the top or bottom. A diagonal step returns null.
	  if (FP.Equal(point.Y, previousPoint.Y))
	  {
		if (FP.Equal(point.X, this.bounds.Left))
		{
		  foreach (Tile tile in this.adjacency.Left)
			if (tile.bounds.Top <= point.Y && tile.bounds.Bottom >= point.Y)
			  return tile;
		}

		if (FP.Equal(point.X, this.bounds.Right))
		{
		  foreach (Tile tile in this.adjacency.Right)
			if (tile.bounds.Top <= point.Y && tile.bounds.Bottom >= point.Y)
			  return tile;
		}
	  }

	  if (FP.Equal(point.X, previousPoint.X))
	  {
		if (FP.Equal(point.Y, this.bounds.Top))
		{
		  foreach (Tile tile in this.adjacency.Top)
			if (tile.bounds.Left <= point.X && tile.bounds.Right >= point.X)
			  return tile;
		}

		if (FP.Equal(point.Y, this.bounds.Bottom))
		{
		  foreach (Tile tile in this.adjacency.Bottom)
			if (tile.bounds.Left <= point.X && tile.bounds.Right >= point.X)
			  return tile;
		}
	  }

	  return null;
	}

      /// <summary>
      /// Gets the neighbor tile in the specified direction.
      /// </summary>
      /// <param name="next">A position on the border of this tile.</param>
      /// <param name="directionX">-1 to look left, 1 to look right, 0 for no horizontal move.</param>
      /// <param name="directionY">-1 to look up, 1 to look down, 0 for no vertical move.</param>
      /// <returns>The neighbor tile, null if no such tile exists.</returns>
      public Tile GetNextFocusedTile(DPoint next, int directionX, int directionY)
    {
      // Only pure horizontal or pure vertical directions are resolved. Any other combination
      // returns null.
      if (directionY == 0)
	  {
		if (directionX < 0)
		{
		  foreach (Tile tile in this.adjacency.Left)
			if (tile.bounds.Top <= next.Y && tile.bounds.Bottom >= next.Y)
			  return tile;
		}

		if (directionX > 0)
		{
		  foreach (Tile tile in this.adjacency.Right)
			if (tile.bounds.Top <= next.Y && tile.bounds.Bottom >= next.Y)
			  return tile;
		}
	  }

      if (directionX == 0)
	  {
		if (directionY < 0)
		{
		  foreach (Tile tile in this.adjacency.Top)
			if (tile.bounds.Left <= next.X && tile.bounds.Right >= next.X)
			  return tile;
		}

		if (directionY > 0)
		{
		  foreach (Tile tile in this.adjacency.Bottom)
			if (tile.bounds.Left <= next.X && tile.bounds.Right >= next.X)
			  return tile;
		}
	  }

	  return null;
	}

	/// <summary>
	/// Gets the point on the border of this tile that is nearest to the specified point.
	/// </summary>
	/// <param name="point">Diagram position.</param>
	/// <returns>Position on the border of this tile.</returns>
	public DPoint GetTilePointAt(DPoint point)
	{
	  // Ties go to the earlier side in the order left, right, top, bottom, because each test is a
	  // strict less-than.
	  double minimal = Double.MaxValue;
      DPoint position = point;

	  if (Math.Abs(point.X - this.bounds.Left) < minimal)
	  {
        minimal = Math.Abs(point.X - this.bounds.Left);
		position = new DPoint(this.bounds.Left, point.Y);
	  }

	  if (Math.Abs(point.X - this.bounds.Right) < minimal)
	  {
        minimal = Math.Abs(point.X - this.bounds.Right);
		position = new DPoint(this.bounds.Right, point.Y);
	  }

      if (Math.Abs(point.Y - this.bounds.Top) < minimal)
      {
        minimal = Math.Abs(point.Y - this.bounds.Top);
		position = new DPoint(point.X, this.bounds.Top);
      }

	  if (Math.Abs(point.Y - this.bounds.Bottom) < minimal)
	  {
        minimal = Math.Abs(point.Y - this.bounds.Bottom);
		position = new DPoint(point.X, this.bounds.Bottom);
	  }

	  return position;
	}

	/// <summary>
	/// b must lie directly to the right of or below a. The reverse order throws, because only
	/// a.Right == b.Left and a.Bottom == b.Top are tested. a and b keep their own adjacency lists
	/// and are only marked as merged.
	/// </summary>
	public static Tile Merge(Tile a, Tile b)
	{
	  if (a.inTemplate != b.inTemplate)
		throw new ArgumentException("Can not merge a template tile with a free space tile.");

	  Tile merged = new Tile(DRect.Union(a.bounds, b.bounds));
	  merged.inTemplate = a.inTemplate;
      merged.adjacency = new TileAdjacency();

	  // tiles share a common border edge
	  if (FP.Equal(a.bounds.Right, b.bounds.Left))
	  {
		merged.adjacency.Left.AddRange(a.adjacency.Left);
        merged.adjacency.Right.AddRange(b.adjacency.Right);
		
		merged.adjacency.Top.AddRange(a.adjacency.Top);
		merged.adjacency.Top.AddRange(b.adjacency.Top);
		merged.adjacency.Top = RemoveDuplicates(merged.adjacency.Top);

		merged.adjacency.Bottom.AddRange(a.adjacency.Bottom);
		merged.adjacency.Bottom.AddRange(b.adjacency.Bottom);
		merged.adjacency.Bottom = RemoveDuplicates(merged.adjacency.Bottom);

		// The outer left neighbors pointed only at a, and the outer right neighbors only at b.
		foreach (Tile tile in merged.adjacency.Left)
			ReplaceNeighbor(tile.adjacency.Right, a, merged);

		foreach (Tile tile in merged.adjacency.Right)
			ReplaceNeighbor(tile.adjacency.Left, b, merged);

		foreach (Tile tile in merged.adjacency.Top)
		{
			// A tile above may list a, b or both. Both are replaced and the duplicates that result
			// are removed.
			ReplaceNeighbor(tile.adjacency.Bottom, a, merged);
			ReplaceNeighbor(tile.adjacency.Bottom, b, merged);
			tile.adjacency.Bottom = RemoveDuplicates(tile.adjacency.Bottom);
		}

		foreach (Tile tile in merged.adjacency.Bottom)
		{
			ReplaceNeighbor(tile.adjacency.Top, a, merged);
			ReplaceNeighbor(tile.adjacency.Top, b, merged);
			tile.adjacency.Top = RemoveDuplicates(tile.adjacency.Top);
		}
	  }
	  else if (FP.Equal(a.bounds.Bottom, b.bounds.Top))
	  {
		merged.adjacency.Top.AddRange(a.adjacency.Top);
		merged.adjacency.Bottom.AddRange(b.adjacency.Bottom);
		merged.adjacency.Left.AddRange(a.adjacency.Left);
		merged.adjacency.Left.AddRange(b.adjacency.Left);
		merged.adjacency.Left = RemoveDuplicates(merged.adjacency.Left);
		merged.adjacency.Right.AddRange(a.adjacency.Right);
		merged.adjacency.Right.AddRange(b.adjacency.Right);
		merged.adjacency.Right = RemoveDuplicates(merged.adjacency.Right);

		foreach (Tile tile in merged.adjacency.Top)
		  ReplaceNeighbor(tile.adjacency.Bottom, a, merged);

		foreach (Tile tile in merged.adjacency.Bottom)
		  ReplaceNeighbor(tile.adjacency.Top, b, merged);

		foreach (Tile tile in merged.adjacency.Left)
		{
		  ReplaceNeighbor(tile.adjacency.Right, a, merged);
		  ReplaceNeighbor(tile.adjacency.Right, b, merged);
		  tile.adjacency.Right = RemoveDuplicates(tile.adjacency.Right);
		}

		foreach (Tile tile in merged.adjacency.Right)
		{
		  ReplaceNeighbor(tile.adjacency.Left, a, merged);
		  ReplaceNeighbor(tile.adjacency.Left, b, merged);
		  tile.adjacency.Left = RemoveDuplicates(tile.adjacency.Left);
		}
	  }
	  else
		throw new ArgumentException("Given tiles are not adjacent.");

	  a.merged = true;
	  a.mergedTo = merged;

	  b.merged = true;
	  b.mergedTo = merged;

	  return merged;
	}

	/// <summary>
	/// Keeps the first occurrence of each tile and preserves order. It uses reference equality
	/// through Contains, and the cost is quadratic in the list length.
	/// </summary>
	private static List<Tile> RemoveDuplicates(List<Tile> original)
	{
	  List<Tile> evaporated = new List<Tile>();
	  foreach (Tile tile in original)
	  {
		if (evaporated.Contains(tile))
		  continue;
		evaporated.Add(tile);
	  }

	  return evaporated;
	}

	private static void ReplaceNeighbor(List<Tile> adjacent, Tile observer, Tile replacement)
	{
	  // Replaces only the first occurrence, which is why callers de-duplicate afterwards.
	  for (int i = 0; i < adjacent.Count; i++)
	  {
		if (adjacent[i] == observer)
		{
		  adjacent[i] = replacement;
		  return;
		}
	  }
	}

	/// <summary>
	/// Determines if a point lies at a corner of the tile.
	/// </summary>
	/// <param name="point">Point to examine.</param>
	/// <returns>True if the point lies at a corner of this tile, false otherwise.</returns>
    public bool IsCorner(DPoint point)
    {
      return this.IsTopCorner(point) || this.IsBottomCorner(point);
    }

	/// <summary>
	/// Determines if a point lies at the top-left or top-right corner of the tile.
	/// </summary>
	/// <param name="point">Point to examine.</param>
	/// <returns>True if the point lies at a top corner of this tile, false otherwise.</returns>
	public bool IsTopCorner(DPoint point)
	{
	  if (!FP.Equal(point.Y, this.bounds.Top))
		return false;

	  if (FP.Equal(point.X, this.bounds.Left))
		return true;

	  return FP.Equal(point.X, this.bounds.Right);
	}

	/// <summary>
	/// Determines if a point lies at the bottom-left or bottom-right corner of the tile.
	/// </summary>
	/// <param name="point">Point to examine.</param>
	/// <returns>True if the point lies at a bottom corner of this tile, false otherwise.</returns>
	public bool IsBottomCorner(DPoint point)
	{
	  if (!FP.Equal(point.Y, this.bounds.Bottom))
		return false;

	  if (FP.Equal(point.X, this.bounds.Left))
		return true;

	  return FP.Equal(point.X, this.bounds.Right);
	}

	/// <summary>
	/// Gets or sets a value indicating whether the tile is excluded.
	/// </summary>
	public bool IsExcluded
	{
	  get { return inTemplate; }
	  set { inTemplate = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the tile has been merged into another tile.
	/// </summary>
	public bool IsMerged
	{
	  get { return merged; }
	  set { merged = value; }
	}

    public TileAdjacency Adjacency
    {
      get { return this.adjacency; }
    }

	public override string ToString()
	{
	  return this.number.ToString();
	}

	/// <summary>
	/// Gets the tile this tile has been merged into, or this tile if it was not merged.
	/// </summary>
	/// <returns>The resulting merged tile.</returns>
	public Tile GetParent()
    {
      // Follows the merge chain to its end, so a tile merged several times resolves to the last
      // merged tile.
      if (this.mergedTo == null)
        return this;
      else
		return this.mergedTo.GetParent();
	}

	private delegate double GetPosition(Tile tile);

	private delegate void SetNeighbors(Tile tile1, Tile tile2);

	/// <summary>
	/// Shared by all tiles. It only supplies the ids shown by ToString.
	/// </summary>
	private static int number_counter = 0;

	private TileAdjacency adjacency;
	/// <summary>
	/// Used only while UpdateNeighbors runs. Merge does not update it.
	/// </summary>
	private TileAdjacency neighbors;
	private DRect bounds;
	private Tile[,] children;
	private bool inTemplate;
    internal int number;
	private bool merged = false;
	internal Tile mergedTo = null;
  } // end of Tile class

  internal class TileAdjacency
  {
    internal TileAdjacency()
    {
      this.Left = new List<Tile>();
      this.Top = new List<Tile>();
      this.Right = new List<Tile>();
      this.Bottom = new List<Tile>();
	}

    /// <summary>
    /// Leaf form, in which the tile lists itself on every side.
    /// </summary>
    internal TileAdjacency(Tile tile)
      : this()
    {
      this.Left.Add(tile);
      this.Top.Add(tile);
      this.Right.Add(tile);
      this.Bottom.Add(tile);
    }

    /// <summary>
    /// A tile that lies on more than one side appears once for each of those sides.
    /// </summary>
    public List<Tile> GetAll()
    {
      List<Tile> all = new List<Tile>();
      all.AddRange(this.Left);
      all.AddRange(this.Top);
      all.AddRange(this.Right);
      all.AddRange(this.Bottom);
      return all;
    }

    public override string ToString()
    {
      return "Left:" + this.EnumerateTiles(this.Left) + " Top:" + this.EnumerateTiles(this.Top) + " Right:" + this.EnumerateTiles(this.Right) + " Bottom:" + this.EnumerateTiles(this.Bottom);
    }

    private string EnumerateTiles(List<Tile> tiles)
    {
      string result = "";
      foreach (Tile tile in tiles)
      {
        result = result + tile.ToString() + " ";
      }
      return result;
    }

    internal List<Tile> Left;
    internal List<Tile> Top;
    internal List<Tile> Right;
    internal List<Tile> Bottom;
  } // end of TileAdjacency class
} // end of namespace IxvoTran.Diagramming
