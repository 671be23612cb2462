/*
 * Runs a fractal drawing over a diagram. The model is converted to a vertex graph, and each vertex
 * gets its width and height from the node's bounds. The computed points are written back as node
 * positions, and each link is then routed as a straight segment between its two ends. The back
 * maps link graph objects to diagram items and are rebuilt on every run.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;

/// <summary>
/// Applies a fractal layout.
/// </summary>
class FractalLayout2
{
	IxvoTran.Graphs.Graph m_graph;
	Dictionary<Vertex, ITreeMapNode> nodeBackMap;
	Dictionary<Edge, IConnectorLink> edgeBackMap;
	ITreeMapNode m_root;

	/// <summary>
	/// Applies the fractal layout to specified graph.
	/// </summary>
	public bool ApplyLayout(IDiagramModel graph)
	{
		return this.ApplyLayoutWithProgress(graph, null);
	}

	public bool ApplyLayoutWithProgress(IDiagramModel graph, ProgressCallback progress)
	{
		IxvoTran.Graphs.Vertex rootVertex = null;
		nodeBackMap = new Dictionary<Vertex, ITreeMapNode>();
		edgeBackMap = new Dictionary<Edge, IConnectorLink>();
		m_graph = GraphBuilder.BuildGraph(graph, nodeBackMap, edgeBackMap);

		foreach (IxvoTran.Graphs.Vertex node in m_graph.Vertices)
		{
			ITreeMapNode zz = nodeBackMap[node];
			node.Traits[IxvoTran.Graphs.LayoutTraits.Width] = zz.Bounds.Width;
			node.Traits[IxvoTran.Graphs.LayoutTraits.Height] = zz.Bounds.Height;
			// If RootNode is unset or is not in the model, rootVertex stays null and that null is
			// passed to the drawing.
			if (zz == m_root)
				rootVertex = node;
		}

		var layout = new IxvoTran.Graphs.FractalDrawing(m_graph, rootVertex);

		foreach (IxvoTran.Graphs.Vertex node in m_graph.Vertices)
		{
			ITreeMapNode treeNode = nodeBackMap[node];
			IxvoTran.Graphs.PointD graphPos = layout.VertexPoints[node];
			treeNode.position = new Point(graphPos.X, graphPos.Y);
		}

		// Links are routed only after all positions are set, so both endpoints read their new
		// positions.
		foreach (IxvoTran.Graphs.Edge edge in m_graph.Edges)
		{
			IConnectorLink wx = edgeBackMap[edge];
			var mx = new System.Collections.ArrayList();
			mx.Add(wx.Origin.position);
			mx.Add(wx.Destination.position);
    		wx.SetRoute(mx);

		}
		return true;
	}

	/// <summary>
	/// Gets or sets the node from which the fractal layout starts.
	/// </summary>
	public ITreeMapNode RootNode
	{
		get { return m_root; }
		set { m_root = value; }
	}
}
