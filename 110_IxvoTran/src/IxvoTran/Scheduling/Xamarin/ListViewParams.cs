#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The list view's place of an item (Item.ViewParams): the lane it is drawn in.
    /// </summary>
    internal sealed class ListViewParams
    {
        internal int ListLane { get; set; }
    }
}
#endif
