namespace TalviRia.View
{
    /// <summary>
    /// Vistas de la pestaña de MainWindow:
    /// - Properties
    /// - Bindings
    /// </summary>
    public enum MainWindowViews
    {
        /// <summary>
        /// These values are the tab indexes in MainWindow.
        /// </summary>
        Properties = 0,
        Bindings = 1
    }
}
