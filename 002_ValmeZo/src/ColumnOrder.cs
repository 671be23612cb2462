using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("COLUMN ORDER")]
    public class ColumnOrder : IColumnOrder
    {
        public string ColumnName { get; set; }
        public OrderMode OrderMode { get; set; }
    }
}
