/*
 * Supplies a list type for node boxes and two comparers that order boxes. Both comparers return 0
 * on a tie unless consLayers is set; then the NodeMetrics Id decides.
 */
using System;
using System.Collections.Generic;

class NodeList : List<NodeBox>
{
	public NodeList()
	{
	}
}

class TieBreakComparer : IComparer<NodeBox>
{
	bool _consLayers;

	public TieBreakComparer(bool consLayers)
	{
		_consLayers = consLayers;
	}

	public int Compare(NodeBox nz1, NodeBox nz2)
	{
		NodeMetrics a = nz1.Tag as NodeMetrics;
		NodeMetrics b = nz2.Tag as NodeMetrics;

		// Sorts in descending order of the midpoint of MaxX and MaxY, so a box with midpoint 30
		// comes before one with midpoint 10.
		double pos1 = (a.MaxX + a.MaxY) / 2;
		double pos2 = (b.MaxX + b.MaxY) / 2;

		if (pos1 == pos2)
		{
			if (!_consLayers)
				return 0;

			return a.Id.CompareTo(b.Id);
		}
		if (pos1 < pos2)
			return 1;
		return -1;
	}
}

class NodeRankComparer : IComparer<NodeBox>
{
	NodeList _order;
	bool _consLayers;

	public NodeRankComparer(NodeList order, bool consLayers)
	{
		_order = order;
		_consLayers = consLayers;
	}

	public int Compare(NodeBox a, NodeBox b)
	{
		NodeBox firstBox = a;
		NodeBox secondBox = b;

		double startA = LayeredLayoutSolver.GetBarycenterValue(firstBox);
		double startB = LayeredLayoutSolver.GetBarycenterValue(secondBox);

		// Boxes sort in ascending order of barycenter. When two barycenters are equal, the box
		// with more edges comes first.
		if (startA == startB)
		{
			if (firstBox.EdgeCount == secondBox.EdgeCount)
			{
				if (!_consLayers)
					return 0;

				return (firstBox.Tag as NodeMetrics).Id.CompareTo((secondBox.Tag as NodeMetrics).Id);
			}
			if (firstBox.EdgeCount < secondBox.EdgeCount)
				return 1;
			return -1;
		}
		else
		{
			double s = startB - startA;
			if (s > 0)
				return -1;
			if (s < 0)
				return 1;

			if (!_consLayers)
				return 0;

			return (firstBox.Tag as NodeMetrics).Id.CompareTo((secondBox.Tag as NodeMetrics).Id);
		}
	}
}
