using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The limit of a query's rows: the first Top rows (a percentage of them with Percent), by
    /// the order of OrderColumn when one is given.
    /// </summary>
    [SDL("TOP FILTER")]
    public class TopFilter
    {
        public bool IsEnabled { get; set; }
        public int Top { get; set; } = 10;
        public bool Percent { get; set; }
        public string OrderColumn { get; set; }
        public OrderMode OrderMode { get; set; } = OrderMode.Desc;

        /// <summary>
        /// The text its box shows ("Top 10", "Top 5%"); empty when disabled.
        /// </summary>
        public string Name => IsEnabled ? "TOP " + Top + (Percent ? "%" : string.Empty) : string.Empty;
    }
}
