/*
 * Tracks the overall time span of resource allocations and assigns each allocation a lane.
 * AddRange widens a running minimum and maximum. FindFreeLane puts an item in the first lane where
 * no earlier item overlaps it, counting lanes from the first item's Index. The attribute, which
 * applies to properties, holds a width of 90 by default.
 */
using System.Collections.ObjectModel;
using System;
using IxvoTran.DataViews.Wpf;

internal class AllocationExtent
{
    DateTime minDate;
    DateTime maxDate;

    internal static AllocationExtent Create()
    {
        AllocationExtent allocationExtent = new AllocationExtent();
        // Starting with inverted bounds makes the first AddRange report no overlap and then take
        // its range as the extent.
        allocationExtent.minDate = DateTime.MaxValue;
        allocationExtent.maxDate = DateTime.MinValue;
        return allocationExtent;
    }
    internal bool AddAllocation(IResourceAllocationViewModel item)
    {
        if (item != null)
            return AddRange(item.StartTime, item.EndTime);

        return false;
    }
    internal bool AddRange(DateTime start, DateTime end)
    {
        // Overlap is checked against the extent before it is widened, and ranges that only touch
        // end to start do not count.
        bool result = minDate < end && start < maxDate;
        minDate = DateMath.Min(minDate, start);
        maxDate = DateMath.Max(maxDate, end);
        return result;
    }
    static bool IsIntersect(IResourceAllocationViewModel item1, IResourceAllocationViewModel item2)
    {
        return item1.StartTime < item2.EndTime && item2.StartTime < item1.EndTime ||
               item2.StartTime < item1.EndTime && item1.StartTime < item2.EndTime;
    }
    internal static int FindFreeLane(ObservableCollection<IResourceAllocationViewModel> items, int currentIdx)
    {
        bool insert;
        int resIdx = items.Count > 0 ? items[0].Index : 0;
        int curentRow = 0;
        do
        {
            insert = false;
            for (int j = 0; j < currentIdx; j++)
            {
                // Only earlier items in the lane being tried can block it. For example, if lanes 0
                // and 1 each hold an overlapping item, the result is 2.
                if (items[j].Index - resIdx == curentRow && IsIntersect(items[j], items[currentIdx]))
                {
                    insert = true;
                    break;
                }
            }
            if (insert)
                curentRow++;
        }
        while (insert);

        return curentRow;
    }

}

[AttributeUsage(AttributeTargets.Property)]
class ColumnWidthAttribute : Attribute
{
    public ColumnWidthAttribute()
    {
        Width = 90;
    }
    public ColumnWidthAttribute(double width)
    {
        Width = width;
    }

    double width;
    internal double Width
    {
        get => width;
        set => width = value;
    }
}
