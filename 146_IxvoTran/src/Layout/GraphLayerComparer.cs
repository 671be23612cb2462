/*
 * Orders graphs by the layers of the original vertices that their vertex copies map back to
 * through vertexCopyToOrigMap.
 */
using System.Collections.Generic;

namespace Layout
{
    internal class GraphLayerComparer: IComparer<IxvoTran.Graphs.Graph>
    {
        public int Compare(IxvoTran.Graphs.Graph x, IxvoTran.Graphs.Graph y)
        {
            // Identical references compare equal without a lookup.
            if (x == y)
            {
                return 0;
            }

            // The first pair with differing layers decides the order. For example, x with a vertex
            // on layer 2 and y with one on layer 3 gives -1. If all pairs tie, or either graph has
            // no vertices, the result is 0.
            foreach (IxvoTran.Graphs.Vertex vertexX in x.Vertices)
            {
                var origX = x.vertexCopyToOrigMap[vertexX];

                foreach (IxvoTran.Graphs.Vertex vertexY in y.Vertices)
                {
                    var origY = y.vertexCopyToOrigMap[vertexY];

                    if (origX.layer < origY.layer)
                    {
                        return -1;
                    }

                    if (origX.layer > origY.layer)
                    {
                        return 1;
                    }
                }
            }

            return 0;
        }
    }
}
