/*
 * Keeps a one-to-one map between layout nodes and integer grid cells (column, row) in two mirrored
 * dictionaries, and finds orthogonal link paths as lists of cells that pass only through empty
 * cells. PlaceNode, InsertRow, InsertColumn and TransposeLayout each update both dictionaries
 * together. RecalculateBounds must run after the last placement and before RouteAroundNodes or
 * ComputeCoordinates, which use the virtual rows and columns one step outside those bounds as free
 * lanes. ComputeCoordinates then turns cells into pixel centres for GetCenter and ToPointF, and
 * AlignSegments tightens a routed cell path in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal class GridLayout2
{
	/// <summary>
	/// Node to cell; coords2Diag is the inverse and must hold exactly the same pairs.
	/// </summary>
	private Dictionary<ILayoutNode, Point> diag2Coords =
		new Dictionary<ILayoutNode, Point>();
	private Dictionary<Point, ILayoutNode> coords2Diag =
		new Dictionary<Point, ILayoutNode>();

	/// <summary>
	/// Largest node height per row and width per column, filled by ComputeCoordinates, which also
	/// adds a spacing-wide entry for each virtual row and column.
	/// </summary>
	private Dictionary<int, float> rowHeights = new Dictionary<int, float>();
	private Dictionary<int, float> colWidths = new Dictionary<int, float>();

	private Dictionary<int, float> rowCoordinates = new Dictionary<int, float>();
	private Dictionary<int, float> columnCoordinates = new Dictionary<int, float>();

	private float horzSpace;
	private float vertSpace;

	/// <summary>
	/// Frees the node's old cell and unplaces whatever node held the target cell, so placing A at
	/// (1,1) while B sits there makes IsPlaced(B) false.
	/// </summary>
	public void PlaceNode(ILayoutNode node, int col, int row)
	{
		Point p = new Point(col, row);
		if (diag2Coords.ContainsKey(node))
			coords2Diag.Remove(diag2Coords[node]);
		if (coords2Diag.ContainsKey(p))
			diag2Coords.Remove(coords2Diag[p]);
		diag2Coords[node] = p;
		coords2Diag[p] = node;
	}

	public ILayoutNode NodeAt(int x, int y)
	{
		Point p = new Point(x, y);
		if (coords2Diag.ContainsKey(p))
			return coords2Diag[p];
		return null;
	}

	/// <summary>
	/// Gives [origin, dest] for a clear straight run, otherwise [origin, bend, dest] with the bend
	/// at (origin.X, dest.Y) and then at (dest.X, origin.Y); the bend cell must be empty. Null when
	/// either node is unplaced or neither bend works.
	/// </summary>
	public List<Point> RouteWithOneBend(ILayoutNode src, ILayoutNode dst)
	{
		if (!IsPlaced(src) || !IsPlaced(dst))
			return null;

		Point origin = GetCell(src);
		Point dest = GetCell(dst);
		List<Point> result = RouteStraight(origin, dest);
		if (result != null)
			return result;

		if (NodeAt(origin.X, dest.Y) == null)
		{
			Point p = new Point(origin.X, dest.Y);
			List<Point> first = RouteStraight(origin, p);
			List<Point> second = RouteStraight(p, dest);
			if (first != null && second != null)
			{
				// second is only a clearance check; first already ends at the bend, so appending
				// dest completes the path.
				first.Add(dest);
				return first;
			}
		}

		if (NodeAt(dest.X, origin.Y) == null)
		{
			Point p = new Point(dest.X, origin.Y);
			List<Point> first = RouteStraight(origin, p);
			List<Point> second = RouteStraight(p, dest);
			if (first != null && second != null)
			{
				first.Add(dest);
				return first;
			}
		}

		return null;
	}

	/// <summary>
	/// Leaves to a lane one cell outside the bounds and comes back: first out and back through the
	/// same side (right, bottom, left, top), then through two adjacent sides meeting at their
	/// corner, then through opposite sides joined by two corners. Example: origin (0,0), dest
	/// (2,0), a node at (1,0), bounds 0..2 by 0..0: the right leg is blocked, the bottom lane is
	/// row 1, and the result is (0,0),(0,1),(2,1),(2,0).
	/// </summary>
	public List<Point> RouteAroundNodes(ILayoutNode src, ILayoutNode dst)
	{
		if (!IsPlaced(src) || !IsPlaced(dst))
			return null;

		Point origin = GetCell(src);
		Point dest = GetCell(dst);
		// The runs along these lanes are never checked; they hold no nodes only while the bounds
		// are current.
		int left = LeftSide - 1, top = TopSide - 1, right = RightSide + 1, bottom = BottomSide + 1;

		List<Point> toRight = RouteStraight(origin, new Point(right, origin.Y));
		List<Point> fromRight = RouteStraight(new Point(right, dest.Y), dest);
		if (toRight != null && fromRight != null)
		{
			toRight.AddRange(fromRight);
			return toRight;
		}

		List<Point> toBottom = RouteStraight(origin, new Point(origin.X, bottom));
		List<Point> fromBottom = RouteStraight(new Point(dest.X, bottom), dest);
		if (toBottom != null && fromBottom != null)
		{
			toBottom.AddRange(fromBottom);
			return toBottom;
		}

		List<Point> toLeft = RouteStraight(origin, new Point(left, origin.Y));
		List<Point> fromLeft = RouteStraight(new Point(left, dest.Y), dest);
		if (toLeft != null && fromLeft != null)
		{
			toLeft.AddRange(fromLeft);
			return toLeft;
		}

		List<Point> toTop = RouteStraight(origin, new Point(origin.X, top));
		List<Point> fromTop = RouteStraight(new Point(dest.X, top), dest);
		if (toTop != null && fromTop != null)
		{
			toTop.AddRange(fromTop);
			return toTop;
		}

		if (toRight != null && fromBottom != null)
		{
			toRight.Add(new Point(right, bottom));
			toRight.AddRange(fromBottom);
			return toRight;
		}

		if (toRight != null && fromTop != null)
		{
			toRight.Add(new Point(right, top));
			toRight.AddRange(fromTop);
			return toRight;
		}

		if (toLeft != null && fromBottom != null)
		{
			toLeft.Add(new Point(left, bottom));
			toLeft.AddRange(fromBottom);
			return toLeft;
		}

		if (toLeft != null && fromTop != null)
		{
			toLeft.Add(new Point(left, top));
			toLeft.AddRange(fromTop);
			return toLeft;
		}

		if (toTop != null && fromLeft != null)
		{
			toTop.Add(new Point(left, top));
			toTop.AddRange(fromLeft);
			return toTop;
		}

		if (toTop != null && fromRight != null)
		{
			toTop.Add(new Point(right, top));
			toTop.AddRange(fromRight);
			return toTop;
		}

		if (toBottom != null && fromLeft != null)
		{
			toBottom.Add(new Point(left, bottom));
			toBottom.AddRange(fromLeft);
			return toBottom;
		}

		if (toBottom != null && fromRight != null)
		{
			toBottom.Add(new Point(right, bottom));
			toBottom.AddRange(fromRight);
			return toBottom;
		}

		if (toLeft != null && fromRight != null)
		{
			toLeft.Add(new Point(left, top));
			toLeft.Add(new Point(right, top));
			toLeft.AddRange(fromRight);
			return toLeft;
		}

		if (toRight != null && fromLeft != null)
		{
			toRight.Add(new Point(right, bottom));
			toRight.Add(new Point(left, bottom));
			toRight.AddRange(fromLeft);
			return toRight;
		}

		if (toTop != null && fromBottom != null)
		{
			toTop.Add(new Point(right, top));
			toTop.Add(new Point(right, bottom));
			toTop.AddRange(fromBottom);
			return toTop;
		}

		if (toBottom != null && fromTop != null)
		{
			toBottom.Add(new Point(left, bottom));
			toBottom.Add(new Point(left, top));
			toBottom.AddRange(fromTop);
			return toBottom;
		}

		return null;
	}

	/// <summary>
	/// Gives [p0, p1] when the points share a row or column and no node sits strictly between them;
	/// the end cells are not checked, so they may hold the linked nodes. Null when they share
	/// neither a row nor a column, or when the run is blocked.
	/// </summary>
	public List<Point> RouteStraight(Point p0, Point p1)
	{
		if (p0.Y == p1.Y) // horizontal
		{
			int left = Math.Min(p0.X, p1.X), right = Math.Max(p0.X, p1.X);
			bool noNodes = true;
			for (int i = left + 1; i < right; i++)
			{
				if (NodeAt(i, p0.Y) != null)
				{
					noNodes = false;
					break;
				}
			}

			if (noNodes)
			{
				return new List<Point>() { p0, p1 };
			}
		}

		if (p0.X == p1.X) // vertical
		{
			int top = Math.Min(p0.Y, p1.Y), bottom = Math.Max(p0.Y, p1.Y);
			bool noNodes = true;
			for (int i = top + 1; i < bottom; i++)
			{
				if (NodeAt(p0.X, i) != null)
				{
					noNodes = false;
					break;
				}
			}

			if (noNodes)
			{
				return new List<Point>() { p0, p1 };
			}
		}

		return null;
	}

	public Point GetCell(ILayoutNode n)
	{
		return diag2Coords[n];
	}

	public bool IsPlaced(ILayoutNode n)
	{
		return diag2Coords.ContainsKey(n);
	}

	/// <summary>
	/// Moves every node in row before or below it down one row. All old cells are removed before
	/// any new one is added; doing both in one pass breaks with nodes at rows 2 and 3 of one column
	/// and before = 2, because the second node's removal of (x,3) would delete the entry just
	/// written for the first.
	/// </summary>
	public void InsertRow(int before)
	{
		List<ILayoutNode> moved = new List<ILayoutNode>();
		// The keys are copied because diag2Coords is written inside the loop.
		foreach (ILayoutNode node in new List<ILayoutNode>( diag2Coords.Keys))
		{
			Point p = diag2Coords[node];
			if (p.Y >= before)
			{
				moved.Add(node);
				coords2Diag.Remove(p);
				p.Y++;
				diag2Coords[node] = p;
			}
		}

		foreach (ILayoutNode node in moved)
			coords2Diag[diag2Coords[node]] = node;
	}

	public void InsertColumn(int before)
	{
		List<ILayoutNode> moved = new List<ILayoutNode>();
		foreach (ILayoutNode node in new List<ILayoutNode>(diag2Coords.Keys))
		{
			Point p = diag2Coords[node];
			if (p.X >= before)
			{
				moved.Add(node);
				coords2Diag.Remove(p);
				p.X++;
				diag2Coords[node] = p;
			}
		}

		foreach (ILayoutNode node in moved)
			coords2Diag[diag2Coords[node]] = node;
	}

	/// <summary>
	/// On an empty grid LeftSide and TopSide stay int.MaxValue and RightSide and BottomSide stay
	/// int.MinValue.
	/// </summary>
	public void RecalculateBounds()
	{
		LeftSide = int.MaxValue;
		TopSide = int.MaxValue;
		RightSide = int.MinValue;
		BottomSide = int.MinValue;
		foreach (Point p in coords2Diag.Keys)
		{
			LeftSide = Math.Min(LeftSide, p.X);
			TopSide = Math.Min(TopSide, p.Y);
			RightSide = Math.Max(RightSide, p.X);
			BottomSide = Math.Max(BottomSide, p.Y);
		}
	}

	/// <summary>
	/// Columns are laid out from marginX: each centre is the running offset plus half the column
	/// width, and the offset then grows by the width plus spaceX, so widths 40 and 60 with margin
	/// 10 and space 20 give centres 30 and 100. Rows work the same way. colWidths and rowHeights
	/// are read for every index between the bounds, so each such column and row needs a placed
	/// node.
	/// </summary>
	public void ComputeCoordinates(float marginX, float spaceX,float marginY, float spaceY)
	{
		horzSpace = spaceX; vertSpace = spaceY;
		rowHeights.Clear();
		colWidths.Clear();
		foreach (ILayoutNode node in diag2Coords.Keys)
		{
			Point nodeGridCoords = diag2Coords[node];
			RectangleF bound = node.Bounds;
			int row = nodeGridCoords.Y, col = nodeGridCoords.X;
			if (!rowHeights.ContainsKey(row))
				rowHeights[row] = 0;
			rowHeights[row] = Math.Max(rowHeights[row], bound.Height);
			if (!colWidths.ContainsKey(col))
				colWidths[col] = 0;
			colWidths[col] = Math.Max(colWidths[col], bound.Width);
		}

		for (int col = LeftSide; col <= RightSide; col++)
		{
			columnCoordinates[col] = marginX + colWidths[col] / 2;
			marginX += colWidths[col] + spaceX;
		}

		for (int row = TopSide; row <= BottomSide; row++)
		{
			rowCoordinates[row] = marginY + rowHeights[row] / 2;
			marginY += rowHeights[row] + spaceY;
		}

		// a hack to simplify computation of virtual column/row bounds
		colWidths[LeftSide - 1] = spaceX;
		colWidths[RightSide + 1] = spaceX;
		rowHeights[TopSide - 1] = spaceY;
		rowHeights[BottomSide + 1] = spaceY;
		columnCoordinates[LeftSide - 1] = columnCoordinates[LeftSide] - colWidths[LeftSide] / 2 - spaceX / 2;
		columnCoordinates[RightSide + 1] = columnCoordinates[RightSide] + colWidths[RightSide] / 2 + spaceX / 2;
		rowCoordinates[TopSide - 1] = rowCoordinates[TopSide] - rowHeights[TopSide] / 2 - spaceY / 2;
		rowCoordinates[BottomSide + 1] = rowCoordinates[BottomSide] + rowHeights[BottomSide] / 2 + spaceY / 2;
	}

	/// <summary>
	/// coords2Diag is rebuilt from scratch because a swapped cell can equal one not yet swapped, as
	/// with nodes at (1,2) and (2,1). The bounds are not swapped, so RecalculateBounds must run
	/// again before routing or computing coordinates.
	/// </summary>
	public void TransposeLayout()
	{
		foreach (ILayoutNode node in new List<ILayoutNode>( diag2Coords.Keys))
		{
			Point pt = diag2Coords[node];
			int temp = pt.X;
			pt.X = pt.Y;
			pt.Y = temp;
			diag2Coords[node] = pt;
		}
		coords2Diag.Clear();
		foreach (KeyValuePair<ILayoutNode, Point> pair in diag2Coords)
			coords2Diag[pair.Value] = pair.Key;
	}

	public int LeftSide { get; set; }
	public int TopSide { get; set; }
	public int RightSide { get; set; }
	public int BottomSide { get; set; }

	/// <summary>
	/// Throws KeyNotFoundException for a row that ComputeCoordinates never assigned.
	/// </summary>
	public float RowCoordinate(int row)
	{
		return rowCoordinates[row];
	}

	public float ColumnCoordinate(int col)
	{
		return columnCoordinates[col];
	}

	public PointF GetCenter(ILayoutNode node)
	{
		Point p = diag2Coords[node];
		return new PointF(ColumnCoordinate(p.X), RowCoordinate(p.Y));
	}

	public PointF ToPointF(Point p)
	{
		return new PointF(ColumnCoordinate(p.X), RowCoordinate(p.Y));
	}

	/// <summary>
	/// For each four-point window whose middle leg p1-p2 is vertical and whose outer legs leave it
	/// toward the same side (dx1 and dx2 share a sign), candidate columns start one step past the
	/// outer of p0.X and p3.X and step toward p1.X; the first column with every cell from p1.Y to
	/// p2.Y empty gets the leg. Example: (0,0),(3,0),(3,2),(1,2) tries column 2 first. Horizontal
	/// middle legs are handled the same way on rows.
	/// </summary>
	internal void AlignSegments(List<Point> g)
	{
		if (g.Count < 4)
			return;
		for (int i = 0; i <= g.Count - 4; i++)
		{
			Point p0 = g[i], p1 = g[i + 1], p2 = g[i + 2], p3 = g[i + 3];
			int dx1 = p1.X - p0.X, dx2 = p2.X - p3.X;
			if (dx1 * dx2 > 0 && p1.X == p2.X)
			{
				// dx1 cannot be zero here because dx1 * dx2 > 0, so shiftX is +1 or -1.
				int shiftX = dx1 / Math.Abs(dx1); 
				int candidateX = (shiftX > 0 ? Math.Max(p0.X, p3.X) : Math.Min(p0.X, p3.X)) + shiftX;
				while (candidateX != p1.X)
				{
					int top = Math.Min(p1.Y, p2.Y), bottom = Math.Max(p1.Y, p2.Y);
					bool isFree = true;
					for (int j = top; j <= bottom; j++)
					{
						if (NodeAt(candidateX, j) != null)
						{
							isFree = false;
							break;
						}
					}

					if (isFree)
					{
						// Writing back to g lets later windows that share these points see the
						// moved leg.
						p1.X = candidateX;
						p2.X = candidateX;
						g[i + 1] = p1;
						g[i + 2] = p2;
						break;
					}

					candidateX += shiftX;
				}
			}

			int dy1 = p1.Y - p0.Y, dy2 = p2.Y - p3.Y;
			if (dy1 * dy2 > 0 && p1.Y == p2.Y)
			{
				int shiftY = dy1 / Math.Abs(dy1);
				int candidateY = (shiftY > 0 ? Math.Max(p0.Y, p3.Y) : Math.Min(p0.Y, p3.Y)) + shiftY;
				while (candidateY != p1.Y)
				{
					int top = Math.Min(p1.X, p2.X), bottom = Math.Max(p1.X, p2.X);
					bool isFree = true;
					for (int j = top; j <= bottom; j++)
					{
						if (NodeAt(j, candidateY) != null)
						{
							isFree = false;
							break;
						}
					}

					if (isFree)
					{
						p1.Y = candidateY;
						p2.Y = candidateY;
						g[i + 1] = p1;
						g[i + 2] = p2;
						break;
					}

					candidateY += shiftY;
				}
			}
		}
	}
}
