namespace IxvoTran.Layout
{
	using System;
	using System.Collections.Generic;
	using Windows.Foundation;

	/// <summary>
	/// Defines parameters of hierarchical layout.
	/// </summary>
	[Access(AccessType.Public)]
	class HierarchicalLayoutInfo
	{
		Orientation orientation;   // layout orientation
		double layerSize;   // thickness of the layers

		/// <summary>
		/// Initializes a new instance of the HierarchicalLayoutInfo class.
		/// </summary>
		public HierarchicalLayoutInfo()
		{
			orientation = Orientation.Vertical;
			layerSize = 150;
		}

		/// <summary>
		/// Gets or sets the layout orientation.
		/// </summary>
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the thickness of the layers.
		/// </summary>
		public double LayerSize
		{
			get { return layerSize; }
			set { layerSize = value; }
		}
	}

	/// <summary>
	/// Implements hierarchical layout.
	/// </summary>
	[Access(AccessType.Public)]
	class HierarchicalLayout
	{
		/// <summary>
		/// Converted graph.
		/// </summary>
		IxvoTran.Graphs.Graph graph;

		/// <summary>
		/// Maps graph vertices to nodes.
		/// </summary>
		Dictionary<IxvoTran.Graphs.Vertex, INode> map;

		/// <summary>
		/// Maps graph edges to links.
		/// </summary>
		Dictionary<IxvoTran.Graphs.Edge, ILink> backMap;

		/// <summary>
		/// Initializes a new instance of the HierarchicalLayout class.
		/// </summary>
		public HierarchicalLayout()
		{
		}

		/// <summary>
		/// Lays out the specified graph.
		/// </summary>
		/// <param name="graph">Graph to layout.</param>
		/// <param name="layoutInfo">Layout parameters.</param>
		public bool Layout(IGraph graph, HierarchicalLayoutInfo layoutInfo)
		{
			return Layout(graph, layoutInfo, null);
		}

		/// <summary>
		/// Lays out the specified graph.
		/// </summary>
		/// <param name="graph">Graph to layout.</param>
		/// <param name="layoutInfo">Layout parameters.</param>
		public bool Layout(IGraph graph, HierarchicalLayoutInfo layoutInfo, LayoutProgress progress)
		{
			map = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
			backMap = new Dictionary<IxvoTran.Graphs.Edge, ILink>();

			this.graph = GraphLibUtilities.ConvertGraph(graph, map, backMap);

			foreach (IxvoTran.Graphs.Vertex v in this.graph.Vertices)
			{
				INode n = map[v];
				// Each node's level trait sets its layer.
				v.layer = Convert.ToInt32(n.LayoutTraits[HierarchicalLayoutTraits.Level]);
			}

			// Edges that do not point to a strictly deeper layer are reversed, so the drawing
			// receives edges running downward only.
			foreach (IxvoTran.Graphs.Edge edge in this.graph.Edges)
				if (edge.Destination.layer - edge.Origin.layer < 1)
					edge.Reverse();

			IxvoTran.Graphs.HierarchicalDrawing hd =
				new IxvoTran.Graphs.HierarchicalDrawing(this.graph, (float)layoutInfo.LayerSize);

			foreach (IxvoTran.Graphs.Vertex v in this.graph.Vertices)
			{
				if (map.ContainsKey(v))
				{
					INode n = map[v];
					IxvoTran.Graphs.PointD pt = hd.VertexPoints[v];

					// The drawing is computed vertically, and horizontal flow swaps the axes.
					if (layoutInfo.Orientation == Orientation.Vertical)
						n.Point = new Point(pt.X, pt.Y);
					else
						n.Point = new Point(pt.Y, pt.X);
				}
			}

			return true;
		}
	}
}
