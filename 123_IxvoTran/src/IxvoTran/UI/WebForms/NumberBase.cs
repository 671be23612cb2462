namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the number system of a NumericUpDown.
    /// </summary>
    public enum NumberBase
    {
        Base2,
        Base10,
        Base16
    }
}
