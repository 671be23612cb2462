namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the state of a Window.
    /// </summary>
    public enum WindowState
    {
        Normal,
        Minimized,
        Maximized
    }
}
