namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how a NumericUpDown formats its value.
    /// </summary>
    public enum NumericDisplayType
    {
        Number,
        Currency,
        Percent
    }
}
