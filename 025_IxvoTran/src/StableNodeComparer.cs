using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;

/// <summary>
/// Every tag must be a NodeLayerData. A larger midpoint of the up and down priorities sorts first, and
/// equal midpoints fall back to the creation order only when stableSort is set.
/// </summary>
internal class StableNodeComparer : IComparer<NodeLayout>
{
	private bool stableSort;
	public StableNodeComparer(bool stableSort)
	{
		this.stableSort = stableSort;
	}

	public int Compare(NodeLayout x, NodeLayout y)
	{
		NodeLayerData first = x.tag as NodeLayerData;
		NodeLayerData second = y.tag as NodeLayerData;
		double firstCenter = (first._UPriority + first._DPriority) / 2.0;
		double secondCenter = (second._UPriority + second._DPriority) / 2.0;
		if (Math.Abs(firstCenter - secondCenter) < double.Epsilon)
		{
			if (!stableSort)
			{
				return 0;
			}
			return first._UniqueGlobalIndex.CompareTo(second._UniqueGlobalIndex);
		}
		if (firstCenter < secondCenter)
		{
			return 1;
		}
		return -1;
	}
}
