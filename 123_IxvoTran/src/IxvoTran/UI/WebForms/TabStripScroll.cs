namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how the tab strip of a TabControl scrolls.
    /// </summary>
    public enum TabStripScroll
    {
        None
    }
}
