/*
 * Orders graph copies by the layers of the original vertices they map to through
 * vertexCopyToOrigMap.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;

internal class LayerComparer : IComparer<Graph>
{
    public LayerComparer()
    {
    }

    public int Compare(Graph graphCopy1, Graph graphCopy2)
    {
        if (object.ReferenceEquals(graphCopy1, graphCopy2))
        {
            return 0;
        }

        // Returns the sign from the first vertex pair whose original layers differ: layers {2}
        // against {2,5} give -1.
        foreach (Vertex v1 in graphCopy1.Vertices)
        {
            Vertex origV1 = graphCopy1.vertexCopyToOrigMap[v1];
            foreach (Vertex v2 in graphCopy2.Vertices)
            {
                Vertex origV2 = graphCopy2.vertexCopyToOrigMap[v2];
                if (origV1.layer < origV2.layer)
                {
                    return -1;
                }
                else if (origV1.layer > origV2.layer)
                {
                    return 1;
                }
            }
        }
        return 0;
    }
}
