using System;
using System.Collections.Generic;
using IxvoTran.Graphs;
using IxvoTran.Layout;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;

/// <summary>
/// The main options for <see cref="HierarchicalLayout2"/> are layers distance and layout type.
/// </summary>
class LayeredSettings
{
	/// <summary>
	/// Forward uses the drawing's coordinates as they are; any other value swaps X and Y.
	/// </summary>
	FlowDirection _layering = FlowDirection.Forward;
	double m_distance = 40;

	/// <summary>
	/// Creates a new LayeredSettings object.
	/// </summary>
	public LayeredSettings()
	{
	}

	/// <summary>
	/// Gets or sets a value that indicates the orientation of the hierarchical layout.
	/// </summary>
	public FlowDirection Direction
	{
		get { return _layering; }
		set { _layering = value; }
	}

	/// <summary>
	/// Gets or sets the distance between layers.
	/// </summary>
	public double Spacing
	{
		get { return m_distance; }
		set { m_distance = value;}
	}
}

/// <summary>
/// Applies a layered layout.
/// </summary>
class HierarchicalLayout2
{
	IxvoTran.Graphs.Graph _layer;
	Dictionary<Vertex, ITreeMapNode> nodeBackMap;
	Dictionary<Edge, IConnectorLink> edgeBackMap;

	/// <summary>
	/// Applies the hierarchical layout to specified graph.
	/// </summary>
	public bool ApplyLayout(IDiagramModel graph, LayeredSettings parameters)
	{
		return this.ApplyLayoutWithProgress(graph, parameters, null);
	}

	public bool ApplyLayoutWithProgress(IDiagramModel graph, LayeredSettings parameters, ProgressCallback progress)
	{
		nodeBackMap = new Dictionary<Vertex, ITreeMapNode>();
		edgeBackMap = new Dictionary<Edge, IConnectorLink>();
		_layer = GraphBuilder.BuildGraph(graph, nodeBackMap, edgeBackMap);

		foreach (IxvoTran.Graphs.Vertex node in _layer.Vertices)
		{
			ITreeMapNode zz = nodeBackMap[node];
			// The layer is read from the node's tags, so every node needs that entry or the
			// conversion throws or gives 0.
			node.layer = Convert.ToInt32(zz.tags[HierarchicalLayoutTraits.Level]);
		}

		foreach (IxvoTran.Graphs.Edge edge in _layer.Edges)
		{
			// Edges that do not go down at least one layer are reversed, so the drawing sees only
			// downward edges; same-layer edges are reversed too.
			if (edge.Destination.layer - edge.Origin.layer < 1)
				edge.Reverse();
		}

		var layout = new IxvoTran.Graphs.HierarchicalDrawing(_layer, (float)parameters.Spacing);
		foreach (IxvoTran.Graphs.Vertex node in _layer.Vertices)
		{
			if (nodeBackMap.ContainsKey(node))
			{
				ITreeMapNode treeNode = nodeBackMap[node];
				IxvoTran.Graphs.PointD graphPos = layout.VertexPoints[node];
				if (parameters.Direction == FlowDirection.Forward)
					treeNode.position = new Point(graphPos.X, graphPos.Y);
				else
					treeNode.position = new Point(graphPos.Y, graphPos.X);
			}
		}
		return true;
	}
}
