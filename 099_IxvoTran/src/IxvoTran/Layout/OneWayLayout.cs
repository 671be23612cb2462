/*
 * Places a diagram's nodes and links from a quasi-upward drawing of its graph. The diagram is
 * converted into a Graph while the vertex and edge maps are filled. The drawing gives unit
 * coordinates for each vertex and a point list for each edge. Layout swaps these for horizontal
 * layers, scales them by the largest node size plus a spacing, and offsets them by a start point.
 * With orthogonal routing, each edge becomes a run of anchors with two in-between points per
 * segment, and two passes then reshape it.
 */
using IxvoTran.Diagramming;
using IxvoTran.Graphs;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Point = Windows.Foundation.Point;

namespace IxvoTran.Layout
{
	[Access(AccessType.Internal)]
	internal class OneWayLayout
	{
		Graph graph;

		/// <summary>
		/// Rebuilt by ConvertToGraph on each call; maps each vertex back to its node.
		/// </summary>
		Dictionary<Vertex,INode> vertices;

		Dictionary<Edge,ILink> edges;

		public OneWayLayout()
		{
		}

		// création, le 9 juin 2008, de la méthode Layout sans argument de progression
		public bool Layout(IGraph diagram, OneWayLayoutInfo info)
		{
			return this.Layout(diagram, info, null);
		}

