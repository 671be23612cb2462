/*
 * Treats two GraphNode wrappers as equal when their underlying Node objects are equal, and hashes
 * by that Node, so set and dictionary lookups match on the wrapped node.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
    internal class GraphNodeComparer : IEqualityComparer<GraphNode>
    {
        #region IEqualityComparer<GraphNode> 

        public bool Equals(GraphNode x, GraphNode y)
        {
            return object.Equals(x.Node, y.Node);
        }

        public int GetHashCode(GraphNode obj)
        {
            return obj.Node.GetHashCode();
        }

		#endregion
	}
}
