using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Geometry2D;
using PointI = IxvoTran.Geometry2D.PointI;

/// <summary>
/// A sub-class of <see cref="GridBase" />
/// that contains data about the items visible on a diagram.
/// </summary>
internal class RoutingGrid : GridBase
{
	private Diagram diagram;

	private byte[,] values;
	private GridCell2[,] previous;
	private GridCell2[,] goal;
	private int rowCount, columnCount;

	///<summary>
	/// Initializes a new instance of the <see cref="RoutingGrid" /> class.
	///</summary>
	///<param name="host">Owner diagram.</param>
	///<param name="other">A grid to copy the data from.</param>
	public RoutingGrid(Diagram host, GridBase other)
	{
		diagram = host;

		rowCount = other.RowCount;
		columnCount = other.ColumnCount;
		// The cost array is cloned so that later rebuilds of this grid do not change the source
		// grid's costs. The cell-owner and cell-source arrays start empty rather than being
		// copied.
		values = (byte[,])other.GetCosts().Clone();
		previous = new GridCell2[values.GetLength(0), values.GetLength(1)];
		goal = new GridCell2[values.GetLength(0), values.GetLength(1)];
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="RoutingGrid" /> class.
	/// </summary>
	/// <param name="host">Owner diagram.</param>
	public RoutingGrid(Diagram host)
	{
		diagram = host;
		values = null;
		previous = null;
		goal = null;
	}

	///<summary>
	/// Fills the matrix with empty space and blocked space.
	///</summary>
	///<param name="columns">Number of columns in the matrix.</param>
	///<param name="rows">Number of rows in the matrix.</param>
	///<param name="bounds">Bounds in which the matrix is filled.</param>
	///<param name="skip">A <see cref="DiagramLink"/> to skip while filling the matrix. Its obstacles are left unchanged.</param>
	///<param name="items">Optional collection of <see cref="DiagramItem"/> objects that should affect the matrix.</param>
	public void Rebuild(int columns, int rows, Rect bounds, DiagramLink skip, DiagramItemCollection items)
	{
		rowCount = rows;
		columnCount = columns;

		int rc = 0;
		int cc = 0;
		// Arrays are indexed [column, row], so dimension 0 holds the column capacity and dimension
		// 1 holds the row capacity.
		if (values != null) 
		{
			rc = values.GetLength(0);
			cc = values.GetLength(1);
		}

		// The arrays only ever grow. A smaller request reuses the larger buffers after clearing
		// them, so the array lengths can exceed columnCount and rowCount.
		if (values == null ||
			rc < columns ||
			cc < rows)
		{
			int newcols = System.Math.Max(rc, columns);
			int newrows = System.Math.Max(cc, rows);
			values = new byte[newcols, newrows];
			previous = new GridCell2[newcols, newrows];
			goal = new GridCell2[newcols, newrows];
		}
		else
		{
			// Cells left over from an earlier, larger build must be reset to zero cost. Otherwise
			// stale obstacles would remain in the reused buffers.
			System.Array.Clear(values, 0, values.Length);
			System.Array.Clear(previous, 0, previous.Length);
			System.Array.Clear(goal, 0, goal.Length);
		}

		// protect grid borders from being used in the path
		for ( int x = 0; x < columns; x++ )
		{
			// A cost of 255 is the blocked value. The rows loop below runs from 1 to rows - 2
			// because the corner cells were already set here.
			values[x, 0] = 255;
			values[x, rows - 1] = 255;
		}

		for ( int x = 1; x < rows - 1; x++ )
		{
			values[0, x] = 255;
			values[columns - 1, x] = 255;
		}

		SetValues(bounds, skip, columns, rows, items);
	}

	private void SetValues(Rect bounds, DiagramLink skip, int columns, int rows, DiagramItemCollection items)
	{
		var options = diagram.RoutingOptions;
		var cellSize = options.GridSize;
		var cost = options.CrossingCost;

		if (items == null)
		{
			if (diagram.EnableSpatialIndex)
			{
				items = new DiagramItemCollection();
				foreach (var item in diagram.GetItemsInRect(bounds))
					items.Add(item);
			}
			else
				items = diagram.Items;
		}

		if (Diagram.LoggingEnabled)
			Diagram.Log("Scan items");
		
		foreach (DiagramItem item in items)
		{
			if (!item.Visible)
				continue;

			// Links raise cell costs only when crossing cost is positive and overlaps are to be
			// avoided. The link being routed is never marked, so it cannot block its own path.
			if (item is DiagramLink && cost > 0 && diagram.RoutingOptions.AvoidOverlaps)
			{
				if (item != skip)
				{
					DiagramLink link = item as DiagramLink;
					if (link.ControlPoints.Count < 2)
					{
						if (Diagram.LoggingEnabled)
							Diagram.Log("  Empty link (no control points)");
						continue;
					}

					// Only cascading links are stored. Their segments are axis-aligned, so each
					// segment fills a single grid row or column.
					if (link.Shape == LinkShape.Cascading)
					{
						if (Diagram.LoggingEnabled)
							Diagram.Log("  Store link '{0}'");

						var previousPoint = new PointI(
							(int)((link.ControlPoints[0].X - bounds.Left) / cellSize),
							(int)((link.ControlPoints[0].Y - bounds.Top) / cellSize));
						for (int i = 0; i < link.ControlPoints.Count - 1; i++)
						{
							Point p2 = link.ControlPoints[i + 1];
							var currentPoint = new PointI(
								(int)((p2.X - bounds.Left) / cellSize),
								(int)((p2.Y - bounds.Top) / cellSize));
							if (!previousPoint.Equals(currentPoint))
							{
								if (previousPoint.X == currentPoint.X)
								{
									// The segment is skipped when its column falls outside the
									// grid. Its row range is clamped to the grid, so a link partly
									// off-screen still marks its visible portion.
									if ((previousPoint.X >= 0) && (previousPoint.X < columns))
									{
										int y1 = System.Math.Min(previousPoint.Y, currentPoint.Y);
										y1 = System.Math.Max(0, y1);
										int y2 = System.Math.Max(previousPoint.Y, currentPoint.Y);
										y2 = System.Math.Min(rows - 1, y2);
										for (int j = y1; j <= y2; j++)
										{
											// path through a link is much more expensive
											// then path through an empty area
											if (values[previousPoint.X, j] < cost)
												values[previousPoint.X, j] = cost;
										}
									}
								}
								else
								{
									if ((previousPoint.Y >= 0) && (previousPoint.Y < rows))
									{
										int x1 = System.Math.Min(previousPoint.X, currentPoint.X);
										x1 = System.Math.Max(0, x1);
										int x2 = System.Math.Max(previousPoint.X, currentPoint.X);
										x2 = System.Math.Min(columns - 1, x2);

										for (int j = x1; j <= x2; j++)
										{
											// path through a link is much more expensive
											// then path through an empty area
											if (values[j, previousPoint.Y] < cost)
												values[j, previousPoint.Y] = cost;
										}
									}
								}
							}
							previousPoint = currentPoint;
						}
					}
				}
			}

			// update the 2d array with information about the nodes
			else if (item is DiagramNode)
			{
				DiagramNode node = item as DiagramNode;
				if (!node.Obstacle)
					continue;

				// node is our master link's group - don't look for path through its nodes
				if (node.MasterGroup != null &&
					node.MasterGroup.MainItem == skip)
					continue;
				
				// The rotated bounds are intersected with the routing bounds. The cell indices are
				// then clamped, because the right and bottom edges can divide out to exactly
				// columns or rows.
				var extRect = node.GetRotatedBounds();
				if (!bounds.IntersectsWith(extRect))
					continue;

				// project the node's rectangle onto matrix's coordinate system
				Rect r = bounds;
				r.Intersect(extRect);
				var leftTop = new PointI(
					(int)((r.Left - bounds.Left) / cellSize),
					(int)((r.Top - bounds.Top) / cellSize));
				var rightBottom = new PointI(
					(int)((r.Right - bounds.Left) / cellSize),
					(int)((r.Bottom - bounds.Top) / cellSize));
				
				// clip casted coords if they appear outside our matrix
				{
					if (leftTop.X < 0)
						leftTop.X = 0;
					if (leftTop.Y < 0)
						leftTop.Y = 0;
					if (leftTop.X >= columns)
						leftTop.X = columns - 1;
					if (leftTop.Y >= rows)
						leftTop.Y = rows - 1;

					if (rightBottom.X < 0)
						rightBottom.X = 0;
					if (rightBottom.Y < 0)
						rightBottom.Y = 0;
					if (rightBottom.X >= columns)
						rightBottom.X = columns - 1;
					if (rightBottom.Y >= rows)
						rightBottom.Y = rows - 1;
				}

				var container = node as ContainerNode;
				if (container != null && !container.Folded)
				{
					if (Diagram.LoggingEnabled)
						Diagram.Log("  Exclude container border '{0}'");
				
					// If this is a container node an only one of the
					// two link terminals is a member of this container,
					// we should not treat the container as an obstacle,
					// cause this would lead to awfull routed links.
					bool originMember = container.IsAncestorOf(skip.Origin);
					bool destMember = container.IsAncestorOf(skip.Destination);
					// A container is treated as an obstacle only when both terminals are inside it
					// or both are outside it. In that case only its border is blocked, so links
					// can still be routed inside it.
					if (originMember == destMember)
					{
						// mark container border as unavailable space
						for (int i = leftTop.X; i <= rightBottom.X; i++)
						{
							values[i, leftTop.Y] = 255;
							values[i, rightBottom.Y] = 255;
						}

						for (int i = leftTop.Y; i <= rightBottom.Y; i++)
						{
							values[leftTop.X, i] = 255;
							values[rightBottom.X, i] = 255;
						}
					}
				}
				else
				{
					if (Diagram.LoggingEnabled)
						Diagram.Log("  Store node '{0}'");

					// copy node's data into the 2D matrix
					for (int j = leftTop.X; j <= rightBottom.X; j++)
					{
						for (int k = leftTop.Y; k <= rightBottom.Y; k++)
							values[j, k] = 255;
					}
				}

				if (options.NodeVicinityCost != 0)
				{
					if (Diagram.LoggingEnabled)
						Diagram.Log("  Store node vicinity");
					
					// Vicinity cost fades with distance. For example, with a cost of 100 and a
					// vicinity of three cells, the rings around the node get costs 100, 50 and 33.
					int stepCount = (int)(options.NodeVicinitySize / cellSize);
					for (int step = 1; step <= stepCount; step++)
					{
						byte vicinityCost = (byte)(options.NodeVicinityCost / step);

						int destX = System.Math.Max(0, leftTop.X - step);
						// destX and destY are the clamped column range, and destW and destZ are
						// the clamped row range of the current ring. A side is drawn only when it
						// lies inside the grid.
						int destY = System.Math.Min(columns - 1, rightBottom.X + step);
						int destW = System.Math.Max(0, leftTop.Y - step);
						int destZ = System.Math.Min(rows - 1, rightBottom.Y + step);

						int y = leftTop.Y - step;
						if (y >= 0)
						{
							for (int x = destX; x <= destY; x++)
							{
								if (values[x, y] < vicinityCost)
									values[x, y] = vicinityCost;
							}
						}

						y = rightBottom.Y + step;
						if (y <= destZ)
						{
							for (int x = destX; x <= destY; x++)
							{
								if (values[x, y] < vicinityCost)
									values[x, y] = vicinityCost;
							}
						}

						int x2 = leftTop.X - step;
						if (x2 >= 0)
						{
							y = destW;
							for (; y <= destZ; y++)
							{
								if (values[x2, y] < vicinityCost)
									values[x2, y] = vicinityCost;
							}
						}

						x2 = rightBottom.X + step;
						if (x2 <= destY)
						{
							y = destW;
							for (; y <= destZ; y++)
							{
								if (values[x2, y] < vicinityCost)
									values[x2, y] = vicinityCost;
							}
						}
					}
				}
			}
		}

		if (Diagram.LoggingEnabled)
			Diagram.Log("End scanning");
	}

	///<summary>
	/// Gets the 2D array for pathing.
	///</summary>
	public byte[,] GetCosts()
	{
		return values;
	}

	///<summary>
	/// Gets the previous matrix point used in the pathing.
	///</summary>
	public GridCell2[,] GetCellOwners()
	{
		return previous;
	}

	///<summary>
	/// Gets the goal matrix point used in the pathing.
	///</summary>
	public GridCell2[,] GetCellSources()
	{
		return goal;
	}

	/// <summary>
	/// Gets the number of rows.
	/// </summary>
	public int RowCount
	{
		get { return rowCount; }
	}
	
	/// <summary>
	/// Gets the number of columns.
	/// </summary>
	public int ColumnCount
	{
		get { return columnCount; }
	}
}
