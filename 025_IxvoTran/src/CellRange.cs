/*
 * Presents an inclusive rectangle of a grid's cells as one cell. Reading its Style builds a new
 * range style over the rectangle, and writing it assigns the same style to every cell in it. Once
 * the grid raises Invalidated, the range stays invalid for good, and any later Style access
 * throws.
 */
using System;
using IxvoTran.Diagramming.Wpf.Lanes;

internal sealed class CellRange : ICell
{
	private Grid _grid;

	private int _colStart;

	private int _colEnd;

	private int _rowStart;

	private int _rowEnd;

	private bool _isValid;

	/// <summary>
	/// The bounds are inclusive: columns 1 to 2 with rows 0 to 0 cover two cells.
	/// </summary>
	public Style Style
	{
		get
		{
			if (!_isValid)
			{
				throw new InvalidOperationException("This cell cannot be accessed because it is no longer valid");
			}
			return new LaneRangeStyle(_grid, _colStart, _colEnd, _rowStart, _rowEnd);
		}
		set
		{
			if (!_isValid)
			{
				throw new InvalidOperationException("This cell cannot be accessed because it is no longer valid");
			}
			for (int col = _colStart; col <= _colEnd; col++)
			{
				for (int row = _rowStart; row <= _rowEnd; row++)
				{
					_grid[col, row].Style = value;
				}
			}
		}
	}

	public int ColumnStart => _colStart;

	public int ColumnEnd => _colEnd;

	public int RowStart => _rowStart;

	public int RowEnd => _rowEnd;

	public CellRange(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
	{
		_grid = grid;
		// This subscription holds the range alive until the grid is next invalidated.
		_grid.Invalidated += LaneCell_Invalidated;
		_colStart = columnStart;
		_colEnd = columnEnd;
		_rowStart = rowStart;
		_rowEnd = rowEnd;
		_isValid = true;
	}

	private void LaneCell_Invalidated(object sender, EventArgs e)
	{
		// The handler removes itself, so invalidation happens only once and the grid no longer
		// references the range.
		_grid.Invalidated -= LaneCell_Invalidated;
		_isValid = false;
	}
}
