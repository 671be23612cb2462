/*
 * Holds a table's row, column and cell collections with first row and column indices and a dirty
 * flag, starting empty and unmarked.
 */
using IxvoTran.Diagramming.Wpf;

class TableSnapshot
{
    public TableNode.RowCollection Rows;

    public TableNode.ColumnCollection Columns;

    public TableNode.CellCollection Cells;

    public int FirstRow;

    public int FirstColumn;
    public bool IsDirty;
    public TableSnapshot() {
        Rows = null;
        Columns = null;
        Cells = null;
        FirstRow = 0;
        FirstColumn = 0;
        IsDirty = false;
    }
}
