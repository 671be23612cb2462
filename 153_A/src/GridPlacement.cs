/// <summary>
/// Holds a row, a column and the span of each as four plain settable integers; the virtual grid
/// render target creates one per element to record where it sits in the grid.
/// </summary>
internal class GridPlacement
{
	private int row;
	private int rowSpan;
	private int column;
	private int columnSpan;

	public int Row
	{
		get { return this.row; }
		set { this.row = value; }
	}

	public int RowSpan
	{
		get { return this.rowSpan; }
		set { this.rowSpan = value; }
	}

	public int Column
	{
		get { return this.column; }
		set { this.column = value; }
	}

	public int ColumnSpan
	{
		get { return this.columnSpan; }
		set { this.columnSpan = value; }
	}
}
