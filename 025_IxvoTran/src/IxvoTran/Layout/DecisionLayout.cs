/*
 Decision diagram layout based on:

"A simple and efficient branch-and-bound algorithm for finding a maximum clique",
Lecture Notes in Computer Science, 2006, Volume 3959/2006, 49-70

"An orthogonal drawing algorithm for processing flow layout with overlapped areas",
ECTI CIT 2011
*/

using IxvoTran.Graphs;
using System.Collections.Generic;
using System.Linq;
using System;
using IxvoTran.Geometry2D;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Arranges nodes into decision flow graphs with optimized placement.
	/// </summary>
	[Access(AccessType.Public)]
	internal class DecisionLayout
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DecisionLayout" /> class.
		/// </summary>
		public DecisionLayout()
		{
		}

		/// <summary>
		/// Arranges nodes into decision graph.
		/// </summary>
		/// <param name="graph">The graph to arrange</param>
		/// <param name="info">The graph info.</param>
		public bool Arrange(IGraph graph, DecisionLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		/// <summary>
		/// Arranges nodes into decision graph.
		/// </summary>
		/// <param name="igraph">The interface of the graph to arrange.</param>
		/// <param name="info">The graph info.</param>
		/// <param name="progress">Tracks the progress of the layout.</param>
		public bool Arrange(IGraph igraph, DecisionLayoutInfo info, LayoutProgress progress)
		{
			Set<INode> unprocessed = new Set<INode>();
			foreach (INode node in igraph.Nodes)
				unprocessed.Add(node);

			// Choose start node.
			INode start = info.StartNode;
			if (start == null)
				start = ChooseStart(igraph);
			if (start == null)
				return false;

			NodeGrid grid = new NodeGrid();
			// The root fixes cell (0, 0); every later cell is placed relative to cells already in
			// the grid.
			grid.Put(start, 0, 0);
			unprocessed.Remove(start); // Start node has been processed
			ArrangeBranch(start, grid, unprocessed);

			// In case the graph has disconnected parts link
			// the remaining nodes in the newly filled grid.
			while (unprocessed.Count > 0)
			{
				INode newStart = null;
				INode lostNeighbor = null;
				// Prefers an unplaced node that links into the grid, so the attached part hangs
				// off its destination; incoming links are tried only if none is found.
				foreach (INode node in unprocessed)
				{
					foreach (ILink link in node.OutLinks)
					{
						if (grid.Contains(link.Destination))
						{
							newStart = node;
							lostNeighbor = link.Destination;
							break;
						}
					}
					if (newStart != null)
						break;
				}
				if (newStart == null)
				{
					foreach (INode node in unprocessed)
					{
						foreach (ILink link in node.InLinks)
						{
							if (grid.Contains(link.Origin))
							{
								newStart = node;
								lostNeighbor = link.Origin;
								break;
							}
						}
						if (newStart != null)
							break;
					}
				}

				// No remaining node is connected to the grid.
				if (newStart == null)
				{
					// Nodes with no link to any placed node stay unplaced and keep their old
					// position.
					break;
				}

				PointI nbrPos = grid.Pos(lostNeighbor);
				PointI? emptyNghb = FreeNeighbor(nbrPos, grid);
				// With all eight neighbour cells taken, a column is inserted at the neighbour's X,
				// which shifts the neighbour right and frees its old cell.
				if (emptyNghb == null)
				{
					grid.InsertColumn(nbrPos.X);
					emptyNghb = nbrPos;
				}
				grid.Put(newStart, emptyNghb.Value.X, emptyNghb.Value.Y);
				unprocessed.Remove(newStart);

				ArrangeBranch(newStart, grid, unprocessed);
			}

			// Placement always runs vertically; the horizontal layout is obtained by transposing
			// the finished grid.
			if (info.Orientation == Orientation.Horizontal)
				grid.Transpose();
			grid.FindMargins();
			grid.Compact(0.0, info.HorizontalPadding, 0.0, info.VerticalPadding);

			foreach (INode node in igraph.Nodes)
				if (grid.Contains(node))
				{
					Point center = grid.GetCoord(node);
					node.Center = center;
				}

			Dictionary<int, List<LinkSegment>> horiz = new Dictionary<int, List<LinkSegment>>();
			Dictionary<int, List<LinkSegment>> vert = new Dictionary<int, List<LinkSegment>>();

			// Adjust arrows to connect vertical or horizontal
			//  when there is a slight misalignment between nodes.
			foreach (ILink link in igraph.Links)
			{
				List<PointI> path = null;

				PointI p1 = grid.Pos(link.Origin);
				PointI p2 = grid.Pos(link.Destination);
				// Only links between cells more than one step apart get a routed path; adjacent
				// cells keep their existing points.
				if (Math.Abs(p1.X - p2.X) > 1 || Math.Abs(p1.Y - p2.Y) > 1)
				{
					path = grid.SimplePath(link.Origin, link.Destination);
					if (path == null)
					{
						// When no simple path exists, only links whose both ends reach the grid
						// border in a straight line are routed around the outside; others are left
						// unchanged.
						if (IsOuterLink(link, grid))
						{
							path = grid.OuterPath(link.Origin, link.Destination);
							grid.ShortenUBends(path);
						}
					}
				}

				if (path != null)
				{
					// Get the coords of nodes the algorithm works with.
					link.Points.Clear();
					foreach (PointI lp in path)
						link.Points.Add(grid.GetCoord(lp));

					link.IsModified = true;

					// The first and last path steps decide whether each end attaches to a left or
					// right side or to a top or bottom side of its node.
					bool helpH1 = path[0].Y == path[1].Y;
					bool helpH2 = path[path.Count - 1].Y == path[path.Count - 2].Y;

					// Snap the end points to the node bounds.
					Point osp = link.Points[0];
					Point osp1 = link.Points[1];
					if (helpH1)
					{
						osp.X = osp1.X > link.Origin.Center.X ? link.Origin.Bounds.Right : link.Origin.Bounds.Left;
					}
					else
					{
						osp.Y = osp1.Y > link.Origin.Center.Y ? link.Origin.Bounds.Bottom : link.Origin.Bounds.Top;
					}
					link.Points[0] = osp;

					Point osp2 = link.Points[link.Points.Count - 1];
					Point osp3 = link.Points[link.Points.Count - 2];
					if (helpH2)
					{
						osp2.X = osp3.X > link.Destination.Center.X ? link.Destination.Bounds.Right : link.Destination.Bounds.Left;
					}
					else
					{
						osp2.Y = osp3.Y > link.Destination.Center.Y ? link.Destination.Bounds.Bottom : link.Destination.Bounds.Top;
					}
					link.Points[link.Points.Count - 1] = osp2;


					// Segmetize links and store endpoints to add padding later.
					for (int i = 0; i < path.Count - 1; i++)
					{
						PointI c1 = path[i];
						PointI c2 = path[i + 1];
						// Each segment is stored as a start and end event keyed by its column
						// (vertical) or row (horizontal); Index points into link.Points so both
						// ends can be moved later.
						if (c1.X == c2.X)
						{
							int key = c1.X;
							if (!vert.Keys.Contains(key))
								vert[key] = new List<LinkSegment>();
							LinkSegment first = new LinkSegment() { Link = link, Coord = c1.Y, Index = i, Start = c1.Y < c2.Y };
							LinkSegment last = new LinkSegment() { Link = link, Coord = c2.Y, Index = i + 1, Start = c1.Y >= c2.Y };
							first.Paired = last;
							last.Paired = first;
							vert[key].Add(first);
							vert[key].Add(last);
						}
						else
						{
							int key = c1.Y;
							if (!horiz.ContainsKey(key))
								horiz[key] = new List<LinkSegment>();
							LinkSegment first = new LinkSegment() { Link = link, Coord = c1.X, Index = i, Start = c1.X < c2.X };
							LinkSegment last = new LinkSegment() { Link = link, Coord = c2.X, Index = i + 1, Start = c1.X >= c2.X };
							first.Paired = last;
							last.Paired = first;
							horiz[key].Add(first);
							horiz[key].Add(last);
						}
					}
				}
			}

			// Adjust overlapping horizontal link segments.
			double padding = info.LinkPadding;
			List<LinkSegment> buffer = new List<LinkSegment>();
			foreach (List<LinkSegment> row in horiz.Values)
			{
				row.Sort();
			}
			foreach (KeyValuePair<int, List<LinkSegment>> row in horiz)
			{
				int rowY = row.Key;
				List<LinkSegment> list = row.Value;

				int depth = 0;
				// Sweeps the sorted events: depth counts open segments, and when it returns to
				// zero the buffered group shares no span with later segments in this row.
				foreach (LinkSegment seg in list)
				{
					if (seg.Start)
					{
						buffer.Add(seg);
						++depth;
					}
					else
						--depth;

					if (depth == 0)
					{
						if (buffer.Count > 1)
						{
							buffer.Sort(LinkSegment.CompareBends);
							int maxDepth = 0;
							for (int i = 0; i < buffer.Count; i++)
							{
								bool indented = false;
								LinkSegment current = buffer[i];
								// When left (top) segments end there is empty space from which
								// some certain amount of new lanes could be reused.
								// Try to lower the segment as much as possible in the reused lanes.
								for (int j = i - 1; j >= 0; j--)
								{
									// A segment moves to a new lane only when it overlaps a
									// segment in the current top lane; otherwise it reuses that
									// lane.
									if (buffer[j].Lane != maxDepth)
										break;
									if (buffer[j].Overlap(current))
									{
										indented = true;
										break;
									}
								}
								if (indented)
									++maxDepth;
								current.Lane = maxDepth;
							}
							if (maxDepth > 0)
							{
								// Centres the lanes on the original line: with maxDepth 2 the
								// lanes sit at -p, 0, +p; with maxDepth 1 at -p/2 and +p/2.
								double offs = maxDepth % 2 == 1 ? -padding / 2.0 : 0.0;
								int mid = maxDepth / 2;
								foreach (LinkSegment segment in buffer)
								{
									ILink link = segment.Link;
									Point p = link.Points[segment.Index];
									// Both end points of the segment move by the same amount so it
									// stays horizontal.
									p.Y += offs + (segment.Lane - mid) * padding;
									link.Points[segment.Index] = p;
									p = link.Points[segment.Paired.Index];
									p.Y += offs + (segment.Lane - mid) * padding;
									link.Points[segment.Paired.Index] = p;
								}
							}
						}
						buffer.Clear();
					}
				}
			}

			// The same but for vertical segments.
			foreach (List<LinkSegment> col in vert.Values)
			{
				col.Sort();
			}
			foreach (KeyValuePair<int, List<LinkSegment>> col in vert)
			{
				List<LinkSegment> list = col.Value;

				int depth = 0;
				foreach (LinkSegment seg in list)
				{
					if (seg.Start)
					{
						buffer.Add(seg);
						++depth;
					}
					else
						--depth;

					if (depth == 0)
					{
						if (buffer.Count > 1)
						{
							buffer.Sort(LinkSegment.CompareBends);
							int maxDepth = 0;
							for (int i = 0; i < buffer.Count; i++)
							{
								bool indented = false;
								LinkSegment current = buffer[i];
								for (int j = i - 1; j >= 0; j--)
								{
									if (buffer[j].Lane != maxDepth)
										break;
									if (buffer[j].Overlap(current))
									{
										indented = true;
										break;
									}
								}
								if (indented)
									++maxDepth;
								current.Lane = maxDepth;
							}
							if (maxDepth > 0)
							{
								double offs = maxDepth % 2 == 1 ? -padding / 2.0 : 0.0;
								int mid = maxDepth / 2;
								foreach (LinkSegment segment in buffer)
								{
									ILink link = segment.Link;
									Point p = link.Points[segment.Index];
									p.X += offs + (segment.Lane - mid) * padding;
									link.Points[segment.Index] = p;
									p = link.Points[segment.Paired.Index];
									p.X += offs + (segment.Lane - mid) * padding;
									link.Points[segment.Paired.Index] = p;
								}
							}
						}
						buffer.Clear();
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Chooses start node of the specified graph.
		/// </summary>
		/// <param name="graph">The graph whose node should be chosen.</param>
		/// <returns>The start node.</returns>
		private INode ChooseStart(IGraph graph)
		{
			INode candidate = null;
			// Starts at zero, so an empty graph returns null as the start node.
			int maxDepth = 0;
			foreach (INode node in graph.Nodes)
			{
				int depth = TreeDepth(node);
				if (depth > maxDepth)
				{
					maxDepth = depth;
					candidate = node;
				}
			}
			return candidate;
		}

		/// <summary>
		/// Determines maximum spanning tree depth starting from the specified root node.
		/// </summary>
		/// <param name="root">The root node.</param>
		/// <returns>The depth.</returns>
		private int TreeDepth(INode root)
		{
			Set<INode> processed = new Set<INode>();
			return TreeDepth(root, processed);
		}

		/// <summary>
		/// Determines maximum spanning tree depth starting from the specified root node.
		/// </summary>
		/// <param name="root">The root node.</param>
		/// <param name="processed">Already processed set of nodes.</param>
		/// <returns>The depth.</returns>
		private int TreeDepth(INode root, Set<INode> processed)
		{
			// The processed set is shared across branches, so each node counts in only one branch;
			// the result depends on link order and is not a true longest path.
			processed.Add(root);
			int max = 0;
			foreach (ILink link in root.OutLinks)
			{
				INode child = link.Destination;
				if (!processed.Contains(child))
				{
					max = Math.Max(max, TreeDepth(child, processed));
				}
			}
			return 1 + max;
		}

		/// <summary>
		/// Arranges the branch starting at the specified node.
		/// </summary>
		/// <param name="startNode">The start node.</param>
		/// <param name="grid">The matrix.</param>
		/// <param name="unprocessed">The set of unprocessed nodes.</param>
		private void ArrangeBranch(INode startNode, NodeGrid grid, Set<INode> unprocessed)
		{
			Stack<INode> stack = new Stack<INode>();
			stack.Push(startNode);
			while (stack.Count > 0)
			{
				INode node = stack.Pop();
				PointI nPos = grid.Pos(node);

				// Up to three children are placed next to the parent:
				// below it, to its right and to its left.
				int clique = 0;
				foreach (ILink link in node.OutLinks)
				{
					INode nbr = link.Destination;
					if (!grid.Contains(nbr))
					{
						switch (clique)
						{
							case 0:
								if (grid.Get(nPos.X, nPos.Y + 1) != null)
									grid.InsertRow(nPos.Y + 1);
								grid.Put(nbr, nPos.X, nPos.Y + 1);
								unprocessed.Remove(nbr);
								stack.Push(nbr);
								break;
							case 1:
								if (grid.Get(nPos.X + 1, nPos.Y) != null)
									grid.InsertColumn(nPos.X + 1);
								grid.Put(nbr, nPos.X + 1, nPos.Y);
								unprocessed.Remove(nbr);
								stack.Push(nbr);
								break;
							case 2:
								if (grid.Get(nPos.X - 1, nPos.Y) != null)
								{
									// When the left cell is taken, a column is inserted at the
									// parent's X, which moves the parent right, and the child
									// takes the parent's former cell.
									grid.InsertColumn(nPos.X);
									grid.Put(nbr, nPos.X, nPos.Y);
								}
								else
									grid.Put(nbr, nPos.X - 1, nPos.Y);
								unprocessed.Remove(nbr);
								stack.Push(nbr);
								break;
						}
						if (clique == 2)
							break;
						else
							++clique;
					}
				}
			}
		}

		/// <summary>
		/// Finds a free neighbor of the cell.
		/// </summary>
		/// <param name="p">The point to search neighborhood for.</param>
		/// <param name="grid">The grid.</param>
		private PointI? FreeNeighbor(PointI p, NodeGrid grid)
		{
			// Orthogonal neighbours are tried before diagonal ones, so an attached node lands
			// beside or above its neighbour when it can.
			if (grid.Get(p.X - 1, p.Y) == null)
				return new PointI(p.X - 1, p.Y);
			if (grid.Get(p.X, p.Y - 1) == null)
				return new PointI(p.X, p.Y - 1);
			if (grid.Get(p.X + 1, p.Y) == null)
				return new PointI(p.X + 1, p.Y);
			if (grid.Get(p.X, p.Y + 1) == null)
				return new PointI(p.X, p.Y + 1);
			if (grid.Get(p.X - 1, p.Y - 1) == null)
				return new PointI(p.X - 1, p.Y - 1);
			if (grid.Get(p.X - 1, p.Y + 1) == null)
				return new PointI(p.X - 1, p.Y + 1);
			if (grid.Get(p.X + 1, p.Y - 1) == null)
				return new PointI(p.X + 1, p.Y - 1);
			if (grid.Get(p.X + 1, p.Y + 1) == null)
				return new PointI(p.X + 1, p.Y + 1);
			return null;
		}

		/// <summary>
		/// Determines whether the specified link is outer link.
		/// </summary>
		/// <param name="link">The link.</param>
		/// <param name="grid">The grid.</param>
		/// <returns>
		/// 	<c>true</c> if link is outer link; otherwise, <c>false</c>.
		/// </returns>
		private bool IsOuterLink(ILink link, NodeGrid grid)
		{
			PointI start = grid.Pos(link.Origin);
			PointI end = grid.Pos(link.Destination);
			return IsOuterPoint(start, grid) && IsOuterPoint(end, grid);
		}

		/// <summary>
		/// Determines whether the specified point is on the edge of the grid.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="grid">The grid.</param>
		/// <returns>
		/// 	<c>true</c> if the specified point is on the edge; otherwise, <c>false</c>.
		/// </returns>
		private bool IsOuterPoint(PointI point, NodeGrid grid)
		{
			// A point counts as outer if a straight path from it reaches one cell past any grid
			// side.
			if (grid.StraightPath(point, new PointI(grid.LeftSide - 1, point.Y)) != null)
				return true;

			if (grid.StraightPath(point, new PointI(point.X, grid.TopSide - 1)) != null)
				return true;

			if (grid.StraightPath(point, new PointI(grid.RightSide + 1, point.Y)) != null)
				return true;

			if (grid.StraightPath(point, new PointI(point.X, grid.BottomSide + 1)) != null)
				return true;

			return false;
		}
	}
}
