namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the theme of a control. The name is part of the control's CSS classes.
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// The control takes its theme from its host or a ThemeManager.
        /// </summary>
        Inherit,

        /// <summary>
        /// The standard theme.
        /// </summary>
        Standard
    }
}
