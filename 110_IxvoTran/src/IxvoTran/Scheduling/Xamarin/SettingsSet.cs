#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The view whose cells a CellSettings describes: the month view's days, the list view's
    /// cells, the week range's days (Theme.GetCellSettings).
    /// </summary>
    internal enum SettingsSet
    {
        Day,
        List,
        Week
    }
}
#endif
