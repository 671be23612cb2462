/*
 * Represents a face of a layered directed graph as a left and a right boundary path from one
 * source vertex, each kept as an edge list and a matching vertex list. The two-edge constructor
 * traces both sides through each vertex's ordered InEdges and OutEdges. Split cuts a face in two
 * along a chord, and the apex splits cut it in three along a down path, an up path and the edge
 * joining apex and inside. Each split picks boundary pieces with GetRange, which selects by layer,
 * then calls UpdateVertices. GetApex finds where a side first bends, and CreateFace turns both
 * sides into one Face.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal class HierarchicalFace
    {
        /// <summary>
        /// Each is the first edge's origin followed by every edge's destination, rebuilt by
        /// UpdateVertices after a split.
        /// </summary>
        public List<Vertex> leftPath = new List<Vertex>();
        public List<Vertex> rightPath = new List<Vertex>();

        /// <summary>
        /// Edges of each side in path order; GetRange and the splits expect layers to rise along
        /// them.
        /// </summary>
        public List<Edge> leftEdges = new List<Edge>();
        public List<Edge> rightEdges = new List<Edge>();

        /// <summary>
        /// Leaves every list empty for a split to fill. UpdateVertices then reads the first edge of
        /// each list, so neither may stay empty.
        /// </summary>
        public HierarchicalFace()
        {
        }

        public HierarchicalFace(Edge left, Edge right)
        {
            Vertex v = left.Origin;
            if (v != right.Origin)
                throw new ArgumentException("Edges must have a common origin vertex.");

            leftPath.Add(v);
            rightPath.Add(v);

            bool consecutive;
            do
            {
                leftEdges.Add(left);
                Vertex w = left.Destination;
                leftPath.Add(w);

                // The left side continues only while left is w's last incoming edge, proceeding
                // along w's last outgoing edge; otherwise w closes the side.
                consecutive = w.InEdges.IndexOf(left) == w.InEdges.Count - 1;
                if (consecutive)
                    left = w.OutEdges[w.OutEdges.Count - 1];
            } while (consecutive);

            bool following;
            do
            {
                rightEdges.Add(right);
                Vertex w = right.Destination;
                rightPath.Add(w);

                // Mirror rule for the right side: continue while right is w's first incoming edge,
                // along w's first outgoing edge.
                following = w.InEdges.IndexOf(right) == 0;
                if (following)
                    right = w.OutEdges[0];
            } while (following);
        }

        public Vertex Source
        {
            get { return leftPath[0]; }
        }

        /// <summary>
        /// Taken from leftPath alone; GetVertices likewise counts rightPath's ends as already on
        /// the left.
        /// </summary>
        public Vertex Sink
        {
            get { return leftPath[leftPath.Count - 1]; }
        }

        /// <summary>
        /// True when the sides hold three edges in all, the first edges are adjacent (left, then
        /// right) in the source's OutEdges, and the last edges are likewise adjacent in the sink's
        /// InEdges. Example: left s→m→t and right s→t need s→m just before s→t at s, and m→t just
        /// before s→t at t.
        /// </summary>
        public bool IsTriangle()
        {
            Edge e1 = leftEdges[0];
            Edge e2 = leftEdges[leftEdges.Count - 1];
            Edge e3 = rightEdges[0];
            Edge e4 = rightEdges[rightEdges.Count - 1];

            Vertex source = leftPath[0];
            Vertex sink = leftPath[leftPath.Count - 1];

            return (leftEdges.Count + rightEdges.Count == 3 &&
                source.OutEdges.IndexOf(e1) + 1 == source.OutEdges.IndexOf(e3) &&
                sink.InEdges.IndexOf(e2) + 1 == sink.InEdges.IndexOf(e4));
        }

        /// <summary>
        /// Prefers a bend on the right side; null when neither side bends.
        /// </summary>
        public Vertex GetApex(Dictionary<Vertex, PointD> drawing)
        {
            return GetRightApex(drawing) ?? GetLeftApex(drawing);
        }

        public Vertex GetRightApex(Dictionary<Vertex, PointD> drawing)
        {
            return GetApex(rightPath, drawing);
        }

        public Vertex GetLeftApex(Dictionary<Vertex, PointD> drawing)
        {
            return GetApex(leftPath, drawing);
        }

        /// <summary>
        /// Returns the middle vertex of the first non-collinear triple, so a straight path or one
        /// under three vertices gives null. Every path vertex needs a key in drawing, since the
        /// indexer throws for a missing key.
        /// </summary>
        public Vertex GetApex(List<Vertex> vertices, Dictionary<Vertex, PointD> drawing)
        {
            const double epsilon = 1e-8;

            for (int prev = 0; prev < vertices.Count - 2; prev++)
            {
                int cur = prev + 1;
                int next = prev + 2;

                Vertex pv = vertices[prev];
                Vertex cv = vertices[cur];
                Vertex nv = vertices[next];

                PointD pp = drawing[pv];
                PointD cp = drawing[cv];
                PointD np = drawing[nv];

                // Twice the signed triangle area; the tolerance keeps rounding noise from counting
                // as a bend. Example: (0,0), (0,1), (1,2) gives −1, so the vertex at (0,1) is
                // returned.
                double val = (pp.X * (cp.Y - np.Y) + cp.X * (np.Y - pp.Y) + np.X * (pp.Y - cp.Y));
                if (Math.Abs(val) > epsilon)
                    return cv;
            }

            return null;
        }

        /// <summary>
        /// rightPath's first and last vertices are skipped and taken as already in leftPath.
        /// </summary>
        public Set<Vertex> GetVertices()
        {
            Set<Vertex> vertices = new Set<Vertex>();

            foreach (Vertex v in leftPath)
                vertices.Add(v);

            for (int i = 1; i < rightPath.Count - 1; i++)
                vertices.Add(rightPath[i]);

            return vertices;
        }

        public Set<Edge> GetEdges()
        {
            Set<Edge> edges = new Set<Edge>();

            foreach (Edge e in leftEdges)
                edges.Add(e);

            foreach (Edge e in rightEdges)
                edges.Add(e);

            return edges;
        }

        /// <summary>
        /// Picks the case by where chord's ends lie: on source and sink, both on the left, both on
        /// the right, left to right, or otherwise. Where a side is kept whole, the list object
        /// itself is assigned, so the new face shares it with this one.
        /// </summary>
        public HierarchicalFace[] Split(Edge chord)
        {
            Vertex s1 = chord.Origin;
            Vertex t1 = chord.Destination;

            Vertex s2 = leftPath[0];
            Vertex t2 = leftPath[leftPath.Count - 1];

            HierarchicalFace f1 = new HierarchicalFace();
            HierarchicalFace f2 = new HierarchicalFace();

            // f1 keeps the left side with chord as its right side; f2 keeps the right side with
            // chord as its left side.
            if (chord.Joins(s2, t2))
            {
                f1.leftEdges = leftEdges;
                f1.rightEdges.Add(chord);
                f2.rightEdges = rightEdges;
                f2.leftEdges.Add(chord);
            }
            else if (leftPath.Contains(s1) && leftPath.Contains(t1))
            {
                // f1 is the left segment from s1 to t1 against chord. f2 is the left side with
                // that segment replaced by chord, against the whole right side.
                f1.leftEdges = GetLeftRange(s1, t1);
                f1.rightEdges.Add(chord);
                f2.rightEdges = rightEdges;
                f2.leftEdges.AddRange(GetLeftRange(s2, s1));
                f2.leftEdges.Add(chord);
                f2.leftEdges.AddRange(GetLeftRange(t1, t2));
            }
            else if (rightPath.Contains(s1) && rightPath.Contains(t1))
            {
                f1.rightEdges = GetRightRange(s1, t1);
                f1.leftEdges.Add(chord);
                f2.leftEdges = leftEdges;
                f2.rightEdges.AddRange(GetRightRange(s2, s1));
                f2.rightEdges.Add(chord);
                f2.rightEdges.AddRange(GetRightRange(t1, t2));
            }
            else if (leftPath.Contains(s1) && rightPath.Contains(t1))
            {
                // Chord from left to right: f1 runs from the source to t1, its left side closing
                // with chord. f2 runs from s1 to the sink, its right side opening with chord.
                f1.leftEdges.AddRange(GetLeftRange(s2, s1));
                f1.leftEdges.Add(chord);
                f1.rightEdges.AddRange(GetRightRange(s2, t1));
                f2.leftEdges.AddRange(GetLeftRange(s1, t2));
                f2.rightEdges.Add(chord);
                f2.rightEdges.AddRange(GetRightRange(t1, t2));
            }
            else
            {
                // Remaining placement, chord from right to left: f1 ends at t1 with chord closing
                // its right side. f2 starts at s1 with chord opening its left side.
                f1.leftEdges.AddRange(GetLeftRange(s2, t1));
                f1.rightEdges.AddRange(GetRightRange(s2, s1));
                f1.rightEdges.Add(chord);
                f2.leftEdges.Add(chord);
                f2.leftEdges.AddRange(GetLeftRange(t1, t2));
                f2.rightEdges.AddRange(GetRightRange(s1, t2));
            }

            f1.UpdateVertices();
            f2.UpdateVertices();

            return new[] { f1, f2 };
        }

        /// <summary>
        /// s1 and t1 are this face's ends, s2 is where upPath ends and t2 is where downPath starts.
        /// f1 is bounded by downPath followed by upPath as one chain from t2 to s2. common divides
        /// f2, which holds downPath, from f3, which holds upPath. These faces only close if
        /// downPath ends and upPath starts at inside.
        /// </summary>
        public HierarchicalFace[] SplitFromRightApex(Vertex apex, Vertex inside, List<Edge> upPath, List<Edge> downPath)
        {
            Vertex s1 = leftPath[0];
            Vertex t1 = leftPath[leftPath.Count - 1];

            Vertex s2 = upPath[upPath.Count - 1].Destination;
            Vertex t2 = downPath[0].Origin;

            // When apex has the lower layer, common goes on f2's right and f3's left; otherwise it
            // goes on f2's left and f3's right.
            Edge common = apex.GetCommonEdge(inside);
            
            HierarchicalFace f1 = new HierarchicalFace();
            HierarchicalFace f2 = new HierarchicalFace();
            HierarchicalFace f3 = new HierarchicalFace();

            // The branches differ in which sides hold t2 and s2: both left, t2 left with s2 right,
            // t2 right with s2 left, and any other placement in the last branch.
            if (leftPath.Contains(t2) && leftPath.Contains(s2))
            {
                f1.leftEdges.AddRange(GetLeftRange(t2, s2));
                f1.rightEdges.AddRange(downPath);
                f1.rightEdges.AddRange(upPath);

                f2.leftEdges.AddRange(GetLeftRange(s1, t2));
                f2.leftEdges.AddRange(downPath);
                f2.rightEdges.AddRange(GetRightRange(s1, apex));
                if (apex.layer < inside.layer)
                    f2.rightEdges.Add(common);
                else
                    f2.leftEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.leftEdges.Add(common);
                else
                    f3.rightEdges.Add(common);
                f3.leftEdges.AddRange(upPath);
                f3.leftEdges.AddRange(GetLeftRange(s2, t1));
                f3.rightEdges.AddRange(GetRightRange(apex, t1));
            } else if (leftPath.Contains(t2) && rightPath.Contains(s2))
            {
                f1.leftEdges.AddRange(GetLeftRange(t2, t1));
                f1.rightEdges.AddRange(downPath);
                f1.rightEdges.AddRange(upPath);
                f1.rightEdges.AddRange(GetRightRange(s2, t1));

                f2.leftEdges.AddRange(GetLeftRange(s1, t2));
                f2.leftEdges.AddRange(downPath);
                f2.rightEdges.AddRange(GetRightRange(s1, apex));
                if (apex.layer < inside.layer)
                    f2.rightEdges.Add(common);
                else
                    f2.leftEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.leftEdges.Add(common);
                else
                    f3.rightEdges.Add(common);
                f3.leftEdges.AddRange(upPath);
                f3.rightEdges.AddRange(GetRightRange(apex, s2));
            } else if (rightPath.Contains(t2) && leftPath.Contains(s2))
            {
                f1.leftEdges.AddRange(GetLeftRange(s1, s2));
                f1.rightEdges.AddRange(GetRightRange(s1, t2));
                f1.rightEdges.AddRange(downPath);
                f1.rightEdges.AddRange(upPath);

                f2.leftEdges.AddRange(downPath);
                f2.rightEdges.AddRange(GetRightRange(t2, apex));
                if (apex.layer < inside.layer)
                    f2.rightEdges.Add(common);
                else
                    f2.leftEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.leftEdges.Add(common);
                else
                    f3.rightEdges.Add(common);
                f3.leftEdges.AddRange(upPath);
                f3.leftEdges.AddRange(GetLeftRange(s2, t1));
                f3.rightEdges.AddRange(GetRightRange(apex, t1));
            }
            else
            {
                // f1 takes this face's leftEdges list object itself.
                f1.leftEdges = leftEdges;
                f1.rightEdges.AddRange(GetRightRange(s1, t2));
                f1.rightEdges.AddRange(downPath);
                f1.rightEdges.AddRange(upPath);
                f1.rightEdges.AddRange(GetRightRange(s2, t1));

                f2.leftEdges.AddRange(downPath);
                f2.rightEdges.AddRange(GetRightRange(t2, apex));
                if (apex.layer < inside.layer)
                    f2.rightEdges.Add(common);
                else
                    f2.leftEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.leftEdges.Add(common);
                else
                    f3.rightEdges.Add(common);
                f3.leftEdges.AddRange(upPath);
                f3.rightEdges.AddRange(GetRightRange(apex, s2));
            }

            f1.UpdateVertices();
            f2.UpdateVertices();
            f3.UpdateVertices();

            return new[] { f1, f2, f3 };
        }

        /// <summary>
        /// Mirror of SplitFromRightApex with the sides exchanged: apex is on the left, s1 and t1
        /// come from rightPath, and common goes on f2's left and f3's right when apex has the lower
        /// layer.
        /// </summary>
        public HierarchicalFace[] SplitFromLeftApex(Vertex apex, Vertex inside, List<Edge> upPath, List<Edge> downPath)
        {
            Vertex s1 = rightPath[0];
            Vertex t1 = rightPath[rightPath.Count - 1];

            Vertex s2 = upPath[upPath.Count - 1].Destination;
            Vertex t2 = downPath[0].Origin;

            Edge common = apex.GetCommonEdge(inside);

            HierarchicalFace f1 = new HierarchicalFace();
            HierarchicalFace f2 = new HierarchicalFace();
            HierarchicalFace f3 = new HierarchicalFace();

            if (rightPath.Contains(t2) && rightPath.Contains(s2))
            {
                f1.rightEdges.AddRange(GetRightRange(t2, s2));
                f1.leftEdges.AddRange(downPath);
                f1.leftEdges.AddRange(upPath);

                f2.rightEdges.AddRange(GetRightRange(s1, t2));
                f2.rightEdges.AddRange(downPath);
                f2.leftEdges.AddRange(GetLeftRange(s1, apex));
                if (apex.layer < inside.layer)
                    f2.leftEdges.Add(common);
                else
                    f2.rightEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.rightEdges.Add(common);
                else
                    f3.leftEdges.Add(common);
                f3.rightEdges.AddRange(upPath);
                f3.rightEdges.AddRange(GetRightRange(s2, t1));
                f3.leftEdges.AddRange(GetLeftRange(apex, t1));
            } else if (rightPath.Contains(t2) && leftPath.Contains(s2))
            {
                f1.rightEdges.AddRange(GetRightRange(t2, t1));
                f1.leftEdges.AddRange(downPath);
                f1.leftEdges.AddRange(upPath);
                f1.leftEdges.AddRange(GetLeftRange(s2, t1));

                f2.rightEdges.AddRange(GetRightRange(s1, t2));
                f2.rightEdges.AddRange(downPath);
                f2.leftEdges.AddRange(GetLeftRange(s1, apex));
                if (apex.layer < inside.layer)
                    f2.leftEdges.Add(common);
                else
                    f2.rightEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.rightEdges.Add(common);
                else
                    f3.leftEdges.Add(common);
                f3.rightEdges.AddRange(upPath);
                f3.leftEdges.AddRange(GetLeftRange(apex, s2));
            } else if (leftPath.Contains(t2) && rightPath.Contains(s2))
            {
                f1.rightEdges.AddRange(GetRightRange(s1, s2));
                f1.leftEdges.AddRange(GetLeftRange(s1, t2));
                f1.leftEdges.AddRange(downPath);
                f1.leftEdges.AddRange(upPath);

                f2.rightEdges.AddRange(downPath);
                f2.leftEdges.AddRange(GetLeftRange(t2, apex));
                if (apex.layer < inside.layer)
                    f2.leftEdges.Add(common);
                else
                    f2.rightEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.rightEdges.Add(common);
                else
                    f3.leftEdges.Add(common);
                f3.rightEdges.AddRange(upPath);
                f3.rightEdges.AddRange(GetRightRange(s2, t1));
                f3.leftEdges.AddRange(GetLeftRange(apex, t1));
            }
            else
            {
                // f1 takes this face's rightEdges list object itself.
                f1.rightEdges = rightEdges;
                f1.leftEdges.AddRange(GetLeftRange(s1, t2));
                f1.leftEdges.AddRange(downPath);
                f1.leftEdges.AddRange(upPath);
                f1.leftEdges.AddRange(GetLeftRange(s2, t1));

                f2.rightEdges.AddRange(downPath);
                f2.leftEdges.AddRange(GetLeftRange(t2, apex));
                if (apex.layer < inside.layer)
                    f2.leftEdges.Add(common);
                else
                    f2.rightEdges.Add(common);

                if (apex.layer < inside.layer)
                    f3.rightEdges.Add(common);
                else
                    f3.leftEdges.Add(common);
                f3.rightEdges.AddRange(upPath);
                f3.leftEdges.AddRange(GetLeftRange(apex, s2));
            }
            f1.UpdateVertices();
            f2.UpdateVertices();
            f3.UpdateVertices();
            return new[] { f1, f2, f3 };
        }

        private int CompareByOriginLayer(Edge e1, Edge e2)
        {
            return e1.Origin.layer.CompareTo(e2.Origin.layer);
        }

        /// <summary>
        /// The right side comes last to first via CreateReverseEdge, so it is listed from the sink
        /// end back. Example: left s→a→t and right s→b→t give s→a, a→t, then the reverses of b→t
        /// and s→b.
        /// </summary>
        public Face CreateFace()
        {
            Face face = new Face();

            foreach (Edge e in leftEdges)
                face.Edges.Add(e);

            for (int i = rightEdges.Count - 1; i >= 0; i--)
            {
                Edge e = rightEdges[i].CreateReverseEdge();
                face.Edges.Add(e);
            }

            return face;
        }


        public List<Edge> GetLeftRange(Vertex v1, Vertex v2)
        {
            return GetRange(leftEdges, v1, v2);
        }

        public List<Edge> GetRightRange(Vertex v1, Vertex v2)
        {
            return GetRange(rightEdges, v1, v2);
        }

        /// <summary>
        /// Selects by layer, not position, keeping list order. Example: edges on layers 0→1, 1→3,
        /// 3→4 with v1 on layer 1 and v2 on layer 4 keep 1→3 and 3→4; v1 and v2 both on layer 3
        /// keep none.
        /// </summary>
        public List<Edge> GetRange(List<Edge> edges, Vertex v1, Vertex v2)
        {
            List<Edge> res = new List<Edge>();
            foreach (Edge e in edges)
                if (e.Origin.layer >= v1.layer && e.Destination.layer <= v2.layer)
                    res.Add(e);
            return res;
        }

        /// <summary>
        /// Throws if either edge list is empty, since the first edge is read.
        /// </summary>
        private void UpdateVertices()
        {
            leftPath.Clear();
            leftPath.Add(leftEdges[0].Origin);
            foreach (Edge e in leftEdges)
                leftPath.Add(e.Destination);

            rightPath.Clear();
            rightPath.Add(rightEdges[0].Origin);
            foreach (Edge e in rightEdges)
                rightPath.Add(e.Destination);
        }
    }
}

/*
 *          s1       s1
 *            \     / \     
 *             \   /   v          
 *              ---v2--> s2
 *              |
 *              V
 *              t2      ----  leftEdges
 *             / \      ---v  rightEdges
 *            /   v
 *           v    t1
 */
