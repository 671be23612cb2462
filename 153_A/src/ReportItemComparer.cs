using IxvoTran.Reporting.Wpf;
using System.Collections.Generic;

// Sorts report items regarding their design order.
internal class ReportItemComparer : IComparer<ReportItem>
{
    // Holds the report items.
    private IList<ReportItem> items;
    // Stores the design order (keys) of report items.
    private IDictionary<ReportItem, int> designOrder;

    // Initializes a new instance of the class.
    public ReportItemComparer(IList<ReportItem> items, IDictionary<ReportItem, int> designOrder)
    {
        this.items = items;
        this.designOrder = designOrder;
    }

    // Compares report items regarding their position, e.g.
    //
    //           /-y
    //   ----------->
    //   |
    // z |
    //   |
    //   \/ -z
    //
    // If in the same position by y, regarding x; if none, regarding z.
    //
    // Returns < 0 if inputted first parameter is "less than"
    // the second one; 0 if both parameters are the same and > 0
    // if inputted first parameter is "greater than" the second one.
    //
    public int Compare(ReportItem x, ReportItem y)
    {
        int xOrder, yOrder;

        // Items that use design order always sort after items placed by position, whichever
        // argument they come in as.
        if (x.UseDesignOrder && !y.UseDesignOrder)
        {
            return 1;
        }

        if (!x.UseDesignOrder)
        {
            if (y.UseDesignOrder)
            {
                return -1;
            }
        }

        // If both subjects shouldn't be cared of their position,
        // just use their design order.
        if (x.UseDesignOrder && y.UseDesignOrder)
        {
            // Both items must be keys in designOrder, or the lookup throws KeyNotFoundException.
            xOrder = designOrder[x];
            yOrder = designOrder[y];
            return xOrder.CompareTo(yOrder);
        }

        // Positioned items sort top to bottom, then left to right. Design order breaks ties only
        // when both X and Y match.
        if (x.Location.Y < y.Location.Y)
        {
            return -1;
        }
        else if (x.Location.Y > y.Location.Y)
        {
            return 1;
        }
        else
        {
            if (x.Location.X < y.Location.X)
            {
                return -1;
            }
            else if (x.Location.X > y.Location.X)
            {
                return 1;
            }
            else
            {
                xOrder = designOrder[x];
                yOrder = designOrder[y];
                return xOrder.CompareTo(yOrder);
            }
        }
    }
}
