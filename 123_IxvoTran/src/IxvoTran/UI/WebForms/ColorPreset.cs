namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the preset colors that a ColorPicker offers in its popup.
    /// </summary>
    public enum ColorPreset
    {
        Default,
        Web216,
        Grayscale,
        System
    }
}
