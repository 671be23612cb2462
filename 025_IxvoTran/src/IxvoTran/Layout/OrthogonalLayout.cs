using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Converts a diagram graph into a grid-based orthogonal drawing and writes node centres and
	/// link points back to the diagram. The two maps are rebuilt on every Arrange call, so one
	/// instance should not run two arrangements at once.
	/// </summary>
	[Access(AccessType.Public)]
	internal class OrthogonalLayout
	{
		Graph graph;
		Dictionary<Vertex,INode> graphToDiagMapNodes;
		Dictionary<Edge,ILink> graphToDiagMapLinks;
		
		public OrthogonalLayout()
		{
		}

		public bool Arrange(IGraph graph, OrthogonalLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		public bool Arrange(IGraph igraph, OrthogonalLayoutInfo info, LayoutProgress progress)
		{
			graphToDiagMapNodes = new Dictionary<Vertex,INode>();
			graphToDiagMapLinks = new Dictionary<Edge,ILink>();
			graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);
			
			// Every edge gets equal weight so no link is favoured when the drawing is built.
			foreach (Edge e in graph.Edges)
				e.Weight = 1;

			//Create an orthogonal drawing of the graph
			OrthogonalDrawing orthogonalDrawing = null;
			if (info.MinimizeLinkBends)
				orthogonalDrawing = new MinBendOrthogonalDrawing(graph);
			else
				orthogonalDrawing = new OrthogonalDrawing(graph, info.Directed);
			
			//Get the drawing grid for this drawing.
			DrawingGrid drawingGrid = orthogonalDrawing.DrawingGrid;

			// Refine the drawing grid
			if (info.Refine)
				drawingGrid.Refine(1);
			
			//Finally set cell dimensions according to vertex and edge sizes.
			drawingGrid.SetCellDimensions(new VertexSizeFunction(VertexSize), (float)info.Padding, (float)info.Padding + (float)info.MinLaneSize);
			
			//Now all we have to do is convert the geometric representation in DrawingGrid into nodes, links and 
			//lists of points (which are of our own design and not to be confused with the points in the drawing grid.

			//Vertex Locations: Simply transform points into locations.
			foreach (Vertex v in graph.Vertices)
			{
				INode vNode = graphToDiagMapNodes[v];
				IxvoTran.Graphs.Point gridPoint = drawingGrid.VertexPoints[v];

				IxvoTran.Graphs.PointF p = drawingGrid.GetPosition(gridPoint);
				vNode.Center = new System.Windows.Point(p.X, p.Y);
			}

			//Edge Points: Get the points for the edge in the drawing grid then convert them into location points.
			//Set the points in the link.

			foreach (Edge e in graph.Edges)
			{
				ILink edgeLink = graphToDiagMapLinks[e];
				PointList linkPoints = new PointList();
				List<IxvoTran.Graphs.Point> gridEdgePointList = drawingGrid.EdgePoints[e];

				for (int i = 0; i < gridEdgePointList.Count; i++)
				{
					IxvoTran.Graphs.Point gridPoint = gridEdgePointList[i];

					IxvoTran.Graphs.PointF pointF = drawingGrid.GetEdgePointPosition(gridPoint, e, (float)(info.MinLaneSize), (float)(info.MinLaneSize));
					// The first point has no predecessor to compare against, so it is always kept.
					if (i != 0)
					{
						if (gridEdgePointList[i].Equals(gridEdgePointList[i-1])) 
							// MINIMIZE BENDS BUG WORKAROUND:
							// skip vertical duplicated points. There was a case when the points in grid points list are duplicated
							// vertically. It's not quite clear why. This is a workaround to eliminate the duplication.
							continue;
					}
					linkPoints.Add(new System.Windows.Point(pointF.X, pointF.Y));
				}
				
				// The link's previous route is replaced entirely rather than merged with the new
				// points.
				edgeLink.Points.Clear();
				edgeLink.Points.AddRange(linkPoints);
				edgeLink.IsModified = true;

				// if line segment ends on node, ensure it
				// won't overlap the node.
				AlignEndsToNode(edgeLink);
			}

			return true;
		}

		/// <summary>
		/// Moves each end point onto the side of its node that faces the adjacent point, so the
		/// first and last segments stop at the node edge instead of its centre. Needs at least two
		/// points; with fewer, the indexing throws. If an end point equals its neighbour, it is
		/// left unchanged.
		/// </summary>
		private void AlignEndsToNode(ILink link)
		{
			PointList points = link.Points;
			int last = points.Count - 1;
				
			double x = points[0].X;
			double y = points[0].Y;
			// A segment heading right leaves through the right edge; only one coordinate changes,
			// so the segment stays axis-aligned.
			if (points[0].X < points[1].X) 
				x = link.Origin.Bounds.Right;
			else if (points[0].X > points[1].X)
				x = link.Origin.Bounds.Left;
			else if (points[0].Y < points[1].Y)
				y = link.Origin.Bounds.Bottom;
			else if (points[0].Y  > points[1].Y)
				y = link.Origin.Bounds.Top;
			points[0] = new System.Windows.Point(x, y);

			x = points[last].X;
			y = points[last].Y;
			if (points[last].X < points[last-1].X) 
				x = link.Destination.Bounds.Right;
			else if (points[last].X > points[last-1].X)
				x = link.Destination.Bounds.Left;
			else if (points[last].Y < points[last-1].Y)
				y = link.Destination.Bounds.Bottom;
			else if (points[last].Y > points[last-1].Y)
				y = link.Destination.Bounds.Top;
			points[last] = new System.Windows.Point(x, y);
		}


		/// <summary>
		/// Feeds node bounds to the grid so cell sizes fit the largest node in each row and column.
		/// </summary>
		private IxvoTran.Graphs.Size VertexSize(Vertex vertex)
		{
			Rect nodeBounds = graphToDiagMapNodes[vertex].Bounds;
			return new IxvoTran.Graphs.Size((float)nodeBounds.Width, (float)nodeBounds.Height);
		}

		

	}
}
