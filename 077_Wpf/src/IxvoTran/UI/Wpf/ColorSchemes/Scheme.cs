namespace IxvoTran.UI.Wpf.ColorSchemes
{
    /// <summary>
    /// The colour schemes of the themed controls.
    /// </summary>
    public enum Scheme
    {
        OfficeBlue
    }
}
