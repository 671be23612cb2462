using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	/// Represents a layout of an undirected graph with points for all vertices,
	/// edges and bends.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The <see cref="OrthogonalDrawing"/> provides read-only
	/// access to the positions of the vertices, edges and bends returned by the layout
	/// algorithm.
	/// </para>
	/// 	<para>
	/// 	Orthogonal drawings use orthogonal polylines to represent edges. Such polylines
	/// alternate horizontal and vertical line-
	/// segments.</para>
	/// </remarks>
	public class OrthogonalDrawing
	{
		// Fields initialized by child classes
		protected Dictionary<Vertex, Point> vertexPoints;
		/// <summary>
		/// Each edge maps to an ordered polyline of grid points from origin to destination.
		/// </summary>
		protected Dictionary<Edge, List<Point>> edgePoints;
		protected DrawingGrid drawingGrid;

		/// <summary>
		/// Initializes an instance of the <see cref="OrthogonalDrawing"/> class.
		/// </summary>
		/// <remarks>
		/// This constructor can be called only from subclasses.
		/// </remarks>
		protected OrthogonalDrawing() { }

		/// <summary>
		/// Initializes an instance of the <see cref="OrthogonalDrawing"/> class.
		/// </summary>
		/// <param name="graph">The graph to layout.</param>
		/// <param name="directed">Ignored; the graph is always layed out as undirected.</param>
		public OrthogonalDrawing(Graph graph, bool directed)
		{
			// the layout is always computed for an undirected graph
			directed = false;

			// A graph with no vertices or no edges skips layout; every vertex is placed at the
			// origin with no edge paths.
			if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, Point>();
				foreach (Vertex vertex in graph.Vertices)
					vertexPoints.Add(vertex, new Point());

				edgePoints = new Dictionary<Edge, List<Point>>();
				drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);
				return;
			}

			// Planarize the graph
			Dictionary<Edge, List<Edge>> planarizationEdges = new Dictionary<Edge, List<Edge>>();
			// Edges that cross are recorded in planarizationEdges as chains of planar edges, so
			// they can be joined back at the end.
			Graph planar = graph.Planarize(planarizationEdges);

			// Clear the dummy edge flag
			foreach (Edge e in planar.Edges)
				e.dummyEdge = false;

			// Make the graph biconnected
			// To make the graph biconnected we have to add edges.
			// Retain them in a collection so we can remove them later,
			// after obtaining a valid layout.
			List<Edge> biconnectionEdges = planar.PlanarMakeBiconnected();

			// Split vertices to max degree 4
			Dictionary<Vertex, Graph> splits = planar.SplitToMaxDegree(4, planar.GetPlanarEmbedding());

			// Cache vertex indicies for faster access
			planar.SetItemIndices();

			// Convert to st-graph
			List<Edge> directionEdges = null;
			// directed is always false at this point, so the graph is always converted to an
			// st-graph.
			if (!directed)
			{
				directionEdges = planar.ConvertToStGraph();
			}

			// We are now ready to layout edges. To do so we first
			// need to obtain a compound graph, because we need a kind
			// of knowledge of edges as branches
			Representation graphCompound = new Representation(planar, true);
			Dictionary<Vertex, List<Edge>> outEdges = new Dictionary<Vertex, List<Edge>>();
			Dictionary<Edge, List<Edge>> incomingEdges = new Dictionary<Edge, List<Edge>>();
			Dictionary<Edge, List<Edge>> outgoingEdges = new Dictionary<Edge, List<Edge>>();

			// Indices 0 and Count - 1 of the topological order are skipped; they are placed below
			// as source and sink.
			for (int i = 1; i < (planar.Vertices.Count - 1); i++)
			{
				int next = graphCompound.TopologicalSort[i];
				Vertex v = planar.Vertices[next];
				List<Edge> edges = new List<Edge>();
				// After splitting, each vertex has degree at most 4, so it has one to three
				// in-edges. Each case chooses the edge pair that passes straight through.
				switch (v.InEdges.Count)
				{
					case 1:
						edges.Add(v.InEdges[0]);
						edges.Add(graphCompound.GetOutMedian(v));
						break;
					case 2:
						edges.Add(graphCompound.LeftMostIncoming(v));
						edges.Add(graphCompound.RightMostOutgoing(v));
						break;
					case 3:
						edges.Add(graphCompound.GetInMedian(v));
						edges.Add(v.OutEdges[0]);
						break;
				}

				// Two edge paths will be singleton and will have to be updated with
				// virtual edges when path grouping is done.
				outEdges[v] = new List<Edge>(edges);
				// Each pair is stored under both its first and its last edge so paths can be
				// joined end to end.
				incomingEdges[edges[0]] = edges;
				outgoingEdges[edges[1]] = edges;
			}

			foreach (Edge e in planar.Edges)
			{
				// An edge that ends one path and starts another joins the two; the merged list is
				// stored under its new first and last edges.
				if (outgoingEdges.ContainsKey(e) && incomingEdges.ContainsKey(e))
				{
					List<Edge> inPath = outgoingEdges[e];
					List<Edge> outPath = incomingEdges[e];

					// remove last edge form inPath, which is e, and add all edges from
					// outPath
					inPath.RemoveAt(inPath.Count - 1);
					inPath.AddRange(outPath);

					incomingEdges[inPath[0]] = inPath;
					outgoingEdges[inPath[inPath.Count - 1]] = inPath;
				}
			}

			// Compile a list of all joint paths
			List<List<Edge>> matchingEdges = new List<List<Edge>>();
			foreach (KeyValuePair<Edge, List<Edge>> pair in outgoingEdges)
			{
				Edge curEdge = pair.Key;
				List<Edge> path = pair.Value;

				// Only entries whose key is the last edge of the path are kept, so each merged
				// path is collected once.
				if (curEdge == path[path.Count - 1])
				{
					matchingEdges.Add(path);
				}
			}

			ConstrainedVisibility cv = new ConstrainedVisibility(planar, matchingEdges);

			vertexPoints = new Dictionary<Vertex, Point>();
			foreach (Vertex v in planar.Vertices)
			{
				if (v != graphCompound.Sink && v != graphCompound.Source)
				{
					HSegment vSeg = cv.VertexSegments[v];
					Edge firstOut = outEdges[v][0];
					VSegment eSeg = cv.EdgeSegments[firstOut];

					// A vertex sits where its horizontal segment meets the vertical segment of its
					// first chosen out-edge.
					Point newPoint = new Point((int)eSeg.x, (int)vSeg.y);
					vertexPoints[v] = newPoint;
				}
			}

			Vertex graphSource = graphCompound.Source;
			Vertex graphSink = graphCompound.Sink;
			HSegment srcSeg = cv.VertexSegments[graphSource];
			List<Edge> sourceOutEdges = graphCompound.GetOutEdges(graphSource);
			// Source and sink are aligned with the middle edge, e.g. the edge at index 2 of 4
			// out-edges.
			Edge srcEdge = sourceOutEdges[sourceOutEdges.Count / 2];
			VSegment srcnext = cv.EdgeSegments[srcEdge];
			Point srcpoint = new Point((int)srcnext.x, (int)srcSeg.y);
			vertexPoints[graphSource] = srcpoint;

			HSegment snkSeg = cv.VertexSegments[graphSink];
			List<Edge> sinkInEdges = graphCompound.GetInEdges(graphSink);
			Edge snkEdge = sinkInEdges[sinkInEdges.Count / 2];
			VSegment snknext = cv.EdgeSegments[snkEdge];
			Point snkpoint = new Point((int)snknext.x, (int)snkSeg.y);
			vertexPoints[graphSink] = snkpoint;

			edgePoints = new Dictionary<Edge, List<Point>>();
			foreach (Edge e in planar.Edges)
			{
				List<Point> edgePath = new List<Point>();
				VSegment segment = cv.EdgeSegments[e];
				// With four edges at the source, the first one leaves the vertex and turns
				// sideways one row above it, so it does not overlap the straight edges.
				if (e.Origin == graphSource && graphSource.OutEdges.Count == 4 &&
				    e == sourceOutEdges[0])
				{
					edgePath.Add(vertexPoints[graphSource]);
					edgePath.Add(new Point(edgePath[0].X, edgePath[0].Y - 1));
					edgePath.Add(new Point((int)segment.x, edgePath[0].Y - 1));
					if (e.Destination == graphSink && graphSink.InEdges.Count == 4 && e == sinkInEdges[0])
					{
						edgePath.Add(new Point((int)segment.x, vertexPoints[e.Destination].Y + 1));
						edgePath.Add(new Point(vertexPoints[e.Destination].X, vertexPoints[e.Destination].Y + 1));
					}
					else
					{
						edgePath.Add(new Point((int)segment.x, vertexPoints[e.Destination].Y));
					}
					edgePath.Add(vertexPoints[e.Destination]);
					edgePoints[e] = edgePath;
				}
				else if (e.Destination == graphSink && graphSink.InEdges.Count == 4 &&
				         e == sinkInEdges[0])
				{
					edgePath.Add(vertexPoints[e.Origin]);
					edgePath.Add(new Point((int)segment.x, edgePath[0].Y));
					edgePath.Add(new Point((int)segment.x, vertexPoints[graphSink].Y + 1));
					edgePath.Add(new Point(vertexPoints[graphSink].X, vertexPoints[graphSink].Y + 1));
					edgePath.Add(vertexPoints[graphSink]);
					edgePoints[e] = edgePath;
				}
				else
				{
					Vertex origin = e.Origin;
					HSegment originSeg = cv.VertexSegments[origin];

					Vertex dest = e.Destination;
					HSegment destSeg = cv.VertexSegments[dest];

					edgePath.Add(vertexPoints[origin]);
					// An ordinary edge uses four points: origin, bends on both vertex rows at its
					// vertical segment, and destination.
					edgePath.Add(new Point((int)segment.x, (int)originSeg.y));
					edgePath.Add(new Point((int)segment.x, (int)destSeg.y));
					edgePath.Add(vertexPoints[dest]);
					edgePoints[e] = edgePath;
				}
			}

			// Convert back to directed edges
			if (!directed)
			{
				// Reversing both the edge and its point list restores the original direction while
				// keeping the path valid.
				foreach (Edge e in directionEdges)
				{
					e.Reverse();
					edgePoints[e].Reverse();
				}
			}

			// Reconstruct high-degree vertices from their splits
			foreach (KeyValuePair<Vertex, Graph> pair in splits)
			{
				Vertex high = pair.Key;
				Graph split = pair.Value;

				// Splits are merged from both ends toward the middle so the paths run out from the
				// original high-degree vertex.
				int mid = split.Vertices.Count / 2;

				// Copy vertices over.
				MergePaths(high, split, 1, mid + 1, 1);
				MergePaths(high, split, split.Vertices.Count - 1, mid, -1);
			}

			// Remove copies and temporary edges
			foreach (KeyValuePair<Vertex, Graph> pair in splits)
			{
				Graph split = pair.Value;

				// Remove all edges first
				foreach (Edge e in split.Edges)
					planar.RemoveEdge(e);

				// Remove copies
				for (int i = 1; i < split.Vertices.Count; ++i)
					planar.Vertices.Remove(split.Vertices[i]);
			}

			// Remove biconnecting edges
			foreach (Edge e in biconnectionEdges)
				planar.RemoveEdge(e);

			// The planar graph now has a drawing associated with it,
			// Point map translates the map from the planar graph back to
			// the user graph. All vertices still have valid positions,
			// so it is just a simple copy action. The edges, on the other
			// hand, are another story.

			// Copy vertex points over
			Dictionary<Vertex, Point> tmp = vertexPoints;
			vertexPoints = new Dictionary<Vertex, Point>();
			foreach (Vertex v in graph.Vertices)
			{
				vertexPoints[v] = tmp[planar.vertexOrigToCopyMap[v]];
			}

			// Copy edge points over
			Dictionary<Edge, List<Point>> edgeTmp = edgePoints;
			edgePoints = new Dictionary<Edge, List<Point>>();
			foreach (Edge e in graph.Edges)
			{
				// Edges with no drawn path in the planar copy get no entry here.
				if (edgeTmp.ContainsKey(planar.edgeOrigToCopyMap[e]))
					edgePoints[e] = edgeTmp[planar.edgeOrigToCopyMap[e]];
			}

			// Make sure edges added to planarize are there
			foreach (KeyValuePair<Edge, List<Edge>> pair in planarizationEdges)
			{
				// Each edge split during planarization gets the concatenated points of its
				// segments.
				edgePoints[pair.Key] = ConcatEdgePoints(pair.Value, edgeTmp);	// that are non-planar
			}

			drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);
		}

		/// <summary>
		/// Sets the positions of edge points in split paths to accomplish
		/// unifying them into the vertex v. This method adds the point obtained from split to edge path, taking into consideration
		/// incidence of edge with the split.
		/// </summary>
		/// <param name="v">A high degree vertex.</param>
		/// <param name="c">A high-degree split from v.</param>
		/// <param name="rs">Vertex index of the start of the split.</param>
		/// <param name="re">Vertex index of the end of the split.</param>
		/// <param name="step">Vertex index increment step.</param>
		protected void MergePaths(Vertex v, Graph c, int rs, int re, int step)
		{
			List<Point> path = new List<Point>();
			Vertex stepOne = v;
			for (int i = rs; i != re; i += step)
			{
				Vertex split = c.Vertices[i];
				foreach (Edge e in split.Edges)
				{
					if (e.Origin == stepOne)
					{
						path.AddRange(edgePoints[e]);
						break;
					}
					else if (e.Destination == stepOne)
					{
						// A path walked against its direction is added and then reversed in place,
						// so points stay in walking order.
						int index = path.Count;
						path.AddRange(edgePoints[e]);
						path.Reverse(index, edgePoints[e].Count);
						break;
					}
				}

				// Seek for non-dummy edges and attach them directly
				List<Edge> realEdges = new List<Edge>(2);
				foreach (Edge e in split.Edges)
				{
					if (!e.dummyEdge)
						realEdges.Add(e);
				}

				foreach (Edge e in realEdges)
				{
					// Set origin or destination to high-degree vertex
					if (e.Origin == split)
					{
						// A real edge is moved onto the high-degree vertex, and the path through
						// the split chain is added to its points.
						e.ChangeOrigin(v);

						List<Point> pts = new List<Point>(path);
						pts.AddRange(edgePoints[e]);
						edgePoints[e] = pts;
					}
					else if (e.Destination == split)
					{
						e.ChangeDestination(v);

						List<Point> pts = edgePoints[e];
						int index = pts.Count;
						pts.AddRange(path);
						pts.Reverse(index, path.Count);
					}
				}

				stepOne = split;
			}
		}

		// Convert from list of Edges to Point list
		internal static List<Point> ConcatEdgePoints(List<Edge> join, Dictionary<Edge, List<Point>> edgeTmp)
		{
			List<Point> result = new List<Point>();
			foreach (Edge e in join)
			{
				result.AddRange(edgeTmp[e]);
			}

			return result;
		}

		/// <summary>
		/// Gets the layout vertex coordinates. The points are grid
		/// coordinates to be used by a layout visualizer.
		/// </summary>
		/// <value>The layout coordinates of vertices.</value>
		public Dictionary<Vertex, Point> VertexPoints
		{
			get
			{
				return vertexPoints;
			}
		}

		/// <summary>
		/// Gets the coordinates of edge-points in layout. The points are
		/// grid coordinates to by used by a layout visualizer.
		/// </summary>
		/// <value>The layout coordinates of edges.</value>
		public Dictionary<Edge, List<Point>> EdgePoints
		{
			get
			{
				return edgePoints;
			}
		}

		/// <summary>
		/// Gets the underlying grid.
		/// </summary>
		/// <value>The underlying grid.</value>
		public DrawingGrid DrawingGrid
		{
			get
			{
				return drawingGrid;
			}
		}

	}
}
