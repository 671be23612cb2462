using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Stores the visual state of a <see cref="TableNode"/>.
    /// Used with <see cref="IxvoTran.Diagramming.VisualLogger" />
    /// </summary>
    public class TableNodeState : DiagramNodeState
    {
        /// <summary>
        /// Snapshot of cells, columns, rows and sizes that a TableNode restores from.
        /// </summary>
        internal List<Cell> mCells;
        internal double mColumnsWidth;
        internal List<Column> mColumns;
        internal string mEditedText;
        internal double mRowsHeight;
        internal AnchorPattern mRowsPattern;
        internal List<Row> mRows;
    }
}
