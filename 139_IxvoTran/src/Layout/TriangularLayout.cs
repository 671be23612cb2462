/*
 * Arranges a graph on a triangular grid. It converts the IGraph into an internal graph with maps
 * back to the original nodes and links, then computes grid coordinates. After that it places each
 * node's center and rewrites every link's points.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	internal class TriangularLayout
	{
		Graphs.Graph graph;
		Dictionary<Graphs.Vertex, INode> graphToDiagMapNodes;
		Dictionary<Graphs.Edge, ILink> graphToDiagMapLinks;

		public TriangularLayout()
		{
		}

		public bool Arrange(IGraph graph, TriangularLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}
		
		public bool Arrange(IGraph igraph, TriangularLayoutInfo info, LayoutProgress progress)
		{
			graphToDiagMapNodes = new Dictionary<Graphs.Vertex, INode>();
			graphToDiagMapLinks = new Dictionary<Graphs.Edge, ILink>();
			graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			Graphs.GridDrawing drawing = new Graphs.GridDrawing(graph, info.Orientation == Orientation.Horizontal, true);
			
			foreach (Graphs.Vertex v in graph.Vertices)
			{
				INode n = graphToDiagMapNodes[v];
				Graphs.Point p = drawing.VertexPoints[v];
				
				// The grid Y is negated, so grid point (2, 3) with GridSize 75 gives center (150,
				// -225).
				n.Center = new Point(p.X * info.GridSize, -p.Y * info.GridSize);
			}
			
			foreach (Graphs.Edge e in graph.Edges)
			{
				ILink link = graphToDiagMapLinks[e];
				
				List<Point> bends = new List<Point>();
				// Every link is rebuilt from its origin center to its destination center, which
				// drops any earlier bends.
				bends.Add(link.Origin.Center);
				
				// Bends are added only when the edge was replaced for nonplanarity and
				// BendNonplanarLinks is on.
				if (drawing.NonplanarReplacement.ContainsKey(e) && info.BendNonplanarLinks)
				{
					List<Graphs.Edge> repl = drawing.NonplanarReplacement[e];
					// Takes the destination of each replacement edge except the last.
					for (int i = 0; i < repl.Count - 1; i++)
					{
						Graphs.Edge re = repl[i];
						Graphs.Vertex v = re.Destination;
						Graphs.Point p = drawing.VertexPoints[v];
						// X is shifted by -20 + GridSize × edge position ÷ edge count. With
						// GridSize 75 and edge 1 of 3, that gives -20 + 25 = +5.
						Point np = new Point(p.X * info.GridSize - 20 + info.GridSize * v.Edges.IndexOf(re) / v.Edges.Count, -p.Y * info.GridSize);
						bends.Add(np);
					}
				}
				
				bends.Add(link.Destination.Center);
				link.SetPoints(bends);
			}
			
			// Always reports success.
			return true;
		}
	}
}
