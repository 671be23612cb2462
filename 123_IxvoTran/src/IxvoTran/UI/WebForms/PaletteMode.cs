namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the palette that a ColorEditor shows.
    /// </summary>
    public enum PaletteMode
    {
        RGB,
        HSV,
        HSB
    }
}
