/*
 * Lays a graph out on a grid by converting it to an IxvoTran.Graphs graph, running GridDrawing on
 * it and copying the grid positions back. Arrange fills two maps from library vertices and edges
 * to diagram nodes and links. It scales each vertex's grid point by GridSize with y negated. Each
 * link then gets a route from its origin's center to its destination's center, with optional bends
 * for edges listed in NonplanarReplacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
    [Access(AccessType.Public)]
    internal class TriangularLayoutInfo
    {
        public TriangularLayoutInfo()
        {
            // Defaults: vertical orientation, straight links, and a grid step of 75.
            this.orientation = Orientation.Vertical;
            this.bendNonplanarLinks = false;
            this.gridSize = 75;
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        public bool BendNonplanarLinks
        {
            get { return bendNonplanarLinks; }
            set { bendNonplanarLinks = value; }
        }

        public double GridSize
        {
            get { return gridSize; }
            set { gridSize = value; }
        }

        private Orientation orientation;
        private bool bendNonplanarLinks;
        private double gridSize;
    }

	internal class TriangularLayout
	{
		private IxvoTran.Graphs.Graph graph;
		private Dictionary<Vertex, INode> graphToDiagMapNodes;
		private Dictionary<Edge, ILink> graphToDiagMapLinks;
		#region Public members

		public TriangularLayout()
		{
		}

        public bool Arrange(IGraph graph, TriangularLayoutInfo info)
        {
            return Arrange(graph, info, null);
        }

		public bool Arrange(IGraph igraph, TriangularLayoutInfo info, LayoutProgress progress)
		{
            // build the graph from the IGraph
            graphToDiagMapNodes = new Dictionary<Vertex, INode>();
            graphToDiagMapLinks = new Dictionary<Edge, ILink>();
            graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

            // build a layout for the graph using IxvoTran.Graphs
            GridDrawing layout = new GridDrawing(graph, info.Orientation == Orientation.Horizontal, true);

            // apply the layout on the IGraph
            foreach (Vertex vertex in graph.Vertices)
            {
                INode node = graphToDiagMapNodes[vertex] as INode;
                IxvoTran.Graphs.Point p = layout.VertexPoints[vertex];
                // Negating y makes increasing grid y go upward on screen.
                node.Center = new System.Windows.Point(p.X * info.GridSize, -p.Y * info.GridSize);
            }
            // Runs after every node has been placed, because link routes read the node centers.
            foreach (Edge edge in graph.Edges)
            {
                ILink link = graphToDiagMapLinks[edge];
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                points.Add(link.Origin.Center);
                if (layout.NonplanarReplacement.ContainsKey(edge) && info.BendNonplanarLinks)
                {
                    List<Edge> replacements = layout.NonplanarReplacement[edge];
                    // Every replacement edge except the last ends at an intermediate vertex, which
                    // gets a bend point. The bend is shifted by GridSize times the edge's index
                    // among that vertex's edges over their count, minus 20, so links through the
                    // same vertex get distinct bends. Example: GridSize 75 and index 1 of 3 give
                    // an x shift of +5.
                    for (int i = 0; i < replacements.Count - 1; i++)
                    {
                        Edge r = replacements[i];
                        Vertex center = r.Destination;
                        IxvoTran.Graphs.Point pCenter = layout.VertexPoints[center];
                        System.Windows.Point pointCenter =
                            new System.Windows.Point(pCenter.X * info.GridSize - 20 + info.GridSize * center.Edges.IndexOf(r) / center.Edges.Count,
                            -pCenter.Y * info.GridSize);
                        points.Add(pointCenter);
                    }
                }
                points.Add(link.Destination.Center);
                link.SetPoints(points);
            }

			return true;
		}
		#endregion
	}
}
