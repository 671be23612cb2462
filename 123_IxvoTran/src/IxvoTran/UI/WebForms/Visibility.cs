namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies whether a Window is shown.
    /// </summary>
    public enum Visibility
    {
        Visible,
        Hidden
    }
}
