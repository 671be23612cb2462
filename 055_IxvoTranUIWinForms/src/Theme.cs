namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// The look of the virtual keyboard. A theme other than None is read from the embedded
    /// resource named after it (IxvoTran.UI.WinForms.&lt;theme&gt;.xml).
    /// </summary>
    public enum Theme
    {
        /// <summary>No theme: the key template's built-in look and the control's BackColor.</summary>
        None,
        /// <summary>Blue keys on a light blue background.</summary>
        OfficeBlue
    }
}
