#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What a cell setting change touches (CellSettings.Invalidate): BaseString the cell's
    /// measures (margin, header size and place), TextBased only how its header is painted.
    /// </summary>
    internal enum VisualPropertiesFlags
    {
        BaseString,
        TextBased
    }
}
#endif
