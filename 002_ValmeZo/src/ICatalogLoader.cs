/*
 * Contract that holds a catalog and its string forms, with hooks to read and load it and to react
 * to updates or reload errors.
 */
using Sydadex.Sql;
using System.Windows.Forms;
using ValmeZo;

namespace ValmeZo
{
    public interface ICatalogLoader
    {
        ICommonCatalog Catalog { get; set; }
        string CatalogString { get; set; }
        string UserCatalog { get; set; }        
        void ReadCatalogString();
        void PerformLoadTask();
        void OnCatalogUpdated();
        void OnReloadIfNeededError();
    }
}
