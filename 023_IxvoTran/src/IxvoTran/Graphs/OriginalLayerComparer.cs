/*
 * Orders graphs through vertexCopyToOrigMap: it pairs each x vertex with each y vertex in turn and
 * returns −1 or 1 at the first pair whose original layers differ. It returns 0 for the same graph
 * or when no pair differs.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal class OriginalLayerComparer : IComparer<Graph>
    {
        public int Compare(Graph x, Graph y)
        {
            if (x == y)
                return 0;

            foreach (Vertex v1x in x.Vertices)
            {
                Vertex v1y = x.vertexCopyToOrigMap[v1x];
                foreach (Vertex v2x in y.Vertices)
                {
                    Vertex v2y = y.vertexCopyToOrigMap[v2x];
                    if (v1y.layer < v2y.layer)
                        return -1;
                    else if (v1y.layer > v2y.layer)
                        return 1;
                }
            }

            return 0;
        }
    }
}
