namespace ValmeZo
{
    public static class ExtensionesDeCatalogLoader
    {
        /// <summary>
        /// Reads the catalog's text again and loads it when it has changed since it was last read;
        /// a failure goes to the loader's OnReloadIfNeededError.
        /// </summary>
        public static void ReloadCatalogIfNeeded(this ICatalogLoader loader)
        {
            try
            {
                var previous = loader.CatalogString;
                loader.ReadCatalogString();
                if (loader.CatalogString != previous)
                {
                    loader.PerformLoadTask();
                    loader.OnCatalogUpdated();
                }
            }
            catch (System.Exception)
            {
                loader.OnReloadIfNeededError();
            }
        }
    }
}
