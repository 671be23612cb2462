namespace TalviRia.View
{
    /// <summary>
    /// Vistas disponibles en PanelBindingConfiguration
    /// </summary>
    public enum PanelBindingConfigurationViews
    {
        /// <summary>
        /// Each value matches a view index in PanelBindingConfiguration.
        /// </summary>
        General = 0,
        Users = 1,
        Authorizations = 2,
        CatalogsAuthorizations = 3
    }
}
