// GridBase and GridCell2 stand in no file; written from their callers: the diagram's routing grid
// (Maze.cs, RoutingGrid), the route request (RouteRequest.cs) and the A* search over the grid
// (PathRouter.cs).

/// <summary>
/// A grid of cells laid over the diagram for link routing: the cost of crossing each cell (255
/// is blocked) and the search state of the cells, indexed [column, row].
/// </summary>
internal interface GridBase
{
	/// <summary>Gets the number of rows.</summary>
	int RowCount { get; }

	/// <summary>Gets the number of columns.</summary>
	int ColumnCount { get; }

	/// <summary>Gets the cost of crossing each cell.</summary>
	byte[,] GetCosts();

	/// <summary>Gets the cells the search has closed, each holding the cell it was reached from.</summary>
	GridCell2[,] GetCellOwners();

	/// <summary>Gets the cells on the search's open list.</summary>
	GridCell2[,] GetCellSources();
}

/// <summary>
/// A cell reached by the route search: its position, the cost of the path to it (G), the
/// estimated cost from it to the goal (H), their sum (F) and the cell it was reached from.
/// Cells are ordered by F, the open list of the search being a priority queue.
/// </summary>
internal class GridCell2 : System.IComparable
{
	/// <summary>Initializes a cell at the specified column and row.</summary>
	public GridCell2(int x, int y)
	{
		X = x;
		Y = y;
	}

	/// <summary>The column.</summary>
	public int X;

	/// <summary>The row.</summary>
	public int Y;

	/// <summary>The cost of the path from the start to this cell.</summary>
	public int G;

	/// <summary>The estimated cost from this cell to the goal.</summary>
	public int H;

	/// <summary>G + H.</summary>
	public int F;

	/// <summary>The cell this one was reached from; null for the start.</summary>
	public GridCell2 Parent;

	/// <summary>Compares the cells by F.</summary>
	public int CompareTo(object obj)
	{
		GridCell2 other = obj as GridCell2;
		return other == null ? 1 : F.CompareTo(other.F);
	}
}
