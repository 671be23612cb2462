namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the side of a DockControl that a DockWindow docks to.
    /// </summary>
    public enum Dock
    {
        Left
    }
}
