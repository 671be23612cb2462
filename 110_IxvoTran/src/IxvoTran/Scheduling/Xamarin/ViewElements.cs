#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The part of the month view that a setting change touches (MonthSettings.OnPropertyChanged).
    /// </summary>
    internal enum ViewElements
    {
        Cells,
        HeaderArea,
        Layout
    }
}
#endif
