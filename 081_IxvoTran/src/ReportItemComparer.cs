/*
 * Orders report items for sorting: items using design order sort after all others and among
 * themselves by their recorded original index. The other items sort by Y, then X, and then by
 * original index.
 */
using System.Collections;
using System.Collections.Generic;

using IxvoTran.Reporting;

internal class ReportItemComparer : IComparer<ReportItem>
{
	private List<ReportItem> _items;
	private Hashtable _orders;

	public ReportItemComparer(List<ReportItem> items, Hashtable orders)
	{
		_items = items;
		_orders = orders;
	}

	public int Compare(ReportItem a, ReportItem b)
	{
		if (a.UseDesignOrder && !b.UseDesignOrder)
			return +1;
		else if (!a.UseDesignOrder && b.UseDesignOrder)
			return -1;
		else if (a.UseDesignOrder && b.UseDesignOrder)
		{
			// Every item compared must be a key in the orders table, because a missing key unboxes
			// null and throws.
			int orderA = (int)_orders[ a ];
			int orderB = (int)_orders[ b ];

			return Comparer.Default.Compare(orderA, orderB);
		}
		else
		{
			if (a.Location.Y < b.Location.Y)
				return -1;
			else if (a.Location.Y > b.Location.Y)
				return 1;
			else
			{
				if (a.Location.X < b.Location.X)
					return -1;
				else if (a.Location.X > b.Location.X)
					return 1;
				else
				{
					int orderA = (int)_orders[ a ];
					int orderB = (int)_orders[ b ];

					return Comparer.Default.Compare(orderA, orderB);
				}
			}
		}
	}
}
