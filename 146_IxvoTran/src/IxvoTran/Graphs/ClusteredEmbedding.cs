/*
 * Adds to a planar embedding a per-cluster edge list, keyed by cluster tree node. Each list is
 * created lazily the first time it is read.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    public class ClusteredEmbedding : Embedding
    {
        private Dictionary<TreeNode<Vertex>, List<Edge>> clusterEmbedding = new Dictionary<TreeNode<Vertex>, List<Edge>>();

        public ClusteredEmbedding(ClusteredGraph clusteredGraph) : base(clusteredGraph.UnderlyingGraph) { }

        /// <summary>
        /// Only vertex lists are copied; cluster lists start empty.
        /// </summary>
        internal ClusteredEmbedding(Embedding embedding) : base(embedding) { }

        public List<Edge> this[TreeNode<Vertex> c] {
            get {
                // The getter stores an empty list for an unseen cluster, so reading a cluster adds
                // it to Clusters.
                if (!clusterEmbedding.ContainsKey(c))
                {
                    clusterEmbedding[c] = new List<Edge>();
                }
                return clusterEmbedding[c];
            }

        }
        public ICollection<TreeNode<Vertex>> Clusters => clusterEmbedding.Keys;
    }
}
