/*
 * Supplies the Layer list type and two node comparers that the layered layout uses to order the
 * nodes of a layer. NodePriorityComparer places nodes with a higher average up/down priority
 * first. NodeComparer orders nodes by the barycenter from LayeredLayout.CalcBaryCenter, lowest
 * first, and then by link count, most first. In both comparers, when stable is set, any remaining
 * ties are broken by each node's _UniqueGlobalIndex, so repeated sorts give the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
    [Access(AccessType.Internal)]
    internal class Layer : List<GraphNode>
    {
        public Layer()
        {
        }

    }

    /// <summary>
    /// Compares two GraphNodes and tries to minimize the amount
    /// of link crossings when the nodes are going to be moved
    /// to other layers.
    /// </summary>
    [Access(AccessType.Internal)]
    internal class NodePriorityComparer : IComparer<GraphNode>
    {
        private bool stable;
        public NodePriorityComparer(bool stable)
        {
            this.stable = stable;
        }
        public int Compare(GraphNode n1, GraphNode n2)
        {
            LayeredLayoutNodeData nd1 = n1.Data as LayeredLayoutNodeData;
            LayeredLayoutNodeData nd2 = n2.Data as LayeredLayoutNodeData;

            // Example: priorities 4 and 2 give 3, and priorities 1 and 1 give 1, so the first node
            // returns -1 and comes first.
            double value1 = (nd1._UPriority + nd1._DPriority) / 2;
            double value2 = (nd2._UPriority + nd2._DPriority) / 2;

            // double.Epsilon is the smallest positive double, so this branch is taken only when
            // the two values are exactly equal.
            if (Math.Abs(value1 - value2) < double.Epsilon)
            {
                // Returning 0 leaves the relative order of tied nodes to the sorting algorithm.
                if (!stable)
                    return 0;

                return nd1._UniqueGlobalIndex.CompareTo(nd2._UniqueGlobalIndex);
            }

            if (value1 < value2)
                return 1;
            else return -1;
        }
    }

    /// <summary>
    /// Compares two GraphNodes and orders them according to 
    /// their barycenters on the same level.
    /// </summary>
    [Access(AccessType.Internal)]
    internal class NodeComparer : IComparer<GraphNode>
    {
        Layer _layer;
        private bool stable;

        public NodeComparer(Layer layer, bool stable)
        {
            _layer = layer;
            this.stable = stable;
        }

        public int Compare(GraphNode x, GraphNode y)
        {
            GraphNode n1 = x;
            GraphNode n2 = y;

            double bc1 = LayeredLayout.CalcBaryCenter(n1);
            double bc2 = LayeredLayout.CalcBaryCenter(n2);

            if (Math.Abs(bc1 - bc2) < double.Epsilon)
            {
                if (n1.LinkCount == n2.LinkCount)
                {
                    if (!stable)
                        return 0;

                    return (n1.Data as LayeredLayoutNodeData)._UniqueGlobalIndex.CompareTo((n2.Data as LayeredLayoutNodeData)._UniqueGlobalIndex);
                }
                if (n1.LinkCount < n2.LinkCount)
                    return 1;
                else return -1;
            }
            else
            {
                // Example: barycenters 1.5 and 2.0 give 500, so x returns -1 and sorts before y.
                double result = (bc2 - bc1) * 1000.0;
                if (result > 0)
                    return -1;
                else if (result < 0)
                    return 1;
                else
                {
                    if (!stable)
                        return 0;

                    return (n1.Data as LayeredLayoutNodeData)._UniqueGlobalIndex.CompareTo((n2.Data as LayeredLayoutNodeData)._UniqueGlobalIndex);
                }
            }
        }
    }
}
