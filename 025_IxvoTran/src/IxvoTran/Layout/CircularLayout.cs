/*
 * Arranges a diagram's nodes evenly on a circle in the order chosen by a CircularDrawing. The
 * radius comes from the settings, or is computed from the node sizes when Radius is zero.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using IxvoTran.Graphs;
using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
	/// <exclude/>
	[Access(AccessType.Public)]
	internal class CircularLayout
	{
		IxvoTran.Graphs.Graph graph;
		Dictionary<IxvoTran.Graphs.Vertex, INode> graphToDiagMapNodes;
		Dictionary<IxvoTran.Graphs.Edge, ILink> graphToDiagMapLinks;

		// constructor
		public CircularLayout()
		{
		}

		public bool Arrange(IGraph graph, CircularLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		/// <summary>
		/// Generates circular layout for a diagram.
		/// </summary>
		public bool Arrange(IGraph igraph, CircularLayoutInfo info, LayoutProgress progress)
		{
			graphToDiagMapNodes = new Dictionary<Vertex, INode>();
			graphToDiagMapLinks = new Dictionary<Edge, ILink>();
			this.graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			CircularDrawing drawing = new CircularDrawing(graph, info.SiftingRounds);
			// The drawing is built before the empty check, so it also runs for a graph with no
			// nodes.
			List<Vertex> nodeOrder = drawing.VertexOrder;

			if (igraph.Nodes.Count == 0)
				return true;

			double radius = info.Radius;
			if (Math.Abs(radius) < double.Epsilon)
				radius = CircularLayoutRadius(igraph.Nodes, info.AutoRadiusFactor);

			Rect r = igraph.Nodes[0].Bounds;
			// The first node's bounds are read before any node moves. The circle's bounding square
			// therefore starts at that node's former top-left corner.
			System.Windows.Point center = new System.Windows.Point(radius + r.X, radius + r.Y);
			for (int i = 0; i < nodeOrder.Count; ++i)
			{
				INode node = graphToDiagMapNodes[nodeOrder[i]];
				// Node i sits at angle 2πi/n. For example, with four nodes and radius 100, node 1
				// lands 100 units below the centre in screen coordinates.
				double x = center.X + radius * Math.Cos(2 * i * Math.PI / nodeOrder.Count);
				double y = center.Y + radius * Math.Sin(2 * i * Math.PI / nodeOrder.Count);
				node.Center = new System.Windows.Point(x, y);
			}
			return true;
		}

		double CircularLayoutRadius(NodeCollection nodes, double factor)
		{
			double maxLinkLength = 0;
			foreach (INode n in nodes)
			{
				double diagonal = Math.Sqrt(Math.Pow(n.Bounds.Width, 2) + Math.Pow(n.Bounds.Height, 2));
				maxLinkLength += diagonal;
			}

			// Four 30×40 nodes have diagonals of 50, summing to 200. With factor 1 this gives 300,
			// and dividing by 2π gives a radius of about 47.7.
			maxLinkLength *= 1.5 * factor; // *1.5 just for padding

			return maxLinkLength / (2 * Math.PI);
		}
	}
}
