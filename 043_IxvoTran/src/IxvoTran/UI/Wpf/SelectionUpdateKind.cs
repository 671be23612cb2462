namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Which selection value of a tab control changed first: its index or its item.
    /// </summary>
    internal enum SelectionUpdateKind
    {
        Index,
        Item
    }
}
