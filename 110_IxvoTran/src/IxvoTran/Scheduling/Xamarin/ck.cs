#if XAMARIN
/// <summary>
/// An entry of the item selection: the item that was selected (dls) and the one the selection
/// hands out (dlt); they are the same item.
/// </summary>
internal sealed class ck
{
    internal readonly IxvoTran.Scheduling.Item dls;
    internal readonly IxvoTran.Scheduling.Item dlt;

    internal ck(IxvoTran.Scheduling.Item item)
    {
        dls = item;
        dlt = item;
    }

    public override bool Equals(object obj)
    {
        if (obj is ck entry)
            return entry.dls == dls;
        return obj == dls;
    }

    public override int GetHashCode()
    {
        return dls == null ? 0 : dls.GetHashCode();
    }
}
#endif
