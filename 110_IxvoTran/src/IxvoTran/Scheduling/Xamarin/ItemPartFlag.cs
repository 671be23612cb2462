#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The part of an item that is being drawn when the item effects are called.
    /// </summary>
    internal enum ItemPartFlag
    {
        Background,
        Text
    }
}
#endif
