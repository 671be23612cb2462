/*
 * Models a region of a layered graph as two margins: a left and a right path of edges that share a
 * first vertex (the source) and a last vertex (the sink). Each margin is kept as an edge list plus
 * a vertex list. The two-edge constructor traces the margins from a pair of edges leaving one
 * vertex, using the order of each vertex's in- and out-edge lists. Split, SplitLeft and SplitRight
 * build new faces from sublists of the margins and then call calculateVertexList to derive their
 * vertex lists. Sublists are picked by vertex layer in getEdgesBetween, so margins are assumed to
 * rise in layer from source to sink. Other members test for a three-edge face, find a
 * non-collinear vertex in an embedding, gather vertices and edges, and convert the face to a
 * closed Face.
 */
using System;
using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Represents a face bounded by a left and a right margin
	/// that run from a common source to a common sink.
	/// </summary>
	internal class SourceSinkFace
	{
		/// <summary>
		/// Constructs an empty face.
		/// </summary>
		public SourceSinkFace()
		{
		}

		/// <summary>
		/// Constructor. Constructs vertex and edge lists using walks that
		/// start with the specified edges and contain them.
		/// </summary>
		/// <param name="lEdge">An edge to start a left-walk.</param>
		/// <param name="rEdge">An edge to start a right-walk.</param>
		/// <exception cref="ArgumentException">
		/// Thrown when the edges have different origins.
		/// </exception>
		public SourceSinkFace(IxvoTran.Graphs.Edge lEdge, IxvoTran.Graphs.Edge rEdge)
		{
			IxvoTran.Graphs.Vertex vertex = lEdge.Origin;
			// Both margins must start at one vertex, or Source and Sink would disagree.
			if (vertex != rEdge.Origin)
				throw new ArgumentException("Arguments must have the same origin.");

            // The shared origin is recorded in both vertex lists, so index 0 of each margin is the
            // source.
            LeftVertices.Add(vertex);
            RightVertices.Add(vertex);

			bool leftWalking;
			do
			{
                LeftEdges.Add(lEdge);

				IxvoTran.Graphs.Vertex current = lEdge.Destination;
                LeftVertices.Add(current);

				// The left walk continues only while the edge just taken is the last in-edge of
				// its destination. It then takes that vertex's last out-edge. It stops at the
				// first vertex where another in-edge follows, and that vertex becomes the sink.
				// Example: with s→a, where a.InEdges is [x→a, s→a], index 1 equals Count - 1, so
				// the walk continues with a's last out-edge a→t. If t.InEdges is [a→t, b→t], index
				// 0 is not 1, so it stops with LeftVertices [s, a, t].
				leftWalking = 
					current.InEdges.IndexOf(lEdge) == current.InEdges.Count - 1;

				if (leftWalking)
					lEdge = current.OutEdges[current.OutEdges.Count - 1];
			}
			while (leftWalking);

			bool rightWalking;
			do
			{
                RightEdges.Add(rEdge);

				IxvoTran.Graphs.Vertex current = rEdge.Destination;
                RightVertices.Add(current);

				// The right walk mirrors the left: it continues while the edge is the first
				// in-edge of its destination and follows the first out-edge. It meets the left
				// walk at the vertex where both edges enter from opposite ends of the in-edge
				// list.
				rightWalking = current.InEdges.IndexOf(rEdge) == 0;

				if (rightWalking)
					rEdge = current.OutEdges[0];
			}
			while (rightWalking);
		}

		/// <summary>
		/// Gets the source, i.e. the first vertex of <see cref="LeftVertices"/>.
		/// </summary>
		public IxvoTran.Graphs.Vertex Source
		{
			get
			{
                // Throws if the face has no vertices yet, as with a face from the parameterless
                // constructor before its lists are filled.
                return LeftVertices[0];
			}
		}

		/// <summary>
		/// Gets the sink, i.e. the last vertex of <see cref="LeftVertices"/>.
		/// </summary>
		public IxvoTran.Graphs.Vertex Sink
		{
			get
			{
                return LeftVertices[LeftVertices.Count - 1];
			}
		}

		/// <summary>
		/// Returns a value indicating whether the face has three edges whose
		/// margins are adjacent at both the source and the sink.
		/// </summary>
		public bool IsCyclical()
		{
            // All four end edges are read before the count check, so both edge lists must be
            // non-empty even when the result is false.
            var firstEdge = LeftEdges[0];
            var lastEdge = LeftEdges[LeftEdges.Count - 1];
            var firstReverseEdge = RightEdges[0];
            var lastReverseEdge = RightEdges[RightEdges.Count - 1];

            var firstVertex = LeftVertices[0];
            var lastVertex = LeftVertices[LeftVertices.Count - 1];

			// Three edges in total means one margin is a single edge and the other has two.
			if (LeftEdges.Count + RightEdges.Count == 3)
			{
				// The face qualifies only when the first right edge sits directly after the first
				// left edge in the source's out-edge list, and the last right edge sits directly
				// after the last left edge in the sink's in-edge list.
				if (firstVertex.OutEdges.IndexOf(firstEdge) + 1 ==
						firstVertex.OutEdges.IndexOf(firstReverseEdge))
					if (lastVertex.InEdges.IndexOf(lastEdge) + 1 == 
						lastVertex.InEdges.IndexOf(lastReverseEdge))
						return true;
			}

			return false;
		}

        public IxvoTran.Graphs.Vertex FindTripleHelper(Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.PointD> embedding)
        {
            IxvoTran.Graphs.Vertex result;

            // The right margin is searched first. The left margin is tried only when the right one
            // yields null, so null means neither margin has a bend.
            result = FindRightTriple(embedding) ??
                FindLeftTriple(embedding);

            return result;
        }

        public IxvoTran.Graphs.Vertex FindRightTriple(Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.PointD> embedding)
        {
            return FindTripleHelper(RightVertices, embedding);
        }

        public IxvoTran.Graphs.Vertex FindLeftTriple(Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.PointD> embedding)
        {
            return FindTripleHelper(LeftVertices, embedding);
        }

        /// <summary>
        /// Returns the middle vertex of the first three consecutive vertices in L that are not
        /// collinear in the embedding, or null. Every vertex checked must be a key in the
        /// embedding, or the dictionary indexer throws.
        /// </summary>
        public IxvoTran.Graphs.Vertex FindTripleHelper(List<IxvoTran.Graphs.Vertex> L,
            Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.PointD> embedding)
        {
            const double threshold = 1e-8;
            // A list with fewer than three vertices runs no iterations and returns null.
            for (int i = 0; i < L.Count - 2; i++)
            {
                var u = L[i];
                var v = L[i + 1];
                var w = L[i + 2];

                var pu = embedding[u];
                var pv = embedding[v];
                var pw = embedding[w];

                // This is twice the signed triangle area by the shoelace formula. Example: u
                // (0,0), v (1,0), w (2,1) gives 0·(0−1) + 1·(1−0) + 2·(0−0) = 1, which is above
                // the threshold, so v is returned. With w at (2,0) the area is 0 and the triple is
                // skipped.
                var area = pu.X * (pv.Y - pw.Y) +
                    pv.X * (pw.Y - pu.Y) +
                    pw.X * (pu.Y - pv.Y);
                // The small threshold treats nearly collinear triples as straight, to absorb
                // floating-point error.
                if (Math.Abs(area) > threshold)
                    return v;
            }

            return null;
        }

        public IxvoTran.Graphs.Set<IxvoTran.Graphs.Vertex> GetAllVertices()
        {
            var result = new IxvoTran.Graphs.Set<IxvoTran.Graphs.Vertex>();

            // The left list supplies the source and the sink.
            foreach (var v in LeftVertices)
                result.Add(v);

            // Only the interior right vertices are added, since index 0 and the last index repeat
            // the source and sink already taken from the left margin.
            for (int i = 1; i < RightVertices.Count - 1; i++)
                result.Add(RightVertices[i]);

            return result;
        }

        public IxvoTran.Graphs.Set<IxvoTran.Graphs.Edge> GetAllEdges()
        {
            var result = new IxvoTran.Graphs.Set<IxvoTran.Graphs.Edge>();

            foreach (var e in LeftEdges)
                result.Add(e);

            foreach (var e in RightEdges)
                result.Add(e);

            return result;
        }
		
		/// <summary>
		/// Splits the face along ce, whose endpoints both lie on the face's margins. It returns two
		/// faces whose margins are assembled from layer-ranged sublists plus ce. Both faces must
		/// end up with at least one edge on each margin, because calculateVertexList reads index 0
		/// of each edge list.
		/// </summary>
		public SourceSinkFace[] Split(IxvoTran.Graphs.Edge ce)
		{
            IxvoTran.Graphs.Vertex source = LeftVertices[0];
            IxvoTran.Graphs.Vertex sink = LeftVertices[LeftVertices.Count - 1];

			SourceSinkFace face1 = new SourceSinkFace();
			SourceSinkFace face2 = new SourceSinkFace();

            // When ce joins the source and the sink directly, it becomes the right margin of face1
            // and the left margin of face2, and the old margins are kept whole. face1 and face2
            // share this face's list objects rather than copies, so later changes to one list show
            // in both faces.
            if (ce.Joins(source, sink))
            {
                face1.LeftEdges = LeftEdges;
                face1.RightEdges.Add(ce);
                face2.RightEdges = this.RightEdges;
                face2.LeftEdges.Add(ce);
            }
            else
            {

                // Both endpoints are on the left margin: face1 is the pocket between ce and the
                // left path from ce.Origin to ce.Destination. face2 keeps the right margin, and
                // its left margin has that path replaced by ce.
                if (LeftVertices.Contains(ce.Origin) && LeftVertices.Contains(ce.Destination))
                {
                    // Edges are appended in walk order from source to sink, which
                    // calculateVertexList relies on to chain destinations into a vertex list.
                    face1.LeftEdges = getLeftEdges(ce.Origin, ce.Destination);
                    face1.RightEdges.Add(ce);

                    face2.RightEdges = this.RightEdges;
                    face2.LeftEdges.AddRange(getLeftEdges(source, ce.Origin));
                    face2.LeftEdges.Add(ce);
                    face2.LeftEdges.AddRange(getLeftEdges(ce.Destination, sink));
                }
                else
                    if (RightVertices.Contains(ce.Origin) && RightVertices.Contains(ce.Destination))
                    {
                        face1.RightEdges = getRightEdges(ce.Origin, ce.Destination);
                        face1.LeftEdges.Add(ce);

                        face2.LeftEdges = this.LeftEdges;
                        face2.RightEdges.AddRange(getRightEdges(source, ce.Origin));
                        face2.RightEdges.Add(ce);
                        face2.RightEdges.AddRange(getRightEdges(ce.Destination, sink));
                    }
                    else
                        if (LeftVertices.Contains(ce.Origin) && RightVertices.Contains(ce.Destination))
                        {
                            face1.LeftEdges.AddRange(getLeftEdges(source, ce.Origin));
                            face1.LeftEdges.Add(ce);
                            face1.RightEdges.AddRange(getRightEdges(source, ce.Destination));

                            face2.LeftEdges.AddRange(getLeftEdges(ce.Origin, sink));
                            face2.RightEdges.Add(ce);
                            face2.RightEdges.AddRange(getRightEdges(ce.Destination, sink));
                        }
                        else
                        {
                            face1.LeftEdges.AddRange(getLeftEdges(source, ce.Destination));
                            face1.RightEdges.AddRange(getRightEdges(source, ce.Origin));
                            face1.RightEdges.Add(ce);

                            face2.LeftEdges.Add(ce);
                            face2.LeftEdges.AddRange(getLeftEdges(ce.Destination, sink));
                            face2.RightEdges.AddRange(getRightEdges(ce.Origin, sink));
                        }
            }

            // Vertex lists are derived only after every edge is in place, since they come from the
            // edge lists.
            face1.calculateVertexList();
            face2.calculateVertexList();

			return new SourceSinkFace[] { face1, face2 };
		}

        /// <summary>
        /// Splits the face into three faces, returned in the order left, right, middle. cycle and
        /// cycleRev are edge paths meeting the margins at cycleVertex (the end of cycle) and
        /// cycleRevVertex (the start of cycleRev). The edge shared by source and sink is also added
        /// to the faces. In every case, leftF's right margin holds cycleRev followed by cycle,
        /// rightF's left margin holds cycleRev, and middleF's left margin holds cycle.
        /// </summary>
        public SourceSinkFace[] SplitLeft(IxvoTran.Graphs.Vertex source, IxvoTran.Graphs.Vertex sink,
            List<IxvoTran.Graphs.Edge> cycle, List<IxvoTran.Graphs.Edge> cycleRev)
        {
            var oldSource = LeftVertices[0];
            var oldSink = LeftVertices[LeftVertices.Count - 1];

            var cycleVertex = cycle[cycle.Count - 1].Destination;
            var cycleRevVertex = cycleRev[0].Origin;

            // Both cycle and cycleRev must be non-empty, since their end edges are read above.
            var edge = source.GetCommonEdge(sink);

            SourceSinkFace leftF = new SourceSinkFace();
            SourceSinkFace rightF = new SourceSinkFace();
            SourceSinkFace middleF = new SourceSinkFace();

            // The four branches differ only by which margin holds cycleRevVertex and cycleVertex.
            // Each branch chooses the sublists of the old margins that complete the three faces
            // between oldSource and oldSink.
            if (LeftVertices.Contains(cycleRevVertex) && LeftVertices.Contains(cycleVertex))
            {
                leftF.LeftEdges.AddRange(getLeftEdges(cycleRevVertex, cycleVertex));
                leftF.RightEdges.AddRange(cycleRev);
                leftF.RightEdges.AddRange(cycle);

                rightF.LeftEdges.AddRange(getLeftEdges(oldSource, cycleRevVertex));
                rightF.LeftEdges.AddRange(cycleRev);
                rightF.RightEdges.AddRange(getRightEdges(oldSource, source));
                // The layer order of source and sink decides the side: with source below sink, the
                // shared edge becomes the end of rightF's right margin and the start of middleF's
                // left margin. Otherwise it goes on the opposite margins.
                if (source.layer < sink.layer)
                    rightF.RightEdges.Add(edge);
                else
                    rightF.LeftEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.LeftEdges.Add(edge);
                else
                    middleF.RightEdges.Add(edge);
                middleF.LeftEdges.AddRange(cycle);
                middleF.LeftEdges.AddRange(getLeftEdges(cycleVertex, oldSink));
                middleF.RightEdges.AddRange(getRightEdges(source, oldSink));
            }
            else if (LeftVertices.Contains(cycleRevVertex) && RightVertices.Contains(cycleVertex))
            {
                leftF.LeftEdges.AddRange(getLeftEdges(cycleRevVertex, oldSink));
                leftF.RightEdges.AddRange(cycleRev);
                leftF.RightEdges.AddRange(cycle);
                leftF.RightEdges.AddRange(getRightEdges(cycleVertex, oldSink));

                rightF.LeftEdges.AddRange(getLeftEdges(oldSource, cycleRevVertex));
                rightF.LeftEdges.AddRange(cycleRev);
                rightF.RightEdges.AddRange(getRightEdges(oldSource, source));
                if (source.layer < sink.layer)
                    rightF.RightEdges.Add(edge);
                else
                    rightF.LeftEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.LeftEdges.Add(edge);
                else
                    middleF.RightEdges.Add(edge);
                middleF.LeftEdges.AddRange(cycle);
                middleF.RightEdges.AddRange(getRightEdges(source, cycleVertex));
            }
            else if (RightVertices.Contains(cycleRevVertex) && LeftVertices.Contains(cycleVertex))
            {
                leftF.LeftEdges.AddRange(getLeftEdges(oldSource, cycleVertex));
                leftF.RightEdges.AddRange(getRightEdges(oldSource, cycleRevVertex));
                leftF.RightEdges.AddRange(cycleRev);
                leftF.RightEdges.AddRange(cycle);

                rightF.LeftEdges.AddRange(cycleRev);
                rightF.RightEdges.AddRange(getRightEdges(cycleRevVertex, source));
                if (source.layer < sink.layer)
                    rightF.RightEdges.Add(edge);
                else
                    rightF.LeftEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.LeftEdges.Add(edge);
                else
                    middleF.RightEdges.Add(edge);
                middleF.LeftEdges.AddRange(cycle);
                middleF.LeftEdges.AddRange(getLeftEdges(cycleVertex, oldSink));
                middleF.RightEdges.AddRange(getRightEdges(source, oldSink));

            }
            else
            {
                // leftF shares this face's LeftEdges list object rather than a copy.
                leftF.LeftEdges = LeftEdges;
                leftF.RightEdges.AddRange(getRightEdges(oldSource, cycleRevVertex));
                leftF.RightEdges.AddRange(cycleRev);
                leftF.RightEdges.AddRange(cycle);
                leftF.RightEdges.AddRange(getRightEdges(cycleVertex, oldSink));

                rightF.LeftEdges.AddRange(cycleRev);
                rightF.RightEdges.AddRange(getRightEdges(cycleRevVertex, source));
                if (source.layer < sink.layer)
                    rightF.RightEdges.Add(edge);
                else
                    rightF.LeftEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.LeftEdges.Add(edge);
                else
                    middleF.RightEdges.Add(edge);
                middleF.LeftEdges.AddRange(cycle);
                middleF.RightEdges.AddRange(getRightEdges(source, cycleVertex));
            }

            // Vertex lists are rebuilt from the finished edge lists, so each of the three faces
            // needs at least one edge per margin.
            leftF.calculateVertexList();
            rightF.calculateVertexList();
            middleF.calculateVertexList();

            return new SourceSinkFace[] { leftF, rightF, middleF };
        }

        /// <summary>
        /// Mirror of SplitLeft with the margins swapped. leftF's left margin holds cycleRev
        /// followed by cycle, rightF's right margin holds cycleRev, and middleF's right margin
        /// holds cycle. With source below sink, the shared edge goes on rightF's left margin and
        /// middleF's right margin.
        /// </summary>
        public SourceSinkFace[] SplitRight(IxvoTran.Graphs.Vertex source, IxvoTran.Graphs.Vertex sink,
            List<IxvoTran.Graphs.Edge> cycle, List<IxvoTran.Graphs.Edge> cycleRev)
        {
            // Reads from RightVertices, which gives the same source and sink as the left list
            // because both margins share their ends.
            var oldSource = RightVertices[0];
            var oldSink = RightVertices[RightVertices.Count - 1];

            var cycleVertex = cycle[cycle.Count - 1].Destination;
            var cycleRevVertex = cycleRev[0].Origin;

            var edge = source.GetCommonEdge(sink);

            SourceSinkFace leftF = new SourceSinkFace();
            SourceSinkFace rightF = new SourceSinkFace();
            SourceSinkFace middleF = new SourceSinkFace();

            if (RightVertices.Contains(cycleRevVertex) && RightVertices.Contains(cycleVertex))
            {
                leftF.RightEdges.AddRange(getRightEdges(cycleRevVertex, cycleVertex));
                leftF.LeftEdges.AddRange(cycleRev);
                leftF.LeftEdges.AddRange(cycle);

                rightF.RightEdges.AddRange(getRightEdges(oldSource, cycleRevVertex));
                rightF.RightEdges.AddRange(cycleRev);
                rightF.LeftEdges.AddRange(getLeftEdges(oldSource, source));
                if (source.layer < sink.layer)
                    rightF.LeftEdges.Add(edge);
                else
                    rightF.RightEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.RightEdges.Add(edge);
                else
                    middleF.LeftEdges.Add(edge);
                middleF.RightEdges.AddRange(cycle);
                middleF.RightEdges.AddRange(getRightEdges(cycleVertex, oldSink));
                middleF.LeftEdges.AddRange(getLeftEdges(source, oldSink));

            }
            else if (RightVertices.Contains(cycleRevVertex) && LeftVertices.Contains(cycleVertex))
            {
                leftF.RightEdges.AddRange(getRightEdges(cycleRevVertex, oldSink));
                leftF.LeftEdges.AddRange(cycleRev);
                leftF.LeftEdges.AddRange(cycle);
                leftF.LeftEdges.AddRange(getLeftEdges(cycleVertex, oldSink));

                rightF.RightEdges.AddRange(getRightEdges(oldSource, cycleRevVertex));
                rightF.RightEdges.AddRange(cycleRev);
                rightF.LeftEdges.AddRange(getLeftEdges(oldSource, source));
                if (source.layer < sink.layer)
                    rightF.LeftEdges.Add(edge);
                else
                    rightF.RightEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.RightEdges.Add(edge);
                else
                    middleF.LeftEdges.Add(edge);
                middleF.RightEdges.AddRange(cycle);
                middleF.LeftEdges.AddRange(getLeftEdges(source, cycleVertex));
            }
            else if (LeftVertices.Contains(cycleRevVertex) && RightVertices.Contains(cycleVertex))
            {
                leftF.RightEdges.AddRange(getRightEdges(oldSource, cycleVertex));
                leftF.LeftEdges.AddRange(getLeftEdges(oldSource, cycleRevVertex));
                leftF.LeftEdges.AddRange(cycleRev);
                leftF.LeftEdges.AddRange(cycle);

                rightF.RightEdges.AddRange(cycleRev);
                rightF.LeftEdges.AddRange(getLeftEdges(cycleRevVertex, source));
                if (source.layer < sink.layer)
                    rightF.LeftEdges.Add(edge);
                else
                    rightF.RightEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.RightEdges.Add(edge);
                else
                    middleF.LeftEdges.Add(edge);
                middleF.RightEdges.AddRange(cycle);
                middleF.RightEdges.AddRange(getRightEdges(cycleVertex, oldSink));
                middleF.LeftEdges.AddRange(getLeftEdges(source, oldSink));

            }
            else
            {
                // leftF shares this face's RightEdges list object rather than a copy.
                leftF.RightEdges = RightEdges;
                leftF.LeftEdges.AddRange(getLeftEdges(oldSource, cycleRevVertex));
                leftF.LeftEdges.AddRange(cycleRev);
                leftF.LeftEdges.AddRange(cycle);
                leftF.LeftEdges.AddRange(getLeftEdges(cycleVertex, oldSink));

                rightF.RightEdges.AddRange(cycleRev);
                rightF.LeftEdges.AddRange(getLeftEdges(cycleRevVertex, source));
                if (source.layer < sink.layer)
                    rightF.LeftEdges.Add(edge);
                else
                    rightF.RightEdges.Add(edge);

                if (source.layer < sink.layer)
                    middleF.RightEdges.Add(edge);
                else
                    middleF.LeftEdges.Add(edge);
                middleF.RightEdges.AddRange(cycle);
                middleF.LeftEdges.AddRange(getLeftEdges(source, cycleVertex));
            }

            leftF.calculateVertexList();
            rightF.calculateVertexList();
            middleF.calculateVertexList();

            return new SourceSinkFace[] { leftF, rightF, middleF };
        }

        /// <summary>
        /// Orders edges by the layer of their origin, returning negative, zero or positive in the
        /// form expected of a Comparison delegate.
        /// </summary>
        private int sortEdgesByOrigin(IxvoTran.Graphs.Edge x, IxvoTran.Graphs.Edge y)
        {
            return x.Origin.layer.CompareTo(y.Origin.layer);
        }

        /// <summary>
        /// Produces a closed boundary: left edges from source to sink, then the right edges in
        /// reverse order, each replaced by the edge CreateReverseEdge returns. Example: left [s→a,
        /// a→t] and right [s→b, b→t] give s→a, a→t, then the reverses of b→t and s→b.
        /// </summary>
        public IxvoTran.Graphs.Face ToFace()
        {
            var face = new IxvoTran.Graphs.Face();
            foreach (IxvoTran.Graphs.Edge e in LeftEdges)
                face.Edges.Add(e);
            for (int i = RightEdges.Count - 1; i >= 0; i--)
            {
                var edge = RightEdges[i].CreateReverseEdge();
                face.Edges.Add(edge);
            }

            return face;
        }

        public List<IxvoTran.Graphs.Edge> getLeftEdges(IxvoTran.Graphs.Vertex first, IxvoTran.Graphs.Vertex last)
        {
            return getEdgesBetween(LeftEdges, first, last);
        }

        public List<IxvoTran.Graphs.Edge> getRightEdges(IxvoTran.Graphs.Vertex first, IxvoTran.Graphs.Vertex last)
        {
            return getEdgesBetween(RightEdges, first, last);
        }

        /// <summary>
        /// Selects edges by layer range rather than by position, so the result is only a contiguous
        /// path when layers rise strictly along L. Example: with margin layers 0→1→2→3, first at
        /// layer 1 and last at layer 3, the result is the edges 1→2 and 2→3. When first and last
        /// are the same vertex, no edge fits and the list is empty.
        /// </summary>
        public List<IxvoTran.Graphs.Edge> getEdgesBetween(List<IxvoTran.Graphs.Edge> L, IxvoTran.Graphs.Vertex first,
            IxvoTran.Graphs.Vertex last)
        {
            var result = new List<IxvoTran.Graphs.Edge>();
            foreach (var e in L)
                if (e.Origin.layer >= first.layer && e.Destination.layer <= last.layer)
                    result.Add(e);

            return result;
        }

		/// <summary>
		/// Rebuilds both vertex lists from the edge lists: the origin of the first edge, then each
		/// edge's destination. Each margin's edges must already chain head to tail, and an empty
		/// edge list throws at index 0.
		/// </summary>
		void calculateVertexList()
		{
            LeftVertices.Clear();
            LeftVertices.Add(LeftEdges[0].Origin);
            foreach (IxvoTran.Graphs.Edge edge in LeftEdges)
                LeftVertices.Add(edge.Destination);

            RightVertices.Clear();
            RightVertices.Add(RightEdges[0].Origin);
            foreach (IxvoTran.Graphs.Edge edge in RightEdges)
                RightVertices.Add(edge.Destination);
		}

		/// <summary>
		/// Stores the vertices on the left margin, incl. the source and the sink.
		/// </summary>
		public List<IxvoTran.Graphs.Vertex> LeftVertices =
            new List<IxvoTran.Graphs.Vertex>();

		/// <summary>
		/// Stores the vertices on the right margin, incl. the source and the sink.
		/// </summary>
		public List<IxvoTran.Graphs.Vertex> RightVertices =
            new List<IxvoTran.Graphs.Vertex>();

		/// <summary>
		/// Stores the edges on the left margin.
		/// </summary>
		public List<IxvoTran.Graphs.Edge> LeftEdges =
            new List<IxvoTran.Graphs.Edge>();

		/// <summary>
		/// Stores the edges on the right margin.
		/// </summary>
		public List<IxvoTran.Graphs.Edge> RightEdges = 
            new List<IxvoTran.Graphs.Edge>();
	}
}
