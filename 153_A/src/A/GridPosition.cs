namespace A
{
    /// <summary>
    /// Gets information about a band's grid position.
    /// </summary>
    internal class GridPosition
    {
        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        /// <value>The row.</value>
        private int row;
        /// <summary>
        /// Gets or sets the row span.
        /// </summary>
        /// <value>The row span.</value>
        private int rowSpan;
        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>The column.</value>
        private int column;
        /// <summary>
        /// Gets or sets the column span.
        /// </summary>
        /// <value>The column span.</value>
        private int columnSpan;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridPosition"/> class.
        /// </summary>
        public GridPosition()
        {
        }

        /// <summary>
        /// Gets the row.
        /// </summary>
        /// <value>The row.</value>
        public int Row
        {
            // No range or sign checks are made. Callers must keep values valid for their grid.
            get { 
                return row; 
            }
            set
            {
                row = value;
            }
        }

        /// <summary>
        /// Gets the row span.
        /// </summary>
        /// <value>The row span.</value>
        public int RowSpan
        {
            // No check that the span is at least one.
            get { 
                return rowSpan; 
            }
            set
            {
                rowSpan = value;
            }
        }

        /// <summary>
        /// Gets the column.
        /// </summary>
        /// <value>The column.</value>
        public int Column
        {
            // No range or sign checks are made.
            get { 
                return column; 
            }
            set
            {
                column = value;
            }
        }

        /// <summary>
        /// Gets the column span.
        /// </summary>
        /// <value>The column span.</value>
        public int ColumnSpan
        {
            // No check that the span is at least one.
            get { 
                return columnSpan; 
            }
            set
            {
                columnSpan = value;
            }
        }
    }
}
