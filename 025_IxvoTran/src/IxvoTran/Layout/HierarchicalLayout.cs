namespace IxvoTran.Layout
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Collections.Generic;
	using System.Windows;
	
	using Graphs = IxvoTran.Graphs;
	using IxvoTran.Graphs;

    /// <summary>
    /// Implements hierarchical layout, which uses an existing assignments of graph nodes to layers.
    /// </summary>
	[Access(AccessType.Public)]
	internal class HierarchicalLayout
	{
		Graph graph;
		Dictionary<Vertex, INode> graphToDiagMapNodes;
		Dictionary<Edge, ILink> graphToDiagMapLinks;
		
		/// <summary>
		/// Initializes a new instance of the HierarchicalLayout class.
		/// </summary>
		public HierarchicalLayout()
		{
		}

		/// <summary>
		/// Builds layout with specified parameters
		/// </summary>
		/// <param name="graph"> The graph to build the layout for.</param>
		/// <param name="info">Parameters for the layout.</param>
		/// <returns>True, if diagram is successfully arranged, otherwise false.</returns>
		public bool Arrange(IGraph graph, HierarchicalLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

        public bool Arrange(IGraph igraph, HierarchicalLayoutInfo info, LayoutProgress progress)
		{
            this.graphToDiagMapNodes = new Dictionary<Vertex, INode>();
			this.graphToDiagMapLinks = new Dictionary<Edge, ILink>();

            this.graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);
		
			foreach(Vertex v in graph.Vertices)
			{
                INode node = graphToDiagMapNodes[v];
				// Convert.ToInt32 turns a null trait into layer 0 and throws on a value that is
				// not numeric.
				v.layer = Convert.ToInt32(node.Traits[HierarchicalLayoutTraits.Level]);
			}
			
			foreach(Edge e in graph.Edges)
			{
				// Makes every edge run toward a strictly higher layer. For example, 3->1 becomes
				// 1->3. An edge within one layer is also reversed and still spans zero layers.
				if(e.Destination.layer - e.Origin.layer < 1)
				{
					e.Reverse();
				}
			}

            // LevelDistance is narrowed to float here.
            HierarchicalDrawing layout = new HierarchicalDrawing(graph, (float)info.LevelDistance);

			foreach(Vertex v in graph.Vertices)
			{
                // Only vertices that map back to a diagram node are positioned.
                if (graphToDiagMapNodes.ContainsKey(v))
                {
                    INode node = graphToDiagMapNodes[v];
                    PointD p = layout.VertexPoints[v];

                    if (info.Orientation == Orientation.Vertical)
                    {
                        node.Center = new Point(p.X, p.Y);
                    }
                    else
                    {
                        // Swapping coordinates puts the layer spacing on the X axis instead of Y.
                        // Links are not rerouted here.
                        node.Center = new Point(p.Y, p.X);
                    }
                }
			}

            return true;
		}
	}
}
