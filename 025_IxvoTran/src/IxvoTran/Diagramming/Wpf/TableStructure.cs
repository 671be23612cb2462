/*
 * Plain holder for a table's row, column and cell collections, their counts and a header-row flag.
 * It starts with null collections, zero counts and no header rows.
 */
namespace IxvoTran.Diagramming.Wpf
{
	internal class TableStructure
	{
		public TableNode.RowCollection Rows;
		public TableNode.ColumnCollection Columns;
		public TableNode.CellCollection Cells;
		public int ColumnCount;
		public int RowCount;
		public bool HasHeaderRows;

		public TableStructure()
		{
			Rows = null;
			Columns = null;
			Cells = null;
			ColumnCount = 0;
			RowCount = 0;
			HasHeaderRows = false;
		}
	}
}
