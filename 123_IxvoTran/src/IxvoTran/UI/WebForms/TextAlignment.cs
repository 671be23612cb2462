namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how text is aligned in a control; the lowercase name is its CSS text-align.
    /// </summary>
    public enum TextAlignment
    {
        Left,
        Right
    }
}
