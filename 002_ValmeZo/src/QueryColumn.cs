using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A column of a query.
    /// </summary>
    public class QueryColumn
    {
    }
}
