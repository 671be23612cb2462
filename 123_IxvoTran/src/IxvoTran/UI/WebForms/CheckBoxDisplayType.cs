namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies how a CheckBox is rendered.
    /// </summary>
    public enum CheckBoxDisplayType
    {
        CheckBox,
        RadioButton
    }
}
