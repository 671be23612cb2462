using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// What the query properties panel edits: the query, the catalog it is over, and where that
    /// catalog is.
    /// </summary>
    public class PanelQueryPropertiesOptions
    {
        public Query Query { get; set; }
        public ICommonCatalog Catalog { get; set; }
        public IReadableFileLocation CatalogLocation { get; set; }
        public string CatalogGuid { get; set; }

        public PanelQueryPropertiesOptions(Query query, ICommonCatalog catalog, IReadableFileLocation catalogLocation)
        {
            Query = query;
            Catalog = catalog;
            CatalogLocation = catalogLocation;
        }
    }
}
