using System;
using System.Collections.Generic;
using IxvoTran.Diagramming;

/// <summary>
/// Every tag must be a NodeLayerData. A smaller alignment target sorts first; on equal targets,
/// more links sort first, then the creation order when stableSort is set.
/// </summary>
internal class LayerNodeComparer : IComparer<NodeLayout>
{
	private IxvoTran.Layout.Layer layer;
	private bool stableSort;
	public LayerNodeComparer(IxvoTran.Layout.Layer layer, bool stableSort)
	{
		this.layer = layer;
		this.stableSort = stableSort;
	}

	public int Compare(NodeLayout first, NodeLayout second)
	{
		NodeLayout x = first;
		NodeLayout y = second;
		double firstTarget = LayeredLayoutEngine.GetAlignmentTarget(x);
		double secondTarget = LayeredLayoutEngine.GetAlignmentTarget(y);
		if (Math.Abs(firstTarget - secondTarget) < double.Epsilon)
		{
			if (x.LinkCount == y.LinkCount)
			{
				if (!stableSort)
				{
					return 0;
				}
				return (x.tag as NodeLayerData)._UniqueGlobalIndex.CompareTo((y.tag as NodeLayerData)._UniqueGlobalIndex);
			}
			if (x.LinkCount < y.LinkCount)
			{
				return 1;
			}
			return -1;
		}
		// Only the sign matters; scaling by 1000 does not change it.
		double difference = (secondTarget - firstTarget) * 1000.0;
		if (difference > 0.0)
		{
			return -1;
		}
		if (difference < 0.0)
		{
			return 1;
		}
		if (!stableSort)
		{
			return 0;
		}
		return (x.tag as NodeLayerData)._UniqueGlobalIndex.CompareTo((y.tag as NodeLayerData)._UniqueGlobalIndex);
	}
}
