/*
 * Bundles a given vertex order with a flag for keeping a PQ tree, plus fields for the saved tree
 * and an edge order.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal class EmbeddingInfo 
    {
        public List<Vertex> verticesInStOrder;
        public bool savePqTree;
        public PQTree<Edge> savedPqTree;
        public List<Edge> tEdgeOrder;

        public EmbeddingInfo()
        {
        }

        public EmbeddingInfo(List<Vertex> verticesInStOrder, bool savePqTree)
        {
            this.verticesInStOrder = verticesInStOrder;
            this.savePqTree = savePqTree;
        }
    }
}
