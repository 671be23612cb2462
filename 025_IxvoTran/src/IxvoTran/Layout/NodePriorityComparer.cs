/*
 * Orders GraphNode items by the mean of _UPriority and _DPriority in their LayeredLayoutNodeData,
 * with the higher mean first. Equal means return 0, or in stable mode the order of
 * _UniqueGlobalIndex.
 */
namespace IxvoTran.Layout
{
	using System;
	using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
	using System.Windows;

    /// <summary>
    /// The NodePriorityComparer class.
    /// </summary>
	[Access(AccessType.Internal)]
	class NodePriorityComparer : IComparer<GraphNode>
	{
		bool stable;

		public NodePriorityComparer(bool stable)
		{
			this.stable = stable;
		}

		public int Compare(GraphNode n1, GraphNode n2)
		{
            LayeredLayoutNodeData data1 = n1.Data as LayeredLayoutNodeData;
            LayeredLayoutNodeData data2 = n2.Data as LayeredLayoutNodeData;
			// For example, U = 3 and D = 1 give 2; against a node with U = D = 1, which gives 1,
			// Compare returns -1, so this node sorts first.
			double n1_priority = (data1._UPriority + data1._DPriority) / 2;
			double n2_priority = (data2._UPriority + data2._DPriority) / 2;
			if (Math.Abs(n1_priority - n2_priority) < double.Epsilon)
			{
				if (!stable)
					return 0;
				else return data1._UniqueGlobalIndex.CompareTo(data2._UniqueGlobalIndex);
			}
			else if (n1_priority < n2_priority)
				return 1;
			else return -1;
		}
	}
}
