#if XAMARIN
/// <summary>
/// An entry of the item selection: the item that was selected (SelectedItem) and the one the selection
/// hands out (ReportedItem); they are the same item.
/// </summary>
internal sealed class ItemSelectionEntry
{
    internal readonly IxvoTran.Scheduling.Item SelectedItem;
    internal readonly IxvoTran.Scheduling.Item ReportedItem;

    internal ItemSelectionEntry(IxvoTran.Scheduling.Item item)
    {
        SelectedItem = item;
        ReportedItem = item;
    }

    public override bool Equals(object obj)
    {
        if (obj is ItemSelectionEntry entry)
            return entry.SelectedItem == SelectedItem;
        return obj == SelectedItem;
    }

    public override int GetHashCode()
    {
        return SelectedItem == null ? 0 : SelectedItem.GetHashCode();
    }
}
#endif
