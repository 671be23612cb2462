namespace ValmeZo
{
    /// <summary>
    /// The name a column's values have in a query's result, and the format it is shown with.
    /// </summary>
    public partial class QueryColumn
    {
        public string AliasInterno => string.IsNullOrEmpty(Name) ? BusinessItem?.Name : Name;

        /// <summary>
        /// The column's own format; null keeps its business item's.
        /// </summary>
        public IColumnFormatWeb Format { get; set; }

        public IColumnFormatWeb GetCurrentFormat() => Format ?? BusinessItem?.Format;
    }
}
