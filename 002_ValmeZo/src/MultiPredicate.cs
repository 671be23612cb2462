using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Filters joined together.
    /// </summary>
    public class MultiPredicate : PredicateBase
    {
    }
}
