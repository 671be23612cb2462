#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The Calendar's list of items modified in one operation (Calendar.modItemsList); the
    /// Calendar only clears it.
    /// </summary>
    internal sealed class ModifiedItemsList
    {
    }
}
#endif
