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

        public static Languages SelectedLanguage(this ICommonCatalog catalog) =>
            Selected.TryGetValue(catalog, out var l) ? (Languages)l : catalog.DefaultLanguage;

        public static void SetSelectedLanguage(this ICommonCatalog catalog, Languages language)
        {
            Selected.Remove(catalog);
            Selected.Add(catalog, language);
            CatalogSelectedLanguageChanged?.Invoke(catalog, language);
        }
    }
}
