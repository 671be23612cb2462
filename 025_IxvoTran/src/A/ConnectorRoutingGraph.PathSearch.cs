/*
 * Turns two endpoints into a route. The chain of cells comes either from FindPath, which walks
 * fixed orthogonal polylines cell by cell with FollowPoints, or from the A* search in SearchPath,
 * which prices steps with the penalty and heuristic delegates. CreateSegments converts a cell
 * chain into signed KSQ segments drawn through the midpoints of the borders between consecutive
 * cells. It then merges them and repeatedly strips detours and staircases until the count stops
 * changing. Finally it keeps legs clear of cell edges and lengthens short end pieces where a
 * FollowPoints probe finds free cells. GetPoints replays the segments from the start to list the
 * corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace A
{
	internal partial class ConnectorRoutingGraph
	{
		/// <summary>
		/// Returns the cell that mainCell.XQ picks for point. Returns null when mainCell's
		/// rectangle fails NQ for the point.
		/// </summary>
		public PF NearestCell(BSQ point)
		{
			return mainCell.DRect.NQ(point) ?
				mainCell.XQ(point) :
				null;
		}

		/// <summary>
		/// Like NearestCell, but also returns in newPoint where the route should attach. For a free
		/// cell the point goes through OQ; a point inside an obstacle is moved out to a free cell.
		/// </summary>
		public PF NearestCell(BSQ point, DSQ bounds, out BSQ newPoint)
		{
			PF nearest = NearestCell(point);

			if (nearest != null)
			{
				if (!nearest.Obstacle)
				{
					newPoint = nearest.OQ(point);
					return nearest;
				}
				else
				{
					if (bounds.NQ(point))
					{
						int sign1, sign2;
						newPoint = bounds.JQ(point, out sign1, out sign2);
						// Steps from cell to cell with YQ in the direction given by the two signs,
						// until a non-obstacle cell is found or the walk runs out of cells.
						for (; nearest != null && nearest.Obstacle; nearest = nearest.YQ(newPoint, sign1, sign2))
							continue;
						if (nearest == null)
							return null;

						// Snaps the point onto the facing edge of the free cell and keeps its
						// other coordinate. When both signs are nonzero, the sign2 edge wins
						// because it is assigned last.
						if (sign1 > 0)
							newPoint = new BSQ(nearest.DRect.V, point.K);
						if (sign1 < 0)
							newPoint = new BSQ(nearest.DRect.J, point.K);
						if (sign2 > 0)
							newPoint = new BSQ(point.V, nearest.DRect.K);
						if (sign2 < 0)
							newPoint = new BSQ(point.V, nearest.DRect.W);
						return nearest;
					}
					else
						return nearest.UQ(point, out newPoint);
				}
			}
			else
			{
				// A point outside the graph comes back unchanged, with no cell.
				newPoint = point;
				return null;
			}
		}

		/// <summary>
		/// True when point lies on cell's V or J edge, which makes the route leave horizontally. It
		/// becomes false again if GQ (or EQ) holds and the matching K (or W) neighbors contain an
		/// obstacle spanning point.V.
		/// </summary>
		private bool IsEndPoint(PF cell, BSQ point)
		{
			bool flag = JSQ.V(point.V, cell.DRect.V) || JSQ.V(point.V, cell.DRect.J);

			if (flag)
			{
				if ((cell.GQ(point) && ContainsObstacle(cell.Neighbors.K, point.V)) ||
					(cell.EQ(point) && ContainsObstacle(cell.Neighbors.W, point.V)))
					flag = false;
			}

			return flag;
		}

		/// <summary>
		/// Tries fixed orthogonal shapes instead of a search and returns null when every try hits
		/// an obstacle or a gap. When both ends leave the same way, it tries a Z with its middle
		/// leg at the midpoint, then 10 px from the start, then 10 px from the end. When the ends
		/// leave different ways, it tries an L.
		/// </summary>
		public List<PF> FindPath(PF ci, BSQ cipoint, PF cj, BSQ cjpoint)
		{
			if (ci == cj)
				return new List<PF> { ci };

			bool startInternal = IsEndPoint(ci, cipoint);
			bool endInternal = IsEndPoint(cj, cjpoint);

			double x1 = cipoint.V;
			double y1 = cipoint.K;
			double x2 = cjpoint.V;
			double y2 = cjpoint.K;
			double xMid = (x1 + x2) / 2.0;
			double yMid = (y1 + y2) / 2.0;

			if (startInternal && endInternal)
			{
				// Both ends exit horizontally, so the middle leg is vertical. Example: x1=0 and
				// x2=100 try 50, then 10, then 90.
				BSQ[] points = { cipoint, new BSQ(xMid, y1), new BSQ(xMid, y2), cjpoint };
				List<PF> path = FollowPoints(ci, cj, points);
				if (path != null)
					return path;

				points[1].V = points[2].V = points[0].V + (x1 < x2 ? 10 * px : -10 * px);
				path = FollowPoints(ci, cj, points);
				if (path != null)
					return path;

				points[1].V = points[2].V = points[3].V - (x1 < x2 ? 10 * px : -10 * px);
				return FollowPoints(ci, cj, points);
			}

			if (!startInternal && !endInternal)
			{
				// Both ends exit vertically: the same three tries with a horizontal middle leg at
				// yMid, then 10 px from y1, then 10 px from y2.
				BSQ[] points = { cipoint, new BSQ(x1, yMid), new BSQ(x2, yMid), cjpoint };
				List<PF> path = FollowPoints(ci, cj, points);
				if (path != null)
					return path;

				points[1].K = points[2].K = points[0].K + (y1 < y2 ? 10 * px : -10 * px);
				path = FollowPoints(ci, cj, points);
				if (path != null)
					return path;

				points[1].K = points[2].K = points[3].K - (y1 < y2 ? 10 * px : -10 * px);
				return FollowPoints(ci, cj, points);
			}

			// Mixed ends use one corner: horizontal first when the start exits horizontally,
			// otherwise vertical first.
			if (startInternal)
				return FollowPoints(ci, cj, new BSQ[] { cipoint, new BSQ(x2, y1), cjpoint });

			return FollowPoints(ci, cj, new BSQ[] { cipoint, new BSQ(x1, y2), cjpoint });
		}

		/// <summary>
		/// Walks the straight legs between the points, adding each cell just before leaving it.
		/// Returns null if a cell is missing or an obstacle, or if the walk does not finish in
		/// endCell.
		/// </summary>
		private List<PF> FollowPoints(PF startCell, PF endCell, BSQ[] points)
		{
			if (startCell == null || endCell == null)
				return null;

			List<PF> path = new List<PF>();
			PF cell = startCell;
			for (int i = 0; i < points.Length - 1; i++)
			{
				BSQ from = points[i];
				BSQ to = points[i + 1];
				// A leg ends once the current cell holds its target point; the next leg continues
				// from that same cell.
				while (!cell.DRect.NQ(to))
				{
					BSQ exit = GetExitPoint(cell, from, to);
					path.Add(cell);
					// The exit point becomes the new origin, so the rest of the leg stays on the
					// same line.
					cell = cell.YQ(exit, to);
					if (cell == null || cell.Obstacle)
						return null;
					from = exit;
				}
			}

			if (path.Count > 0 && path[path.Count - 1] == endCell)
				return path;

			if (cell == endCell)
			{
				path.Add(endCell);
				return path;
			}

			return null;
		}

		/// <summary>
		/// Finds where the leg from→to leaves cell. A leg with equal K exits on the V or J edge,
		/// and a leg with equal V exits on the K or W edge. A slanted leg exits at to's coordinate
		/// when both ends lie strictly inside the cell's span; otherwise from itself is returned.
		/// </summary>
		private BSQ GetExitPoint(PF cell, BSQ from, BSQ to)
		{
			if (JSQ.V(from.K, to.K))
			{
				return from.V < to.V ?
					new BSQ(cell.DRect.J, from.K) :
					new BSQ(cell.DRect.V, from.K);
			}

			if (JSQ.V(from.V, to.V))
			{
				return from.K < to.K ?
					new BSQ(from.V, cell.DRect.W) :
					new BSQ(from.V, cell.DRect.K);
			}

			if (from.K > cell.DRect.K && from.K < cell.DRect.W &&
				to.K > cell.DRect.K && to.K < cell.DRect.W)
			{
				return from.V < to.V ?
					new BSQ(cell.DRect.J, to.K) :
					new BSQ(cell.DRect.V, to.K);
			}

			if (from.V > cell.DRect.V && from.V < cell.DRect.J &&
				to.V > cell.DRect.V && to.V < cell.DRect.J)
			{
				return from.K < to.K ?
					new BSQ(to.V, cell.DRect.W) :
					new BSQ(to.V, cell.DRect.K);
			}

			return from;
		}

		/// <summary>
		/// A* over cells. Each VSQ holds the cell (V), its parent (O), the cost so far (J), the
		/// estimate (W), the key K = J + W, and the children it reached (I). A step's cost depends
		/// on the parent cell, so a cheaper way into a closed node can still turn up. Such a node
		/// is updated and the saving is pushed down through its recorded children.
		/// </summary>
		public List<PF> SearchPath(PF startCell, BSQ start, PF endCell, BSQ end)
		{
			// Read by the penalty and heuristic delegates during this search.
			startPoint = start;
			endPoint = end;

			HSQ<VSQ> openQueue = new HSQ<VSQ>(100);
			Stack<VSQ> updated = new Stack<VSQ>();
			Dictionary<PF, VSQ> openNodes = new Dictionary<PF, VSQ>();
			Dictionary<PF, VSQ> closedNodes = new Dictionary<PF, VSQ>();

			VSQ startNode = new VSQ(startCell);
			startNode.J = 0;
			startNode.W = heuristic(null, startCell, endCell);
			startNode.K = startNode.J + startNode.W;
			openQueue.U(startNode);
			openNodes[startCell] = startNode;

			VSQ current = null;
			bool found = false;
			while (!openQueue.Empty)
			{
				VSQ node = openQueue.O();
				openNodes.Remove(node.V);
				closedNodes[node.V] = node;
				current = node;
				if (current.V == endCell)
				{
					found = true;
					break;
				}

				foreach (PF neighbor in current.V.Neighbors.U())
				{
					// Obstacle cells are skipped, except endCell, so an end lying inside an
					// obstacle stays reachable.
					if (neighbor.Obstacle && neighbor != endCell)
						continue;

					PF previous = current.O == null ? null : current.O.V;
					// Stepping back into the start or the parent would only add a reversal.
					if (neighbor == startCell || neighbor == previous)
						continue;

					double cost = current.J + penalty(previous, current.V, neighbor);
					VSQ existing;
					if (openNodes.TryGetValue(neighbor, out existing))
					{
						// The child link lets a later improvement of current reach this node.
						current.I.Add(existing);
						if (cost < existing.J)
						{
							existing.O = current;
							existing.J = cost;
							existing.K = cost + existing.W;
							openQueue.I(existing);
						}
					}
					else if (closedNodes.TryGetValue(neighbor, out existing))
					{
						current.I.Add(existing);
						if (cost < existing.J)
						{
							existing.O = current;
							existing.J = cost;
							existing.K = cost + existing.W;

							// Re-prices existing's children through the new parent. Improved
							// children go on the updated stack so the change spreads through the
							// whole subtree, and those still open get their queue position
							// updated.
							int count = existing.I.Count;
							for (int i = 0; i < count; i++)
							{
								VSQ child = existing.I[i];
								// existing.O was just set to current, so this step is priced with
								// current as the previous cell.
								double step = penalty(existing.O.V, existing.V, child.V);
								if (cost + step < child.J)
								{
									bool inOpen = openNodes.ContainsKey(child.V);
									child.J = cost + step;
									child.K = child.J + child.W;
									child.O = existing;
									updated.Push(child);
									if (inOpen)
										openQueue.I(child);
								}
							}

							// Each improved node re-prices its own children, using its own parent
							// as the previous cell; the loop ends when no child improves.
							while (updated.Count > 0)
							{
								VSQ parent = updated.Pop();
								count = parent.I.Count;
								for (int i = 0; i < count; i++)
								{
									VSQ child = parent.I[i];
									PF grandParent = parent.O == null ? null : parent.O.V;
									double step = penalty(grandParent, parent.V, child.V);
									if (parent.J + step < child.J)
									{
										bool inOpen = openNodes.ContainsKey(child.V);
										child.J = parent.J + step;
										child.K = child.J + child.W;
										child.O = parent;
										updated.Push(child);
										if (inOpen)
											openQueue.I(child);
									}
								}
							}
						}
					}
					else
					{
						// First visit: a new open node whose estimate uses current as the previous
						// cell.
						VSQ newNode = new VSQ(neighbor);
						newNode.O = current;
						newNode.J = cost;
						newNode.W = heuristic(current.V, neighbor, endCell);
						newNode.K = newNode.J + newNode.W;
						openQueue.U(newNode);
						openNodes[neighbor] = newNode;
						current.I.Add(newNode);
					}
				}
			}

			if (found)
			{
				List<PF> path = new List<PF>();
				// Parent links lead back to the start node, whose O is null; reversing gives
				// start-to-end order.
				for (; current != null; current = current.O)
					path.Add(current.V);
				path.Reverse();
				return path;
			}

			return null;
		}

		/// <summary>
		/// Builds two or three segments per cell with AddSegments, running from start through every
		/// border midpoint to end. Returns null when two consecutive cells share no border.
		/// </summary>
		public List<KSQ> CreateSegments(BSQ start, BSQ end, List<PF> cells)
		{
			List<KSQ> segments = new List<KSQ>();
			BSQ from = start;
			bool fromHorizontal = IsEndPoint(cells[0], start);

			for (int i = 0; i < cells.Count - 1; i++)
			{
				BSQ[] border = cells[i].CQ(cells[i + 1]);
				if (border == null)
					return null;

				BSQ center = Center(border);
				bool toHorizontal = !IsVertical(border);
				AddSegments(segments, from, center, fromHorizontal, toHorizontal, cells[i]);
				from = center;
				fromHorizontal = toHorizontal;
			}

			int last = cells.Count - 1;
			bool endHorizontal = IsEndPoint(cells[last], end);
			AddSegments(segments, from, end, fromHorizontal, endHorizontal, cells[last]);

			// Drops zero-length pieces and joins consecutive segments of the same orientation
			// before simplifying.
			segments = MergeSegments(segments);

			bool changed;
			do
			{
				// RemoveDetours and MergeSteps only drop segments, so the count cannot grow and
				// the loop stops after a pass that drops none.
				int count = segments.Count;
				segments = RemoveDetours(segments);
				segments = MergeSteps(segments);
				changed = count != segments.Count;
			}
			while (changed);

			CenterSegments(segments);

			// Each segment is given its list and its index before the ends are tuned.
			for (int i = 0; i < segments.Count; i++)
			{
				KSQ segment = segments[i];
				segment.O = segments;
				segment.I = i;
			}

			AdjustEndSegments(start, end, segments);
			return segments;
		}

		/// <summary>
		/// With three segments whose two ends point the same way and sum to under 10 px, both ends
		/// get the average length. For example, 2 and 6 px both become 4, and the middle segment
		/// and its range shift by 2. Every change here is kept only if a FollowPoints probe along
		/// the moved middle segment succeeds.
		/// </summary>
		private void AdjustEndSegments(BSQ start, BSQ end, List<KSQ> segments)
		{
			KSQ first = segments[0];
			KSQ last = segments[segments.Count - 1];

			if (segments.Count == 3 && first.V * last.V > 0 && Math.Abs(first.V + last.V) < 10 * px)
			{
				KSQ middle = segments[1];
				double length = (first.V + last.V) / 2;
				double delta = length - first.V;
				KSQ test = new KSQ(length, first.K, 0.0, DSQ.U);
				BSQ p1 = test.P(start);
				BSQ p2 = middle.P(p1);
				if (FollowPoints(NearestCell(p1), NearestCell(p2), new BSQ[] { p1, p2 }) == null)
					return;

				first.V = length;
				last.V = length;
				middle.J += delta;
				middle.W += delta;
				middle.U += delta;
				return;
			}

			// Otherwise an end shorter than 5 px is stretched to 5 px in its own direction. The
			// segment two places in absorbs the difference, so the far end stays put; a 2 px first
			// segment gives a delta of 3 px.
			if (segments.Count > 2)
			{
				if (Math.Abs(first.V) < 5 * px)
				{
					double delta = first.V > 0 ? 5 * px - first.V : -5 * px - first.V;
					KSQ test = new KSQ(first.V + delta, first.K, 0.0, DSQ.U);
					KSQ next = segments[1];
					BSQ p1 = test.P(start);
					BSQ p2 = next.P(p1);
					if (FollowPoints(NearestCell(p1), NearestCell(p2), new BSQ[] { p1, p2 }) != null)
					{
						first.V += delta;
						segments[2].V -= delta;
						next.J += delta;
						next.W += delta;
						next.U += delta;
					}
				}

				// The last segment is probed backwards from end with SQ, and the difference is
				// taken from the third-last segment.
				if (Math.Abs(last.V) < 5 * px)
				{
					double delta = last.V > 0 ? 5 * px - last.V : -5 * px - last.V;
					KSQ test = new KSQ(last.V + delta, last.K, 0.0, DSQ.U);
					KSQ previous = segments[segments.Count - 2];
					BSQ p1 = test.SQ(end);
					BSQ p2 = previous.SQ(p1);
					if (FollowPoints(NearestCell(p1), NearestCell(p2), new BSQ[] { p1, p2 }) != null)
					{
						last.V += delta;
						segments[segments.Count - 3].V -= delta;
						previous.J -= delta;
						previous.W -= delta;
						previous.U -= delta;
					}
				}
			}
		}

		/// <summary>
		/// Records the point where each segment begins, then appends end in place of the last
		/// computed point, giving one more point than there are segments.
		/// </summary>
		public List<BSQ> GetPoints(BSQ start, BSQ end, List<KSQ> segments)
		{
			List<BSQ> points = new List<BSQ>();
			BSQ point = start;
			foreach (KSQ segment in segments)
			{
				points.Add(point);
				point = segment.P(point);
			}
			points.Add(end);
			return points;
		}

		public List<BSQ> GetPoints(BSQ start, BSQ end, List<PF> cells)
		{
			List<KSQ> segments = CreateSegments(start, end, cells);
			return GetPoints(start, end, segments);
		}

		/// <summary>
		/// Changes the kept segments in place. A merged segment sums the lengths and keeps only the
		/// intersection of the W..U ranges.
		/// </summary>
		private List<KSQ> MergeSegments(List<KSQ> segments)
		{
			List<KSQ> result = new List<KSQ>();
			KSQ previous = null;
			foreach (KSQ segment in segments)
			{
				if (segment.V == 0)
					continue;

				if (previous != null && previous.K == segment.K)
				{
					previous.W = Math.Max(previous.W, segment.W);
					previous.U = Math.Min(previous.U, segment.U);
					previous.V += segment.V;
					continue;
				}

				result.Add(segment);
				previous = segment;
			}
			return result;
		}

		/// <summary>
		/// Centers the first triple, then the last triple when there are at least four segments,
		/// then each inner triple. Five segments give (0,1,2), (2,3,4) and (1,2,3).
		/// </summary>
		private void CenterSegments(List<KSQ> segments)
		{
			int count = segments.Count;
			if (count > 2)
				CenterSegment(segments[0], segments[1], segments[2]);

			if (count > 3)
				CenterSegment(segments[count - 3], segments[count - 2], segments[count - 1]);

			for (int i = 1; i < count - 3; i++)
				CenterSegment(segments[i], segments[i + 1], segments[i + 2]);
		}

		/// <summary>
		/// Changes only U-shapes, where previous and next run in opposite directions and both are
		/// longer than half spacing. The middle moves so the shorter arm becomes
		/// gridHalfSpacing*px: with half spacing 10, arms of 20 and -30 become 10 and -20. The
		/// position is then kept at least 5 px inside W..U, falling back to the middle of a narrow
		/// range.
		/// </summary>
		private void CenterSegment(KSQ previous, KSQ segment, KSQ next)
		{
			if (previous.V * next.V < 0)
			{
				double previousLength = Math.Abs(previous.V);
				double nextLength = Math.Abs(next.V);
				double sign = Math.Sign(previous.V);
				if (previousLength > gridHalfSpacing * px && nextLength > gridHalfSpacing * px)
				{
					double position = previousLength < nextLength ?
						segment.J - previous.V + gridHalfSpacing * px * sign :
						segment.J + next.V + gridHalfSpacing * px * sign;

					if (position < segment.W + 5 * px)
						position = segment.W + 10 * px;
					if (position > segment.U - 5 * px)
						position = segment.U - 10 * px;
					if (position < segment.W + 5 * px)
						position = (segment.W + segment.U) / 2;

					// previous and next absorb the shift, so the route's end points do not move.
					double delta = position - segment.J;
					segment.J = position;
					previous.V += delta;
					next.V -= delta;
				}
			}
		}

		/// <summary>
		/// Runs the pass forward and then backward, so detours are caught from either end.
		/// </summary>
		private List<KSQ> RemoveDetours(List<KSQ> segments)
		{
			List<KSQ> result = RemoveDetours(segments, 0, segments.Count, 1);
			result = RemoveDetours(result, result.Count - 1, -1, -1);
			return result;
		}

		/// <summary>
		/// Removes a short segment that is undone two steps later by a longer, opposite segment of
		/// the same orientation; the first and last two segments are always kept. next is folded
		/// into last and segment into afterNext when their W..U ranges meet and last.J lies inside
		/// next's range. Otherwise the same fold happens when a FollowPoints probe along next, from
		/// segment's start, passes no thin flanked cell.
		/// </summary>
		private List<KSQ> RemoveDetours(List<KSQ> segments, int first, int end, int step)
		{
			List<KSQ> result = new List<KSQ>();
			for (int i = first; i != end; i += step)
			{
				KSQ segment = segments[i];
				if (i == first || i == end - step || i == end - 2 * step)
				{
					result.Add(segment);
					continue;
				}

				KSQ last = result[result.Count - 1];
				KSQ next = segments[i + step];
				KSQ afterNext = segments[i + 2 * step];
				bool removed = false;
				if (segment.K != next.K && segment.K == afterNext.K && segment.V * afterNext.V < 0 &&
					Math.Abs(segment.V) < Math.Abs(afterNext.V))
				{
					if (PF.ZQ(last.W, last.U, next.W, next.U) != null && last.J > next.W && last.J < next.U)
					{
						last.V += next.V;
						last.W = Math.Max(last.W, next.W);
						last.U = Math.Min(last.U, next.U);
						afterNext.V += segment.V;
						i += step;
						removed = true;
					}
					else
					{
						// The probe starts at the corner where segment begins; a horizontal
						// segment keeps its K coordinate in J, hence the ordering.
						BSQ from = segment.K ? new BSQ(last.J, segment.J) : new BSQ(segment.J, last.J);
						BSQ to = step > 0 ? next.P(from) : next.SQ(from);
						PF fromCell = NearestCell(from);
						PF toCell = NearestCell(to);
						List<PF> cells = FollowPoints(fromCell, toCell, new BSQ[] { from, to });
						if (cells != null && !CrossesNarrowCell(last.K, cells))
						{
							// Narrows last's range to the span that every border crossed by the
							// probe has in common.
							double min = double.MinValue;
							double max = double.MaxValue;
							for (int j = 0; j < cells.Count - 1; j++)
							{
								BSQ[] border = cells[j].CQ(cells[j + 1]);
								min = Math.Max(min, last.K ? border[0].K : border[0].V);
								max = Math.Min(max, last.K ? border[1].K : border[1].V);
							}

							last.V += next.V;
							last.W = Math.Max(last.W, min);
							last.U = Math.Min(last.U, max);
							afterNext.V += segment.V;
							i += step;
							removed = true;
						}
					}
				}

				if (!removed)
					result.Add(segment);
			}

			if (step < 0)
				result.Reverse();

			return result;
		}

		/// <summary>
		/// True when a crossed cell is thin across the given direction (CQ or KQ under 5 px) and
		/// flanked by an obstacle, the same rule the penalties use.
		/// </summary>
		private bool CrossesNarrowCell(bool horizontal, List<PF> cells)
		{
			foreach (PF cell in cells)
			{
				if (horizontal && cell.DRect.CQ() < 5 * px)
				{
					if (HasObstacle(cell.Neighbors.K) || HasObstacle(cell.Neighbors.W))
						return true;
				}

				if (!horizontal && cell.DRect.KQ() < 5 * px)
				{
					if (HasObstacle(cell.Neighbors.V) || HasObstacle(cell.Neighbors.J))
						return true;
				}
			}
			return false;
		}

		private List<KSQ> MergeSteps(List<KSQ> segments)
		{
			List<KSQ> result = MergeSteps(segments, 0, segments.Count, 1);
			result = MergeSteps(result, result.Count - 1, -1, -1);
			return result;
		}

		/// <summary>
		/// Collapses a staircase where segment and afterNext run the same way with next between
		/// them. When their ranges meet and afterNext.J lies strictly inside segment's range,
		/// next's length goes to last and segment's to afterNext, leaving last followed by
		/// afterNext.
		/// </summary>
		private List<KSQ> MergeSteps(List<KSQ> segments, int first, int end, int step)
		{
			List<KSQ> result = new List<KSQ>();
			for (int i = first; i != end; i += step)
			{
				KSQ segment = segments[i];
				if (i == first || i == end - step || i == end - 2 * step)
				{
					result.Add(segment);
					continue;
				}

				KSQ last = result[result.Count - 1];
				KSQ next = segments[i + step];
				KSQ afterNext = segments[i + 2 * step];
				bool merged = false;
				if (segment.K != next.K && segment.K == afterNext.K && segment.V * afterNext.V > 0)
				{
					if (PF.ZQ(segment.W, segment.U, afterNext.W, afterNext.U) != null &&
						afterNext.J > segment.W && afterNext.J < segment.U)
					{
						last.V += next.V;
						afterNext.W = Math.Max(afterNext.W, segment.W);
						afterNext.U = Math.Min(afterNext.U, segment.U);
						afterNext.V += segment.V;
						result.Add(afterNext);
						i += 2 * step;
						merged = true;
					}
				}

				if (!merged)
					result.Add(segment);
			}

			if (step < 0)
				result.Reverse();

			return result;
		}

		/// <summary>
		/// Routes inside cell from the entry midpoint to the exit midpoint. Different orientations
		/// give an L. The same orientation gives three pieces: half the cell's span out, the
		/// crossing leg, then either the other half (opposite edges) or the same half back (both on
		/// one edge).
		/// </summary>
		private void AddSegments(List<KSQ> segments, BSQ from, BSQ to, bool fromHorizontal, bool toHorizontal, PF cell)
		{
			if (fromHorizontal != toHorizontal)
			{
				KSQ horizontal = new KSQ(to.V - from.V, true, fromHorizontal ? from.K : to.K, cell.DRect);
				KSQ vertical = new KSQ(to.K - from.K, false, fromHorizontal ? to.V : from.V, cell.DRect);
				if (fromHorizontal)
				{
					segments.Add(horizontal);
					segments.Add(vertical);
					return;
				}
				segments.Add(vertical);
				segments.Add(horizontal);
				return;
			}

			if (fromHorizontal)
			{
				// Example with KQ() of 20 and entry on V=0, exit on V=20: +10, the vertical leg,
				// then +10. If both midpoints lie on the J edge, the first piece is -10 and the
				// last +10.
				double offset = cell.DRect.KQ() / 2;
				if (to.V < from.V || (JSQ.V(from.V, to.V) && JSQ.V(cell.DRect.J, from.V)))
					offset = -offset;

				segments.Add(new KSQ(offset, true, from.K, cell.DRect));
				segments.Add(new KSQ(to.K - from.K, false, from.V + offset, cell.DRect));
				segments.Add(new KSQ(to.V != from.V ? offset : -offset, true, to.K, cell.DRect));
				return;
			}

			// Vertical counterpart using CQ() and the K and W edges.
			double shift = cell.DRect.CQ() / 2;
			if (to.K < from.K || (JSQ.V(from.K, to.K) && JSQ.V(cell.DRect.W, from.K)))
				shift = -shift;

			segments.Add(new KSQ(shift, false, from.V, cell.DRect));
			segments.Add(new KSQ(to.V - from.V, true, from.K + shift, cell.DRect));
			segments.Add(new KSQ(to.K != from.K ? shift : -shift, false, to.V, cell.DRect));
		}

	} // class ConnectorRoutingGraph

} // namespace
