using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;
#if UWP
using Graph = IxvoTran.Graphs.Graph; // beside the UWP engine's IxvoTran.Layout.Graph
#endif
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using IxvoTran.Diagramming.Layout;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;
using GraphPointF = IxvoTran.Graphs.PointF;
using Rect = Microsoft.Maui.Graphics.Rect;

internal class QuasiUpwardLayoutApplier
{
	#region Data members

	Graph graph;
	Dictionary<Vertex, ITreeMapNode> vertexMap;
	Dictionary<Edge, IConnectorLink> edgeMap;

	#endregion

	public QuasiUpwardLayoutApplier()
	{
	}

	public bool Apply(IDiagramModel context, DefaultSettings options)
	{
		return Apply(context, options, null);
	}

	public bool Apply(IDiagramModel context, 
		DefaultSettings options, 
		ProgressCallback progress)
	{
		// Diagrams with two nodes or fewer are left untouched and reported as not laid out.
		if (context.nodes.Count <= 2)
			return false;

		vertexMap = new Dictionary<Vertex, ITreeMapNode>();
		edgeMap = new Dictionary<Edge, IConnectorLink>();

		graph = GraphBuilder.BuildGraph(context, vertexMap, edgeMap);
		IxvoTran.Graphs.QuasiUpwardDrawing algorithm = new IxvoTran.Graphs.QuasiUpwardDrawing(graph);
		// A drawing without vertex points still counts as success, so callers cannot tell it apart
		// from a real layout.
		if (algorithm.VertexPoints == null)
			return true;

		float scaleFactorX = (float)options.Spacing;
		float scaleFactorY = (float)options.Spacing;

		// Both start at double.MinValue, but the early return above guarantees at least three
		// nodes, so the maxima are real sizes.
		double maxNodeWidth = double.MinValue;
		double maxNodeHeight = double.MinValue;

		foreach (ITreeMapNode info in context.nodes)
		{
			maxNodeWidth = Math.Max(maxNodeWidth, info.Bounds.Width);
			maxNodeHeight = Math.Max(maxNodeHeight, info.Bounds.Height);
		}

		// One grid unit becomes spacing plus the largest node size, so no two nodes can overlap;
		// with spacing 20 and widest node 80, unit x is 1 scales to 100.
		scaleFactorX += (float)maxNodeWidth;
		scaleFactorY += (float)maxNodeHeight;

		foreach (Vertex vertex in graph.Vertices)
		{
			ITreeMapNode nodeInfo = vertexMap[vertex];
			GraphPointF position = algorithm.VertexPoints[vertex];

			// Backward flow swaps the axes of the algorithm's coordinates before scaling, so the X
			// and Y scales apply to the swapped values.
			if (options.DisplayMode == FlowDirection.Backward)
			{
				float t = position.X;
				position.X = position.Y;
				position.Y = t;
			}
			
			position.X *= scaleFactorX;
			position.Y *= scaleFactorY;

			// The scaled point is the node centre, offset by the marker size so the whole drawing
			// sits inside that margin.
			nodeInfo.Bounds = new Rect(
				options.MarkerSize.Width + position.X - nodeInfo.Bounds.Width / 2,
				options.MarkerSize.Height + position.Y - nodeInfo.Bounds.Height / 2,
				nodeInfo.Bounds.Width,
				nodeInfo.Bounds.Height);
		}
			
		foreach(Edge edge in graph.Edges)
		{
			IConnectorLink linkInfo = edgeMap[edge];
			IxvoTran.Layout.PointList linkPoints = new IxvoTran.Layout.PointList();

			List<GraphPointF> bends = algorithm.EdgePoints[edge];

			if (options.DisplayMode == FlowDirection.Backward)
			{
				// Bends must be swapped the same way as the vertices, or link paths would not meet
				// their nodes.
				for (int i = 0; i < bends.Count; i++)
				{
					GraphPointF q = bends[i];
					float t = q.X;
					q.X = q.Y;
					q.Y = t;
					bends[i] = q;
				}
			}

			// Consecutive duplicates are removed first: a straight link gets no zero-length segment,
			// and a rounded one keeps its 3-point stride.
			for (int i = bends.Count - 1; i > 0; i--)
			{
				if (bends[i].Equals(bends[i - 1]))
					bends.RemoveAt(i);
			}
			if (!options.IsActive)
			{
				for (int i = 0; i < bends.Count; ++i)
				{
					GraphPointF pt = bends[i];
					pt.X *= scaleFactorX;
					pt.Y *= scaleFactorY;

					linkPoints.Add(new Point(options.MarkerSize.Width + pt.X, options.MarkerSize.Height + pt.Y));
				}
			}
			else
			{
				for (int i = 0; i < bends.Count; ++i)
				{
					GraphPointF b = bends[i];
					b.X *= scaleFactorX;
					b.Y *= scaleFactorY;

					linkPoints.Add(new Point(options.MarkerSize.Width + b.X, options.MarkerSize.Height + b.Y));

					// Each segment gets two points at one third and two thirds, so every kept bend
					// is followed by three points in linkPoints.
					if (i < bends.Count - 1)
					{
						GraphPointF a2 = bends[i + 1];
						GraphPointF bx = b;

						a2.X *= scaleFactorX;
						a2.Y *= scaleFactorY;

						float dx = a2.X - b.X;
						float dy = a2.Y - b.Y;

						// intermediate points
						for (int j = 0; j < 2; ++j)
						{
							bx.X += dx / 3.0f;
							bx.Y += dy / 3.0f;

							linkPoints.Add(new Point(options.MarkerSize.Width + bx.X, options.MarkerSize.Height + bx.Y));
						}

						// mid intermediate points
						if (i > 0)
						{
							int id = linkPoints.Count - 3;
							Point p1 = linkPoints[id - 3];
							Point p2 = new Point(options.MarkerSize.Width + b.X, options.MarkerSize.Height + b.Y);
							Point p3 = new Point(options.MarkerSize.Width + a2.X, options.MarkerSize.Height + a2.Y);

							// The product is positive only when the bend is a local extreme along
							// the flow axis, meaning the link turns back there.
							if (options.DisplayMode == FlowDirection.Forward ?
								(p2.Y - p1.Y) * (p2.Y - p3.Y) > 0 :
								(p2.X - p1.X) * (p2.X - p3.X) > 0)
							{
								// The thirds around the bend are moved onto the bend's level so
								// the turn is drawn flat instead of as a sharp peak.
								Point m = linkPoints[id - 1];

								if (options.DisplayMode == FlowDirection.Forward)
								{
									m.X = (p2.X + p1.X) / 2.0f;
									m.Y = p2.Y;
								}
								else
								{
									m.X = p2.X;
									m.Y = (p2.Y + p1.Y) / 2.0f;
								}

								linkPoints[id - 1] = m;

								m = linkPoints[id + 1];

								if (options.DisplayMode == FlowDirection.Forward)
								{
									m.X = (p2.X + p3.X) / 2.0f;
									m.Y = p2.Y;
								}
								else
								{
									m.X = p2.X;
									m.Y = (p2.Y + p3.Y) / 2.0f;
								}

								linkPoints[id + 1] = m;

								m = linkPoints[id - 2];

								if (options.DisplayMode == FlowDirection.Forward)
								{
									m.X = p1.X;
									m.Y = (p2.Y + p1.Y) / 2.0f;
								}
								else
								{
									m.X = (p2.X + p1.X) / 2.0f;
									m.Y = p1.Y;
								}

								linkPoints[id - 2] = m;

								m = linkPoints[id + 2];

								if (options.DisplayMode == FlowDirection.Forward)
								{
									m.X = p3.X;
									m.Y = (p2.Y + p3.Y) / 2.0f;
								}
								else
								{
									m.X = (p2.X + p3.X) / 2.0f;
									m.Y = p3.Y;
								}

								linkPoints[id + 2] = m;
							}
						}
					}
				}

				// This pass assumes exactly three points per segment, which holds only when no
				// bends were dropped as duplicates.
				for (int i = 1; i < bends.Count - 1; ++i)
				{
					int o = i * 3;
					Point p1 = linkPoints[o - 3];
					Point p2 = linkPoints[o];
					Point p3 = linkPoints[o + 3];

					if (options.DisplayMode == FlowDirection.Forward ?
						(p2.Y - p1.Y) * (p2.Y - p3.Y) < 0 :
						(p2.X - p1.X) * (p2.X - p3.X) < 0)
					{
						// Where the path keeps going in one direction through a bend, the bend
						// moves to the centre of its neighbours, which smooths the corner.
						linkPoints[o] = Center(linkPoints[o - 1], linkPoints[o + 1]);
					}
				}
			}

			// Marking the link dirty after replacing its points lets it be redrawn with the new
			// route.
			linkInfo.Points.Clear();
			linkInfo.Points.AddRange(linkPoints);
			linkInfo.Dirty = true;
		}

		return true;
	}

	static Point Center(Point a, Point b)
	{
		return new Point(
			(a.X + b.X) / 2.0f, 
			(a.Y + b.Y) / 2.0f);
	}
}
