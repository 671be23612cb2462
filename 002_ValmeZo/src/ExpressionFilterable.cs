using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A query's final filter: a condition written as an expression over the query's columns,
    /// applied after its predicates.
    /// </summary>
    [SDL("EXPRESSION FILTERABLE")]
    public class ExpressionFilterable
    {
        public string Expression { get; set; }
        public bool IsEnabled { get; set; } = true;
        public override string ToString() => Expression;
    }
}
