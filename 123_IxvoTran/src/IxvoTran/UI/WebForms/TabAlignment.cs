namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies on which side of a control a caption, icon or strip is placed.
    /// </summary>
    public enum TabAlignment
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
}
