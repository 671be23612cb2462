namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the state of a DockWindow.
    /// </summary>
    public enum DockItemState
    {
        Floating
    }
}
