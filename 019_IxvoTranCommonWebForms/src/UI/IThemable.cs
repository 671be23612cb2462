namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// A control whose theme a ThemeManager sets when the control has none of its own.
    /// </summary>
    public interface IThemable
    {
        /// <summary>
        /// Gets or sets the theme of the control.
        /// </summary>
        ThemeType Theme { get; set; }

        /// <summary>
        /// Gets whether the control's theme was set on the control itself.
        /// </summary>
        bool IsThemed { get; }
    }
}
