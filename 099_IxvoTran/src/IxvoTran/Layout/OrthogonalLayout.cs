/*
 * Lays a diagram out on an orthogonal grid. The diagram is converted into a Graph, and a
 * minimum-bend or plain orthogonal drawing fills a DrawingGrid. Cell sizes come from each node's
 * own bounds and the gaps in the options, and node locations and link bends are then read back as
 * positions. Each link finally has its end points moved onto the facing border of its source and
 * target shapes.
 */
using IxvoTran.Diagramming;
using System;
using System.Collections.Generic;
using Windows.Foundation;
using IxvoTran.Graphs;
using Point = Windows.Foundation.Point;

namespace IxvoTran.Layout
{
	[Access(AccessType.Internal)]
	internal class OrthogonalLayout
	{
		Graph graph;

		Dictionary<Vertex,INode> vertices;

		Dictionary<Edge,ILink> edges;

		public OrthogonalLayout()
		{
		}

		// création, le 9 juin 2008, de la méthode Layout sans argument de progression
		public bool Layout(IGraph diagram, OrthogonalLayoutInfo info)
		{
			return this.Layout(diagram, info, null);
		}

		public bool Layout(IGraph diagram, OrthogonalLayoutInfo info, LayoutProgress progress)
		{
			this.vertices = new Dictionary<Vertex,INode>();
			this.edges = new Dictionary<Edge,ILink>();

			this.graph = GraphLibUtilities.ConvertToGraph(diagram, this.vertices, this.edges);

			foreach (Edge edge in this.graph.Edges)
			{
				edge.Weight = 1;
			}

			OrthogonalDrawing drawing = null;
			if (info.UseBends)
			{
				drawing = new MinBendOrthogonalDrawing(this.graph);
			}
			else
			{
				drawing = new OrthogonalDrawing(this.graph, info.EnableOptimizing);
			}

			DrawingGrid drawingGrid = drawing.DrawingGrid;

			if (info.AllowPartitions)
				drawingGrid.Refine(1);

			// Cell sizing calls SquareVertex, which reads the vertices map, so that map must
			// already be filled. The gaps passed are XGap and XGap plus YGap (55 and 90 by
			// default).
			drawingGrid.SetCellDimensions(new VertexSizeFunction(SquareVertex), (float)info.XGap, (float)info.XGap + (float)info.YGap);

			foreach (Vertex v in this.graph.Vertices)
			{
				INode node = this.vertices[v];
				IxvoTran.Graphs.Point p = drawingGrid.VertexPoints[v];
				PointF pos = drawingGrid.GetPosition(p);
				node.Location = new Point((double)pos.X, (double)pos.Y);
			}

			foreach (Edge edge in this.graph.Edges)
			{
				ILink link = this.edges[edge];
				List<Point> antoinePoints = new List<Point>();
				List<IxvoTran.Graphs.Point> contratedBridges = drawingGrid.EdgePoints[edge];

				for (int j = 0; j < contratedBridges.Count; j++)
				{
					PointF pt = drawingGrid.GetEdgePointPosition(contratedBridges[j], edge, (float)info.YGap, (float)info.YGap);

					if (j == 0 || !contratedBridges[j].Equals(contratedBridges[j - 1]))
					{
						antoinePoints.Add(new Point((double)pt.X, (double)pt.Y));
					}
				}

				link.Points.Clear();
				link.Points.AddRange(antoinePoints);
				link.AutoRoute = true;
				// Clipping runs after the points are set, since it edits link.Points in place.
				ClipLink(link);
			}

			return true;
		}

		// création, le 10 juin 2008
		IxvoTran.Graphs.Size SquareVertex(Vertex v)
		{
			// Uses the node's actual bounds, so cells grow with large nodes.
			Rect bb = this.vertices[v].Bounds;
			return new IxvoTran.Graphs.Size((float)bb.Width, (float)bb.Height);
		}


		// création, le 16 juin 2008
		void ClipLink(ILink link)
		{
			List<Point> pointsLink = link.Points;
			// Needs at least two points. Each end moves onto the border of its shape that faces
			// the neighbouring point, changing one coordinate only, and X is tested before Y. For
			// example, first point (100,50) with second point (100,120) keeps x and takes the
			// source's bottom as y. Coinciding points leave the end as it is.
			int i = pointsLink.Count - 1;

			Point p;
			double x;
			double y;

			p = pointsLink[0];

			// extrémité en entrée
			x = p.X;
			y = p.Y;

			if (pointsLink[0].X < pointsLink[1].X)
			{
				x = link.SourceShape.Bounds.Right;
			}
			else if (pointsLink[0].X > pointsLink[1].X)
			{
				x = link.SourceShape.Bounds.Left;
			}
			else if (pointsLink[0].Y < pointsLink[1].Y)
			{
				y = link.SourceShape.Bounds.Bottom;
			}
			else if (pointsLink[0].Y > pointsLink[1].Y)
			{
				y = link.SourceShape.Bounds.Top;
			}

			pointsLink[0] = new Point(x, y);

			p = pointsLink[i];

			// extrémité en sortie
			x = p.X;
			y = p.Y;

			if (pointsLink[i].X < pointsLink[i - 1].X)
			{
				x = link.DestinationShape.Bounds.Right;
			}
			else if (pointsLink[i].X > pointsLink[i - 1].X)
			{
				x = link.DestinationShape.Bounds.Left;
			}
			else if (pointsLink[i].Y < pointsLink[i - 1].Y)
			{
				y = link.DestinationShape.Bounds.Bottom;
			}
			else if (pointsLink[i].Y > pointsLink[i - 1].Y)
			{
				y = link.DestinationShape.Bounds.Top;
			}

			pointsLink[i] = new Point(x, y);
		}
	}
}
