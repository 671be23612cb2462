using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using System.Drawing;

#if !MAUI
using Image = System.Drawing.Image;
#endif

/// <summary>
/// Holds a table's row, column and cell collections together with a row and column index and a
/// modified flag.
/// </summary>
internal class TableNodeState
{
    public TableNode.RowCollection Rows;
	public TableNode.ColumnCollection Columns;
    public TableNode.CellCollection Cells;
    public int RowIndex;
    public int ColumnIndex;
    public bool IsModified;

	/// <summary>
	/// Starts with no collections, both indexes at zero and the modified flag off.
	/// </summary>
	public TableNodeState()
	{
        Rows = null;
		Columns = null;
		Cells = null;
		RowIndex = 0;
		ColumnIndex = 0;
		IsModified = false;
	}
}
