/*
 * Presents a rectangle of grid cells, inclusive on both ends, as if it were a single cell. Setters
 * write the value into every cell of the rectangle through the grid's indexer. Getters read only
 * the top-left cell, so a range reports one value even when its cells differ. On the grid's first
 * Invalidated event the range goes stale, and from then on every value accessor throws
 * InvalidOperationException; only the bound getters keep working.
 */
using System;
using System.Drawing;
using Lanes = IxvoTran.Diagramming.Lanes;

internal sealed class CellRange : Lanes.ICell
{
	public CellRange(Lanes.Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
		: base()
	{
		this.grid = grid;
		// This subscription holds the range alive until the grid is next invalidated.
		this.grid.Invalidated += this.OnGridInvalidated;
		this.columnStart = columnStart;
		this.columnEnd = columnEnd;
		this.rowStart = rowStart;
		this.rowEnd = rowEnd;
		this.valid = true;
	}

	/// <summary>
	/// The handler unsubscribes itself on the first invalidation, so each range reacts once and the
	/// grid stops referencing it; valid never becomes true again.
	/// </summary>
	private void OnGridInvalidated(object sender, EventArgs e)
	{
		this.grid.Invalidated -= this.OnGridInvalidated;
		this.valid = false;
	}

	public Lanes.Style Style
	{
		get
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "recall Grid.GetRange when using ranges after a significant change was detected.");
			// A new GridRangeStyle is built on each read from the grid and the bounds, not taken
			// from any one cell's style.
			return new GridRangeStyle(
			           this.grid,
			           this.columnStart,
			           this.columnEnd,
			           this.rowStart,
			           this.rowEnd);
		}

		set
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			// Both bounds are inclusive, so columns 1 to 2 with rows 0 to 1 touch four cells, and
			// each of them is given the same style object.
			for (int col = this.columnStart; col <= this.columnEnd; col++)
			{
				for (int row = this.rowStart; row <= this.rowEnd; row++)
				{
					this.grid[col, row].Style = value;
				}
			}
		}
	}

	public string Text
	{
		get
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			// Only the top-left cell is read, and the other cells may hold different text.
			return this.grid[this.columnStart, this.rowStart].Text;
		}

		set
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			for (int col = this.columnStart; col <= this.columnEnd; col++)
			{
				for (int row = this.rowStart; row <= this.rowEnd; row++)
				{
					this.grid[col, row].Text = value;
				}
			}
		}
	}

	public Font TextFont
	{
		get
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			return this.grid[this.columnStart, this.rowStart].TextFont;
		}

		set
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			for (int col = this.columnStart; col <= this.columnEnd; col++)
			{
				for (int row = this.rowStart; row <= this.rowEnd; row++)
				{
					this.grid[col, row].TextFont = value;
				}
			}
		}
	}

	public StringFormat TextFormat
	{
		get
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			// Unlike the other getters, this one refuses a range of more than one cell instead of
			// returning the top-left value.
			if (this.columnStart != this.columnEnd || this.rowStart != this.rowEnd)
				throw new System.InvalidOperationException(
				    "Cannot query the string format of a cell range containing more than one cell.");
			return this.grid[this.columnStart, this.rowStart].TextFormat;
		}

		set
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			for (int col = this.columnStart; col <= this.columnEnd; col++)
			{
				for (int row = this.rowStart; row <= this.rowEnd; row++)
				{
					this.grid[col, row].TextFormat = value;
				}
			}
		}
	}

	public Color TextColor
	{
		get
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			return this.grid[this.columnStart, this.rowStart].TextColor;
		}

		set
		{
			if (!this.valid)
				throw new System.InvalidOperationException(
				    "The reference to this range is stale. For performance reasons, you need to " +
				    "set Grid.GetRange again when using ranges after a significant change was detected.");
			for (int col = this.columnStart; col <= this.columnEnd; col++)
			{
				for (int row = this.rowStart; row <= this.rowEnd; row++)
				{
					this.grid[col, row].TextColor = value;
				}
			}
		}
	}

	/// <summary>
	/// The bound getters skip the validity check, so they stay readable after the range goes stale.
	/// </summary>
	public int ColumnStart
	{
		get
		{
			return this.columnStart;
		}
	}

	public int ColumnEnd
	{
		get
		{
			return this.columnEnd;
		}
	}

	public int RowStart
	{
		get
		{
			return this.rowStart;
		}
	}

	public int RowEnd
	{
		get
		{
			return this.rowEnd;
		}
	}

	private Lanes.Grid grid;

	private int columnStart;

	private int columnEnd;

	private int rowStart;

	private int rowEnd;

	/// <summary>
	/// Set once in the constructor and cleared by OnGridInvalidated; each value accessor checks it
	/// first.
	/// </summary>
	private bool valid;
}
