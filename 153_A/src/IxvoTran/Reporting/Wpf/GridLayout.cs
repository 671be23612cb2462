namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Represents a layout in 2D grid for some report elements.
    /// </summary>
    internal class GridLayout
    {
        /// <summary>
        /// All indices and spans default to 0, so a caller must set RowSpan and ColumnSpan
        /// explicitly.
        /// </summary>
        public GridLayout()
        {
        }

        /// <summary>
        /// Gets or sets the row index where the element should be put.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the number of rows that element should occupy.
        /// </summary>
        public int RowSpan { get; set; }

        /// <summary>
        /// Gets or sets the column index where the element should be put.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the number of columns that element should occupy.
        /// </summary>
        public int ColumnSpan { get; set; }
    }
}
