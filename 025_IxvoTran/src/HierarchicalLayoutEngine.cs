/*
 * Lays the document out in layers taken from each node's Level trait. It builds a graph with maps
 * back to the document's nodes and links, reverses edges that do not go down at least one layer,
 * and lets HierarchicalDrawing compute the points that become node centres.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
using Point = System.Windows.Point;

internal class HierarchicalLayoutEngine
{
	private IxvoTran.Graphs.Graph graph;
	private Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> nodeMap;
	private Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> linkMap;

	public HierarchicalLayoutEngine()
	{
	}

	public bool Arrange(IDiagramDocument document, HierarchicalLayoutSettings settings)
	{
		return Arrange(document, settings, null);
	}

	public bool Arrange(IDiagramDocument document, HierarchicalLayoutSettings settings, ProgressCallback progress)
	{
		nodeMap = new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
		linkMap = new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
		graph = GraphBuilder.FromNetwork(document, nodeMap, linkMap);
		foreach (IxvoTran.Graphs.Vertex vertex in graph.Vertices)
		{
			LayoutNode node = nodeMap[vertex];
			// Every vertex must map to a node here, and the trait must convert to an integer.
			vertex.layer = Convert.ToInt32(node.Traits[HierarchicalLayoutTraits.Level]);
		}
		foreach (IxvoTran.Graphs.Edge edge in graph.Edges)
		{
			// Upward edges are reversed to point downward; edges within one layer are reversed
			// too.
			if (edge.Destination.layer - edge.Origin.layer < 1)
			{
				edge.Reverse();
			}
		}
		HierarchicalDrawing drawing = new HierarchicalDrawing(graph, (float)settings.LevelDistance);
		foreach (IxvoTran.Graphs.Vertex vertex in graph.Vertices)
		{
			// Only vertices backed by a document node receive a position.
			if (nodeMap.ContainsKey(vertex))
			{
				LayoutNode node = nodeMap[vertex];
				PointD point = drawing.VertexPoints[vertex];
				if (settings.Orientation == Orientation2.Vertical)
				{
					node.Center = new Point(point.X, point.Y);
				}
				else
				{
					// Horizontal orientation swaps the drawing's axes.
					node.Center = new Point(point.Y, point.X);
				}
			}
		}
		return true;
	}
}
