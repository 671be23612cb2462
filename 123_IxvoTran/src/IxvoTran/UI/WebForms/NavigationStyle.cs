namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how the submenus of a Menu open.
    /// </summary>
    public enum NavigationStyle
    {
        MouseOver
    }
}
