using IxvoTran.Diagramming;
using IxvoTran.Graphs;
using System;
using System.Collections.Generic;
using System.Linq;
using Point = Windows.Foundation.Point;
using Rect = Windows.Foundation.Rect;
using Size = Windows.Foundation.Size;

namespace IxvoTran.Layout
{
	[Access(AccessType.Default)]
	class DecisionLayoutInfo
	{
		public Size GridSize { get; set; }

		public Orientation Orientation { get; set; }

		/// <summary>
		/// Gets/sets the departure node.
		/// </summary>
		public INode StartNode { get; set; }

		public double HorzGap { get; set; }

		public double VertGap { get; set; }

		public double SegmentGap { get; set; }

		public DecisionLayoutInfo()
		{
			GridSize = new Size(5, 5);
			Orientation = Orientation.LeftToRight;
			HorzGap = 5;
			VertGap = 5;
			SegmentGap = 2;
		}
	}

	[Access(AccessType.Default)]
	class DecisionLayout
	{
		public DecisionLayout() { }

		/// <summary>
		/// Performs the diagram's automatic arrangement.
		/// </summary>
		/// <param name="graph">Graph to arrange.</param>
		/// <param name="layoutInfo">Arrangement settings.</param>
		/// <returns>True if layout succeeds.</returns>
		public bool Arrange(IGraph graph, DecisionLayoutInfo layoutInfo)
		{
			return Arrange(graph, layoutInfo, null);
		}

