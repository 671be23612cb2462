/*
 * Lays out a diagram graph on a grid. XZ.O converts the MH graph into a Graphs.Graph and fills
 * maps from vertices and edges back to the LH and UH items, and GridDrawing then computes a point
 * for each vertex. Node centers are those points scaled by GridSize with Y negated. Each link runs
 * from its origin center to its destination center, with bend points added only for edges that
 * have a nonplanar replacement when BendNonplanarLinks is set. Arrange reports success with true
 * in every case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Layout;

namespace A
{
	class GridDrawingLayout
	{
		private IxvoTran.Graphs.Graph graph;
		/// <summary>
		/// Rebuilt on every Arrange call, so nothing from an earlier run carries over.
		/// </summary>
		private Dictionary<Vertex, LH> nodes;
		private Dictionary<IxvoTran.Graphs.Edge, UH> links;

		public bool Arrange(MH graph, BXO options)
		{
			return Arrange(graph, options, null);
		}

		public bool Arrange(MH graph, BXO options, CZ events)
		{
			this.nodes = new Dictionary<Vertex, LH>();
			this.links = new Dictionary<IxvoTran.Graphs.Edge, UH>();

			this.graph = XZ.O(graph, this.nodes, this.links);
			IxvoTran.Graphs.GridDrawing gridDrawing =
				new IxvoTran.Graphs.GridDrawing(this.graph,
					options.Orientation == YV.I, true);

			foreach (IxvoTran.Graphs.Vertex v in this.graph.Vertices)
			{
				LH item = this.nodes[v];
				IxvoTran.Graphs.Point gridPoint = gridDrawing.VertexPoints[v];
				// Grid Y is negated, so rows grow upward on screen; grid point (2,3) with GridSize
				// 40 gives center (80,-120).
				item.Center = new System.Windows.Point(
					gridPoint.X * options.GridSize,
					-gridPoint.Y * options.GridSize);
			}

			foreach (IxvoTran.Graphs.Edge edge in this.graph.Edges)
			{
				UH link = this.links[edge];

				ArrayList points = new ArrayList();
				points.Add(link.Origin.Center);
				if (gridDrawing.NonplanarReplacement.ContainsKey(edge))
				{
					if (options.BendNonplanarLinks)
					{
						List<IxvoTran.Graphs.Edge> dummies = gridDrawing.NonplanarReplacement[edge];
						// Stops before the last dummy edge, so its destination supplies no bend
						// point.
						for (int i = 0; i < dummies.Count - 1; i++)
						{
							IxvoTran.Graphs.Edge dummy = dummies[i];
							IxvoTran.Graphs.Vertex temp = dummy.Destination;
							IxvoTran.Graphs.Point gridPoint = gridDrawing.VertexPoints[temp];
							// X is shifted by -20 plus a share of GridSize given by the dummy's
							// index among that vertex's edges, so links through one vertex bend
							// apart; with GridSize 40, index 1 of 4 edges adds 10.
							System.Windows.Point p = new System.Windows.Point(
								gridPoint.X * options.GridSize - 20 +
									options.GridSize * temp.Edges.IndexOf(dummy) / temp.Edges.Count,
								-gridPoint.Y * options.GridSize);
							points.Add(p);
						}
					}
				}

				points.Add(link.Destination.Center);
				link.DRO(points);
			}

			return true;
		}
	}
}
