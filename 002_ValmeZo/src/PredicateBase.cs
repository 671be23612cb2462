using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A filter of a query.
    /// </summary>
    public abstract class PredicateBase
    {
    }
}
