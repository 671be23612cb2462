namespace QuanoRex.View
{
    /// <summary>
    /// Lista de vistas que puede mostrar el PanelWorkbookProperties
    /// </summary>
    public enum PanelWorkbookPropertiesViews
    {
        /// <summary>
        /// Catálogo y conexión por defecto, botón de cargas; explicit zero keeps it the default value.
        /// </summary>
        General = 0,
        /// <summary>
        /// Tablas del libro generadas con una consulta
        /// </summary>
        Queries,
        /// <summary>
        /// Cargas del libro
        /// </summary>
        Loads
    }
}