		/// <summary>
		/// Performs the diagram's automatic arrangement.
		/// </summary>
		/// <param name="graph">Graph to arrange.</param>
		/// <param name="layoutInfo">Arrangement settings.</param>
		/// <param name="progress">Object used to track the progress of the operation.</param>
		/// <returns>True if layout succeeds.</returns>
		public bool Arrange(IGraph graph, DecisionLayoutInfo layoutInfo, LayoutProgress progress)
		{
			// Track nodes that aren't laid out yet.
			Set<INode> unvisited = new Set<INode>();
			// Every node starts unvisited; nodes reached by no seed search stay unplaced.
			foreach (var node in graph.Nodes)
				unvisited.Add(node);

			// Node layout:
			// - set the start node (the one with the longest path) at position (0, 0)
			// - traverse the graph from the start node to lay out all other nodes. The heuristic used to 
			//   favor direction: prefer to layout the child node below its parent, then to the right, 
			//   then to the left.

			var start = layoutInfo.StartNode;
			// Without an explicit start node, the node that begins the longest outgoing chain is
			// used.
			if (start == null)
				start = FindStartNode(graph);
			if (start == null)
				return false;

			// Place the start node
			var grid = new NodeGrid();
			grid.Add(start, 0, 0);
			unvisited.Remove(start);

			// Traverse from the start node, favoring the direction specified above.
			// Just in case it creates a cycle, track visited nodes.
			FillLayout(start, grid, unvisited);

			// Traverse from an unvisited node that is linked to a node in the current grid
			while (unvisited.Count > 0)
			{
				// A seed is an unvisited node linked to a placed node; outgoing links into the
				// grid are searched first, then incoming links from the grid.
				INode node = null;
				INode nextSeed = null;

				// Determine the next seed and the node in the grid it will be placed close to
				foreach (var n in unvisited)
				{
					foreach (var link in n.OutgoingLinks)
						if (grid.Contains(link.Destination))
						{
							node = n;
							nextSeed = link.Destination;
							break;
						}
					if (node != null)
						break;
				}
				if (node == null)
				{
					foreach (var n in unvisited)
					{
						foreach (var link in n.IncomingLinks)
							if (grid.Contains(link.Origin))
							{
								node = n;
								nextSeed = link.Origin;
								break;
							}
						if (node != null)
							break;
					}
				}

				// The remaining nodes have no link to any placed node, so they keep their current
				// locations.
				if (node == null)
					break;

				// Find an empty cell close to the next seed
				PointI pos = grid.GetPos(nextSeed);

				PointI? emptyPos = FindEmptyCell(pos, grid);
				// When all eight neighbours are taken, a column is inserted at the seed's X so the
				// seed moves right and its old cell becomes free.
				if (emptyPos == null)
				{
					grid.InsertColumn(pos.X);
					emptyPos = pos;
				}

				// Fill layout from the next seed
				grid.Add(node, emptyPos.Value.X, emptyPos.Value.Y);
				unvisited.Remove(node);
				FillLayout(node, grid, unvisited);
			}

			if (layoutInfo.Orientation == Orientation.TriangularDownward)
				grid.ReverseColumns();

			// Shifts the grid so the occupied cells begin at the top-left corner before scaling to
			// coordinates.
			grid.ClipTopLeft();

			// Scale grid positions to obtain node positions
			grid.SetScale(0, layoutInfo.HorzGap, 0, layoutInfo.VertGap);

			// Copy node positions from the grid to the graph
			foreach (INode node in graph.Nodes)
			{
				if (grid.Contains(node))
				{
					Point pos = grid.GetLocation(node);
					node.Location = pos;
				}
			}

			var rowLinks = new Dictionary<int, List<LinkSegment>>();
			var columnLinks = new Dictionary<int, List<LinkSegment>>();

			foreach (ILink link in graph.Links)
			{
				List<PointI> path = null;
				PointI origPos = grid.GetPos(link.Origin);
				PointI destPos = grid.GetPos(link.Destination);

				// Links between cells next to each other, diagonals included, keep their existing
				// geometry; only longer links get a grid route.
				if (Math.Abs(origPos.X - destPos.X) > 1 ||
					Math.Abs(origPos.Y - destPos.Y) > 1)
				{
					path = grid.FindPath(link.Origin, link.Destination);

					// When no route is found, a route through empty cells is used only if both
					// ends overlap existing paths, and its cells are then reserved so later links
					// avoid them.
					if (path == null && DoPathsOverlap(link, grid))
					{
						path = grid.FindPathThroughEmpty(link.Origin, link.Destination);
						grid.MarkAsOccupied(path);
					}
				}

				if (path != null)
				{
					link.Points.Clear();

					foreach (PointI pathPoint in path)
						link.Points.Add(grid.GetRealPos(pathPoint));
					link.UserSegments = true;

					// The end points are moved from the cell centre to the node border on the side
					// facing the next bend, so the route leaves the node on the side it is heading
					// toward.
					bool orgnHorz = path[0].Y == path[1].Y;
					bool dstnHorz = path[path.Count - 1].Y == path[path.Count - 2].Y;

					Point p1 = link.Points[0];
					Point p2 = link.Points[1];
					if (orgnHorz)
					{
						if (p2.X > link.Origin.Location.X)
							p1.X = link.Origin.Bounds.Right;
						else
							p1.X = link.Origin.Bounds.Left;
					}
					else
					{
						if (p2.Y > link.Origin.Location.Y)
							p1.Y = link.Origin.Bounds.Bottom;
						else
							p1.Y = link.Origin.Bounds.Top;
					}
					link.Points[0] = p1;

					Point p3 = link.Points[link.Points.Count - 1];
					Point p4 = link.Points[link.Points.Count - 2];
					if (dstnHorz)
					{
						if (p4.X > link.Destination.Location.X)
							p3.X = link.Destination.Bounds.Right;
						else
							p3.X = link.Destination.Bounds.Left;
					}
					else
					{
						if (p4.Y > link.Destination.Location.Y)
							p3.Y = link.Destination.Bounds.Bottom;
						else
							p3.Y = link.Destination.Bounds.Top;
					}
					link.Points[link.Points.Count - 1] = p3;

					// Create link segments and store them in rowLinks and colLinks
					for (int i = 0; i < path.Count - 1; ++i)
					{
						PointI p1i = path[i];
						PointI p2i = path[i + 1];
						if (p1i.X == p2i.X)
						{
							int col = p1i.X;
							if (!columnLinks.ContainsKey(col))
								columnLinks[col] = new List<LinkSegment>();

							LinkSegment seg1 = new LinkSegment { Link = link, Distance = p1i.Y, Segment = i, Asc = p1i.Y < p2i.Y };
							LinkSegment seg2 = new LinkSegment { Link = link, Distance = p2i.Y, Segment = i + 1, Asc = !(p1i.Y < p2i.Y) };
							seg1.SegmentMate = seg2;
							seg2.SegmentMate = seg1;

							columnLinks[col].Add(seg1);
							columnLinks[col].Add(seg2);
						}
						else
						{
							int row = p1i.Y;
							if (!rowLinks.ContainsKey(row))
								rowLinks[row] = new List<LinkSegment>();

							LinkSegment seg1 = new LinkSegment { Link = link, Distance = p1i.X, Segment = i, Asc = p1i.X < p2i.X };
							LinkSegment seg2 = new LinkSegment { Link = link, Distance = p2i.X, Segment = i + 1, Asc = !(p1i.X < p2i.X) };
							seg1.SegmentMate = seg2;
							seg2.SegmentMate = seg1;

							rowLinks[row].Add(seg1);
							rowLinks[row].Add(seg2);
						}
					}
				}
			}

			// Nudge overlapping segments.
			double offset = layoutInfo.SegmentGap;
			var adjacent = new List<LinkSegment>();

			foreach (var segments in rowLinks.Values)
				segments.Sort();

			foreach (var row in rowLinks)
			{
				List<LinkSegment> segments = row.Value;
				int activeSegments = 0;

				// Sweeps the sorted endpoints counting open runs; when the count drops back to
				// zero, the collected runs form one group of overlapping segments.
				foreach (var seg in segments)
				{
					if (seg.Asc)
					{
						adjacent.Add(seg);
						activeSegments++;
					}
					else
						activeSegments--;

					if (activeSegments == 0)
					{
						if (adjacent.Count > 1)
						{
							adjacent.Sort(LinkSegment.CheckSegmentDontJoin);

							int neededOffsets = 0;

							for (int i = 0; i < adjacent.Count; ++i)
							{
								bool offsetNeeded = false;
								LinkSegment currSeg = adjacent[i];

								// Only the most recent runs at the current offset level are
								// checked; an overlap with one of them opens a new level.
								for (int j = i - 1; j >= 0; --j)
								{
									if (adjacent[j].Offset != neededOffsets)
										break;

									if (adjacent[j].Overlaps(currSeg))
									{
										offsetNeeded = true;
										break;
									}
								}

								if (offsetNeeded)
									++neededOffsets;

								currSeg.Offset = neededOffsets;
							}

							if (neededOffsets > 0)
							{
								// Levels are centred on the grid line: with three levels and a gap
								// of 2 the shifts are -3, -1 and 1.
								double seed = neededOffsets % 2 == 1 ? -offset / 2 : 0;
								int half = neededOffsets / 2;

								foreach (var adjSeg in adjacent)
								{
									var link = adjSeg.Link;
									Point ls;
									ls = link.Points[adjSeg.Segment];
									// Both points of the segment move by the same amount so the
									// run stays horizontal.
									ls.Y += seed + (adjSeg.Offset - half) * offset;
									link.Points[adjSeg.Segment] = ls;

									ls = link.Points[adjSeg.SegmentMate.Segment];
									ls.Y += seed + (adjSeg.Offset - half) * offset;
									link.Points[adjSeg.SegmentMate.Segment] = ls;
								}
							}
						}

						adjacent.Clear();
					}
				}
			}

			// Same grouping and offsetting for vertical runs, shifting X instead of Y.
			foreach (var segments in columnLinks.Values)
				segments.Sort();

			foreach (var column in columnLinks)
			{
				List<LinkSegment> segments = column.Value;
				int activeSegments = 0;

				foreach (var seg in segments)
				{
					if (seg.Asc)
					{
						adjacent.Add(seg);
						activeSegments++;
					}
					else
						activeSegments--;

					if (activeSegments == 0)
					{
						if (adjacent.Count > 1)
						{
							adjacent.Sort(LinkSegment.CheckSegmentDontJoin);

							int neededOffsets = 0;

							for (int i = 0; i < adjacent.Count; ++i)
							{
								bool offsetNeeded = false;
								LinkSegment currSeg = adjacent[i];

								for (int j = i - 1; j >= 0; --j)
								{
									if (adjacent[j].Offset != neededOffsets)
										break;

									if (adjacent[j].Overlaps(currSeg))
									{
										offsetNeeded = true;
										break;
									}
								}

								if (offsetNeeded)
									++neededOffsets;

								currSeg.Offset = neededOffsets;
							}

							if (neededOffsets > 0)
							{
								double seed = neededOffsets % 2 == 1 ? -offset / 2 : 0;
								int half = neededOffsets / 2;

								foreach (var adjSeg in adjacent)
								{
									var link = adjSeg.Link;
									Point ls;
									ls = link.Points[adjSeg.Segment];
									ls.X += seed + (adjSeg.Offset - half) * offset;
									link.Points[adjSeg.Segment] = ls;

									ls = link.Points[adjSeg.SegmentMate.Segment];
									ls.X += seed + (adjSeg.Offset - half) * offset;
									link.Points[adjSeg.SegmentMate.Segment] = ls;
								}
							}
						}

						adjacent.Clear();
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Returns null when the graph has no nodes.
		/// </summary>
		INode FindStartNode(IGraph graph)
		{
			INode maxReachableNode = null;
			int maxReachable = 0;

			foreach (INode node in graph.Nodes)
			{
				int reachable = FindReachableNodeCount(node);
				if (reachable > maxReachable)
				{
					maxReachable = reachable;
					maxReachableNode = node;
				}
			}

			return maxReachableNode;
		}

		int FindReachableNodeCount(INode node)
		{
			Set<INode> visited = new Set<INode>();
			return DoFindReachableNodeCount(node, visited);
		}

		/// <summary>
		/// Returns the depth of the longest chain found from this node, counting the node itself.
		/// Nodes stay visited after their branch returns, so the result depends on link order and
		/// is not a true longest path.
		/// </summary>
		int DoFindReachableNodeCount(INode node, Set<INode> visited)
		{
			visited.Add(node);

			int count = 0;

			foreach (ILink link in node.OutgoingLinks)
			{
				INode child = link.Destination;
				if (visited.Contains(child))
					continue;

				count = Math.Max(count, DoFindReachableNodeCount(child, visited));
			}

			return count + 1;
		}

		/// <summary>
		/// Depth-first placement: the first unplaced successor goes below, the second to the right
		/// and the third to the left. Any further successors are left for the seed search in
		/// Arrange.
		/// </summary>
		void FillLayout(INode start, NodeGrid grid, Set<INode> unvisited)
		{
			Stack<INode> agenda = new Stack<INode>();
			agenda.Push(start);

			while (agenda.Count > 0)
			{
				INode curNode = agenda.Pop();
				PointI pos = grid.GetPos(curNode);
				int visitIndex = 0;

				foreach (ILink link in curNode.OutgoingLinks)
				{
					INode destNode = link.Destination;
					if (grid.Contains(destNode))
						continue;

					switch (visitIndex)
					{
						case 0:
							// First, we try the cell below
							if (grid.GetCell(pos.X, pos.Y + 1) != null)
								grid.InsertRow(pos.Y + 1);
							grid.Add(destNode, pos.X, pos.Y + 1);
							unvisited.Remove(destNode);
							agenda.Push(destNode);
							break;

						case 1:
							// Second, we try the cell to the right
							if (grid.GetCell(pos.X + 1, pos.Y) != null)
								grid.InsertColumn(pos.X + 1);
							grid.Add(destNode, pos.X + 1, pos.Y);
							unvisited.Remove(destNode);
							agenda.Push(destNode);
							break;

						case 2:
							// Then, we try the cell to the left
							if (grid.GetCell(pos.X - 1, pos.Y) != null)
							{
								// Inserting a column at the parent's X shifts the parent right, so
								// the freed cell at the old X is left of the parent.
								grid.InsertColumn(pos.X);
								grid.Add(destNode, pos.X, pos.Y);
							}
							else
								grid.Add(destNode, pos.X - 1, pos.Y);
							unvisited.Remove(destNode);
							agenda.Push(destNode);
							break;
					}

					if (visitIndex == 2)
						break;

					++visitIndex;
				}
			}
		}

		/// <summary>
		/// Searches the four side neighbours before the four diagonals; returns null when all eight
		/// are occupied.
		/// </summary>
		PointI? FindEmptyCell(PointI pos, NodeGrid grid)
		{
			// Check the cell to the left
			INode node = grid.GetCell(pos.X - 1, pos.Y);
			if (node == null)
				return new PointI(pos.X - 1, pos.Y);

			// Check the cell to the top
			node = grid.GetCell(pos.X, pos.Y - 1);
			if (node == null)
				return new PointI(pos.X, pos.Y - 1);

			// Check the cell to the right
			node = grid.GetCell(pos.X + 1, pos.Y);
			if (node == null)
				return new PointI(pos.X + 1, pos.Y);

			// Check the cell to the bottom
			if (grid.GetCell(pos.X, pos.Y + 1) == null)
				return new PointI(pos.X, pos.Y + 1);

			// Check the cell to the left - top
			if (grid.GetCell(pos.X - 1, pos.Y - 1) == null)
				return new PointI(pos.X - 1, pos.Y - 1);

			// Check the cell to the left - bottom
			if (grid.GetCell(pos.X - 1, pos.Y + 1) == null)
				return new PointI(pos.X - 1, pos.Y + 1);

			// Check the cell to the right - top
			if (grid.GetCell(pos.X + 1, pos.Y - 1) == null)
				return new PointI(pos.X + 1, pos.Y - 1);

			// Check the cell to the right - bottom
			if (grid.GetCell(pos.X + 1, pos.Y + 1) == null)
				return new PointI(pos.X + 1, pos.Y + 1);

			return null;
		}

		bool DoPathsOverlap(ILink link, NodeGrid grid)
		{
			PointI origPos = grid.GetPos(link.Origin);
			PointI destPos = grid.GetPos(link.Destination);

			return CheckPathSegmentOverlap(origPos, grid) &&
				   CheckPathSegmentOverlap(destPos, grid);
		}

		/// <summary>
		/// True when a path already exists from this cell to any of the four grid edges.
		/// </summary>
		bool CheckPathSegmentOverlap(PointI origPos, NodeGrid grid)
		{
			if (grid.GetPath(origPos, new PointI(grid.Columns - 1, origPos.Y)) != null)
				return true;

			if (grid.GetPath(origPos, new PointI(origPos.X, grid.Rows - 1)) != null)
				return true;

			if (grid.GetPath(origPos, new PointI(grid.FirstColumn + 1, origPos.Y)) != null)
				return true;

			if (grid.GetPath(origPos, new PointI(origPos.X, grid.FirstRow + 1)) != null)
				return true;

			return false;
		}
	}
}
