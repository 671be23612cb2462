/*
 * Places a diagram's nodes on a grid and routes links between them as four-point orthogonal
 * polylines. Arrange converts the IGraph into a Graph, takes node positions from a GridDrawing
 * through a DrawingGrid, and then caches, for each node, how many links lead to each side and each
 * link's slot index at both of its ends. The grid space is then refined and the nodes placed
 * again. The routing step turns the cached slots into points using the new bounds. Edges that the
 * drawing reports as nonplanar are collected into Statistics.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;

using IxvoTran.Graphs;
using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
	/// <exclude/>
	[Access(AccessType.Public)]
	internal class CascadeLayout
	{
		private CascadeLayoutStatistics statistics;
		private IGraph igraph;
		private CascadeLayoutInfo info;

		IxvoTran.Graphs.Graph graph;
		Dictionary<IxvoTran.Graphs.Vertex, INode> graphToDiagMapNodes;
		Dictionary<IxvoTran.Graphs.Edge, ILink> graphToDiagMapLinks;

		/// <summary>
		/// Slot index of a link among the links leaving its upper (vertical) or left (horizontal)
		/// end toward the other side; bottomX holds the slot at the lower or right end.
		/// </summary>
		Dictionary<ILink, int> topX;
		Dictionary<ILink, int> bottomX;
		/// <summary>
		/// Per node, topL counts links whose other end is above (or left), and bottomL counts those
		/// below, right or level.
		/// </summary>
		Dictionary<INode, int> topL;
		Dictionary<INode, int> bottomL;

		// constructor
		public CascadeLayout()
		{
		}

		public bool Arrange(IGraph graph, CascadeLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		public bool Arrange(IGraph igraph, CascadeLayoutInfo info, LayoutProgress progress)
		{
			this.igraph = igraph;
			this.info = info;
			// All caches and statistics are recreated on each call, so nothing carries over from a
			// previous layout.
			this.statistics = new CascadeLayoutStatistics();

			topX = new Dictionary<ILink, int>();
			bottomX = new Dictionary<ILink, int>();
			topL = new Dictionary<INode, int>();
			bottomL = new Dictionary<INode, int>();

			graphToDiagMapNodes = new Dictionary<Vertex, INode>();
			graphToDiagMapLinks = new Dictionary<Edge, ILink>();
			// The two maps are filled here and later used to turn grid vertices and edges back
			// into diagram nodes and links.
			this.graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			// Do topographical sorting
			GridDrawing drawing = new GridDrawing(
				graph, info.Orientation == IxvoTran.Layout.Orientation.Horizontal, false);
			DrawingGrid grid = new DrawingGrid(graph, drawing.VertexPoints);
			// Each cell is sized from the node's own bounds through VertexSize, with the same
			// padding horizontally and vertically.
			grid.SetCellDimensions(VertexSize, (float)info.Padding, (float)info.Padding);
			foreach (Vertex v in graph.Vertices)
			{
				INode node = graphToDiagMapNodes[v];
				IxvoTran.Graphs.Point gridPoint = grid.VertexPoints[v];
				PointF p = grid.GetPosition(gridPoint);

				// vertically reverse: the layout below expects screen coordinates
				node.Center = new System.Windows.Point(p.X, -p.Y);
			}

			// Caching step
			if (info.Orientation == Orientation.Vertical)
				CacheLinkVRoutes();
			else
				CacheLinkHRoutes();

			// The slot counts and indices cached above come from the first placement. The nodes
			// are then moved to the refined grid, so the routes are computed against the new
			// bounds.
			grid.RefineSpace();
			grid.SetCellDimensions(VertexSize, (float)info.Padding, (float)info.Padding);
			foreach (Vertex v in graph.Vertices)
			{
				INode node = graphToDiagMapNodes[v];
				IxvoTran.Graphs.Point gridPoint = grid.VertexPoints[v];
				PointF p = grid.GetPosition(gridPoint);

				// vertically reverse: the layout below expects screen coordinates
				node.Center = new System.Windows.Point(p.X, -p.Y);
			}

			// Route links, later steps depending on orientation!
			if (info.Orientation == Orientation.Vertical)
				RouteLinksVertically();
			else
				RouteLinksHorizontally();

			// Runs after routing and only records links; it does not change their points.
			RegisterNonplanarLinks(drawing);
			
			return true;
		}

		// cache information about link routing for vertical orientation
		void CacheLinkVRoutes()
		{
			// Each incident link is classified by comparing the rounded vertical centres of the
			// two nodes. Rounding to two decimals lets nodes in the same grid row compare as
			// equal.
			foreach (INode node in igraph.Nodes)
			{
				List<ILink> topLinks = new List<ILink>();
				List<ILink> bottomLinks = new List<ILink>();

				foreach (ILink link in node.InLinks)
				{
					INode pair = link.GetOppositeNode(node);
					double pairc =
						Math.Round(pair.Bounds.Y + pair.Bounds.Height / 2,2);
					double nodec =
						Math.Round(node.Bounds.Y + node.Bounds.Height / 2,2);
					// On equal centres the link goes to bottomLinks at both ends, so only topX is
					// ever set for it and the routing step skips it.
					if (pairc < nodec)
						topLinks.Add(link);
					else
						bottomLinks.Add(link);
				}

				foreach (ILink link in node.OutLinks)
				{
					INode pair = link.GetOppositeNode(node);
					double pairc =
						Math.Round(pair.Bounds.Y + pair.Bounds.Height / 2,2);
					double nodec =
						Math.Round(node.Bounds.Y + node.Bounds.Height / 2,2);
					if (pairc < nodec)
						topLinks.Add(link);
					else
						bottomLinks.Add(link);
				}

				topL[node] = topLinks.Count;
				bottomL[node] = bottomLinks.Count;

				NodeOrderComparer c = new NodeOrderComparer(node);
				// Both lists are sorted by ascending distance to the opposite node; the polar
				// angle is ignored.
				topLinks.Sort(c);

				NodeOrderComparer2 d = new NodeOrderComparer2(node);
				bottomLinks.Sort(d);

				// After the reverse, the farthest upper neighbour gets bottomX 0, which is the
				// leftmost entry point on this node's top edge.
				topLinks.Reverse();

				for (int i = 0; i < topLinks.Count; i++)
					bottomX[topLinks[i]] = i;

				for (int i = 0; i < bottomLinks.Count; i++)
					topX[bottomLinks[i]] = i;
			}
		}

		// cache information about link routing for horizontal orientation
		void CacheLinkHRoutes()
		{
			foreach (INode node in igraph.Nodes)
			{
				List<ILink> topLinks = new List<ILink>();
				List<ILink> bottomLinks = new List<ILink>();

				foreach (ILink link in node.InLinks)
				{
					INode pair = link.GetOppositeNode(node);
					double pairc =
						Math.Round(pair.Bounds.X + pair.Bounds.Width / 2, 2);
					double nodec =
						Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2);
					// The horizontal rule is the same as the vertical one, except that "top" means
					// a neighbour whose centre lies to the left.
					if (pairc < nodec)
						topLinks.Add(link);
					else
						bottomLinks.Add(link);
				}

				foreach (ILink link in node.OutLinks)
				{
					INode pair = link.GetOppositeNode(node);
					double pairc =
						Math.Round(pair.Bounds.X + pair.Bounds.Width / 2, 2);
					double nodec =
						Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2);
					if (pairc < nodec)
						topLinks.Add(link);
					else
						bottomLinks.Add(link);
				}

				topL[node] = topLinks.Count;
				bottomL[node] = bottomLinks.Count;

				NodeOrderComparer c = new NodeOrderComparer(node);
				topLinks.Sort(c);

				NodeOrderComparer2 d = new NodeOrderComparer2(node);
				bottomLinks.Sort(d);
				
				// Here the right-hand list is reversed, so the farthest right neighbour gets topX
				// 0, the topmost exit on this node's right edge.
				bottomLinks.Reverse();

				for (int i = 0; i < topLinks.Count; i++)
					bottomX[topLinks[i]] = i;

				for (int i = 0; i < bottomLinks.Count; i++)
					topX[bottomLinks[i]] = i;
			}
		}

		// Route links vertically
		void RouteLinksVertically()
		{
			foreach (ILink link in igraph.Links)
			{
				// A link must have a slot at both ends. Links missing either index keep their
				// existing points.
				if (bottomX.ContainsKey(link) && topX.ContainsKey(link))
				{
					ArrayList points = new ArrayList();

					double originCenter = Math.Round(link.Origin.Bounds.Y + link.Origin.Bounds.Height / 2, 2);
					double destinationCenter = Math.Round(link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2, 2);
					INode top = originCenter < destinationCenter ?
						link.Origin : link.Destination;

					INode bottom = originCenter < destinationCenter ?
						link.Destination : link.Origin;

					// Exit points are spread evenly along the top node's bottom edge. For example,
					// with bottomL 3, width 90 and topX 1, x1 = X + 2*90/4 = X + 45.
					double x1 = top.Bounds.X + (topX[link] + 1) *
						top.Bounds.Width / (bottomL[top] + 1);

					double x2 = bottom.Bounds.X + (bottomX[link] + 1) *
						bottom.Bounds.Width / (topL[bottom] + 1);

					// Middle slots drop farthest before turning. With bottomL 3, slot 1 gives
					// (1+3-0) = 4 mm, and slots 0 and 2 give 3 mm, so with 3.78 units per
					// millimetre the drops are 15.12 and 11.34 units.
					double y = top.Bounds.Bottom +
						(1 + (bottomL[top]) - Math.Abs((bottomL[top] - 1) / 2.0 - topX[link])) *
						info.UnitsPerMillimeter;

					points.Add(new System.Windows.Point(x1, top.Bounds.Bottom));
					points.Add(new System.Windows.Point(x1, y));
					points.Add(new System.Windows.Point(x2, y));
					points.Add(new System.Windows.Point(x2, bottom.Bounds.Top));

					// The points are built top to bottom. Reversing them when the destination is
					// the top node keeps them ordered from origin to destination.
					if ((object)link.Destination == top)
						points.Reverse();

					link.SetPoints(points);
				}
			}
		}

		// Route links horizontally
		void RouteLinksHorizontally()
		{
			foreach (ILink link in igraph.Links)
			{
				if (bottomX.ContainsKey(link) && topX.ContainsKey(link))
				{
					ArrayList points = new ArrayList();

					double originCenter = Math.Round(link.Origin.Bounds.X + link.Origin.Bounds.Width / 2, 2);
					double destinationCenter = Math.Round(link.Destination.Bounds.X + link.Destination.Bounds.Width / 2, 2);
					INode left = originCenter < destinationCenter ?
						link.Origin : link.Destination;

					INode right = originCenter < destinationCenter ?
						link.Destination : link.Origin;

					// The horizontal case mirrors the vertical one: exits are spread down the left
					// node's right edge, and entries are spread down the right node's left edge.
					double y1 = left.Bounds.Y + (topX[link] + 1) *
						left.Bounds.Height / (bottomL[left] + 1);

					double y2 = right.Bounds.Y + (bottomX[link] + 1) *
						right.Bounds.Height / (topL[right] + 1);

					// The vertical segment is placed to the left of the right node, at a distance
					// set by the link's slot there.
					double x = right.Bounds.X -
						(1 + (topL[right]) - Math.Abs((topL[right] - 1) / 2.0 - bottomX[link])) *
						info.UnitsPerMillimeter;

					points.Add(new System.Windows.Point(left.Bounds.Right, y1));
					points.Add(new System.Windows.Point(x, y1));
					points.Add(new System.Windows.Point(x, y2));
					points.Add(new System.Windows.Point(right.Bounds.Left, y2));

					if ((object)link.Destination == left)
						points.Reverse();
					
					link.SetPoints(points);
				}
			}
		}

		void RegisterNonplanarLinks(GridDrawing drawing)
		{
			foreach (Edge e in drawing.NonplanarReplacement.Keys)
			{
				// Each replaced edge is mapped back to its diagram link through the map built in
				// Arrange.
				statistics.NonplanarLinks.Add(graphToDiagMapLinks[e]);
			}
		}

		/// <summary>
		/// Supplies the grid with each vertex's node size, converted to float.
		/// </summary>
		private IxvoTran.Graphs.Size VertexSize(Vertex vertex)
		{
			Rect r = graphToDiagMapNodes[vertex].Bounds;
			return new IxvoTran.Graphs.Size((float)r.Width, (float)r.Height);
		}

		private class NodeOrderComparer : IComparer<ILink>
		{
			private INode node;

			public NodeOrderComparer(INode node)
			{
				this.node = node;
			}

			public int Compare(ILink x, ILink y)
			{
				// Links are compared by the distance from this node's centre to each opposite
				// node's centre, at the positions of the first placement.
				INode a = x.GetOppositeNode(node);
				INode b = y.GetOppositeNode(node);

				System.Windows.Point c = node.Center;
				System.Windows.Point d = a.Center;
				System.Windows.Point e = b.Center;

				double distA = 0;
				double angleA = 0;
				double distB = 0;
				double angleB = 0;

				IxvoTran.Geometry2D.Convert.CartesianToPolar(c, d, ref distA, ref angleA);
				IxvoTran.Geometry2D.Convert.CartesianToPolar(c, e, ref distB, ref angleB);

				return distA.CompareTo(distB);
			}
		}

		private class NodeOrderComparer2 : IComparer<ILink>
		{
			private INode node;

			public NodeOrderComparer2(INode node)
			{
				this.node = node;
			}

			public int Compare(ILink x, ILink y)
			{
				INode a = x.GetOppositeNode(node);
				INode b = y.GetOppositeNode(node);

				System.Windows.Point c = node.Center;
				System.Windows.Point d = a.Center;
				System.Windows.Point e = b.Center;

				double distA = 0;
				double angleA = 0;
				double distB = 0;
				double angleB = 0;

				// Unlike NodeOrderComparer, this comparer measures from the opposite node to this
				// node.
				IxvoTran.Geometry2D.Convert.CartesianToPolar(d, c, ref distA, ref angleA);
				IxvoTran.Geometry2D.Convert.CartesianToPolar(e, c, ref distB, ref angleB);

				return distA.CompareTo(distB);
			}
		}

		/// <summary>
		/// Returns null until Arrange has run.
		/// </summary>
		public CascadeLayoutStatistics Statistics
		{
			get { return statistics; }
		}
	}
}
