using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides parameters for TopologicalLayout.Arrange method.
	/// </summary>
	[Access(AccessType.Public)]
	internal class TopologicalLayoutInfo
	{
		private Orientation orientation;
		private Direction direction;
		private double nodeDistance;
		private Size margins;
		private bool bendAdjacentLinks;


		/// <summary>
		/// Creates a new instance of TopologicalLayoutInfo class.
		/// </summary>
		public TopologicalLayoutInfo()
		{
			// Defaults are a horizontal line in straight order, 20 between nodes, margins of 5,
			// and adjacent links left unbent.
			orientation = Orientation.Horizontal;
			direction = Direction.Straight;
			nodeDistance = 20;
			margins = new Size(5, 5);
			bendAdjacentLinks = false;
		}


		/// <summary>
		/// Gets or sets a value indicating how nodes are aligned vertically or horizontally.
		/// </summary>
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating how nodes are ordered - from left to right or from right to left.
		/// </summary>
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}


		/// <summary>
		/// Gets or sets the minimum distance which separates nodes in a level.
		/// </summary>
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}


		/// <summary>
		/// Gets or sets the offset of the graph laterally and vertically.
		/// </summary>
		public Size Margins
		{
			// Arrange uses Width as the x offset and Height as the y offset.
			get { return margins; }
			set { margins = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether links that connect nodes in adjacent layers
		/// will have horizontal/vertical intermediate segments that bend their direct routes.
		/// </summary>
		public bool BendAdjacentLinks
		{
			get { return bendAdjacentLinks; }
			set { bendAdjacentLinks = value; }
		}
	}


	/// <summary>
	/// Provides topological ordering of a graph.
	/// </summary>
	[Access(AccessType.Public)]
	internal class TopologicalLayout
	{
		/// <summary>
		/// Creates a new instance of TopologicalLayout class.
		/// </summary>
		public TopologicalLayout()
		{
		}


		/// <summary>
		/// Arranges an IGraph object topologically according to the parameters
		/// specified in TopologicalLayoutInfo object.
		/// </summary>
		/// <param name="igraph">object implemented IGraph which has to be arranged.</param>
		/// <param name="info">parameters for arranging the graph.</param>
		/// <returns>A value indicating whether the arrangement succeeds.</returns>
		public bool Arrange(IGraph igraph, TopologicalLayoutInfo info)
		{
			Dictionary<Vertex, INode> nodeMap = new Dictionary<Vertex, INode>();
			Dictionary<Edge, ILink> linkMap = new Dictionary<Edge, ILink>();
			Graphs.Graph graph = GraphLibUtilities.GraphFromIGraph(igraph, nodeMap, linkMap);
			// TopologicalSort needs an acyclic graph, so MakeAcyclic runs first. sorted holds
			// indexes into graph.Vertices.
			List<Edge> reversed = graph.MakeAcyclic();
			int[] sorted = graph.TopologicalSort();

			// If there are not cycles, the reversed edges list is empty
			Dictionary<Edge, Boolean> reversedEdges = new Dictionary<Edge, bool>();
			// Every edge gets an entry, so the lookup in the link loop never misses.
			foreach (Edge e in graph.Edges)
				reversedEdges[e] = false;

			foreach (Edge e in reversed)
			{
				reversedEdges[e] = true;
				// This happens only after TopologicalSort has run, so the sort saw the acyclic
				// graph.
				e.Reverse();
			}

			Dictionary<Vertex, int> sortedMap = new Dictionary<Vertex, int>();
			int sortedCount = 0;
			// Ranks are taken before any Direction reversal, so the adjacency test below uses the
			// straight order.
			foreach (int i in sorted)
				sortedMap[graph.Vertices[i]] = sortedCount++;

			// Obtain largest height (orientation = HORIZONTAL) or width of any node
			double maxcolH = 0;
			// This is height for horizontal layouts and width for vertical ones, and each node is
			// centred in this band: a band of 40 and a node 20 tall put its top at margin + 10.
			foreach (Vertex v in graph.Vertices)
				if (info.Orientation == Orientation.Horizontal)
					maxcolH = System.Math.Max(maxcolH, nodeMap[v].Bounds.Height);
				else
					maxcolH = System.Math.Max(maxcolH, nodeMap[v].Bounds.Width);

			// layout graph vertices in a line
			if (info.Direction == Direction.Reversed)
				Array.Reverse(sorted);

			// Nodes are laid end to end with NodeDistance between them: widths 30 and 50, distance
			// 20 and margin 5 give x = 5 and x = 55.
			double lateralOffset = 0;
			foreach (int i in sorted)
			{
				Vertex v = graph.Vertices[i];
				INode n = nodeMap[v];
				Rect rect = n.Bounds;

				if (info.Orientation == Orientation.Horizontal)
				{
					n.Bounds = new Rect(info.Margins.Width + lateralOffset,
						info.Margins.Height + maxcolH / 2 - rect.Height / 2,
						rect.Width, rect.Height);
					lateralOffset += rect.Width + info.NodeDistance;
				}
				else
				{
					n.Bounds = new Rect(info.Margins.Width + maxcolH / 2 - rect.Width / 2,
						info.Margins.Height + lateralOffset,
						rect.Width, rect.Height);
					lateralOffset += rect.Height + info.NodeDistance;
				}
			}

			// Flip the lateral offset of the control points if the direction is reversed
			int sign = 1;
			if (info.Direction == Direction.Reversed)
				sign = -1;

			// Layout links. Tools takes L along y for Horizontal, while the nodes above are lined up
			// along x for Horizontal, so Tools and PointFromBL are given the other orientation.
			Orientation o = info.Orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
			Direction d = info.Direction;
			foreach (Edge edge in graph.Edges)
			{
				ILink link = linkMap[edge];
				Rect origin = link.Origin.Bounds;
				Rect dest = link.Destination.Bounds;
				// Holds two end points and two control points, filled by index.
				PointList points = new PointList(4);

				if (!reversedEdges[edge])
				{
					// Neighbours in the sorted order are joined end to end, with control points a
					// quarter of the way in and no sideways pull.
					if (!info.BendAdjacentLinks &&
						System.Math.Abs(
							sortedMap[edge.Origin] - sortedMap[edge.Destination]) == 1)
					{
						points[0] = PointFromBL(d == Direction.Straight ?
							Tools.GetLFar(origin, o) : Tools.GetLNear(origin, o), Tools.GetBCenter(origin, o), o);
						points[3] = PointFromBL(d == Direction.Straight ?
							Tools.GetLNear(dest, o) : Tools.GetLFar(dest, o), Tools.GetBCenter(dest, o), o);

						double diff = System.Math.Abs(Tools.GetL(points[3], o) - Tools.GetL(points[0], o));
						points[1] = PointFromBL(Tools.GetL(points[0], o) + sign * diff / 4, Tools.GetB(points[0], o), o);
						points[2] = PointFromBL(Tools.GetL(points[3], o) - sign * diff / 4, Tools.GetB(points[3], o), o);
					}
					else
					{
						// Other forward links leave and enter on one side, with control points
						// pulled out by a third of the distance: ends 120 apart give 30 along and
						// 40 out.
						points[0] = PointFromBL(Tools.GetLCenter(origin, o), Tools.GetBNear(origin, o), o);
						points[3] = PointFromBL(Tools.GetLCenter(dest, o), Tools.GetBNear(dest, o), o);

						double diff = System.Math.Abs(Tools.GetL(points[3], o) - Tools.GetL(points[0], o));
						points[1] = PointFromBL(Tools.GetL(points[0], o) + sign * diff / 4, Tools.GetB(points[0], o) - diff / 3, o);
						points[2] = PointFromBL(Tools.GetL(points[3], o) - sign * diff / 4, Tools.GetB(points[3], o) - diff / 3, o);
					}
				}
				else
				{
					// Reversed edges use the other side and the opposite pull, so they arc away
					// from the forward links.
					points[0] = PointFromBL(Tools.GetLCenter(origin, o), Tools.GetBFar(origin, o), o);
					points[3] = PointFromBL(Tools.GetLCenter(dest, o), Tools.GetBFar(dest, o), o);

					double diff = System.Math.Abs(Tools.GetL(points[3], o) - Tools.GetL(points[0], o));
					points[1] = PointFromBL(Tools.GetL(points[0], o) - sign * diff / 4, Tools.GetB(points[0], o) + diff / 3, o);
					points[2] = PointFromBL(Tools.GetL(points[3], o) + sign * diff / 4, Tools.GetB(points[3], o) + diff / 3, o);
				}

				link.Points = points;
				link.IsModified = true;
			}

			// Always returns true.
			return true;
		}


		/// <summary>
		/// l runs along the line of nodes and b across it, as Tools takes them: Horizontal puts b
		/// in x and l in y, Vertical swaps them.
		/// </summary>
		private static Point PointFromBL(double l, double b, Orientation or)
		{
			if (or == Orientation.Horizontal)
				return new Point(b, l);
			return new Point(l, b);
		}
	}
}
