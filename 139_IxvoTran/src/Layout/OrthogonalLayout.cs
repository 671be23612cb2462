using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains settings for orthogonal layouts.
	/// </summary>
	[Access(AccessType.Public)]
	internal class OrthogonalLayoutInfo
	{
		private System.Windows.Size margins;
		public OrthogonalLayoutInfo()
		{
			// Defaults: 5 by 5 margins, undirected, refined grid, padding of 55, minimum lane of
			// 35, and bend minimization on.
			margins = new System.Windows.Size(5, 5);
			directed = false;
			refine = true;
			padding = 55;
			minLaneSize = 35;
			minimizeLinkBends = true;
		}

		public System.Windows.Size Margins
		{
			get { return margins; }
			set { margins = value; }
		}

		private bool directed;
		public bool Directed
		{
			get { return directed; }
			set { directed = value; }
		}

		private bool refine;
		public bool Refine
		{
			get { return refine; }
			set { refine = value; }
		}

		private double padding;
		public double Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		private double minLaneSize;
		public double MinLaneSize
		{
			get { return minLaneSize; }
			set { minLaneSize = value; }
		}

		private bool minimizeLinkBends;
		public bool MinimizeLinkBends
		{
			get { return minimizeLinkBends; }
			set { minimizeLinkBends = value; }
		}
	}

	/// <summary>
	/// Arranges nodes in an orthogonal tree layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class OrthogonalLayout
	{
		private IxvoTran.Graphs.Graph graph;
		private Dictionary<Vertex, INode> graphToDiagMapNodes;
		private Dictionary<Edge, ILink> graphToDiagMapLinks;

		public OrthogonalLayout()
		{
		}

		/// <summary>
		/// Arranges the diagram objects using graph oriented layout algorithm.
		/// </summary>
		/// <param name="graph">The IGraph object</param>
		/// <param name="info">Info object with settings used by the layout algorithm.</param>
		/// <returns>Returns false if the arrangement failed (usually because of bad query and object parameters)
		/// and true otherwise.</returns>
		public bool Arrange(IGraph graph, OrthogonalLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		/// <summary>
		/// Arranges the diagram objects using graph oriented layout algorithm.
		/// </summary>
		/// <param name="igraph">The IGraph object</param>
		/// <param name="info">Info object with settings used by the layout algorithm.</param>
		/// <param name="progress">Optional progress object that will receive notifications when the layout progress state changes.</param>
		/// <returns>Returns false if the arrangement failed (usually because of bad query and object parameters)
		/// and true otherwise.</returns>
		public bool Arrange(IGraph igraph, OrthogonalLayoutInfo info, LayoutProgress progress)
		{
			// Initialize mapping from the external arguments to the internal ones.
			graphToDiagMapNodes = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
			graphToDiagMapLinks = new Dictionary<IxvoTran.Graphs.Edge, ILink>();

			// Fills both maps, which are used below to copy grid positions back to the diagram
			// nodes and links.
			graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			// Set weight of each edge to 1.

			foreach (IxvoTran.Graphs.Edge e in graph.Edges)
				e.Weight = 1.0f;

			OrthogonalDrawing layout = null;

			// With bend minimization on, Directed has no effect, because only the other drawing
			// takes it.
			if (info.MinimizeLinkBends)
				layout = new MinBendOrthogonalDrawing(graph);
			else
				layout = new OrthogonalDrawing(graph, info.Directed);

			DrawingGrid grid = layout.DrawingGrid;
			if (info.Refine)
				grid.Refine(1);

			// Cells get padding on each side; lanes get padding plus MinLaneSize, for example 55 +
			// 35 = 90 with the defaults.
			grid.SetCellDimensions(new VertexSizeFunction(VertexSize), (float)info.Padding, (float)info.Padding + (float)info.MinLaneSize);

			// Set positions for the nodes.
			foreach (IxvoTran.Graphs.Vertex v in graph.Vertices)
			{
				INode diagramNode = graphToDiagMapNodes[v];
				IxvoTran.Graphs.Point p = grid.VertexPoints[v];
				PointF pos = grid.GetPosition(p);
				diagramNode.Center = new System.Windows.Point(pos.X, pos.Y);
			}

			// Assumes the diagram is horizontal.
			foreach (IxvoTran.Graphs.Edge edge in graph.Edges)
			{
				IxvoTran.Graphs.Edge e = (IxvoTran.Graphs.Edge)edge;
				ILink diagramLink = graphToDiagMapLinks[e];

				List<System.Windows.Point> points = new List<System.Windows.Point>();

				List<IxvoTran.Graphs.Point> el = grid.EdgePoints[edge];
				for (int i = 0; i < el.Count; i++)
				{
					PointF pos = grid.GetEdgePointPosition(el[i], e, (float)info.MinLaneSize, (float)info.MinLaneSize);
					// Consecutive equal grid points are added only once, so a link has no
					// zero-length segments.
					if (i == 0 || !el[i].Equals(el[i - 1]))
						points.Add(new System.Windows.Point(pos.X, pos.Y));
				}
				diagramLink.Points.Clear();
				diagramLink.Points.AddRange(points);
				diagramLink.IsModified = true;

				// Needs at least two points per link, because AlignEndsToNode reads the points at
				// index 1 and at last - 1.
				AlignEndsToNode(diagramLink);
			}

			return true;
		}

		/// <summary>
		/// Moves each end point onto the side of its node that faces the next point; an end equal
		/// to its neighbor is left as it is.
		/// </summary>
		private void AlignEndsToNode(ILink link)
		{
			var editPts = link.Points;
			var last = editPts.Count - 1;
			double x = editPts[0].X, y = editPts[0].Y;

			// A first segment going right starts on the origin's right edge; one going down starts
			// on its bottom edge.
			if (editPts[0].X < editPts[1].X) x = link.Origin.Bounds.Right;
			else if (editPts[0].X > editPts[1].X) x = link.Origin.Bounds.Left;
			else if (editPts[0].Y < editPts[1].Y) y = link.Origin.Bounds.Bottom;
			else if (editPts[0].Y > editPts[1].Y) y = link.Origin.Bounds.Top;

			editPts[0] = new System.Windows.Point(x, y);

			x = editPts[last].X;
			y = editPts[last].Y;

			if (editPts[last].X < editPts[last - 1].X) x = link.Destination.Bounds.Right;
			else if (editPts[last].X > editPts[last - 1].X) x = link.Destination.Bounds.Left;
			else if (editPts[last].Y < editPts[last - 1].Y) y = link.Destination.Bounds.Bottom;
			else if (editPts[last].Y > editPts[last - 1].Y) y = link.Destination.Bounds.Top;

			editPts[last] = new System.Windows.Point(x, y);
		}

		/// <summary>
		/// Called by the grid to size its cells from the current node bounds.
		/// </summary>
		private Graphs.Size VertexSize(Vertex vertex)
		{
			Rect bounds = graphToDiagMapNodes[vertex].Bounds;
			return new IxvoTran.Graphs.Size((float)bounds.Width, (float)bounds.Height);
		}
	}
}
