/// <summary>
/// Sorts layout items so that any AlwaysOnTop item comes after one without it. When both items
/// match on that flag and descending is set, a selected item sorts after an unselected one if
/// descending is true, and before it if false. All other ties fall to the base comparison.
/// </summary>
internal class ZOrderComparer<T> :
	ComparableComparer<T> where T : ILayoutItem
{
    bool? descending;


    public ZOrderComparer(bool? descending)
    {
        this.descending = descending;
    }

    public override int Compare(T x, T y)
    {
        if (x.AlwaysOnTop)
        {
            if (!y.AlwaysOnTop)
                return 1;
        }
        if (!x.AlwaysOnTop)
        {
            if (y.AlwaysOnTop)
                return -1;
        }

        // selection takes precedence over layering order
        if (descending != null)
        {
            bool xSelected = x.IsSelected;
            bool ySelected = y.IsSelected;
            if (xSelected ^ ySelected)
            {
                int result = xSelected.CompareTo(ySelected);
                return result * (descending.Value ? 1 : -1);
            }                
        }

        return base.Compare(x, y);
    }
}
