using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains settings for quasi-upward layouts.
	/// </summary>
	[Access(AccessType.Public)]
	internal class OneWayLayoutInfo
	{
		private System.Windows.Size margins;
		private bool roundedLinks;
		private Orientation orientation;
		private double nodeDistance;

		public OneWayLayoutInfo()
		{
			this.margins = new System.Windows.Size(5, 5);
			this.roundedLinks = false;
            this.orientation = Orientation.Vertical;
			this.nodeDistance = 20;
		}

		public System.Windows.Size Margins
		{
            get { return margins; }
			set { margins = value; }
		}

		public bool RoundedLinks
		{
			get { return roundedLinks; }
			set { roundedLinks = value; }
		}

		public Orientation Orientation
		{
            get { return orientation; }
			set { orientation = value; }
		}

		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}
	}

	/// <summary>
	/// Arranges nodes in a quasi-upward layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class OneWayLayout
	{
		private IxvoTran.Graphs.Graph graph;
		private Dictionary<Vertex, INode> graphToDiagMapNodes;
		private Dictionary<Edge, ILink> graphToDiagMapLinks;


		public OneWayLayout()
		{
		}

		/// <summary>
		/// Arranges the diagram objects using graph oriented layout algorithm.
		/// </summary>
		/// <param name="graph">The IGraph object</param>
		/// <param name="info">Info object with settings used by the layout algorithm.</param>
		/// <returns>Returns false if the arrangement failed (usually because of bad query and object parameters) and true otherwise.</returns>
		public bool Arrange(IGraph graph, OneWayLayoutInfo info)
		{
			return Arrange(graph, info, null);
		}

		/// <summary>
		/// Arranges the diagram objects using graph oriented layout algorithm.
		/// </summary>
		/// <param name="igraph">The IGraph object</param>
		/// <param name="info">Info object with settings used by the layout algorithm.</param>
		/// <param name="progress">Optional progress object that will receive notifications when the layout progress state changes.</param>
		/// <returns>Returns false if the arrangement failed (usually because of bad query and object parameters) and true otherwise.</returns>
		public bool Arrange(IGraph igraph, OneWayLayoutInfo info, LayoutProgress progress)
		{
			// Graphs with two nodes or fewer are not arranged, and the method reports failure.
			if (igraph.Nodes.Count <= 2)
				return false;

			// Initialize mapping from the external arguments to the internal ones.
			graphToDiagMapNodes = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
			graphToDiagMapLinks = new Dictionary<IxvoTran.Graphs.Edge, ILink>();

			graph = GraphLibUtilities.GraphFromIGraph(igraph, graphToDiagMapNodes, graphToDiagMapLinks);

			QuasiUpwardDrawing layout = new QuasiUpwardDrawing(graph);
			// A null result leaves nodes and links untouched but still returns true.
			if (layout.VertexPoints == null)
			{
				// When the graph is directed and has cycles, the algorithm fails (cannot create layout).
				// The nodes are then left where they are.
				return true;
			}

			// Evaluate cell size
			double cellWidth = info.NodeDistance;
			double cellHeight = info.NodeDistance;
			
			// Find the maximum size
			double minWidth = double.MinValue;
			double minHeight = double.MinValue;
			foreach(INode node in igraph.Nodes)
			{
				minWidth = Math.Max(minWidth, node.Bounds.Width);
				minHeight = Math.Max(minHeight, node.Bounds.Height);
			}
			cellWidth += minWidth;
			cellHeight += minHeight;

			// Set positions for the nodes.
			foreach (Vertex node in graph.Vertices)
			{
				INode diagramNode = graphToDiagMapNodes[node];
				PointF p = layout.VertexPoints[node];
				// Convert the point to the new orientation. The predefined layout assumes vertical orientation.
				if (info.Orientation == Orientation.Horizontal)
				{
					double converter = p.X;
					p.X = p.Y;
					p.Y = (float)converter;
				}

                p.X = (float) (p.X * cellWidth);
                p.Y = (float) (p.Y * cellHeight);
				// Grid coordinates are scaled to cells and offset by the margins, and each node is
				// centered on its point.
				diagramNode.Bounds = new Rect(info.Margins.Width + p.X - diagramNode.Bounds.Width / 2, info.Margins.Height + p.Y - diagramNode.Bounds.Height / 2,
					diagramNode.Bounds.Width, diagramNode.Bounds.Height);
			}

			foreach (Edge edge in graph.Edges)
			{
				ILink diagramLink = graphToDiagMapLinks[edge];

				List<System.Windows.Point> points = new List<System.Windows.Point>();

				List<PointF> el = layout.EdgePoints[edge];
				// Convert points to the new orientation. The predefined layout assumes vertical orientation.
				if (info.Orientation == Orientation.Horizontal)
				{
					for (int i = 0; i < el.Count; i++)
					{
						PointF point = el[i];
						double converter = point.X;
						point.X = point.Y;
						point.Y = (float)converter;
						// PointF is a struct, so the swapped copy has to be written back into the
						// list.
						el[i] = point;
					}
				}

				// Consecutive duplicates are removed first: a straight link gets no zero-length segment,
				// and a rounded one keeps its 3-point stride.
				for (int i = el.Count - 1; i > 0; i--)
				{
					if (el[i].Equals(el[i - 1]))
						el.RemoveAt(i);
				}
				if (!info.RoundedLinks)
				{
					for (int i = 0; i < el.Count; i++)
					{
						PointF pos = el[i];
                        pos.X = (float)(pos.X * cellWidth);
                        pos.Y = (float)(pos.Y * cellHeight);
						points.Add(new System.Windows.Point(info.Margins.Width + pos.X, info.Margins.Height + pos.Y));
					}
				}
				else
				{
					// Rounded edges.
					for (int i = 0; i < el.Count; i++)
					{
						PointF pos = el[i];
                        pos.X = (float)(pos.X * cellWidth);
                        pos.Y = (float)(pos.Y * cellHeight);
						if (i == 0 || !el[i].Equals(el[i - 1]))
						{
							points.Add(new System.Windows.Point(info.Margins.Width + pos.X, info.Margins.Height + pos.Y));
							// Each point except the last is followed by two extra points at one
							// third and two thirds of the way to the next, so kept points sit at
							// every third index.
							if (i < el.Count - 1)
							{
								// There are at least 2 more points - current and the next.
								PointF next = el[i + 1];
								PointF current = pos;

                                next.X = (float)(next.X * cellWidth);
                                next.Y = (float)(next.Y * cellHeight);
                                float xDiff = next.X - pos.X;
								float yDiff = next.Y - pos.Y;

								// Example: from 0 to 90 the extra points are at 30 and 60.
								for (int j = 0; j < 2; j++)
								{
									current.X += xDiff / 3;
									current.Y += yDiff / 3;
									points.Add(new System.Windows.Point(info.Margins.Width + current.X , info.Margins.Height + current.Y));
								}

								// Check whether segment is opposite to the direction of the layout
								if (i > 0)
								{
									// index is the position of the current point; index - 3 is the
									// previous kept point.
									int index = points.Count - 3;
									System.Windows.Point p0 = points[index - 3];
									System.Windows.Point p1 = new System.Windows.Point(info.Margins.Width + pos.X, info.Margins.Height + pos.Y);
									System.Windows.Point p2 = new System.Windows.Point(info.Margins.Width + next.X, info.Margins.Height + next.Y);
									// The product is positive when the current point lies beyond
									// both neighbors along the layout axis, which makes a
									// turnback.
									if (info.Orientation == Orientation.Vertical ? (p1.Y - p0.Y) * (p1.Y - p2.Y) > 0 : (p1.X - p0.X) * (p1.X - p2.X) > 0)
									{
										System.Windows.Point converted;
										// Convert the sequence -*+ into -+. This specific
										// topology of points produces ugly links
										converted = points[index - 1];
										if (info.Orientation == Orientation.Vertical)
										{
											// The one-third points on both sides are moved to
											// halfway positions that share the current point's
											// coordinate, flattening the turn.
											converted.X = (p1.X + p0.X) / 2; converted.Y = p1.Y;
										}
										else
										{
											converted.X = p1.X; converted.Y = (p1.Y + p0.Y) / 2;
										}
										points[index - 1] = converted;

										converted = points[index + 1];
										if (info.Orientation == Orientation.Vertical)
										{
											converted.X = (p1.X + p2.X) / 2;
                                            converted.Y = p1.Y;
										}
										else
										{
											converted.X = p1.X;
											converted.Y = (p1.Y + p2.Y) / 2;
										}
										points[index + 1] = converted;

										converted = points[index - 2];
										if (info.Orientation == Orientation.Vertical)
										{
											converted.X = p0.X;
											converted.Y = (p1.Y + p0.Y) / 2;
										}
										else
										{
											converted.X = (p1.X + p0.X) / 2;
											converted.Y = p0.Y;
										}
										points[index - 2] = converted;

										converted = points[index + 2];
										if (info.Orientation == Orientation.Vertical)
										{
											converted.X = p2.X;
											converted.Y = (p1.Y + p2.Y) / 2;
										}
										else
										{
											converted.X = (p1.X + p2.X) / 2;
											converted.Y = p2.Y;
										}
										points[index + 2] = converted;
									}
								}
							}
						}
					}
					// When a middle point lies between its neighbors along the axis, it is
					// replaced by the midpoint of its two nearby points, giving a smooth
					// pass-through.
					for (int j = 1; j * 3 + 3 < points.Count; j++)
					{
						// Relies on the every-third-index spacing of the kept points.
						int index = j * 3;
						System.Windows.Point beforeP = points[index - 3];
						System.Windows.Point P = points[index];
						System.Windows.Point afterP = points[index + 3];
						if (info.Orientation == Orientation.Vertical ? (P.Y - beforeP.Y) * (P.Y - afterP.Y) < 0 : (P.X - beforeP.X) * (P.X - afterP.X) < 0)
							points[index] = MidPoint(points[index - 1], points[index + 1]);
					}
				}

				diagramLink.Points.Clear();
				diagramLink.Points.AddRange(points);
				diagramLink.IsModified = true;
			}

			return true;
		}

		private static System.Windows.Point MidPoint(System.Windows.Point pt1, System.Windows.Point pt2)
		{
			return new System.Windows.Point((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
		}

	}

}
