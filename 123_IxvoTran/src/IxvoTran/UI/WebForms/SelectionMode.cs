namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how many dates a Calendar selects.
    /// </summary>
    public enum SelectionMode
    {
        Single
    }
}
