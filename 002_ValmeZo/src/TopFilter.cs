using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Keeps a query's first rows by a value.
    /// </summary>
    public class TopFilter
    {
    }
}
