/*
 * Computes grid coordinates for each vertex of a graph and a polyline of grid points for its
 * edges. The constructor works on a planarized copy: it makes the copy biconnected, splits
 * vertices down to degree four, orients it as an st-graph, joins edges into chains and builds a
 * ConstrainedVisibility from them, then reads vertex and edge points off the resulting segments.
 * It then merges the split vertices back with MergePaths, removes the helper edges and maps the
 * results onto the input graph's own vertices and edges. MergePaths reads and rewrites the shared
 * edgePoints map, so it has to run after the per-edge paths exist and before the maps are
 * translated back.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	/// <summary>
	///  Represents an embedding of a graph in a
	///  grid.
	/// </summary>
	public class OrthogonalDrawing
	{
		protected Dictionary<Vertex, Point> vertexPoints;

		protected Dictionary<Edge, List<Point>> edgePoints;

		protected DrawingGrid drawingGrid;

		protected OrthogonalDrawing ()
		{
		}

		/// <summary>
		///  Constructs an OrthogonalDrawing instance for
		///  a given graph.
		/// </summary>
		/// <param name="graph">The graph being drawn.</param>
		/// <param name="directed">
		///  Specifies whether the drawing is directed or
		///  undirected.
		/// </param>
		public OrthogonalDrawing (Graph graph, bool directed)
		{
			directed = false;

			// With no vertices or no edges, every vertex sits at the default Point (0, 0) and no
			// edge gets points.
			if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
			{
				vertexPoints = new Dictionary<Vertex, Point>();
				foreach (Vertex v in graph.Vertices)
					vertexPoints.Add(v, new Point());
				edgePoints = new Dictionary<Edge, List<Point>>();
				drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);
				return;
			}

			Dictionary<Edge, List<Edge>> planarizationMap = new Dictionary<Edge, List<Edge>>();

			Graph c = graph.Planarize(planarizationMap);
			foreach (Edge ce in c.Edges)
				ce.isFlagged = false;
			List<Edge> augmentedEdges = c.PlanarMakeBiconnected();
			Dictionary<Vertex, Graph> splitComponents = c.SplitToMaxDegree(4, c.GetPlanarEmbedding());
			c.SetItemIndices();

			List<Edge> reversedEdges = null;
			if (!directed)
				reversedEdges = c.ConvertToStGraph();

			Representation r = new Representation(c, true);

			Dictionary<Vertex, List<Edge>> edgePath = new Dictionary<Vertex, List<Edge>>();
			Dictionary<Edge, List<Edge>> rightMainEdges = new Dictionary<Edge, List<Edge>>();
			Dictionary<Edge, List<Edge>> leftMainEdges = new Dictionary<Edge, List<Edge>>();

			// find the two main edges through each vertex 

			for (int ti = 1; ti < c.Vertices.Count - 1; ti++)
			{
				int t = r.TopologicalSort[ti];
				Vertex v = c.Vertices[t];
				List<Edge> relevantEdges = new List<Edge>();

				switch (v.InEdges.Count)
				{
					case 1:
						relevantEdges.Add(v.InEdges[0]);
						relevantEdges.Add(r.GetOutMedian(v));
						break;
					case 2:
						relevantEdges.Add(r.LeftMostIncoming(v));
						relevantEdges.Add(r.RightMostOutgoing(v));
						break;
					case 3:
						relevantEdges.Add(r.GetInMedian(v));
						relevantEdges.Add(v.OutEdges[0]);
						break;
				}


				// edgePath gets its own copy of the pair, so joining chains below leaves it
				// unchanged. rightMainEdges is keyed by the pair's incoming edge and leftMainEdges
				// by its outgoing edge, and both share one list.
				edgePath[v] = new List<Edge>(relevantEdges);
				rightMainEdges[relevantEdges[0]] = relevantEdges;
				leftMainEdges[relevantEdges[1]] = relevantEdges;
			}


			foreach (Edge oe in c.Edges)
			{
				// An edge that is the outgoing edge of one pair and the incoming edge of another
				// links two chains. For example, [a,b] and [b,c] become [a,b,c]: the duplicate b
				// is dropped, and the merged list is re-keyed under a and c.
				if (leftMainEdges.ContainsKey(oe) && rightMainEdges.ContainsKey(oe))
				{
					List<Edge> leftPath = leftMainEdges[oe];
					List<Edge> rightPath = rightMainEdges[oe];
					leftPath.RemoveAt(leftPath.Count - 1);
					leftPath.AddRange(rightPath);
					rightMainEdges[leftPath[0]] = leftPath;
					leftMainEdges[leftPath[leftPath.Count - 1]] = leftPath;
				}
			}

			List<List<Edge>> paths = new List<List<Edge>>();
			foreach (KeyValuePair<Edge, List<Edge>> ele2 in leftMainEdges)
			{
				Edge startEdge = ele2.Key;
				List<Edge> path = ele2.Value;
				// Only the entry keyed by its chain's last edge is current, so each finished chain
				// is added exactly once.
				if (startEdge == path[path.Count - 1])
					paths.Add(path);
			}

			ConstrainedVisibility cv = new ConstrainedVisibility(c, paths);

			// compute co-ordinates
			vertexPoints = new Dictionary<Vertex, Point>();

			// for all vertices except s, t:
			foreach (Vertex u in c.Vertices)
				if (u != r.Sink && u != r.Source)
				{
					HSegment us = cv.VertexSegments[u];
					// x comes from the vertical segment of the vertex's first main edge, and y
					// from the vertex's own horizontal segment.
					Edge e1 = edgePath[u][0];
					VSegment e1s = cv.EdgeSegments[e1];
					Point firstPt = new Point((int)e1s.x, (int)us.y);
					vertexPoints[u] = firstPt;
				}


			Vertex s = r.Source;
			HSegment trSource = cv.VertexSegments[s];
			List<Edge> et = r.GetOutEdges(s);
			// Uses the middle out-edge; for example, with three out-edges it is index 1.
			Edge lmost = et[et.Count / 2];
			VSegment lmostS = cv.EdgeSegments[lmost];
			Point ssource = new Point((int)lmostS.x, (int)trSource.y);
			vertexPoints[s] = ssource;

			Vertex sink = r.Sink;
			HSegment brSink = cv.VertexSegments[sink];
			List<Edge> sb = r.GetInEdges(sink);
			Edge rmost = sb[sb.Count / 2];
			VSegment rmostS = cv.EdgeSegments[rmost];
			Point sSink = new Point((int)rmostS.x, (int)brSink.y);
			vertexPoints[sink] = sSink;


			edgePoints = new Dictionary<Edge, List<Point>>();

			foreach (Edge ge in c.Edges)
			{
				List<Point> thisPath = new List<Point>();
				VSegment egs = cv.EdgeSegments[ge];

				if (ge.Origin == s)
				{
					// The first of four source out-edges detours through row Y - 1 before turning
					// into its column. If it is also the first of four sink in-edges, it also
					// approaches the sink through row Y + 1.
					if (s.OutEdges.Count == 4 && ge == et[0])
					{
						thisPath.Add(vertexPoints[s]);
						thisPath.Add(new Point(thisPath[0].X, thisPath[0].Y - 1));
						thisPath.Add(new Point((int)egs.x, thisPath[0].Y - 1));
						if (ge.Destination == sink && sink.InEdges.Count == 4 && ge == sb[0])
						{
							thisPath.Add(new Point((int)egs.x, vertexPoints[ge.Destination].Y + 1));
							thisPath.Add(new Point(vertexPoints[ge.Destination].X, vertexPoints[ge.Destination].Y + 1));
						}
						else
						{
							thisPath.Add(new Point((int)egs.x, vertexPoints[ge.Destination].Y));
						}
						thisPath.Add(vertexPoints[ge.Destination]);
						edgePoints[ge] = thisPath;
						continue;
					}
				}
				if (ge.Destination == sink)
					if (sink.InEdges.Count == 4 && ge == sb[0])
					{
						thisPath.Add(vertexPoints[ge.Origin]);
						thisPath.Add(new Point((int)egs.x, thisPath[0].Y));
						thisPath.Add(new Point((int)egs.x, vertexPoints[sink].Y + 1));
						thisPath.Add(new Point(vertexPoints[sink].X, vertexPoints[sink].Y + 1));
						thisPath.Add(vertexPoints[sink]);
						edgePoints[ge] = thisPath;
						continue;
					}
				Vertex origin = ge.Origin;
				HSegment os = cv.VertexSegments[origin];
				Vertex dest = ge.Destination;
				HSegment ds = cv.VertexSegments[dest];


				// A general edge has four points: origin, a corner in its column at the origin's
				// row, a corner at the destination's row, and the destination.
				thisPath.Add(vertexPoints[origin]);
				thisPath.Add(new Point((int)egs.x, (int)os.y));
				thisPath.Add(new Point((int)egs.x, (int)ds.y));
				thisPath.Add(vertexPoints[dest]);

				edgePoints[ge] = thisPath;
			}

			if (!directed)
				foreach (Edge e in reversedEdges)
				{
					Edge ge = e;
					ge.Reverse();
					edgePoints[ge].Reverse();
				}

			foreach (KeyValuePair<Vertex, Graph> ele in splitComponents)
			{
				Vertex v = ele.Key;
				Graph di = ele.Value;
				// Covers indices 1 to Count - 1 once each. For example, with Count = 5 and mid =
				// 2, the first call visits 1 and 2 and the second visits 4 and 3.
				int mid = di.Vertices.Count / 2;
				MergePaths(v, di, 1, mid + 1, 1);
				MergePaths(v, di, di.Vertices.Count - 1, mid, -1);
			}

			foreach (KeyValuePair<Vertex, Graph> ele in splitComponents)
			{
				Graph g = ele.Value;
				foreach (Edge ge in g.Edges)
					c.RemoveEdge(ge);

				// Index 0 is skipped, so that vertex stays in c.
				for (int counter = 1; counter < g.Vertices.Count; counter++)
				{
					c.Vertices.Remove(g.Vertices[counter]);
				}
			}
			foreach (Edge ge in augmentedEdges)
				c.RemoveEdge(ge);

			Dictionary<Vertex, Point> dagPoints = vertexPoints;
			vertexPoints = new Dictionary<Vertex, Point>();
			// Each input vertex takes the point of its copy in c.
			foreach (Vertex iv in graph.Vertices)
				vertexPoints[iv] = dagPoints[c.vertexOrigToCopyMap[iv]];


			Dictionary<Edge, List<Point>> dagEPoints = edgePoints;
			edgePoints = new Dictionary<Edge, List<Point>>();
			foreach (Edge fe in graph.Edges)
			{
				// Only edges whose copy still has points are carried over. Planarized edges are
				// then set to the joined points of their pieces.
				if (dagEPoints.ContainsKey(c.edgeOrigToCopyMap[fe]))
					edgePoints[fe] = dagEPoints[c.edgeOrigToCopyMap[fe]];
			}
			foreach (KeyValuePair<Edge, List<Edge>> epe in planarizationMap)
				edgePoints[epe.Key] = CollectEdgePoints(epe.Value, dagEPoints);

			drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);
		}

		/// <summary>
		/// Walks the split chain from v, collecting in p the points of each linking edge, oriented
		/// from previousVertex toward newV. Each unflagged edge at newV is then reattached to v.
		/// Its points are either prefixed with p or followed by p reversed, so the polyline ends at
		/// v's point.
		/// </summary>
		protected void MergePaths(Vertex v, Graph c, int rs, int re, int step)
		{
			List<Point> p = new List<Point>();
			Vertex previousVertex = v;
			for (int di = rs; di != re; di += step)
			{
				Vertex newV = c.Vertices[di];
				// retrieve the point sequence for this v edge
				foreach (Edge ge in newV.Edges)
				{
					if (ge.Origin == previousVertex)
					{
						p.AddRange(edgePoints[ge]);
						break;
					}
					else if (ge.Destination == previousVertex)
					{
						// Reverses only the range just appended, so those points run from
						// previousVertex to newV.
						int prevCount = p.Count;
						p.AddRange(edgePoints[ge]);
						p.Reverse(prevCount, edgePoints[ge].Count);
						break;
					}
				}

				// the other edges are incident only with newV
				List<Edge> other = new List<Edge>(2);
				foreach (Edge ge in newV.Edges)
					if (!ge.isFlagged)
						other.Add(ge);

				foreach (Edge ge in other)
				{
					if (ge.Origin == newV)
					{
						ge.ChangeOrigin(v);
						List<Point> newList = new List<Point>(p);
						newList.AddRange(edgePoints[ge]);
						edgePoints[ge] = newList;
					}
					else if (ge.Destination == newV)
					{
						ge.ChangeDestination(v);
						// Extends the existing list in place. The reversed p runs from newV's side
						// back to v.
						List<Point> lv = edgePoints[ge];
						int prevCount = lv.Count;
						lv.AddRange(p);
						lv.Reverse(prevCount, p.Count);
					}
				}
				previousVertex = newV;
			}
		}

		/// <summary>
		/// Concatenates the pieces in list order, so a point shared by consecutive pieces appears
		/// twice. A piece missing from edgePoints makes the indexer throw KeyNotFoundException.
		/// </summary>
		internal static List<Point> CollectEdgePoints(List<Edge> edgeList, Dictionary<Edge, List<Point>> edgePoints)
		{
			List<Point> fullPathPoints = new List<Point>();
			foreach (Edge edge in edgeList)
			{
				fullPathPoints.AddRange(edgePoints[edge]);
			}
			return fullPathPoints;
		}

		/// <summary>
		///  Returns the locations of the vertices on the grid.
		/// </summary>
		public Dictionary<Vertex, Point> VertexPoints
		{
			get { return vertexPoints; }
		}

		/// <summary>
		///  Returns the grid points the edges are passing through.
		/// </summary>
		public Dictionary<Edge, List<Point>> EdgePoints
		{
			get { return edgePoints; }
		}

		/// <summary>
		///  Returns the map that contains the elements 
		///  present in the drawing and their locations
		///  in the grid.
		/// </summary>
		public DrawingGrid DrawingGrid
		{
			get { return drawingGrid; }
		}
	}
}
