namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the state of a CheckBox.
    /// </summary>
    public enum CheckState
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}