		public bool Layout(IGraph diagram, OneWayLayoutInfo info, LayoutProgress progress)
		{
			// With two nodes or fewer, nothing moves and false is returned; every other path
			// returns true, even when the drawing has no vertex points.
			if (diagram.Nodes.Count <= 2) return false;

			this.vertices = new Dictionary<Vertex,INode>();
			this.edges = new Dictionary<Edge,ILink>();

			this.graph = GraphLibUtilities.ConvertToGraph(diagram, this.vertices, this.edges);

			QuasiUpwardDrawing drawing = new QuasiUpwardDrawing(this.graph);
			Dictionary<Vertex, PointF> vertexPoints = drawing.VertexPoints;

			double fXLargeur = info.SpaceBefore;

			if (vertexPoints == null)
				return true;

			double fYHauteur = info.SpaceBefore;

			double fXLargeurNoeud = double.MinValue;
			double fYHauteurNoeud = double.MinValue;

			foreach (INode shape in diagram.Nodes)
			{
				fXLargeurNoeud = Math.Max(fXLargeurNoeud, shape.Bounds.Width);
				fYHauteurNoeud = Math.Max(fYHauteurNoeud, shape.Bounds.Height);
			}

			// One unit is the spacing plus the largest node: SpaceBefore 10 with nodes up to 40 by
			// 20 gives units of 50 by 30.
			fXLargeur += fXLargeurNoeud;
			fYHauteur += fYHauteurNoeud;


			foreach (var v in this.graph.Vertices)
			{
				INode node = this.vertices[v];
				PointF pt = drawing.VertexPoints[v];

				// Si oneway layout horizontal
				if (info.LayerOrientation == Orientation.Horizontal)
				{
					// swap coordonate
					double tempSWAPPING = pt.X;
					pt.X = pt.Y;
					pt.Y = (float)tempSWAPPING;
				}

				pt.X = (float)(pt.X * fXLargeur);
				pt.Y = (float)(pt.Y * fYHauteur);

				// The point is swapped before scaling, then the node is centred on it: unit point
				// (2,1) becomes (100,30), so a 40 by 20 node at start (0,0) gets its corner at
				// (80,20).
				node.Bounds = new Rect(info.Start.Width + pt.X - node.Bounds.Width / 2d, info.Start.Height + pt.Y - node.Bounds.Height / 2d, node.Bounds.Width, node.Bounds.Height);
			}

			foreach (var e in this.graph.Edges)
			{
				ILink l = this.edges[e];
				List<Point> antoinePoints = new List<Point>();
				List<PointF> listPointsContratedBridges = drawing.EdgePoints[e];

				// Si oneway layout horizontal
				if (info.LayerOrientation == Orientation.Horizontal)
				{
					for (int i = 0; i < listPointsContratedBridges.Count; i++)
					{
						PointF pt = listPointsContratedBridges[i];
						double tempSWAPPING = pt.X;
						pt.X = pt.Y;
						pt.Y = (float)tempSWAPPING;
						// Written back into the drawing's own list, which the later loops read.
						listPointsContratedBridges[i] = pt;
					}
				}

				if (!info.OrthogonalRouting)
				{
					for (int i = 0; i < listPointsContratedBridges.Count; i++)
					{
						PointF pt = listPointsContratedBridges[i];
						pt.X = (float)(pt.X * fXLargeur);
						pt.Y = (float)(pt.Y * fYHauteur);

						// Consecutive equal entries, compared before scaling, give one point.
						if (i == 0 || !listPointsContratedBridges[i].Equals(listPointsContratedBridges[i - 1]))
						{
							antoinePoints.Add(new Point(info.Start.Width + pt.X, info.Start.Height + pt.Y));
						}
					}
				}
				else
				{
					for (int i = 0; i < listPointsContratedBridges.Count; i++)
					{
						PointF pt = listPointsContratedBridges[i];
						pt.X = (float)(pt.X * fXLargeur);
						pt.Y = (float)(pt.Y * fYHauteur);

						// A skipped duplicate adds no points, so the kept points stay three apart.
						if (i != 0 && listPointsContratedBridges[i].Equals(listPointsContratedBridges[i - 1]))
							continue;

						antoinePoints.Add(new Point(info.Start.Width + pt.X, info.Start.Height + pt.Y));

						if (i < listPointsContratedBridges.Count - 1)
						{
							PointF pt1 = listPointsContratedBridges[i + 1];
							PointF pt2 = pt;
							pt1.X = (float)(pt1.X * fXLargeur);
							pt1.Y = (float)(pt1.Y * fYHauteur);
							float x = pt1.X - pt.X;
							float y = pt1.Y - pt.Y;

							// Adds points a third and two thirds of the way to the next entry:
							// from (0,0) to (90,30) they are (30,10) and (60,20).
							for (int j = 0; j < 2; j++)
							{
								pt2.X += x / 3f;
								pt2.Y += y / 3f;
								antoinePoints.Add(new Point(info.Start.Width + pt2.X, info.Start.Height + pt2.Y));
							}

							// From the second anchor on, last indexes the current anchor and first
							// indexes the previous one. If the anchor lies beyond both neighbours
							// on the layer axis (product above zero), the in-between points beside
							// it are moved so the path crosses the turn along the other axis. This
							// overrides any values the previous anchor set on the shared segment.
							if (i > 0)
							{
								int last = antoinePoints.Count - 3;
								Point first = antoinePoints[last - 3];
								Point ptTmp1 = new Point(info.Start.Width + pt.X, info.Start.Height + pt.Y);
								Point ptTmp2 = new Point(info.Start.Width + pt1.X, info.Start.Height + pt1.Y);

								if (info.LayerOrientation == Orientation.Vertical)
								{
									if ((ptTmp1.Y - first.Y) * (ptTmp1.Y - ptTmp2.Y) > 0)
									{
										Point p = antoinePoints[last - 1];
										p.X = (ptTmp1.X + first.X) / 2.0;
										p.Y = ptTmp1.Y;
										antoinePoints[last - 1] = p;
										p = antoinePoints[last + 1];
										p.X = (ptTmp1.X + ptTmp2.X) / 2.0;
										p.Y = ptTmp1.Y;
										antoinePoints[last + 1] = p;
										p = antoinePoints[last - 2];
										p.X = first.X;
										p.Y = (ptTmp1.Y + first.Y) / 2.0;
										antoinePoints[last - 2] = p;
										p = antoinePoints[last + 2];
										p.X = ptTmp2.X;
										p.Y = (ptTmp1.Y + ptTmp2.Y) / 2.0;
										antoinePoints[last + 2] = p;
									}
								}
								else if ((ptTmp1.X - first.X) * (ptTmp1.X - ptTmp2.X) > 0)
								{
									Point p = antoinePoints[last - 1];
									p.X = ptTmp1.X;
									p.Y = (ptTmp1.Y + first.Y) / 2.0;
									antoinePoints[last - 1] = p;
									p = antoinePoints[last + 1];
									p.X = ptTmp1.X;
									p.Y = (ptTmp1.Y + ptTmp2.Y) / 2.0;
									antoinePoints[last + 1] = p;
									p = antoinePoints[last - 2];
									p.X = (ptTmp1.X + first.X) / 2.0;
									p.Y = first.Y;
									antoinePoints[last - 2] = p;
									p = antoinePoints[last + 2];
									p.X = (ptTmp1.X + ptTmp2.X) / 2.0;
									p.Y = ptTmp2.Y;
									antoinePoints[last + 2] = p;
								}
							}
						}
					}

					// An anchor strictly between its neighbours on the layer axis (product below
					// zero, such as Y 0, 100, 200) moves to the midpoint of its adjacent
					// in-between points. The first and last anchors stay, and a moved anchor
					// becomes the next test's first point.
					for (int j = 1; j * 3 + 3 < antoinePoints.Count; j++)
					{
						int last = j * 3;
						Point first = antoinePoints[last - 3];
						Point ptTmp1 = antoinePoints[last + 0];
						Point ptTmp2 = antoinePoints[last + 3];

						if (info.LayerOrientation == Orientation.Vertical)
						{
							if ((ptTmp1.Y - first.Y) * (ptTmp1.Y - ptTmp2.Y) < 0)
							{
								antoinePoints[last] = GetMile(antoinePoints[last - 1], antoinePoints[last + 1]);
							}
						}
						else if ((ptTmp1.X - first.X) * (ptTmp1.X - ptTmp2.X) < 0)
						{
							antoinePoints[last] = GetMile(antoinePoints[last - 1], antoinePoints[last + 1]);
						}
					}
				}

				l.Points.Clear();
				l.Points.AddRange(antoinePoints);
				l.AutoRoute = true;
			}

			return true;
		}

		static Point GetMile(Point p1, Point p2)
		{
			// (0,0) and (10,4) give (5,2).
			return new Point((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);
		}
	}
}
