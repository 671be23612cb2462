/*
 * Computes integer grid positions for a graph's vertices with a shift-based planar layout. The
 * graph is first planarized, made biconnected and triangulated, and its vertices are placed one at
 * a time in canonical order. Each step places the new vertex above the current outer contour and
 * shifts the contour to make room. During that loop, x values are stored as offsets within a
 * binary tree; PropagateDelta then turns them into absolute coordinates. Finally the edges added
 * for biconnectivity are removed, and points are read back for the original vertices and,
 * optionally, for the vertices of replaced edges.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    public class GridDrawing
    {
        /// <summary>
        /// Filled by Planarize: maps each replaced edge to its list of segment edges. It is exposed
        /// as NonplanarReplacement.
        /// </summary>
        private readonly Dictionary<Edge, List<Edge>> replace;

        private readonly Dictionary<Vertex, Point> vertexPoints = new Dictionary<Vertex, Point>();

        /// <summary>
        /// Together with rightChild, forms the binary tree that PropagateDelta walks; a null child
        /// ends a branch.
        /// </summary>
        private Dictionary<Vertex, Vertex> leftChild = new Dictionary<Vertex, Vertex>();

        private Dictionary<Vertex, Vertex> rightChild = new Dictionary<Vertex, Vertex>();

        /// <summary>
        /// Holds offsets from the tree parent until PropagateDelta runs, then absolute x; yCoord is
        /// absolute throughout.
        /// </summary>
        private Dictionary<Vertex, int> xCoord = new Dictionary<Vertex, int>();

        private Dictionary<Vertex, int> yCoord = new Dictionary<Vertex, int>();

        public GridDrawing(Graph graph, bool horizontal,
            bool recordVirtualPositions)
        {
            replace = new Dictionary<Edge, List<Edge>>();

            Graph planarGraph = graph.Planarize(replace);
            List<Edge> removedEdges = planarGraph.PlanarMakeBiconnected();
            planarGraph.Triangulate();

            List<Vertex> order = planarGraph.GetCanonicalOrder();

            // The first three canonical vertices form the starting triangle at (0,0), (2,0) and
            // (1,1): second's offset 1 is relative to last.
            Vertex first = order[0];
            Vertex second = order[1];
            Vertex last = order[2];

            xCoord[first] = 0;
            yCoord[first] = 0;
            rightChild[first] = last;
            leftChild[first] = null;

            xCoord[second] = 1;
            yCoord[second] = 0;
            rightChild[second] = null;
            leftChild[second] = null;

            xCoord[last] = 1;
            yCoord[last] = 1;
            rightChild[last] = second;
            leftChild[last] = null;

            List<Vertex> f1 = new List<Vertex>();
            f1.Add(first);
            f1.Add(last);
            f1.Add(second);

            // f1 is the outer contour from left to right. p and q are the leftmost and rightmost
            // contour positions of vk's neighbours.
            for (int k = 3; k < order.Count; k++)
            {
                Vertex vk = order[k];

                Set<Vertex> N_vk = new Set<Vertex>();
                int p = int.MaxValue;
                int q = int.MinValue;

                foreach (Edge e in vk.Edges)
                {
                    Vertex otherEnd = e.GetOtherEnd(vk);

                    int index = f1.IndexOf(otherEnd);
                    if (index > -1)
                    {
                        N_vk.Add(otherEnd);
                        p = System.Math.Min(p, index);
                        q = System.Math.Max(q, index);
                    }
                }

                Vertex up = f1[p];
                Vertex up_next = f1[p + 1];
                Vertex uq = f1[q];

                // Because offsets are relative, adding 1 to up_next shifts everything from up_next
                // rightwards by 1, and adding 1 to uq shifts uq and beyond by 2 in total.
                xCoord[up_next]++;
                xCoord[uq]++;

                int s = 0;
                for (int i = p + 1; i <= q; i++)
                    s += xCoord[f1[i]];

                // Puts vk where the slope +1 line from up meets the slope -1 line from uq; s is
                // the x distance from up to uq. For example, the first loop step with neighbours
                // first, last and second gives s=2+2=4, so vk is at (2,2), second's offset becomes
                // 2 and last's offset becomes 0 under vk.
                xCoord[vk] = (-yCoord[up] + s + yCoord[uq]) / 2;
                yCoord[vk] = (yCoord[up] + s + yCoord[uq]) / 2;
                xCoord[uq] = s - xCoord[vk];

                if (p + 1 != q)
                    xCoord[up_next] -= xCoord[vk];

                rightChild[up] = vk;
                rightChild[vk] = uq;

                if (p + 1 != q)
                {
                    leftChild[vk] = up_next;
                    // The covered contour vertices now hang under vk, so the chain is cut before
                    // uq, which is re-attached as vk's right child.
                    rightChild[f1[q - 1]] = null;
                }
                else
                    leftChild[vk] = null;

                // The new contour keeps f1[0..p], inserts vk and resumes at uq; vertices strictly
                // between p and q leave it.
                List<Vertex> f2 = new List<Vertex>();

                for (int i = 0; i <= p; i++)
                    f2.Add(f1[i]);

                f2.Add(vk);

                for (int i = q; i < f1.Count; i++)
                    f2.Add(f1[i]);

                f1 = f2;
            }

            PropagateDelta(first, 0);

            // restore removed edges, translate points

            foreach (Edge e in removedEdges)
                planarGraph.RemoveEdge(e);

            foreach (Vertex v in graph.Vertices)
            {
                Vertex w = planarGraph.vertexOrigToCopyMap[v];
                // horizontal swaps the axes.
                vertexPoints[v] = horizontal ? new Point(yCoord[w], xCoord[w]) :
                    new Point(xCoord[w], yCoord[w]);
            }

            if (recordVirtualPositions)
            {
                foreach (KeyValuePair<Edge, List<Edge>> item in replace)
                {
                    foreach (Edge segment in item.Value)
                    {
                        Vertex v1 = segment.Origin;
                        vertexPoints[v1] = horizontal ? new Point(yCoord[v1], xCoord[v1]) :
                            new Point(xCoord[v1], yCoord[v1]);
                        Vertex v2 = segment.Destination;
                        vertexPoints[v2] = horizontal ? new Point(yCoord[v2], xCoord[v2]) :
                            new Point(xCoord[v2], yCoord[v2]);
                    }
                }
            }
        }

        /// <summary>
        /// Pre-order walk: each node adds its parent's absolute x to its own offset, then passes
        /// the result to both children.
        /// </summary>
        private void PropagateDelta(Vertex vertex, int delta)
        {
            if (vertex == null)
                return;

            xCoord[vertex] += delta;
            PropagateDelta(leftChild[vertex], xCoord[vertex]);
            PropagateDelta(rightChild[vertex], xCoord[vertex]);
        }

        public Dictionary<Vertex, Point> VertexPoints
        {
            get { return vertexPoints; }
        }

        public Dictionary<Edge, List<Edge>> NonplanarReplacement
        {
            get { return replace; }
        }
    }
}
