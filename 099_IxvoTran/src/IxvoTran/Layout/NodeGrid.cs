/*
 * Places nodes on an integer grid and turns grid cells into drawing coordinates. Two inverse
 * dictionaries, node to cell and cell to node, are kept in step by every mutator. Routing helpers
 * build orthogonal cell paths that pass only through empty cells. Nodes are placed with SetNode,
 * and rows or columns can be inserted or the grid transposed. ComputeAxes must then fix the bounds
 * before Arrange computes row and column centres and before GetSurroundRoute uses lanes one cell
 * outside those bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	internal class NodeGrid
	{
		public int GridMinX {
			get { return minX; }
			set { minX = value; }
		}


		public int GridMinY {
			get { return minY; }
			set { minY = value; }
		}


		public int GridMaxX {
			get { return maxX; }
			set { maxX = value; }
		}


		public int GridMaxY {
			get { return maxY; }
			set { maxY = value; }
		}
		/// <summary>
		/// The bounds hold valid values only after ComputeAxes. The spacings are recorded by
		/// Arrange.
		/// </summary>
		int minX, minY, maxX, maxY;
		double xSpacing, ySpacing;

		/// <summary>
		/// Throws KeyNotFoundException for any row Arrange did not fill. Filled rows run from
		/// GridMinY-1 to GridMaxY+1.
		/// </summary>
		public double GetRowY(int row)
		{
			return rowY[row];
		}


		public double GetColumnX(int column)
		{
			return columnX[column];
		}


		public Point GetNodeCenter(INode node)
		{
			PointI position = nodePositions[node];
			return new Point(GetColumnX(position.X), GetRowY(position.Y));
		}


		public Point GetCellCenter(PointI cell)
		{
			return new Point(GetColumnX(cell.X), GetRowY(cell.Y));
		}

		
		/// <summary>
		/// Slides each window of four consecutive route points. When p0 and p3 lie on the same side
		/// of a straight middle run p1-p2, it pulls that run toward them to the first fully empty
		/// lane. For example, with (0,0),(5,0),(5,3),(1,3), x is tried from 2 up to 4. If column 2
		/// is free in rows 0..3, the middle becomes (2,0),(2,3). Points are replaced in place, so
		/// later overlapping windows see the moved points.
		/// </summary>
		internal void OrderPoints(List<PointI> points)
		{
			if (points.Count < 4)
				return;

			int kBegin = 0;
			while (kBegin <= points.Count - 4)
			{
				PointI p0 = points[kBegin];
				PointI p1 = points[kBegin + 1];
				PointI p2 = points[kBegin + 2];
				PointI p3 = points[kBegin + 3];

				// Check that the outer segments run the same way and the middle segment is vertical
				if ((p1.X - p0.X) * (p2.X - p3.X) > 0 && p1.X == p2.X)
				{
					int step = (p1.X - p0.X) / Math.Abs(p1.X - p0.X);
					
					// Starts just beyond the outer endpoint nearest the middle run and steps
					// toward it. Reaching p1.X means no free lane was found, and the points stay
					// unchanged.
					int x = System.Math.Max(p0.X, p3.X);
					if (step < 0)
						x = System.Math.Min(p0.X, p3.X);

					x += step;
					while (x != p1.X)
					{
						// Make sure that the in-between grid slots are free
						int yMin = System.Math.Min(p1.Y, p2.Y);
						int yMax = System.Math.Max(p1.Y, p2.Y);

						bool slotsAreFree = true;
						for (int y = yMin; y <= yMax; y++)
						{
							if (GetNode(x, y) != null)
							{
								slotsAreFree = false;
								break;
							}
						}

						if (slotsAreFree)
						{
							p1.X = x;
							p2.X = x;
							points[kBegin + 1] = p1;
							points[kBegin + 2] = p2;
							break;
						}

						x += step;
					}
				}

				if ((p1.Y - p0.Y) * (p2.Y - p3.Y) > 0 && p1.Y == p2.Y)
				{
					int step = (p1.Y - p0.Y) / Math.Abs(p1.Y - p0.Y);

					int y = System.Math.Max(p0.Y, p3.Y);
					if (step < 0)
						y = System.Math.Min(p0.Y, p3.Y);

					y += step;
					while (y != p1.Y)
					{
						// Make sure that the in-between grid slots are free
						int xMin = System.Math.Min(p1.X, p2.X);
						int xMax = System.Math.Max(p1.X, p2.X);

						bool slotsAreFree = true;
						for (int x = xMin; x <= xMax; x++)
						{
							if (GetNode(x, y) != null)
							{
								slotsAreFree = false;
								break;
							}
						}

						if (slotsAreFree)
						{
							p1.Y = y;
							p2.Y = y;
							points[kBegin + 1] = p1;
							points[kBegin + 2] = p2;
							break;
						}

						y += step;
					}
				}
				
				kBegin++;
			}
		}


		/// <summary>
		/// Writes both maps, so that GetNode (cell lookup) and GetNodeSlot (node lookup) agree.
		/// </summary>
		public void SetNode(INode n, int x, int y)
		{
			PointI p = new PointI(x, y);

			nodePositions[n] = p;
			positionNodes[p] = n;
		}


		/// <summary>
		/// Cells with no node, including cells outside the grid bounds, yield null, and routing
		/// treats them as free.
		/// </summary>
		public INode GetNode(int x, int y)
		{
			PointI p = new PointI(x, y);
			if (positionNodes.ContainsKey(p))
				return positionNodes[p];
			return null;
		}


		/// <summary>
		/// Returns null if either node is unplaced. It first tries a straight run, then a single
		/// bend through corner (at.X, bt.Y), then through corner (bt.X, at.Y), giving a list of 2
		/// or 3 cells. A corner cell that holds a node is skipped. An occupied second corner ends
		/// the search with null.
		/// </summary>
		public List<PointI> GetDirectRoute(INode a, INode b)
		{
			if (!nodePositions.ContainsKey(a))
				return null;

			if (!nodePositions.ContainsKey(b))
				return null;

			PointI at = GetNodeSlot(a);
			PointI bt = GetNodeSlot(b);

			List<PointI> route = 
				TraversePath(at, bt);
			if (route != null)
				return route;

			PointI c;
			List<PointI> part1;
			List<PointI> part2;

			if (GetNode(at.X, bt.Y) == null)
			{
				c = new PointI(at.X, bt.Y);
				part1 = TraversePath(at, c);
				part2 = TraversePath(c, bt);

				if (part1 != null && part2 != null)
				{
					part1.Add(bt);
					return part1;
				}
			}

			if (GetNode(bt.X, at.Y) != null)
				return null;

			c = new PointI(bt.X, at.Y);
			part1 = TraversePath(at, c);
			part2 = TraversePath(c, bt);

			if (part1 != null && part2 != null)
			{
				part1.Add(bt);
				return part1;
			}

			return null;
		}


		/// <summary>
		/// Routes around the grid through lanes one cell beyond the bounds, so ComputeAxes must
		/// have run. Each leg is a straight TraversePath from a node to a lane. The order of
		/// attempts is fixed: one side for both ends, then two sides joined by a corner, then three
		/// sides joined by two corners. The first combination whose legs are both free wins.
		/// </summary>
		public List<PointI> GetSurroundRoute(INode a, INode b)
		{
			if (!nodePositions.ContainsKey(a))
				return null;

			if (!nodePositions.ContainsKey(b))
				return null;

			PointI at = GetNodeSlot(a);
			PointI bt = GetNodeSlot(b);

			// Surrounding paths
			int xMin1 = GridMinX - 1;
			int yMin1 = GridMinY - 1;
			int xMax1 = GridMaxX + 1;
			int yMax1 = GridMaxY + 1;

			// Right side
			List<PointI> rightStart = 
				TraversePath(at, new PointI(xMax1, at.Y));
			List<PointI> rightEnd =
				TraversePath(new PointI(xMax1, bt.Y), bt);
			if (rightStart != null && rightEnd != null)
			{
				rightStart.AddRange(rightEnd);
				return rightStart;
			}

			// Bottom side
			List<PointI> bottomStart = TraversePath(
				at, new PointI(at.X, yMax1));
			List<PointI> bottomEnd = TraversePath(
				new PointI(bt.X, yMax1), bt);
			if (bottomStart != null && bottomEnd != null)
			{
				bottomStart.AddRange(bottomEnd);
				return bottomStart;
			}

			// Left side
			List<PointI> leftStart = TraversePath(
				at, new PointI(xMin1, at.Y));
			List<PointI> leftEnd = TraversePath(
				new PointI(xMin1, bt.Y), bt);
			if (leftStart != null && leftEnd != null)
			{
				leftStart.AddRange(leftEnd);
				return leftStart;
			}

			// Top side
			List<PointI> topStart = TraversePath(
				at, new PointI(at.X, yMin1));
			List<PointI> topEnd = TraversePath(
				new PointI(bt.X, yMin1), bt);
			if (topStart != null && topEnd != null)
			{
				topStart.AddRange(topEnd);
				return topStart;
			}

			// Right to bottom
			if (rightStart != null && bottomEnd != null)
			{
				rightStart.Add(new PointI(xMax1, yMax1));
				rightStart.AddRange(bottomEnd);
				return rightStart;
			}

			// Right to top
			if (rightStart != null && topEnd != null)
			{
				rightStart.Add(new PointI(xMax1, yMin1));
				rightStart.AddRange(topEnd);
				return rightStart;
			}

			// Left to bottom
			if (leftStart != null && bottomEnd != null)
			{
				leftStart.Add(new PointI(xMin1, yMax1));
				leftStart.AddRange(bottomEnd);
				return leftStart;
			}

			// Left to top
			if (leftStart != null && topEnd != null)
			{
				leftStart.Add(new PointI(xMin1, yMin1));
				leftStart.AddRange(topEnd);
				return leftStart;
			}

			// Top to left
			if (topStart != null && leftEnd != null)
			{
				topStart.Add(new PointI(xMin1, yMin1));
				topStart.AddRange(leftEnd);
				return topStart;
			}

			// Top to right
			if (topStart != null && rightEnd != null)
			{
				topStart.Add(new PointI(xMax1, yMin1));
				topStart.AddRange(rightEnd);
				return topStart;
			}

			// Bottom to left
			if (bottomStart != null && leftEnd != null)
			{
				bottomStart.Add(new PointI(xMin1, yMax1));
				bottomStart.AddRange(leftEnd);
				return bottomStart;
			}

			// Bottom to right
			if (bottomStart != null && rightEnd != null)
			{
				bottomStart.Add(new PointI(xMax1, yMax1));
				bottomStart.AddRange(rightEnd);
				return bottomStart;
			}

			// Left over top to right
			if (leftStart != null && rightEnd != null)
			{
				leftStart.Add(new PointI(xMin1, yMin1));
				leftStart.Add(new PointI(xMax1, yMin1));
				leftStart.AddRange(rightEnd);
				return leftStart;
			}

			// Right over bottom to left
			if (rightStart != null && leftEnd != null)
			{
				rightStart.Add(new PointI(xMax1, yMax1));
				rightStart.Add(new PointI(xMin1, yMax1));
				rightStart.AddRange(leftEnd);
				return rightStart;
			}

			// Top over right to bottom
			if (topStart != null && bottomEnd != null)
			{
				topStart.Add(new PointI(xMax1, yMin1));
				topStart.Add(new PointI(xMax1, yMax1));
				topStart.AddRange(bottomEnd);
				return topStart;
			}

			// Bottom over left to top
			if (bottomStart != null && topEnd != null)
			{
				bottomStart.Add(new PointI(xMin1, yMax1));
				bottomStart.Add(new PointI(xMin1, yMin1));
				bottomStart.AddRange(topEnd);
				return bottomStart;
			}
			return null;
		}


		/// <summary>
		/// Succeeds only when the points share a row or a column and every cell strictly between
		/// them is empty. The endpoint cells may hold the nodes being connected. For example, (0,2)
		/// to (4,2) checks x=1..3. The result is a new two-point list; the method returns null when
		/// the points are not aligned or the path is blocked.
		/// </summary>
		public List<PointI> TraversePath(PointI p0, PointI p1)
		{
			if (p0.Y == p1.Y)
			{
				int x0 = Math.Min(p0.X, p1.X);
				int x1 = Math.Max(p0.X, p1.X);

				bool slotsAreFree = true;
				for (int x = x0 + 1; x < x1; x++)
				{
					if (GetNode(x, p0.Y) != null)
					{
						slotsAreFree = false;
						break;
					}
				}

				if (slotsAreFree)
					return new List<PointI> { p0, p1 };
			}

			if (p0.X == p1.X)
			{
				int y0 = Math.Min(p0.Y, p1.Y);
				int y1 = Math.Max(p0.Y, p1.Y);

				bool slotsAreFree = true;
				for (int y = y0 + 1; y < y1; y++)
				{
					if (GetNode(p0.X, y) != null)
					{
						slotsAreFree = false;
						break;
					}
				}

				if (slotsAreFree)
					return new List<PointI> { p0, p1 };
			}
			return null;
		}


		/// <summary>
		/// Throws for a node that has not been placed; use HasPosition first when unsure.
		/// </summary>
		public PointI GetNodeSlot(INode n)
		{
			return nodePositions[n];
		}


		public bool HasPosition(INode node)
		{
			return nodePositions.ContainsKey(node);
		}


		/// <summary>
		/// Shifts every node in row rowIndex or below by one row, leaving row rowIndex empty. Keys
		/// are enumerated from a copy because the loop writes into nodePositions. All moved cells
		/// are removed before any is re-added. Otherwise, with nodes at rows 2 and 3, the row-3
		/// node's removal would erase the entry just written for the node moved from row 2.
		/// </summary>
		public void CreateNodeRow(int rowIndex)
		{
			List<INode> tempPosNodes = new List<INode>();
			foreach (INode node in nodePositions.Keys.ToList())
			{
				PointI pos = nodePositions[node];
				if (pos.Y >= rowIndex)
				{
					tempPosNodes.Add(node);
					positionNodes.Remove(pos);
					pos.Y += 1;
				}
				nodePositions[node] = pos;
			}

			foreach (INode node in tempPosNodes)
			{
				positionNodes[nodePositions[node]] = node;
			}
		}


		/// <summary>
		/// Same two-pass shift as CreateNodeRow, applied to columns at or after columnIndex.
		/// </summary>
		public void CreateNodeColumn(int columnIndex)
		{
			List<INode> tempPosNodes = new List<INode>();
			foreach (INode node in nodePositions.Keys.ToList())
			{
				PointI pos = nodePositions[node];
				if (pos.X >= columnIndex)
				{
					tempPosNodes.Add(node);
					positionNodes.Remove(pos);
					pos.X += 1;
				}
				nodePositions[node] = pos;
			}

			foreach (INode node in tempPosNodes)
			{
				positionNodes[nodePositions[node]] = node;
			}
		}


		/// <summary>
		/// Computes the bounds of the occupied cells. With no nodes placed, the minimums stay at
		/// int.MaxValue and the maximums at int.MinValue. Call this after the last SetNode,
		/// insertion or ConvertOrientation.
		/// </summary>
		public void ComputeAxes()
		{
			GridMinX = int.MaxValue;
			GridMaxX = int.MinValue;
			GridMinY = int.MaxValue;
			GridMaxY = int.MinValue;
			foreach (PointI p in positionNodes.Keys)
			{
				GridMinX = Math.Min(GridMinX, p.X);
				GridMinY = Math.Min(GridMinY, p.Y);
				GridMaxX = Math.Max(GridMaxX, p.X);
				GridMaxY = Math.Max(GridMaxY, p.Y);
			}
		}


		/// <summary>
		/// Sizes each row to its tallest node and each column to its widest node. Every index
		/// between the bounds must hold at least one node, or the lookups below throw.
		/// </summary>
		public void Arrange(
			double xMargin, double xSpacing,
			double yMargin, double ySpacing)
		{
			this.xSpacing = xSpacing;
			this.ySpacing = ySpacing;

			foreach (KeyValuePair<INode, PointI> pair in nodePositions)
			{
				INode node = pair.Key;
				PointI pos = pair.Value;

				Rect rect = node.Bounds;
				int row = pos.Y;
				int col = pos.X;

				// Update height of row
				if (!rowHeight.ContainsKey(row))
					rowHeight[row] = 0.0;
				rowHeight[row] = System.Math.Max(rowHeight[row], rect.Height);

				// Update width of column
				if (!columnWidth.ContainsKey(col))
					columnWidth[col] = 0.0;
				columnWidth[col] = System.Math.Max(columnWidth[col], rect.Width);
			}

			// Move the columns to stand in line
			double w = xMargin;
			// Places columns left to right from xMargin, each centre being the running offset plus
			// half the column width. For example, with xMargin 75, widths 100 and 60, and spacing
			// 45, the centres fall at 125 and 250.
			for (int cc = GridMinX; cc <= GridMaxX; cc++)
			{
				columnX[cc] = w + columnWidth[cc] / 2;
				w += columnWidth[cc] + xSpacing;
			}

			double h = yMargin;
			for (int rr = GridMinY; rr <= GridMaxY; rr++)
			{
				rowY[rr] = h + rowHeight[rr] / 2.0;
				h += rowHeight[rr] + ySpacing;
			}

			// Adds the border lanes used by GetSurroundRoute. Each lane is one spacing wide and
			// centred half a spacing beyond the outer edge. In the example above, the right lane
			// centre is at 250+30+22.5=302.5.
			columnWidth[GridMinX - 1] = xSpacing;
			columnWidth[GridMaxX + 1] = xSpacing;
			rowHeight[GridMinY - 1] = ySpacing;
			rowHeight[GridMaxY + 1] = ySpacing;

			columnX[GridMinX - 1] = columnX[GridMinX] - columnWidth[GridMinX] / 2 - xSpacing / 2.0;
			columnX[GridMaxX + 1] = columnX[GridMaxX] + columnWidth[GridMaxX] / 2 + xSpacing / 2.0;
			rowY[GridMinY - 1] = rowY[GridMinY] - rowHeight[GridMinY] / 2 - ySpacing / 2.0;
			rowY[GridMaxY + 1] = rowY[GridMaxY] + rowHeight[GridMaxY] / 2 + ySpacing / 2.0;
		}


		/// <summary>
		/// Transposes every cell, so (3,1) becomes (1,3) and rows become columns. positionNodes is
		/// rebuilt from scratch because every key changes. Bounds and coordinates stay stale until
		/// ComputeAxes and Arrange run again.
		/// </summary>
		public void ConvertOrientation()
		{
			// Traverse over all node positions
			foreach (INode node in nodePositions.Keys.ToList())
			{
				PointI pos = nodePositions[node];

				int y = pos.X;
				int x = pos.Y;

				pos.X = x;
				pos.Y = y;

				nodePositions[node] = pos;
			}

			// Clear nodes by position
			positionNodes.Clear();

			// Set new nodes by position
			foreach (KeyValuePair<INode, PointI> pair in nodePositions)
			{
				positionNodes[pair.Value] = pair.Key;
			}
		}
		
		
		/// <summary>
		/// Inverse maps of one another. Every mutator keeps both maps in agreement.
		/// </summary>
		Dictionary<INode, PointI> nodePositions = new Dictionary<INode, PointI>();
		Dictionary<PointI, INode> positionNodes = new Dictionary<PointI, INode>();

		/// <summary>
		/// Sizes and centres keyed by row or column index. Arrange fills them, including the border
		/// lanes at min-1 and max+1.
		/// </summary>
		Dictionary<int, double> rowHeight = new Dictionary<int, double>();
		Dictionary<int, double> columnWidth = new Dictionary<int, double>();
		Dictionary<int, double> rowY      = new Dictionary<int, double>();
		Dictionary<int, double> columnX   = new Dictionary<int, double>();
	}
}
