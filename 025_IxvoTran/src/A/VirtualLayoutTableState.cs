using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Provided to the user to find out about a range of rows and columns visible in
    /// a table.
    /// </summary>
    internal class VirtualLayoutTableState
    {
        public TableNode.RowCollection Rows;
        public TableNode.ColumnCollection Columns;
        /// <summary>
        /// All three collections are null until the state is filled in.
        /// </summary>
        public TableNode.CellCollection Cells;

        /// <summary>
        /// The index of the first column visible.
        /// </summary>
        public int TopLeftColumn;

        /// <summary>
        /// The index of the first row visible.
        /// </summary>
        public int TopLeftRow;

        /// <summary>
        /// True when the output range is valid, false when there are no cells visible.
        /// </summary>
        public bool IsValidRange;

        /// <summary>
        /// Initializes a new instance of VirtualLayoutTableState class.
        /// </summary>
        public VirtualLayoutTableState()
        {
            this.Rows = null;
            this.Columns = null;
            this.Cells = null;
            this.TopLeftColumn = 0;
            this.TopLeftRow = 0;
            // The range starts invalid, so the top-left indices mean nothing until IsValidRange is
            // set.
            this.IsValidRange = false;
        }
    }
}
