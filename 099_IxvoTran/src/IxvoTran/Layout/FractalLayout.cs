namespace IxvoTran.Layout
{
	using System.Collections.Generic;
	using Windows.Foundation;

	/// <summary>
	/// Fractal layout.
	/// </summary>
	internal class FractalLayout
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
		/// The central node.
		/// </summary>
		INode center;

		/// <summary>
		/// Initializes a new instance of the FractalLayout class.
		/// </summary>
		public FractalLayout()
		{
		}

		/// <summary>
		/// Lays out the specified graph.
		/// </summary>
		public bool Layout(IGraph graph)
		{
			return Layout(graph, null);
		}

		/// <summary>
		/// Lays out the specified graph.
		/// </summary>
		public bool Layout(IGraph graph, LayoutProgress progress)
		{
			IxvoTran.Graphs.Vertex vcent = null;

			map = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
			backMap = new Dictionary<IxvoTran.Graphs.Edge, ILink>();

			this.graph = GraphLibUtilities.ConvertGraph(graph, map, backMap);

			foreach (IxvoTran.Graphs.Vertex v in this.graph.Vertices)
			{
				INode n = map[v];

				v.Traits[IxvoTran.Graphs.LayoutTraits.Width] =
					n.Bounds.Width;
				v.Traits[IxvoTran.Graphs.LayoutTraits.Height] =
					n.Bounds.Height;

				// vcent stays null if CenterNode is unset or is not in this graph.
				if (n == this.center)
					vcent = v;
			}

			// Width and Height traits must be set on every vertex before this call.
			IxvoTran.Graphs.FractalDrawing fd = new IxvoTran.Graphs.FractalDrawing(this.graph, vcent);

			foreach (IxvoTran.Graphs.Vertex v in this.graph.Vertices)
			{
				INode n = map[v];

				IxvoTran.Graphs.PointD pt = fd.VertexPoints[v];
				n.Point = new Point(pt.X, pt.Y);
			}

			foreach (IxvoTran.Graphs.Edge e in this.graph.Edges)
			{
				ILink l = backMap[e];

				// Each link is reset to a straight segment between its end nodes' new positions,
				// which discards any earlier bends.
				List<Point> points = new List<Point>();
				points.Add(l.From.Point);
				points.Add(l.To.Point);
				l.SetPoints(points);
			}

			return true;
		}

		/// <summary>
		/// Gets or sets the center node of the layout.
		/// </summary>
		public INode CenterNode
		{
			get { return center; }
			set { center = value; }
		}
	}
}
