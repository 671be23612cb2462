/*
 * Pairs a table cell with its column and row, fixed at construction and exposed read-only.
 */
namespace App.DiagramWeb
{
	internal class CellPosition
	{
		IxvoTran.Diagramming.TableNode.Cell cell;
		int col;
		int row;

		/// <summary>
		/// Arguments are stored unchecked, so a null cell or negative index passes through.
		/// </summary>
		public CellPosition(IxvoTran.Diagramming.TableNode.Cell cell, int col, int row)
		{
			this.cell = cell;
			this.col = col;
			this.row = row;
		}

		public IxvoTran.Diagramming.TableNode.Cell Cell
		{
			get { return cell; }
		}

		public int Column
		{
			get { return col; }
		}

		public int Row
		{
			get { return row; }
		}
	}
}
