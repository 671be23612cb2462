using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A column of a query: a business item of its catalog, with its order.
    /// </summary>
    [SDL("QUERY COLUMN")]
    public partial class QueryColumn
    {
        public string Alias { get; set; }
        public ICommonBusinessItem BusinessItem { get; set; }
        public OrderMode OrderMode { get; set; }
        public override string ToString() => Alias;
    }
}
