namespace ValmeZo
{
    /// <summary>
    /// The language the user chose to see each catalog in: views that show its names listen to
    /// CatalogSelectedLanguageChanged.
    /// </summary>
    public static class ExtensionesDeCatalogos
    {
        public delegate void CatalogSelectedLanguageChangedEventHandler(ICommonCatalog catalog, Languages language);
        public static event CatalogSelectedLanguageChangedEventHandler CatalogSelectedLanguageChanged;

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ICommonCatalog, object> Selected = new System.Runtime.CompilerServices.ConditionalWeakTable<ICommonCatalog, object>();

        /// <summary>
        /// The language chosen for each catalog (by its Guid) in earlier sessions.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<string, Languages> PreferedLanguages = new System.Collections.Generic.Dictionary<string, Languages>();

        public static Languages SelectedLanguage(this ICommonCatalog catalog) =>
            Selected.TryGetValue(catalog, out var l) ? (Languages)l
            : catalog.Guid != null && PreferedLanguages.TryGetValue(catalog.Guid, out var prefered) ? prefered : catalog.DefaultLanguage;

        public static void SetSelectedLanguage(this ICommonCatalog catalog, Languages language)
        {
            Selected.Remove(catalog);
            Selected.Add(catalog, language);
            CatalogSelectedLanguageChanged?.Invoke(catalog, language);
        }
    }
}
