using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The catalogs a Sydadex server publishes.
    /// </summary>
    public class CatalogDefinition
    {
    }
}
