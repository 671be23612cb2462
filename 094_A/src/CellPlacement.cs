    /// <summary>
    /// Holds the grid cell range occupied by a UI element
    /// </summary>
    class CellPlacement
    {
        /// <summary>
        /// Row and column are 0-based, and spans are boundary differences, so an element that fills
        /// one cell has span 0.
        /// </summary>
        public int Row { get; set; }

        public int RowSpan { get; set; }

        public int Column { get; set; }

        public int ColumnSpan { get; set; }
    }
