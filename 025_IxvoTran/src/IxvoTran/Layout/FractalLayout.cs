/*
 * Places diagram nodes using a FractalDrawing computed over a layout graph, then makes each link a
 * straight segment between its endpoints. Arrange converts the IGraph with
 * GraphLibUtilities.GraphFromIGraph, which fills the two maps from vertices and edges back to
 * nodes and links. It then records each node's size as vertex traits and finds the vertex whose
 * node is Root. Finally it copies the drawing's points onto node centers. Root should be set
 * before Arrange; if no node matches it by reference, a null root vertex is passed to
 * FractalDrawing.
 */
namespace IxvoTran.Layout
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;

	using System.Collections.Generic;
	using IxvoTran.Graphs;

    /// <summary>
    /// Performs general tree-like layouts.
    /// </summary>
	internal class FractalLayout
	{
		// data
		
		Graph graph;
		Dictionary<Vertex, INode> graphToDiagMapNodes;
		Dictionary<Edge, ILink> graphToDiagMapLinks;

        INode root;
        public INode Root
        {
            get { return root; }
            set { root = value; }
        }
		
		// construction

		/// <summary>
		/// Initializes a new instance of the FractalLayout class.
		/// </summary>
		public FractalLayout()
		{
		}
		
		public bool Arrange(IGraph graph)
		{
			return Arrange(graph, null);
		}

        public bool Arrange(IGraph igraph, LayoutProgress progress)
		{
            Vertex rootVertex = null;

			this.graphToDiagMapNodes = new Dictionary<Vertex, INode>();
			this.graphToDiagMapLinks = new Dictionary<Edge, ILink>();

			this.graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			foreach(Vertex v in graph.Vertices )
			{
                INode node = graphToDiagMapNodes[v];

				v.Traits[LayoutTraits.NodeWidth] = (double)node.Bounds.Width;
				v.Traits[LayoutTraits.NodeHeight] = (double)node.Bounds.Height;

                // Reference comparison; when several vertices could match, the last matching one
                // in graph.Vertices wins.
                if (node == root)
                    rootVertex = v;
			}

            FractalDrawing drawing = new FractalDrawing(graph, rootVertex);

			foreach (Vertex v in graph.Vertices)
			{
                INode node = graphToDiagMapNodes[v];

                PointD p = drawing.VertexPoints[v];

                node.Center = new Point(p.X, p.Y);
			}

			// This loop must follow the center assignment, because it reads Origin.Center and
			// Destination.Center as just set.
			foreach (Edge e in graph.Edges)
			{
                ILink diagLink = graphToDiagMapLinks[e];

                // Only the two endpoint centers are used, so any earlier bend points on the link
                // are replaced.
                ArrayList points = new ArrayList();

                points.Add(diagLink.Origin.Center);
                points.Add(diagLink.Destination.Center);

                diagLink.SetPoints(points);
			}

            return true;
		}

	}
}
