/*
 * Orders graphs by the layers of the original vertices their copies map to; the same reference
 * compares equal.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
  internal class OriginalLayerComparer : IComparer<Graph>
  {
    #region IComparer<Graph> Members

    public int Compare(Graph x, Graph y)
    {
      if (x == y)
        return 0;

      // Pairs are scanned in vertex order and the first pair with differing layers decides;
      // otherwise the result is 0.
      foreach (Vertex v1 in x.Vertices)
      {
        Vertex v1Orig = x.vertexCopyToOrigMap[v1];
        foreach (Vertex v2 in y.Vertices)
        {
          Vertex v2Orig = y.vertexCopyToOrigMap[v2];
          if (v1Orig.layer < v2Orig.layer)
            return -1;
          else
            if (v1Orig.layer > v2Orig.layer)
              return 1;
        }
      }

      return 0;
    }

    #endregion
  }
}
