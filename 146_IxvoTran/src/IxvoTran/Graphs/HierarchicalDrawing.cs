using System;
using System.Collections.Generic;
using System.Linq;
using Layout;

namespace IxvoTran.Graphs
{
	//
	// Construct a straight-line upward drawing of a layered graph
	//
	public class HierarchicalDrawing
	{
		/// <summary>
		/// Filled by the constructors and exposed through VertexPoints; it maps each vertex to its
		/// computed position.
		/// </summary>
		private readonly Dictionary<Vertex, PointD> vertexPoints =
			new Dictionary<Vertex, PointD>();

		public HierarchicalDrawing(Graph graph, double levelDistance)
		{
			// Layers are normalized before embedding so that Layers[0] and the last layer hold the
			// source and sink candidates read below.
			graph.NormalizeLayers();
			HierarchicalEmbedding embedding = 
				graph.GetLevelPlanarEmbedding(true, null);

			graph.EliminateIntermediateSourcesAndSinks(embedding, null);

			// if there's more than one source, add a universal source
			List<Vertex> sourceLayer = embedding.Layers[0];
			// Only a source layer with several vertices gets a universal source. It sits at layer
			// -1, one level below every existing source, and has an edge to each of them.
			if (sourceLayer.Count > 1){
				Vertex univSource = new Vertex();
				univSource.layer = -1;
				graph.Vertices.Add(univSource);
				foreach (Vertex v in sourceLayer)
				{
					graph.AddEdge(univSource, v);
				}
			}

			// if there's more than one sink, add a universal sink
			List<Vertex> sinkLayer = embedding.Layers[embedding.Layers.Count - 1];
			if (sinkLayer.Count > 1){
				Vertex univSink = new Vertex();
				// Layers.Count is one level above the top layer, so the universal sink lies above
				// every former sink.
				univSink.layer = embedding.Layers.Count;
				graph.Vertices.Add(univSink);
				foreach (Vertex v in sinkLayer)
				{
					graph.AddEdge(v, univSink);
				}
			}

			// if the whole graph is connected and biconnected
			// then no decomposition in biconnected components occurs
			List<Graph> biconnComps = 
				new List<Graph>(graph.GetBiconnectedComponents(true));
			// sort biconnected components for the method of growing
			biconnComps.Sort(new GraphLayerComparer());

			// Component 0 is placed as drawn. Every later component is shifted onto a vertex that
			// an earlier component has already placed, so the sort order above must put parents
			// first.
			int compIndex = 0;
            foreach (Graph component in biconnComps)
            {
				component.NormalizeLayers();
				HierarchicalEmbedding compEmbed = 
					component.GetLevelPlanarEmbedding(false, null);

				// When Triangulate reports a vertex added at the left, the component drawing is at
				// twice the scale, and its coordinates are halved below.
				bool leftLayerEmbedded = component.Triangulate(compEmbed);
				HierarchicalDrawing compDrawing = 
					new HierarchicalDrawing(compEmbed, levelDistance, component);

				// adjust to parent
				double dx = 0, dy = 0;
				if (compIndex > 0){
					Vertex firstVertexInLayer = compEmbed.Layers[0][0];
					Vertex parentVertex = component.vertexCopyToOrigMap[firstVertexInLayer];

					PointD point = compDrawing.VertexPoints[firstVertexInLayer];

					// adjust for the triangulated vertex at left
					if (leftLayerEmbedded){
						// This halving must match the one applied to the other vertices, so the
						// anchor and the rest use the same scale.
						point.X /= 2;
						point.Y /= 2;
					}

					PointD parentOrigPoint = vertexPoints[parentVertex];
					// For example, parent at (10,20) and anchor at (4,6) give a shift of dx=6,
					// dy=14.
					dx = parentOrigPoint.X - point.X;
					dy = parentOrigPoint.Y - point.Y;
				}

				foreach (Vertex v in component.Vertices)
				{
					// Only vertices that map to an original vertex are copied out. Vertices added
					// while building the component get no position.
					if (component.vertexCopyToOrigMap.ContainsKey(v)){
						Vertex origVertex = component.vertexCopyToOrigMap[v];

						PointD p = compDrawing.VertexPoints[v];
						// adjust for the triangulated vertex at left
						if (leftLayerEmbedded){
							p.X /= 2;
							p.Y /= 2;
						}

						vertexPoints[origVertex] = new PointD(dx + p.X, dy + p.Y);
					}
				}

				++compIndex;
			}
		}

