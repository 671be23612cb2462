using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
	/// <summary>
	/// An array of nodes, indexed by column and row.
	/// </summary>
	internal class NodeGrid
	{
		/// <summary>
		/// Associates a grid position to each node.
		/// </summary>
		private Dictionary<INode, PointI> nodePos = new Dictionary<INode, PointI>();

		/// <summary>
		/// Associates a node to each grid position.
		/// </summary>
		private Dictionary<PointI, INode> grid = new Dictionary<PointI, INode>();

		/// <summary>
		/// Sizes and centre coordinates per row and column, filled by Compact; rows and columns
		/// with no node get no entry.
		/// </summary>
		private Dictionary<int, double> rowHeights = new Dictionary<int, double>();
		private Dictionary<int, double> colWidths = new Dictionary<int, double>();
		private Dictionary<int, double> rowY = new Dictionary<int, double>();
		private Dictionary<int, double> colX = new Dictionary<int, double>();

		private double hdist, vdist;

		/// <summary>
		/// Puts a node on a grid position.
		/// </summary>
		public void Put(INode node, int col, int row)
		{
			// Both maps are written so Get and Pos stay consistent; putting a node on an occupied
			// cell overwrites that cell, and re-putting a node leaves its old cell still mapped to
			// it.
			PointI pos = new PointI(col, row);
			nodePos[node] = pos;
			grid[pos] = node;
		}

		/// <summary>
		/// Retrieves the node in a grid position.
		/// </summary>
		public INode Get(int col, int row)
		{
			PointI pos = new PointI(col, row);
			if (grid.ContainsKey(pos))
				return grid[pos];
			return null;
		}

		/// <summary>
		/// Constructs a path of 2 points or 4 points connecting a pair of nodes which
		/// are adjacent on the grid.
		/// </summary>
		public List<PointI> SimplePath(INode n1, INode n2)
		{
			// Null means no route of up to two segments was found; callers fall back to another
			// route.
			if (!this.Contains(n1) || !this.Contains(n2))
				return null;

			PointI p1 = this.Pos(n1);
			PointI p2 = this.Pos(n2);

			// Horiz/vert
			List<PointI> path = this.StraightPath(p1, p2);
			if (path != null) return path;

			// Ubend 1
			if (this.Get(p1.X, p2.Y) == null)
			{
				// Bend at the first node's column and the second node's row: leave vertically,
				// then turn horizontally.
				PointI bend = new PointI(p1.X, p2.Y);
				List<PointI> path1 = this.StraightPath(p1, bend);
				List<PointI> path2 = this.StraightPath(bend, p2);
				if (path1 != null && path2 != null)
				{
					// Only the end point is appended, because path1 already ends at the bend; the
					// result is p1, bend, p2.
					path1.Add(p2);
					return path1;
				}
			}

			// Ubend 2
			if (this.Get(p2.X, p1.Y) == null)
			{
				// Mirror case: leave horizontally along the first node's row, then turn vertically
				// at the second node's column.
				PointI bend = new PointI(p2.X, p1.Y);
				List<PointI> path1 = this.StraightPath(p1, bend);
				List<PointI> path2 = this.StraightPath(bend, p2);
				if (path1 != null && path2 != null)
				{
					path1.Add(p2);
					return path1;
				}
			}

			return null;
		}

		/// <summary>
		/// Constructs a 6-point outer path between a pair of nodes.
		/// </summary>
		public List<PointI> OuterPath(INode n1, INode n2)
		{
			if (!this.Contains(n1) || !this.Contains(n2))
				return null;

			PointI p1 = this.Pos(n1);
			PointI p2 = this.Pos(n2);

			// One cell beyond the occupied margins, so these lines are always free; FindMargins
			// must run first or the sides keep stale values.
			int left = LeftSide - 1;
			int top = TopSide - 1;
			int right = RightSide + 1;
			int bottom = BottomSide + 1;

			// Right path
			List<PointI> right1 = this.StraightPath(p1, new PointI(right, p1.Y));
			// Each half is a straight run from a node to the outer ring, and AddRange joins them
			// with a run along the ring; for example p1 (2,1) and p2 (2,4) with right = 5 give
			// (2,1),(5,1),(5,4),(2,4).
			List<PointI> right2 = this.StraightPath(new PointI(right, p2.Y), p2);
			if (right1 != null && right2 != null)
			{
				right1.AddRange(right2);
				return right1;
			}

			// Bottom path
			List<PointI> bottom1 = this.StraightPath(p1, new PointI(p1.X, bottom));
			List<PointI> bottom2 = this.StraightPath(new PointI(p2.X, bottom), p2);
			if (bottom1 != null && bottom2 != null)
			{
				bottom1.AddRange(bottom2);
				return bottom1;
			}

			// Left path
			List<PointI> left1 = this.StraightPath(p1, new PointI(left, p1.Y));
			List<PointI> left2 = this.StraightPath(new PointI(left, p2.Y), p2);
			if (left1 != null && left2 != null)
			{
				left1.AddRange(left2);
				return left1;
			}

			// Top path
			List<PointI> top1 = this.StraightPath(p1, new PointI(p1.X, top));
			List<PointI> top2 = this.StraightPath(new PointI(p2.X, top), p2);
			if (top1 != null && top2 != null)
			{
				top1.AddRange(top2);
				return top1;
			}

			// If no single side works, the exits leave on two adjacent sides and meet at the ring
			// corner they share.
			if (right1 != null && bottom2 != null)
			{
				right1.Add(new PointI(right, bottom));
				right1.AddRange(bottom2);
				return right1;
			}

			if (right1 != null && top2 != null)
			{
				right1.Add(new PointI(right, top));
				right1.AddRange(top2);
				return right1;
			}

			if (left1 != null && bottom2 != null)
			{
				left1.Add(new PointI(left, bottom));
				left1.AddRange(bottom2);
				return left1;
			}

			if (left1 != null && top2 != null)
			{
				left1.Add(new PointI(left, top));
				left1.AddRange(top2);
				return left1;
			}

			if (top1 != null && left2 != null)
			{
				top1.Add(new PointI(left, top));
				top1.AddRange(left2);
				return top1;
			}

			if (top1 != null && right2 != null)
			{
				top1.Add(new PointI(right, top));
				top1.AddRange(right2);
				return top1;
			}

			if (bottom1 != null && left2 != null)
			{
				bottom1.Add(new PointI(left, bottom));
				bottom1.AddRange(left2);
				return bottom1;
			}

			if (bottom1 != null && right2 != null)
			{
				bottom1.Add(new PointI(right, bottom));
				bottom1.AddRange(right2);
				return bottom1;
			}

			// Exits on opposite sides go around two corners of the ring, passing over the top or
			// along the bottom.
			if (left1 != null && right2 != null)
			{
				left1.Add(new PointI(left, top));
				left1.Add(new PointI(right, top));
				left1.AddRange(right2);
				return left1;
			}

			if (right1 != null && left2 != null)
			{
				right1.Add(new PointI(right, bottom));
				right1.Add(new PointI(left, bottom));
				right1.AddRange(left2);
				return right1;
			}

			if (top1 != null && bottom2 != null)
			{
				top1.Add(new PointI(right, top));
				top1.Add(new PointI(right, bottom));
				top1.AddRange(bottom2);
				return top1;
			}

			if (bottom1 != null && top2 != null)
			{
				bottom1.Add(new PointI(left, bottom));
				bottom1.Add(new PointI(left, top));
				bottom1.AddRange(top2);
				return bottom1;
			}

			return null;
		}

		/// <summary>
		/// Constructs a list of one or two points that represent a straight path between
		/// two coordinates, if the path can be constructed; returns null if the grid
		/// has something that might block the path.
		/// </summary>
		public List<PointI> StraightPath(PointI p1, PointI p2)
		{
			// Only the cells strictly between the end points are tested, so the end cells may hold
			// the nodes being joined.
			if (p1.Y == p2.Y)
			{
				// Horiz
				int min = Math.Min(p1.X, p2.X);
				int max = Math.Max(p1.X, p2.X);
				bool ok = true;
				for (int i = min + 1; i < max; ++i)
					if (this.Get(i, p1.Y) != null)
					{
						ok = false;
						break;
					}

				if (ok)
					return new List<PointI> { p1, p2 };
			}

			// When p1 equals p2, both branches pass and the horizontal one returns first.
			if (p1.X == p2.X)
			{
				// Vert
				int min = Math.Min(p1.Y, p2.Y);
				int max = Math.Max(p1.Y, p2.Y);
				bool ok = true;
				for (int i = min + 1; i < max; ++i)
					if (this.Get(p1.X, i) != null)
					{
						ok = false;
						break;
					}

				if (ok)
					return new List<PointI> { p1, p2 };
			}

			// Diagonal pairs never form a straight path.
			return null;
		}

		/// <summary>
		/// Retrieves the cell on which the specified node belongs to the grid.
		/// </summary>
		public PointI Pos(INode node)
		{
			// Throws KeyNotFoundException for a node that was never put; check with Contains
			// first.
			return nodePos[node];
		}

		public bool Contains(INode node)
		{
			return nodePos.ContainsKey(node);
		}

		/// <summary>
		/// Inserts a new row at position <code>newRow</code>.
		/// </summary>
		public void InsertRow(int newRow)
		{
			// Nodes are taken off the grid first and put back after the loop, so a shifted node
			// never overwrites one that has not yet moved.
			List<INode> moved = new List<INode>();

			// Iterates over a copy of the keys because the loop writes to nodePos.
			foreach (INode node in new List<INode>(nodePos.Keys))
			{
				PointI pos = nodePos[node];
				if (pos.Y >= newRow)
				{
					moved.Add(node);
					grid.Remove(pos);

					pos.Y += 1;
					nodePos[node] = pos;
				}
			}

			foreach (INode node in moved)
				grid[nodePos[node]] = node;
		}

		/// <summary>
		/// Inserts a new column at position <code>newCol</code>.
		/// </summary>
		public void InsertColumn(int newCol)
		{
			// Same two-phase shift as InsertRow, applied along X.
			List<INode> moved = new List<INode>();

			foreach (INode node in new List<INode>(nodePos.Keys))
			{
				PointI pos = nodePos[node];
				if (pos.X >= newCol)
				{
					moved.Add(node);
					grid.Remove(pos);

					pos.X += 1;
					nodePos[node] = pos;
				}
			}

			foreach (INode node in moved)
				grid[nodePos[node]] = node;
		}

		public int LeftSide { get; set; }
		public int TopSide { get; set; }
		public int RightSide { get; set; }
		public int BottomSide { get; set; }

		/// <summary>
		/// Finds the grid margins.
		/// </summary>
		public void FindMargins()
		{
			// With an empty grid the sides stay at int.MaxValue and int.MinValue, and the
			// side-plus-one arithmetic in OuterPath and Compact then overflows.
			this.LeftSide = int.MaxValue;
			this.TopSide = int.MaxValue;
			this.RightSide = int.MinValue;
			this.BottomSide = int.MinValue;
			foreach (PointI cell in grid.Keys)
			{
				this.LeftSide = Math.Min(this.LeftSide, cell.X);
				this.TopSide = Math.Min(this.TopSide, cell.Y);
				this.RightSide = Math.Max(this.RightSide, cell.X);
				this.BottomSide = Math.Max(this.BottomSide, cell.Y);
			}
		}

		/// <summary>
		/// Estimates row and column sizes which minimize the distance between grid positions
		/// as long as the nodes don't overlap.
		/// </summary>
		public void Compact(double left, double hdist, double top, double vdist)
		{
			// Requires FindMargins to have run; colWidths and rowHeights are read for every index
			// between the margins, so a row or column with no node throws KeyNotFoundException.
			this.hdist = hdist;
			this.vdist = vdist;

			foreach (var entry in nodePos)
			{
				INode node = entry.Key;
				PointI pos = entry.Value;
				Rect bounds = node.Bounds;

				// A row takes the height of its tallest node and a column the width of its widest
				// node.
				int rh = pos.Y;
				int cw = pos.X;

				if (!rowHeights.ContainsKey(rh))
					rowHeights[rh] = 0;
				rowHeights[rh] = Math.Max(rowHeights[rh], bounds.Height);

				if (!colWidths.ContainsKey(cw))
					colWidths[cw] = 0;
				colWidths[cw] = Math.Max(colWidths[cw], bounds.Width);
			}

			for (int col = LeftSide; col <= RightSide; ++col)
			{
				// Coordinates are cell centres: for widths 40 and 60 with left 0 and hdist 20, the
				// centres are 20 and 90.
				colX[col] = left + colWidths[col] / 2;
				left += colWidths[col] + hdist;
			}

			for (int row = TopSide; row <= BottomSide; ++row)
			{
				rowY[row] = top + rowHeights[row] / 2;
				top += rowHeights[row] + vdist;
			}

			// Margin cells used by OuterPath are a single gap wide and centred half a gap outside
			// the outer cells.
			colWidths[LeftSide - 1] = hdist;
			colWidths[RightSide + 1] = hdist;
			rowHeights[TopSide - 1] = vdist;
			rowHeights[BottomSide + 1] = vdist;

			// Coords for margins
			colX[LeftSide - 1] = colX[LeftSide] - colWidths[LeftSide] / 2 - hdist / 2;
			colX[RightSide + 1] = colX[RightSide] + colWidths[RightSide] / 2 + hdist / 2;
			rowY[TopSide - 1] = rowY[TopSide] - rowHeights[TopSide] / 2 - vdist / 2;
			rowY[BottomSide + 1] = rowY[BottomSide] + rowHeights[BottomSide] / 2 + vdist / 2;
		}

		/// <summary>
		/// Y coordinate of the specified row.
		/// </summary>
		public double GetRowY(int r)
		{
			return rowY[r];
		}

		/// <summary>
		/// X coordinate of the specified column.
		/// </summary>
		public double GetColX(int c)
		{
			return colX[c];
		}

		/// <summary>
		/// Retrieves the coordinates of the center of a grid cell.
		/// </summary>
		public Point GetCoord(INode node)
		{
			PointI pos = nodePos[node];
			return new Point(GetColX(pos.X), GetRowY(pos.Y));
		}

		/// <summary>
		/// Retrieves the coordinates of the center of a grid cell.
		/// </summary>
		public Point GetCoord(PointI p)
		{
			return new Point(GetColX(p.X), GetRowY(p.Y));
		}

		/// <summary>
		/// Makes sure that there aren't overlapping links
		/// and that the links don't fold back on itself.
		/// </summary>
		internal void ShortenUBends(List<PointI> path)
		{
			// A U-bend needs four points: out, across, back.
			if (path.Count < 4)
				return;

			for (int i = 0; i <= path.Count - 4; ++i)
			{
				PointI p1 = path[i];
				PointI p2 = path[i + 1];
				PointI p3 = path[i + 2];
				PointI p4 = path[i + 3];

				int dx1 = p2.X - p1.X;
				int dx2 = p3.X - p4.X;
				// Both outer segments point the same way, away from the shared column, so the
				// middle segment can be pulled in toward the nodes.
				if (dx1 * dx2 > 0 && p2.X == p3.X)
				{
					int xdir = dx1 / Math.Abs(dx1);
					// Search starts one column past the farther end point and walks toward the
					// current bend, so the first free column found gives the tightest bend.
					int startCol = (xdir > 0 ? Math.Max(p1.X, p4.X) : Math.Min(p1.X, p4.X)) + xdir;

					// The bend column itself is never tested; if nothing nearer is free, the bend
					// stays where it is.
					for (int col = startCol; col != p2.X; col += xdir)
					{
						// Check that the gap's available on the grid
						int y1 = Math.Min(p2.Y, p3.Y);
						int y2 = Math.Max(p2.Y, p3.Y);

						bool ok = true;
						for (int y = y1; y <= y2; ++y)
						{
							if (this.Get(col, y) != null)
							{
								ok = false;
								break;
							}
						}

						if (ok)
						{
							// Adapt coordinates of the bend segment
							p2.X = col;
							p3.X = col;

							path[i + 1] = p2;
							path[i + 2] = p3;
							break;
						}
					}
				}

				int dy1 = p2.Y - p1.Y;
				int dy2 = p3.Y - p4.Y;
				if (dy1 * dy2 > 0 && p2.Y == p3.Y)
				{
					// Same tightening applied to a horizontal middle segment, moving it along Y.
					int ydir = dy1 / Math.Abs(dy1);
					int startRow = (ydir > 0 ? Math.Max(p1.Y, p4.Y) : Math.Min(p1.Y, p4.Y)) + ydir;
					for (int row = startRow; row != p2.Y; row += ydir)
					{
						// Check that the gap's available on the grid
						int x1 = Math.Min(p2.X, p3.X);
						int x2 = Math.Max(p2.X, p3.X);

						bool ok = true;
						for (int x = x1; x <= x2; ++x)
						{
							if (this.Get(x, row) != null)
							{
								ok = false;
								break;
							}
						}

						if (ok)
						{
							// Adapt coordinates of the bend segment
							p2.Y = row;
							p3.Y = row;

							path[i + 1] = p2;
							path[i + 2] = p3;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Transposes the grid.
		/// </summary>
		public void Transpose()
		{
			// Swaps X and Y for every node, then rebuilds the reverse map from scratch so no stale
			// cells remain.
			foreach (INode node in new List<INode>(nodePos.Keys))
			{
				PointI p = nodePos[node];

				int x = p.X;
				int y = p.Y;

				p.X = y;
				p.Y = x;

				nodePos[node] = p;
			}

			grid.Clear();
			foreach (var entry in nodePos)
				grid[entry.Value] = entry.Key;
		}
	}
}
