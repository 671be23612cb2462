using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A query of a report panel: its columns over a catalog, with its filters.
    /// </summary>
    public class Query
    {
    }
}