		//
		// Build drawing of a triconnected component
		//
		public HierarchicalDrawing(
			HierarchicalEmbedding embedding, 
			double levelDistance,
			Graph component)
		{
			vertexPoints = new Dictionary<Vertex, PointD>();

			// special case where the biconnected component has fewer than 3 vertices
			if (component.Vertices.Count < 3)
            {
                foreach (var vertex in component.Vertices)
                {
                    vertexPoints[vertex] = new PointD(0, vertex.layer * levelDistance);
                }
                return;
            }

			// 0. Treat planar hierarchy
			EdgePair treatedHier = new EdgePair();
			List<List<Vertex>> layers = embedding.Layers;
            var sourceVertex = layers[0][0];
            treatedHier.leftVertices.Add(sourceVertex);
			// The left boundary follows each vertex's first out-edge up to the top layer. This
			// relies on every lower vertex having at least one out-edge.
			do
            {
                var leftEdge = sourceVertex.OutEdges[0];
				treatedHier.leftSourcePath.Add(leftEdge);
				treatedHier.leftVertices.Add(leftEdge.Destination);
				sourceVertex = leftEdge.Destination;
			}while (sourceVertex.layer != layers.Count-1);

			sourceVertex = layers[0][0];
			treatedHier.rightVertices.Add(sourceVertex);
			do
            {
                // The right boundary follows the last out-edge instead.
                var rightEdge = sourceVertex.OutEdges[sourceVertex.OutEdges.Count-1];
				treatedHier.rightSourcePath.Add(rightEdge);
				treatedHier.rightVertices.Add(rightEdge.Destination);
				sourceVertex = rightEdge.Destination;
			}while (sourceVertex.layer != layers.Count-1);

			// --- draw source and sink explicitly
			// find left and right paths
			int numLayers = layers.Count-1;
			// Half the total height serves as a radius, so both boundary paths lie on a circle.
			// With 2 layers above the source and levelDistance 10, the radius is 10, and a left
			// vertex on layer 1 gets (-10,10). The source lands at (0,0) and the sink at (0,20)
			// from both loops.
			double totalHeight = numLayers * levelDistance / 2;

			// init source and sink points
			foreach (Vertex v in treatedHier.leftVertices)
			{
				double sv = (v.layer * levelDistance) - totalHeight;
				double sx = -Math.Sqrt(totalHeight*totalHeight - sv*sv);
				vertexPoints[v] = new PointD(sx, sv + totalHeight);
			}

			foreach (Vertex v in treatedHier.rightVertices)
			{
				double sv = (v.layer * levelDistance) - totalHeight;
				double sx = Math.Sqrt(totalHeight*totalHeight - sv*sv);
				vertexPoints[v] = new PointD(sx, sv + totalHeight);
			}

			// now determine crossing-free edges between the paths
			// find all triconnected and separating pairs in the graph
			if (treatedHier.Grow()){
				return;
			}

			Queue<EdgePair> queue = new Queue<EdgePair>();
			queue.Enqueue(treatedHier);

			// Tracks which side was used last, so searches alternate between left and right.
			bool left = false;
			while (queue.Count > 0)
			{
				EdgePair td = queue.Dequeue();

				// left first after grow
				Vertex z;
				Vertex h1;
				Vertex h2;
				if (!left){
					z = td.FindTcVertexLeft(vertexPoints);
					if (z != null){
						left = true;
						h1 = z.InEdges[0].Origin;
						h2 = z.OutEdges[0].Destination;
					}else{
						left = false;
						z = td.FindTcVertexRight(vertexPoints);
						h1 = z.InEdges[z.InEdges.Count-1].Origin;
						h2 = z.OutEdges[z.OutEdges.Count-1].Destination;
					}
				}else{
					z = td.FindTcVertexRight(vertexPoints);
					if (z != null){
						left = false;
						h1 = z.InEdges[z.InEdges.Count-1].Origin;
						h2 = z.OutEdges[z.OutEdges.Count-1].Destination;
					}else{
						left = true;
						z = td.FindTcVertexLeft(vertexPoints);
						h1 = z.InEdges[0].Origin;
						h2 = z.OutEdges[0].Destination;
					}
				}

				Set<Vertex> nodes = td.GetNodes();
				Set<Edge> edgePool = td.GetEdges();
				EdgePair[] resHiers;

				// find a separating edge if a triconnected edge cannot be found
				if (nodes.Contains(h1) && nodes.Contains(h2)){
					Edge separatingEdge = null;
					Edge commonEdge = z.GetCommonEdge(h1);
					if (!edgePool.Contains(commonEdge)){
						separatingEdge = commonEdge;
					}else{
						commonEdge = z.GetCommonEdge(h2);
						if (!edgePool.Contains(commonEdge)){
							separatingEdge = commonEdge;
						}

						if (separatingEdge == null){
							// no edges between z and h1 or h2, take the edge connecting h1 and h2
							separatingEdge = h1.GetCommonEdge(h2);
						}
					}

					resHiers = td.SplitByEdge(separatingEdge);
				}else{
					Vertex p;

					// choose p
					if (nodes.Contains(h1))
						p = h2;
					else
						p = h1;

					// build path at left. look for the edge up in left path of z
					List<Edge> leftPath = new List<Edge>();
					Vertex u = p;
					// Walks upward until it reaches a vertex of the region.
					do
                    {
                        Edge leftEdge = u.HighestUpEdge();
						u = leftEdge.Destination;
						leftPath.Add(leftEdge);
					} while (!nodes.Contains(u));

					// down at right path
					List<Edge> rightPath = new List<Edge>();
					u = p;
					// Walks downward the same way, building the path in bottom-to-top order.
					do
                    {
                        Edge rightEdge = u.LowestDownEdge();
						u = rightEdge.Origin;
						rightPath.Insert(0, rightEdge);
                    } while (!nodes.Contains(u));

					// compute h and point
					PointD leftVertexPoint = vertexPoints[z];
					Vertex leftHigh = rightPath[0].Origin;

					PointD leftHighPoint = vertexPoints[leftHigh];
					Vertex rightLow = leftPath[leftPath.Count - 1].Destination;
					
					PointD rightLowPoint = vertexPoints[rightLow];

					// average of using two lines connecting left most
					// and right most vertices in the paths
					double d = p.layer * levelDistance;
					double h;
					// h averages the x values at height d on two lines through already placed
					// vertices.
					if (p.layer < z.layer){
						h = (ComputeCoordinate(d, leftHighPoint, rightLowPoint) + 
							ComputeCoordinate(d, leftHighPoint, leftVertexPoint)) / 2;
					}else{
						h = (ComputeCoordinate(d, leftHighPoint, rightLowPoint) + 
							ComputeCoordinate(d, leftVertexPoint, rightLowPoint)) / 2;
					}

					PointD newPoint = new PointD(h, d);
					vertexPoints[p] = newPoint;

					// compute left edges
					double deltaLeft = (vertexPoints[p].X - leftHighPoint.X) / (p.layer - leftHigh.layer);

					foreach (Edge e in rightPath){
						if (!vertexPoints.ContainsKey(e.Origin))
							vertexPoints[e.Origin] = new PointD(
								vertexPoints[leftHigh].X + deltaLeft * (e.Origin.layer - leftHigh.layer),
								e.Origin.layer * levelDistance);            
					}

					// compute right edges
					double deltaRight = (rightLowPoint.X - vertexPoints[p].X) / (rightLow.layer - p.layer);
					foreach (Edge e in leftPath){
						if (!vertexPoints.ContainsKey(e.Destination))
							vertexPoints[e.Destination] = new PointD(
								vertexPoints[p].X + deltaRight * (e.Destination.layer - p.layer),
								e.Destination.layer * levelDistance); 
					}

					resHiers = left ?
						td.SplitToLeftRight(z, p, leftPath, rightPath) :
						td.SplitToRightLeft(z, p, leftPath, rightPath);
				}

				// Parts that cannot grow are queued for further splitting.
				foreach (EdgePair th in resHiers)
				{
					if (!th.Grow()){
						queue.Enqueue(th);
					}
				}
			}
		}

		/// <summary>
		/// Returns the x at height y on the line through p1 and p2. For (0,0) and (2,4), a=2 and
		/// b=0, so y=2 gives x=1.
		/// </summary>
		private static double ComputeCoordinate(double y, PointD p1, PointD p2)
		{
			// special case when line is vertical
			if (p1.X == p2.X) return p1.X;

			// if y = ax + b
			double a = (p2.Y - p1.Y) / (p2.X - p1.X);
			double b = p2.Y - (a * p2.X);
			
			return (y - b) / a;            
		}

		public Dictionary<Vertex, PointD> VertexPoints
		{
			get { return vertexPoints; }
		}
	}

}
