/*
 * Exposes a grid's row and column counts and its per-cell arrays.
 */
namespace A
{
	using IxvoTran.Diagramming.Wpf;

	using Point = System.Windows.Point;

	internal interface IGridData
	{	
		byte[,] J();

		JPY[,] O();

		JPY[,] PY();
		
		int RowCount { get; }
		
		int ColumnCount { get; }
	}
}
