#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What is being drawn of an item when the effects run (Calendar.ApplyItemEffects): the part
    /// and the state the item is in.
    /// </summary>
    internal sealed class ItemParams
    {
        internal ItemParams(ItemPartFlag part, global::ItemDrawState state)
        {
            Part = part;
            State = state;
        }

        internal ItemPartFlag Part { get; }

        internal global::ItemDrawState State { get; }
    }
}
#endif
