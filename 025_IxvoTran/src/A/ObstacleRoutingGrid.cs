/*
 * Routes connectors around diagram nodes on a grid of rectangular cells. NY builds the grid from
 * the diagram bounds and marks each visible obstacle node that is not an expanded container; in
 * coarse mode it then merges thin neighboring cells. A caller locates end cells with ZY or OY,
 * gets a cell path from WY's simple bent traces or from MY's cost-guided search, and turns that
 * path into segments and points with HY and JY. MY writes the route ends into shared fields that
 * ZL, CL and OL read, so those cost functions reflect the current route only during or after an MY
 * call for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf;
using System.Windows.Media;

namespace A
{
	internal class ObstacleRoutingGrid
	{
		/// <summary>
		/// Top cell spanning the routing bounds; obstacle insertion, point lookup, drawing and
		/// GetCells all go through it.
		/// </summary>
		private JG rootCell;

		/// <summary>
		/// Value Constants.GetMillimeter gives for the diagram's measure unit; every distance
		/// threshold and penalty in this class is a multiple of it.
		/// </summary>
		private double unit;

		/// <summary>
		/// Route ends stored by MY and read by the cost functions; they keep the last search's
		/// values until the next MY call.
		/// </summary>
		private ABY startPoint;

		private ABY endPoint;

		/// <summary>
		/// Chosen once by the constructor from granularity and used by MY and the closed-node
		/// update that propagates improved costs.
		/// </summary>
		private CostFunction costFunction;

		private CostFunction heuristic;

		private Granularity granularity;

		/// <summary>
		/// Scaled by unit, the extra cost ZL adds once for a turn or twice for a move away from the
		/// end, and the extra estimate OL adds.
		/// </summary>
		private double obstaclePenaltyFactor;

		/// <summary>
		/// Scaled by unit, used only by CenterSegment as the minimum leg length and the distance it
		/// places a moved middle segment past a leg.
		/// </summary>
		private double turnPenaltyFactor;

		public ObstacleRoutingGrid(PBY bounds, double unit, Granularity granularity, double obstaclePenaltyFactor, double turnPenaltyFactor)
		{
			rootCell = new JG(bounds);
			this.unit = unit;
			this.granularity = granularity;
			this.obstaclePenaltyFactor = obstaclePenaltyFactor;
			this.turnPenaltyFactor = turnPenaltyFactor;
			// Coarse grids pair CL with the rectangle-gap estimate KL; any other granularity uses
			// the turn-aware ZL and OL.
			if (granularity == Granularity.Coarse)
			{
				costFunction = CL;
				heuristic = KL;
			}
			else
			{
				costFunction = ZL;
				heuristic = OL;
			}
		}

		private List<JG> GetCells()
		{
			List<JG> list = new List<JG>();
			rootCell.LY(list);
			return list;
		}

		private void AddObstacle(PBY bounds)
		{
			rootCell.YY(bounds);
		}

		/// <summary>
		/// Factory: each obstacle must be added before rootCell.SY runs, and merging happens only
		/// after that, so the order of these steps matters.
		/// </summary>
		public static ObstacleRoutingGrid NY(Diagram diagram, Granularity granularity, double obstaclePenaltyFactor, double turnPenaltyFactor)
		{
			// The routing area combines the content bounds with diagram.Bounds through PBY.LY.
			PBY bounds = new PBY(diagram.GetContentBounds(false, false));
			bounds = PBY.LY(new PBY(diagram.Bounds), bounds);
			ObstacleRoutingGrid grid = new ObstacleRoutingGrid(bounds, Constants.GetMillimeter(diagram.MeasureUnit), granularity, obstaclePenaltyFactor, turnPenaltyFactor);
			foreach (DiagramNode node in diagram.Nodes)
			{
				// Folded containers still block; expanded ones are left open so routes can reach
				// nodes inside them.
				if (node.Obstacle && node.Visible && !IsExpandedContainer(node))
				{
					grid.AddObstacle(new PBY(node.GetRotatedBounds()));
				}
			}
			grid.rootCell.SY();
			if (granularity == Granularity.Coarse)
			{
				grid.MergeCells();
			}
			return grid;
		}

		private static bool IsExpandedContainer(DiagramNode node)
		{
			ContainerNode containerNode = node as ContainerNode;
			return containerNode != null && !containerNode.Folded;
		}

		/// <summary>
		/// Repeatedly joins single neighbor pairs with the same obstacle flag where either cell is
		/// thinner than sizeFactor units. The threshold stays put while a pass still merges and
		/// doubles after a pass with none: 5, 10, 20, 40, then 80 ends the loop, so at most four
		/// thresholds are tried.
		/// </summary>
		private void MergeCells()
		{
			List<JG> cells = GetCells();
			bool merged = false;
			int sizeFactor = 5;
			while (sizeFactor < 50)
			{
				List<JG> newCells = new List<JG>();
				merged = false;
				foreach (JG cell in cells)
				{
					if (cell.Removed)
					{
						continue;
					}
					// A merge in the K direction skips the W check for this cell in the same pass.
					if (cell.Neighbors.K.Count == 1)
					{
						JG neighbor = cell.Neighbors.K[0];
						if (neighbor.Neighbors.P.Count == 1 && (cell.DRect.TY() < sizeFactor * unit || neighbor.DRect.TY() < sizeFactor * unit) && neighbor.Obstacle == cell.Obstacle && PBY.PY(neighbor.DRect, cell.DRect))
						{
							newCells.Add(JG.JY(cell, neighbor));
							merged = true;
							continue;
						}
					}
					if (cell.Neighbors.W.Count == 1)
					{
						JG neighbor2 = cell.Neighbors.W[0];
						if (neighbor2.Neighbors.O.Count == 1 && (cell.DRect.EY() < sizeFactor * unit || neighbor2.DRect.EY() < sizeFactor * unit) && neighbor2.Obstacle == cell.Obstacle && PBY.AY(neighbor2.DRect, cell.DRect))
						{
							newCells.Add(JG.JY(cell, neighbor2));
							merged = true;
						}
					}
				}
				// New merged cells join the list only after the pass, so they are first considered
				// in the next one.
				cells.AddRange(newCells);
				if (!merged)
				{
					sizeFactor *= 2;
				}
			}
		}

		/// <summary>
		/// Debug drawing through the root cell with a faint blue fill; PY instead draws each listed
		/// cell in faint red.
		/// </summary>
		public void EY(DrawingContext drawingContext)
		{
			Pen pen = new Pen(Brushes.LightSkyBlue, 0.0);
			Brush brush = new SolidColorBrush(Color.FromArgb(25, 0, 0, byte.MaxValue));
			rootCell.NY(drawingContext, pen, brush);
		}

		public void PY(DrawingContext drawingContext)
		{
			Pen pen = new Pen(Brushes.LightSkyBlue, 0.0);
			Brush brush = new SolidColorBrush(Color.FromArgb(45, byte.MaxValue, 0, 0));
			foreach (JG item in GetCells())
			{
				item.NY(drawingContext, pen, brush);
			}
		}

		public void AY()
		{
			foreach (JG item in GetCells())
			{
			}
		}

		/// <summary>
		/// Returns null for points outside the root rectangle instead of searching.
		/// </summary>
		public JG ZY(ABY point)
		{
			if (rootCell.DRect.NY(point))
			{
				return rootCell.UY(point);
			}
			return null;
		}

		/// <summary>
		/// Finds the cell a route starts from at point and where it leaves. A free cell gives
		/// cell.VY's point. For a point inside the node's own bounds, nodeBounds.ZY supplies an
		/// exit point and direction, cells are stepped through with HY until a non-obstacle cell is
		/// reached, and the exit point is snapped to that cell's entry side. Otherwise cell.MY
		/// decides.
		/// </summary>
		public JG OY(ABY point, PBY nodeBounds, out ABY exitPoint)
		{
			JG cell = ZY(point);
			if (cell == null)
			{
				exitPoint = point;
				return null;
			}
			if (!cell.Obstacle)
			{
				exitPoint = cell.VY(point);
				return cell;
			}
			if (nodeBounds.NY(point))
			{
				int dx, dy;
				exitPoint = nodeBounds.ZY(point, out dx, out dy);
				while (cell != null && cell.Obstacle)
				{
					cell = cell.HY(exitPoint, dx, dy);
				}
				if (cell == null)
				{
					return null;
				}
				// If both dx and dy are nonzero, the dy branches run last and their exit point
				// wins.
				if (dx > 0)
				{
					exitPoint = new ABY(cell.DRect.P, point.O);
				}
				if (dx < 0)
				{
					exitPoint = new ABY(cell.DRect.K, point.O);
				}
				if (dy > 0)
				{
					exitPoint = new ABY(point.P, cell.DRect.O);
				}
				if (dy < 0)
				{
					exitPoint = new ABY(point.P, cell.DRect.W);
				}
				return cell;
			}
			return cell.MY(point, out exitPoint);
		}

		/// <summary>
		/// True when point lies on the cell's P or K side, unless the neighbor on the YL or LL side
		/// has an obstacle spanning point.P.
		/// </summary>
		private bool ExitsHorizontally(JG cell, ABY point)
		{
			bool result = DBY.P(point.P, cell.DRect.P) || DBY.P(point.P, cell.DRect.K);
			if (result && ((cell.YL(point) && HasObstacleAt(cell.Neighbors.O, point.P)) || (cell.LL(point) && HasObstacleAt(cell.Neighbors.W, point.P))))
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Tries cheap orthogonal paths before a search: a two-bend path when both ends leave the
		/// same way, a one-bend path when they differ. Returns null when every trace hits an
		/// obstacle or misses toCell.
		/// </summary>
		public List<JG> WY(JG fromCell, ABY fromPoint, JG toCell, ABY toPoint)
		{
			if (fromCell == toCell)
			{
				return new List<JG>
				{
					fromCell
				};
			}
			bool fromHorizontal = ExitsHorizontally(fromCell, fromPoint);
			bool toHorizontal = ExitsHorizontally(toCell, toPoint);
			double x1 = fromPoint.P;
			double y1 = fromPoint.O;
			double x2 = toPoint.P;
			double y2 = toPoint.O;
			double midX = (x1 + x2) / 2.0;
			double midY = (y1 + y2) / 2.0;
			if (fromHorizontal && toHorizontal)
			{
				ABY[] points = new ABY[4]
				{
					fromPoint,
					new ABY(midX, y1),
					new ABY(midX, y2),
					toPoint
				};
				List<JG> list = TraceCells(fromCell, toCell, points);
				if (list != null)
				{
					return list;
				}
				// Retries with the bend 10 units after the start, then 10 units before the end;
				// for x1 = 0, x2 = 100 and unit 1 the bend x goes 50, then 10, then 90.
				points[1].P = points[2].P = points[0].P + ((x1 < x2) ? (10.0 * unit) : (-10.0 * unit));
				list = TraceCells(fromCell, toCell, points);
				if (list != null)
				{
					return list;
				}
				points[1].P = points[2].P = points[3].P - ((x1 < x2) ? (10.0 * unit) : (-10.0 * unit));
				return TraceCells(fromCell, toCell, points);
			}
			if (!fromHorizontal && !toHorizontal)
			{
				ABY[] points2 = new ABY[4]
				{
					fromPoint,
					new ABY(x1, midY),
					new ABY(x2, midY),
					toPoint
				};
				List<JG> list2 = TraceCells(fromCell, toCell, points2);
				if (list2 != null)
				{
					return list2;
				}
				points2[1].O = points2[2].O = points2[0].O + ((y1 < y2) ? (10.0 * unit) : (-10.0 * unit));
				list2 = TraceCells(fromCell, toCell, points2);
				if (list2 != null)
				{
					return list2;
				}
				points2[1].O = points2[2].O = points2[3].O - ((y1 < y2) ? (10.0 * unit) : (-10.0 * unit));
				return TraceCells(fromCell, toCell, points2);
			}
			if (fromHorizontal && !toHorizontal)
			{
				ABY[] points3 = new ABY[3]
				{
					fromPoint,
					new ABY(x2, y1),
					toPoint
				};
				return TraceCells(fromCell, toCell, points3);
			}
			if (!fromHorizontal && toHorizontal)
			{
				ABY[] points4 = new ABY[3]
				{
					fromPoint,
					new ABY(x1, y2),
					toPoint
				};
				return TraceCells(fromCell, toCell, points4);
			}
			return null;
		}

		/// <summary>
		/// Walks the cells along the polyline points, listing each cell left behind; any step onto
		/// null or an obstacle cell fails the whole trace with null.
		/// </summary>
		private List<JG> TraceCells(JG fromCell, JG toCell, ABY[] points)
		{
			if (fromCell == null || toCell == null)
			{
				return null;
			}
			List<JG> list = new List<JG>();
			JG cell = fromCell;
			for (int i = 0; i < points.Length - 1; i++)
			{
				ABY point = points[i];
				ABY target = points[i + 1];
				// Each leg ends when the current cell contains its target; the next leg starts
				// from that same cell.
				while (!cell.DRect.NY(target))
				{
					ABY exitPoint = GetExitPoint(cell, point, target);
					list.Add(cell);
					cell = cell.HY(exitPoint, target);
					if (cell == null || cell.Obstacle)
					{
						return null;
					}
					point = exitPoint;
				}
			}
			// The loop does not list the final cell, so toCell is appended when the walk ends in
			// it; with all points in fromCell the result is just toCell.
			if (list.Count > 0 && list[list.Count - 1] == toCell)
			{
				return list;
			}
			if (cell == toCell)
			{
				list.Add(toCell);
				return list;
			}
			return null;
		}

		/// <summary>
		/// Gives where a leg from point toward target leaves the cell: the matching side when the
		/// leg keeps O or P fixed, otherwise the side reached while target stays within the cell's
		/// span on the other axis. If none fits, point itself is returned.
		/// </summary>
		private ABY GetExitPoint(JG cell, ABY point, ABY target)
		{
			if (DBY.P(point.O, target.O))
			{
				if (!(point.P < target.P))
				{
					return new ABY(cell.DRect.P, point.O);
				}
				return new ABY(cell.DRect.K, point.O);
			}
			if (DBY.P(point.P, target.P))
			{
				if (!(point.O < target.O))
				{
					return new ABY(point.P, cell.DRect.O);
				}
				return new ABY(point.P, cell.DRect.W);
			}
			if (point.O > cell.DRect.O && point.O < cell.DRect.W && target.O > cell.DRect.O && target.O < cell.DRect.W)
			{
				if (!(point.P < target.P))
				{
					return new ABY(cell.DRect.P, target.O);
				}
				return new ABY(cell.DRect.K, target.O);
			}
			if (point.P > cell.DRect.P && point.P < cell.DRect.K && target.P > cell.DRect.P && target.P < cell.DRect.K)
			{
				if (!(point.O < target.O))
				{
					return new ABY(target.P, cell.DRect.O);
				}
				return new ABY(target.P, cell.DRect.W);
			}
			return point;
		}

		/// <summary>
		/// Cost-guided search over cell neighbors: K holds accumulated costFunction cost, W the
		/// heuristic and O their sum, U the parent node and V the nodes reached from it. Returns
		/// the cell chain from startCell to endCell, or null when the queue empties first.
		/// </summary>
		public List<JG> MY(JG startCell, ABY start, JG endCell, ABY end)
		{
			// Must be set before any cost or heuristic call below, since ZL, CL and OL read these
			// fields.
			startPoint = start;
			endPoint = end;
			NBY<YBY> queue = new NBY<YBY>(100);
			Stack stack = new Stack();
			Dictionary<JG, YBY> open = new Dictionary<JG, YBY>();
			Dictionary<JG, YBY> closed = new Dictionary<JG, YBY>();
			YBY startNode = new YBY(startCell);
			startNode.K = 0.0;
			startNode.W = heuristic(null, startCell, endCell);
			startNode.O = startNode.K + startNode.W;
			queue.I(startNode);
			open[startCell] = startNode;
			YBY current = null;
			bool found = false;
			while (!queue.Empty)
			{
				current = queue.U();
				open.Remove(current.P);
				closed[current.P] = current;
				if (current.P == endCell)
				{
					found = true;
					break;
				}
				foreach (JG neighbor in current.P.Neighbors.I())
				{
					// Obstacle cells are passable only when they are the destination itself.
					if (neighbor.Obstacle && neighbor != endCell)
					{
						continue;
					}
					JG previousCell = ((current.U == null) ? null : current.U.P);
					// Stepping back to the start or the immediate parent is never considered.
					if (neighbor == startCell || neighbor == previousCell)
					{
						continue;
					}
					// Cost depends on the previous cell too, so reaching the same cell from a
					// different parent can change later step costs.
					double cost = current.K + costFunction(previousCell, current.P, neighbor);
					YBY node;
					if (open.TryGetValue(neighbor, out node))
					{
						current.V.Add(node);
						if (cost < node.K)
						{
							node.U = current;
							node.K = cost;
							node.O = cost + node.W;
							queue.V(node);
						}
						continue;
					}
					// A closed node with a cheaper path is relinked, and the saving is pushed down
					// through its recorded children and their descendants with the stack,
					// recomputing each step cost from the new parent; only descendants still open
					// are requeued.
					if (closed.TryGetValue(neighbor, out node))
					{
						current.V.Add(node);
						if (!(cost < node.K))
						{
							continue;
						}
						node.U = current;
						node.K = cost;
						node.O = cost + node.W;
						int count = node.V.Count;
						for (int i = 0; i < count; i++)
						{
							YBY child = node.V[i];
							double stepCost = costFunction(node.U.P, node.P, child.P);
							if (!(cost + stepCost < child.K))
							{
								continue;
							}
							bool isOpen = open.ContainsKey(child.P);
							child.K = cost + stepCost;
							child.O = child.K + child.W;
							child.U = node;
							stack.Push(child);
							if (isOpen)
							{
								queue.V(child);
							}
						}
						while (stack.Count > 0)
						{
							YBY parent = stack.Pop() as YBY;
							count = parent.V.Count;
							for (int j = 0; j < count; j++)
							{
								YBY child = parent.V[j];
								JG grandParentCell = ((parent.U == null) ? null : parent.U.P);
								double stepCost = costFunction(grandParentCell, parent.P, child.P);
								if (!(parent.K + stepCost < child.K))
								{
									continue;
								}
								bool isOpen = open.ContainsKey(child.P);
								child.K = parent.K + stepCost;
								child.O = child.K + child.W;
								child.U = parent;
								stack.Push(child);
								if (isOpen)
								{
									queue.V(child);
								}
							}
						}
					}
					else
					{
						YBY newNode = new YBY(neighbor);
						newNode.U = current;
						newNode.K = cost;
						newNode.W = heuristic(current.P, neighbor, endCell);
						newNode.O = newNode.K + newNode.W;
						queue.I(newNode);
						open[neighbor] = newNode;
						current.V.Add(newNode);
					}
				}
			}
			// Walks U links back from endCell and reverses them so the list starts at startCell.
			if (found)
			{
				List<JG> list = new List<JG>();
				while (current != null)
				{
					list.Add(current.P);
					current = current.U;
				}
				list.Reverse();
				return list;
			}
			return null;
		}

		/// <summary>
		/// Turns a non-empty cell path into segments: it moves through midpoints of the edges
		/// shared by consecutive cells, adds joining pieces per cell, then simplifies. Returns null
		/// if two listed cells share no edge.
		/// </summary>
		public List<SBY> HY(ABY start, ABY end, List<JG> cells)
		{
			List<SBY> list = new List<SBY>();
			ABY point = start;
			bool horizontal = ExitsHorizontally(cells[0], start);
			for (int i = 0; i < cells.Count - 1; i++)
			{
				ABY[] edge = cells[i].EY(cells[i + 1]);
				if (edge == null)
				{
					return null;
				}
				ABY nextPoint = Midpoint(edge);
				// Crossing an edge with constant O means the route continues across it, so the leg
				// is marked not horizontal.
				bool nextHorizontal = !IsHorizontalEdge(edge);
				AddSegments(list, point, nextPoint, horizontal, nextHorizontal, cells[i]);
				point = nextPoint;
				horizontal = nextHorizontal;
			}
			int index = cells.Count - 1;
			bool endHorizontal = ExitsHorizontally(cells[index], end);
			AddSegments(list, point, end, horizontal, endHorizontal, cells[index]);
			list = MergeCollinearSegments(list);
			bool changed = false;
			// Detour removal and step merging feed each other, so both repeat until a round leaves
			// the segment count unchanged.
			do
			{
				int count = list.Count;
				list = RemoveDetours(list);
				list = MergeSteps(list);
				changed = count != list.Count;
			}
			while (changed);
			CenterMiddleSegments(list);
			// Each segment gets its owning list and index before the end adjustment.
			for (int j = 0; j < list.Count; j++)
			{
				SBY segment = list[j];
				segment.U = list;
				segment.V = j;
			}
			AdjustEndSegments(start, end, list);
			return list;
		}

		/// <summary>
		/// Keeps end segments from ending up very short, moving the adjacent segment only when a
		/// trace from the new corner along it stays clear of obstacles.
		/// </summary>
		private void AdjustEndSegments(ABY start, ABY end, List<SBY> segments)
		{
			SBY first = segments[0];
			SBY last = segments[segments.Count - 1];
			// Three segments running the same way with a short total are evened out: first.P = 2
			// and last.P = 4 (unit 1) give length 3, offset 1, and the middle segment shifts by 1.
			if (segments.Count == 3 && first.P * last.P > 0.0 && Math.Abs(first.P + last.P) < 10.0 * unit)
			{
				SBY middle = segments[1];
				double length = (first.P + last.P) / 2.0;
				double offset = length - first.P;
				SBY probe = new SBY(length, first.O, 0.0, PBY.I);
				ABY fromPoint = probe.J(start);
				ABY toPoint = middle.J(fromPoint);
				JG fromCell = ZY(fromPoint);
				JG toCell = ZY(toPoint);
				if (TraceCells(fromCell, toCell, new ABY[2] { fromPoint, toPoint }) == null)
				{
					return;
				}
				first.P = length;
				last.P = length;
				middle.K += offset;
				middle.W += offset;
				middle.I += offset;
				return;
			}
			if (segments.Count > 2)
			{
				// A first segment shorter than 5 units is stretched to 5: first.P = 2 gives
				// offset2 = 3, and segments[2] shrinks by 3 so later points stay put.
				if (Math.Abs(first.P) < 5.0 * unit)
				{
					double offset2 = ((first.P > 0.0) ? (5.0 * unit - first.P) : (-5.0 * unit - first.P));
					SBY probe2 = new SBY(first.P + offset2, first.O, 0.0, PBY.I);
					SBY second = segments[1];
					ABY fromPoint2 = probe2.J(start);
					ABY toPoint2 = second.J(fromPoint2);
					JG fromCell2 = ZY(fromPoint2);
					JG toCell2 = ZY(toPoint2);
					if (TraceCells(fromCell2, toCell2, new ABY[2] { fromPoint2, toPoint2 }) != null)
					{
						first.P += offset2;
						segments[2].P -= offset2;
						second.K += offset2;
						second.W += offset2;
						second.I += offset2;
					}
				}
				// Same for the last segment, traced backward from end with BY, so the shift of
				// secondLast is subtracted.
				if (Math.Abs(last.P) < 5.0 * unit)
				{
					double offset3 = ((last.P > 0.0) ? (5.0 * unit - last.P) : (-5.0 * unit - last.P));
					SBY probe3 = new SBY(last.P + offset3, last.O, 0.0, PBY.I);
					SBY secondLast = segments[segments.Count - 2];
					ABY fromPoint3 = probe3.BY(end);
					ABY toPoint3 = secondLast.BY(fromPoint3);
					JG fromCell3 = ZY(fromPoint3);
					JG toCell3 = ZY(toPoint3);
					if (TraceCells(fromCell3, toCell3, new ABY[2] { fromPoint3, toPoint3 }) != null)
					{
						last.P += offset3;
						segments[segments.Count - 3].P -= offset3;
						secondLast.K -= offset3;
						secondLast.W -= offset3;
						secondLast.I -= offset3;
					}
				}
			}
		}

		/// <summary>
		/// Builds points by applying each segment with J to the previous point; the point after the
		/// last segment is replaced by end.
		/// </summary>
		public List<ABY> JY(ABY start, ABY end, List<SBY> segments)
		{
			List<ABY> list = new List<ABY>();
			ABY point = start;
			foreach (SBY item in segments)
			{
				list.Add(point);
				point = item.J(point);
			}
			list.Add(end);
			return list;
		}

		public List<ABY> JY(ABY start, ABY end, List<JG> cells)
		{
			List<SBY> segments = HY(start, end, cells);
			return JY(start, end, segments);
		}

		private List<SBY> MergeCollinearSegments(List<SBY> segments)
		{
			List<SBY> list = new List<SBY>();
			SBY previous = null;
			foreach (SBY item in segments)
			{
				if (item.P == 0.0)
				{
					continue;
				}
				if (previous != null && previous.O == item.O)
				{
					previous.W = Math.Max(previous.W, item.W);
					previous.I = Math.Min(previous.I, item.I);
					previous.P += item.P;
					continue;
				}
				list.Add(item);
				previous = item;
			}
			return list;
		}

		/// <summary>
		/// Centers the first triple, the last triple when there are four or more segments, then
		/// each triple starting at indices 1 through count minus 4.
		/// </summary>
		private void CenterMiddleSegments(List<SBY> segments)
		{
			int count = segments.Count;
			if (count > 2)
			{
				CenterSegment(segments[0], segments[1], segments[2]);
			}
			if (count > 3)
			{
				CenterSegment(segments[count - 3], segments[count - 2], segments[count - 1]);
			}
			for (int i = 1; i < count - 3; i++)
			{
				CenterSegment(segments[i], segments[i + 1], segments[i + 2]);
			}
		}

		/// <summary>
		/// Applies only when before and after run in opposite directions and both are longer than
		/// turnPenaltyFactor units; it moves segment.K and adjusts both legs so their outer ends
		/// stay fixed.
		/// </summary>
		private void CenterSegment(SBY before, SBY segment, SBY after)
		{
			if (before.P * after.P < 0.0)
			{
				double beforeLength = Math.Abs(before.P);
				double afterLength = Math.Abs(after.P);
				double sign = Math.Sign(before.P);
				if (!(beforeLength > turnPenaltyFactor * unit) || !(afterLength > turnPenaltyFactor * unit))
				{
					return;
				}
				// Example with unit 1, turnPenaltyFactor 4, before.P = 30, segment.K = 130,
				// after.P = -20 and a wide range: position = 130 - 20 + 4 = 114, giving before.P =
				// 14 and after.P = -4.
				double position = ((beforeLength < afterLength) ? (segment.K - before.P + turnPenaltyFactor * unit * sign) : (segment.K + after.P + turnPenaltyFactor * unit * sign));
				// The position is kept 10 units inside W to I, falling back to the range middle
				// when the range is too narrow for that.
				if (position < segment.W + 5.0 * unit)
				{
					position = segment.W + 10.0 * unit;
				}
				if (position > segment.I - 5.0 * unit)
				{
					position = segment.I - 10.0 * unit;
				}
				if (position < segment.W + 5.0 * unit)
				{
					position = (segment.W + segment.I) / 2.0;
				}
				double offset = position - segment.K;
				segment.K = position;
				before.P += offset;
				after.P -= offset;
			}
		}

		/// <summary>
		/// Runs one forward and one backward pass so detours near either end are found.
		/// </summary>
		private List<SBY> RemoveDetours(List<SBY> segments)
		{
			List<SBY> list = RemoveDetours(segments, 0, segments.Count, 1);
			list = RemoveDetours(list, list.Count - 1, -1, -1);
			return list;
		}

		/// <summary>
		/// Removes out-and-back jogs: if segment leaves, next runs across, and afterNext returns
		/// farther, segment and next are folded into previous and afterNext. The first element and
		/// the last two are copied unchanged.
		/// </summary>
		private List<SBY> RemoveDetours(List<SBY> segments, int first, int end, int step)
		{
			List<SBY> list = new List<SBY>();
			for (int i = first; i != end; i += step)
			{
				SBY segment = segments[i];
				if (i == first || i == end - step || i == end - 2 * step)
				{
					list.Add(segment);
					continue;
				}
				SBY previous = list[list.Count - 1];
				SBY next = segments[i + step];
				SBY afterNext = segments[i + 2 * step];
				bool merged = false;
				// Example: previous 50, segment +5, next +30, afterNext -20 become previous 80 and
				// afterNext -15.
				if (segment.O != next.O && segment.O == afterNext.O && segment.P * afterNext.P < 0.0 && Math.Abs(segment.P) < Math.Abs(afterNext.P))
				{
					// The direct merge needs JG.PY to return a value for the two ranges and
					// previous.K inside next's range; otherwise a trace along the shortcut must
					// stay clear of obstacles and narrow obstacle-bordered cells.
					if (JG.PY(previous.W, previous.I, next.W, next.I) != null && previous.K > next.W && previous.K < next.I)
					{
						previous.P += next.P;
						previous.W = Math.Max(previous.W, next.W);
						previous.I = Math.Min(previous.I, next.I);
						afterNext.P += segment.P;
						i += step;
						merged = true;
					}
					else
					{
						// The probe starts where previous would meet the shortcut, and the allowed
						// range shrinks to the span shared by each crossed edge.
						ABY fromPoint = (segment.O ? new ABY(previous.K, segment.K) : new ABY(segment.K, previous.K));
						ABY toPoint = ((step > 0) ? next.J(fromPoint) : next.BY(fromPoint));
						JG fromCell = ZY(fromPoint);
						JG toCell = ZY(toPoint);
						List<JG> cells = TraceCells(fromCell, toCell, new ABY[2] { fromPoint, toPoint });
						if (cells != null && !HasNarrowObstacleCell(previous.O, cells))
						{
							double min = double.MinValue;
							double max = double.MaxValue;
							for (int j = 0; j < cells.Count - 1; j++)
							{
								ABY[] edge = cells[j].EY(cells[j + 1]);
								ABY edgeStart = edge[0];
								ABY edgeEnd = edge[1];
								min = Math.Max(min, previous.O ? edgeStart.O : edgeStart.P);
								max = Math.Min(max, previous.O ? edgeEnd.O : edgeEnd.P);
							}
							previous.P += next.P;
							previous.W = Math.Max(previous.W, min);
							previous.I = Math.Min(previous.I, max);
							afterNext.P += segment.P;
							i += step;
							merged = true;
						}
					}
				}
				if (!merged)
				{
					list.Add(segment);
				}
			}
			// The backward pass collects in reverse, so it is flipped back to the original order.
			if (step < 0)
			{
				list.Reverse();
			}
			return list;
		}

		/// <summary>
		/// True when a traced cell is under 5 units across in the direction relevant to horizontal
		/// and borders an obstacle on that axis.
		/// </summary>
		private bool HasNarrowObstacleCell(bool horizontal, List<JG> cells)
		{
			foreach (JG item in cells)
			{
				if (horizontal)
				{
					if (item.DRect.EY() < 5.0 * unit && (HasObstacle(item.Neighbors.O) || HasObstacle(item.Neighbors.W)))
					{
						return true;
					}
				}
				else if (item.DRect.TY() < 5.0 * unit && (HasObstacle(item.Neighbors.P) || HasObstacle(item.Neighbors.K)))
				{
					return true;
				}
			}
			return false;
		}

		private List<SBY> MergeSteps(List<SBY> segments)
		{
			List<SBY> list = MergeSteps(segments, 0, segments.Count, 1);
			list = MergeSteps(list, list.Count - 1, -1, -1);
			return list;
		}

		/// <summary>
		/// Folds staircases: segment, next and afterNext in the same direction become one longer
		/// afterNext and a longer previous, if afterNext.K fits segment's range; the first element
		/// and the last two are copied.
		/// </summary>
		private List<SBY> MergeSteps(List<SBY> segments, int first, int end, int step)
		{
			List<SBY> list = new List<SBY>();
			for (int i = first; i != end; i += step)
			{
				SBY segment = segments[i];
				if (i == first || i == end - step || i == end - 2 * step)
				{
					list.Add(segment);
					continue;
				}
				SBY previous = list[list.Count - 1];
				SBY next = segments[i + step];
				SBY afterNext = segments[i + 2 * step];
				bool merged = false;
				if (segment.O != next.O && segment.O == afterNext.O && segment.P * afterNext.P > 0.0)
				{
					if (JG.PY(segment.W, segment.I, afterNext.W, afterNext.I) != null && afterNext.K > segment.W && afterNext.K < segment.I)
					{
						previous.P += next.P;
						afterNext.W = Math.Max(afterNext.W, segment.W);
						afterNext.I = Math.Min(afterNext.I, segment.I);
						afterNext.P += segment.P;
						list.Add(afterNext);
						i += 2 * step;
						merged = true;
					}
				}
				if (!merged)
				{
					list.Add(segment);
				}
			}
			if (step < 0)
			{
				list.Reverse();
			}
			return list;
		}

		/// <summary>
		/// Adds the pieces joining two points inside cell: two segments forming an L when the
		/// orientations differ, otherwise a half-cell stub, a crossing segment and a closing stub.
		/// </summary>
		private void AddSegments(List<SBY> segments, ABY fromPoint, ABY toPoint, bool fromHorizontal, bool toHorizontal, JG cell)
		{
			if (fromHorizontal != toHorizontal)
			{
				double length = toPoint.P - fromPoint.P;
				bool horizontal = true;
				double position;
				if (fromHorizontal)
				{
					position = fromPoint.O;
				}
				else
				{
					position = toPoint.O;
				}
				SBY item = new SBY(length, horizontal, position, cell.DRect);
				SBY item2 = new SBY(toPoint.O - fromPoint.O, false, fromHorizontal ? toPoint.P : fromPoint.P, cell.DRect);
				if (fromHorizontal)
				{
					segments.Add(item);
					segments.Add(item2);
				}
				else
				{
					segments.Add(item2);
					segments.Add(item);
				}
				return;
			}
			// The stub points toward toPoint, or away from the K side when both points share P;
			// the closing stub returns by the same amount when P matches, so the net P change is
			// zero.
			if (fromHorizontal)
			{
				double offset = cell.DRect.TY() / 2.0;
				if (toPoint.P < fromPoint.P || (DBY.P(fromPoint.P, toPoint.P) && DBY.P(cell.DRect.K, fromPoint.P)))
				{
					offset = 0.0 - offset;
				}
				segments.Add(new SBY(offset, true, fromPoint.O, cell.DRect));
				segments.Add(new SBY(toPoint.O - fromPoint.O, false, fromPoint.P + offset, cell.DRect));
				// When the points lie TY() apart, the two half stubs add up to that distance.
				segments.Add(new SBY((toPoint.P == fromPoint.P) ? (0.0 - offset) : offset, true, toPoint.O, cell.DRect));
				return;
			}
			double offset2 = cell.DRect.EY() / 2.0;
			if (toPoint.O < fromPoint.O || (DBY.P(fromPoint.O, toPoint.O) && DBY.P(cell.DRect.W, fromPoint.O)))
			{
				offset2 = 0.0 - offset2;
			}
			segments.Add(new SBY(offset2, false, fromPoint.P, cell.DRect));
			segments.Add(new SBY(toPoint.P - fromPoint.P, true, fromPoint.O + offset2, cell.DRect));
			segments.Add(new SBY((toPoint.O == fromPoint.O) ? (0.0 - offset2) : offset2, false, toPoint.P, cell.DRect));
		}

		private static ABY Midpoint(ABY[] points)
		{
			return new ABY((points[0].P + points[1].P) / 2.0, (points[0].O + points[1].O) / 2.0);
		}

		private static bool IsHorizontalEdge(ABY[] points)
		{
			return DBY.P(points[0].O, points[1].O);
		}

		private static double Distance(ABY point1, ABY point2)
		{
			double dx = point2.P - point1.P;
			double dy = point2.O - point1.O;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		private static double ManhattanDistance(ABY point1, ABY point2)
		{
			double dx = point2.P - point1.P;
			double dy = point2.O - point1.O;
			return Math.Abs(dx) + Math.Abs(dy);
		}

		/// <summary>
		/// True when the open intervals overlap; touching intervals such as 0 to 5 and 5 to 8 give
		/// false.
		/// </summary>
		internal static bool PL(double min1, double max1, double min2, double max2)
		{
			if (min1 >= max2)
			{
				return false;
			}
			if (min2 >= max1)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True only when both bounds are exactly equal.
		/// </summary>
		internal static bool AL(double min1, double max1, double min2, double max2)
		{
			if (min1 != min2)
			{
				return false;
			}
			if (max1 != max2)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fine step cost: Manhattan distance between the entry and exit edge midpoints, with the
		/// start point standing in for the entry edge on the first step.
		/// </summary>
		public double ZL(JG previous, JG current, JG next)
		{
			ABY[] entry = ((previous == null) ? new ABY[2]
			{
				startPoint,
				startPoint
			} : previous.EY(current));
			ABY[] exit = current.EY(next);
			double cost = ManhattanDistance(Midpoint(entry), Midpoint(exit));
			// Passing straight through means both edges have constant O, or both constant P, at
			// different positions.
			bool straightVertical = IsHorizontalEdge(entry) && IsHorizontalEdge(exit) && entry[0].O != exit[0].O;
			bool straightHorizontal = !IsHorizontalEdge(entry) && !IsHorizontalEdge(exit) && entry[0].P != exit[0].P;
			bool reverses = false;
			if (previous == null)
			{
				reverses = (startPoint.O > next.DRect.W && startPoint.O < endPoint.O) || (startPoint.O < next.DRect.O && startPoint.O > endPoint.O) || (startPoint.P > next.DRect.K && startPoint.P < endPoint.P) || (startPoint.P < next.DRect.P && startPoint.P > endPoint.P);
			}
			if (!reverses)
			{
				reverses = (current.DRect.O >= next.DRect.W && current.DRect.O < endPoint.O) || (current.DRect.W <= next.DRect.O && current.DRect.W > endPoint.O) || (current.DRect.P >= next.DRect.K && current.DRect.P < endPoint.P) || (current.DRect.K <= next.DRect.P && current.DRect.K > endPoint.P);
			}
			// Moving away from the end costs twice the penalty; a turn costs it once. Example with
			// unit 1 and obstaclePenaltyFactor 3: a turning step of 8 costs 11.
			if (reverses)
			{
				cost += 2.0 * obstaclePenaltyFactor * unit;
			}
			else if (!straightVertical && !straightHorizontal)
			{
				cost += obstaclePenaltyFactor * unit;
			}
			// Narrow cells bordering obstacles cost five times as much unless the step passes
			// straight through and is at most 10 units long.
			if (current.DRect.EY() < 5.0 * unit && (!straightVertical || cost > 10.0 * unit) && (HasObstacle(current.Neighbors.O) || HasObstacle(current.Neighbors.W)))
			{
				return 5.0 * cost;
			}
			if (current.DRect.TY() < 5.0 * unit && (!straightHorizontal || cost > 10.0 * unit) && (HasObstacle(current.Neighbors.P) || HasObstacle(current.Neighbors.K)))
			{
				return 5.0 * cost;
			}
			return cost;
		}

		/// <summary>
		/// Coarse step cost: the shortest distance between any endpoint of the entry edge and any
		/// endpoint of the exit edge, or the shorter edge length when the edges touch.
		/// </summary>
		public double CL(JG previous, JG current, JG next)
		{
			ABY[] entry = ((previous == null) ? new ABY[2]
			{
				startPoint,
				startPoint
			} : previous.EY(current));
			ABY[] exit = current.EY(next);
			double cost = double.MaxValue;
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					double distance = Distance(entry[i], exit[j]);
					if (distance < cost)
					{
						cost = distance;
					}
				}
			}
			if (cost == 0.0)
			{
				cost = Math.Min(Distance(entry[0], entry[1]), Distance(exit[0], exit[1]));
			}
			double centerDistance = Distance(Midpoint(entry), Midpoint(exit));
			bool bothHorizontal = IsHorizontalEdge(entry) && IsHorizontalEdge(exit);
			// The narrow-cell penalty uses five times the midpoint distance rather than the
			// endpoint distance.
			if (current.DRect.EY() < 5.0 * unit && (!bothHorizontal || centerDistance > 10.0 * unit) && (HasObstacle(current.Neighbors.O) || HasObstacle(current.Neighbors.W)))
			{
				return 5.0 * centerDistance;
			}
			bool bothVertical = !IsHorizontalEdge(entry) && !IsHorizontalEdge(exit);
			if (current.DRect.TY() < 5.0 * unit && (!bothVertical || centerDistance > 10.0 * unit) && (HasObstacle(current.Neighbors.P) || HasObstacle(current.Neighbors.K)))
			{
				return 5.0 * centerDistance;
			}
			return cost;
		}

		/// <summary>
		/// Fine estimate: current.DRect.OY(endPoint) plus a penalty when the move from previous
		/// heads away from the end, doubled when previous holds the start point.
		/// </summary>
		public double OL(JG previous, JG current, JG target)
		{
			double penalty = 0.0;
			if (previous != null && previous.DRect.NY(startPoint) && ((startPoint.O > current.DRect.W && startPoint.O < endPoint.O) || (startPoint.O < current.DRect.O && startPoint.O > endPoint.O) || (startPoint.P > current.DRect.K && startPoint.P < endPoint.P) || (startPoint.P < current.DRect.P && startPoint.P > endPoint.P)))
			{
				penalty = 2.0 * obstaclePenaltyFactor * unit;
			}
			else if (previous != null && current != target)
			{
				if ((previous.DRect.O >= current.DRect.W && previous.DRect.O < endPoint.O) || (previous.DRect.W <= current.DRect.O && previous.DRect.W > endPoint.O) || (previous.DRect.P >= current.DRect.K && previous.DRect.P < endPoint.P) || (previous.DRect.K <= current.DRect.P && previous.DRect.K > endPoint.P))
				{
					penalty = obstaclePenaltyFactor * unit;
				}
			}
			return penalty + current.DRect.OY(endPoint);
		}

		/// <summary>
		/// Coarse estimate: the gap between the two rectangles on each axis, zero where they
		/// overlap; current.DRect.K = 10 and target.DRect.P = 25 give dx = 15.
		/// </summary>
		public double KL(JG previous, JG current, JG target)
		{
			double dx = 0.0;
			if (current.DRect.K < target.DRect.P)
			{
				dx = target.DRect.P - current.DRect.K;
			}
			if (current.DRect.P > target.DRect.K)
			{
				dx = current.DRect.P - target.DRect.K;
			}
			double dy = 0.0;
			if (current.DRect.W < target.DRect.O)
			{
				dy = target.DRect.O - current.DRect.W;
			}
			if (current.DRect.O > target.DRect.W)
			{
				dy = current.DRect.O - target.DRect.W;
			}
			return dx + dy;
		}

		private static bool HasObstacle(List<JG> cells)
		{
			foreach (JG item in cells)
			{
				if (item.Obstacle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only obstacle cells whose P to K span includes x, with both ends inclusive, count.
		/// </summary>
		private static bool HasObstacleAt(List<JG> cells, double x)
		{
			foreach (JG item in cells)
			{
				if (item.Obstacle && item.DRect.P <= x && x <= item.DRect.K)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shared signature of the step costs and the heuristics; the heuristics receive the target
		/// cell as their last argument.
		/// </summary>
		private delegate double CostFunction(JG previous, JG current, JG next);
	}
}
