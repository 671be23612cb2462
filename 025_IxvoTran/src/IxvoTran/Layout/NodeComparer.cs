/*
 * Orders GraphNode items by barycenter from LayeredLayout.CalcBaryCenter, with the smaller
 * barycenter first. When barycenters tie, the node with more links comes first. When link counts
 * also match, stable mode compares the nodes' _UniqueGlobalIndex and otherwise returns 0. Stable
 * mode requires every node's Data to be a LayeredLayoutNodeData, because the cast result is
 * dereferenced.
 */
namespace IxvoTran.Layout
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    /// <summary>
    /// The NodeComparer class.
    /// </summary>
    [Access(AccessType.Internal)]
    class NodeComparer : IComparer<GraphNode>
    {
        Layer _layer;
        bool stable;

        public NodeComparer(Layer layer, bool stable)
        {
            _layer = layer;
            this.stable = stable;
        }

        public int Compare(GraphNode x, GraphNode y)
        {
            GraphNode node1 = x;
            GraphNode node2 = y;

            double b1 = LayeredLayout.CalcBaryCenter(node1);
            double b2 = LayeredLayout.CalcBaryCenter(node2);

            // Testing against double.Epsilon treats only practically identical values as ties; for
            // example, 1.0 and 1.0000001 are ordered, not tied.
            if (Math.Abs(b1 - b2) < double.Epsilon)
            {
                if (node1.LinkCount == node2.LinkCount)
                {
                    if(!stable)
                    return 0;
                    else
                        return (node1.Data as LayeredLayoutNodeData)._UniqueGlobalIndex.CompareTo((node2.Data as LayeredLayoutNodeData)._UniqueGlobalIndex);
                }
                else if (node1.LinkCount < node2.LinkCount)
                {
                    // Fewer links returns 1, so better-connected nodes sort ahead; for example, 3
                    // links against 5 places the 5-link node first.
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                // The factor of 1000 does not change the sign. For example, b1 = 1.5 and b2 = 2
                // gives r = 500, so x comes first. The final branch is reached only when the
                // subtraction yields NaN.
                double r = (b2 - b1) * 1000.0;
                if (r > 0)
                    return -1;
                else if (r < 0)
                    return +1;
                else
                    return stable ? (node1.Data as LayeredLayoutNodeData)._UniqueGlobalIndex.CompareTo((node2.Data as LayeredLayoutNodeData)._UniqueGlobalIndex) : 0;
            }
        }
    }
}
