using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using IxvoTran.Graphs;


namespace IxvoTran.Layout
{
    // used to set the orientation and level distance of the layout
    [Access(AccessType.Public)]
	internal class HierarchicalLayoutInfo
	{
		private Orientation orientation;
		private double levelDistance;

		public HierarchicalLayoutInfo()
		{
			orientation = Orientation.Vertical; 
			// The defaults are vertical orientation and 150 units between levels.
			levelDistance = 150.0;
		}
		
		public Orientation Orientation
		{
			get	{ return orientation;	}
			set	{ orientation = value;	}
		}

		public double LevelDistance
		{
			get	{ return levelDistance;	}
			set	{ levelDistance = value; }
		}
	}

    // this class controls all of the process of arranging the diagram
    [Access(AccessType.Public)]
	internal class HierarchicalLayout
	{
        // used to reference the graph we create from the diagram
        private Graphs.Graph graph;
        // dictionaries to map our diagram objects to those of the graph and vice versa
        Dictionary<Vertex, INode> graphToDiagMapNodes;
        Dictionary<Edge, ILink> graphToDiagMapLinks;

		#region Constructors

		public HierarchicalLayout()
		{
		}
		
		#endregion

		public bool Arrange(IGraph graph, HierarchicalLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		/// <summary>
		/// The level of each node comes from its Level trait. Edges are turned to point from a
		/// lower level to a higher one before drawing, and computed positions are written back to
		/// the original nodes.
		/// </summary>
		public bool Arrange(IGraph igraph, HierarchicalLayoutInfo info, LayoutProgress progress)
		{
			// Defines the mapping to map nodes and links from our diagram to that of the graph's
			graphToDiagMapNodes = new Dictionary<Vertex, INode>();
			graphToDiagMapLinks = new Dictionary<Edge, ILink>();

			// we use an existing function to convert our diagram into a graph


				// Creates a new graph using the above dictionaries. 
			graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			// iterate over all the vertices to get the level attached with each of them using Traits
			INode node;
			foreach( Vertex vertex in graph.Vertices)
			{
				// get the original node from node diagram's graph
				node = graphToDiagMapNodes[vertex];
				// Set the layer name in the graph using the original node
				vertex.layer = Convert.ToInt32(node.Traits[HierarchicalLayoutTraits.Level]);
			}

			// this is to check that the layout is "downwards" according to the level
			// Reverse it if not
			int dist;
			foreach (Edge edge in graph.Edges)
			{
				// measure from origin to destination
				dist = edge.Destination.layer - edge.Origin.layer;
				// Edges whose destination is not at least one level below the origin are reversed.
				// Same-level edges are reversed too, since their distance is 0.
				if (dist < 1) edge.Reverse();
			}

				// Create a hierarchical drawing in the graph using the specified level distance.
			HierarchicalDrawing drawing = new HierarchicalDrawing(graph, (float)info.LevelDistance);

			// Done now loop over all the vertices and get the calculated positions to the diagram.
			foreach (Vertex vertex in graph.Vertices)
			{
				// Vertices with no mapped diagram node get no position written back.
				if (!graphToDiagMapNodes.ContainsKey(vertex))
					continue;

				// get the original node
				node = graphToDiagMapNodes[vertex];

				Graphs.PointD point = drawing.VertexPoints[vertex];

				// set the center based on the orientation
				if (info.Orientation == Orientation.Vertical)
					node.Center = new Point(point.X, point.Y);
				else
					node.Center = new Point(point.Y, point.X);
			}
			return true;

		}

	}
}
