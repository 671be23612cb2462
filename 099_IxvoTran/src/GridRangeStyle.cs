/*
 * Presents a rectangular block of grid cells as one Style. Reading a property returns the value of
 * the block's corner cell at (firstIndexStart, secondIndexStart). Writing a property sets it on
 * every cell in the block. Once the grid raises Invalidated, every getter and setter throws
 * InvalidOperationException.
 */
using System;
using IxvoTran.Diagramming.Lanes;

internal class GridRangeStyle : Style
{
	// Fields

	private Grid grid;
	/// <summary>
	/// Both index ranges include their end values. For example, 1..2 on the first index and 0..1 on
	/// the second covers four cells. If an end is below its start, setters change no cell.
	/// </summary>
	private int firstIndexStart;
	private int firstIndexEnd;
	private int secondIndexStart;
	private int secondIndexEnd;
	/// <summary>
	/// Starts true in the constructor and is cleared only by InvalidateStyle. Every accessor checks
	/// it before touching the grid.
	/// </summary>
	private bool valid;

	// Constructor

	public GridRangeStyle(Grid grid, int firstIndexStart, int firstIndexEnd, int secondIndexStart, int secondIndexEnd)
	{
		this.grid = grid;
		// Any grid change, even one outside this block, permanently disables this style, because
		// the stored indices may no longer point at the same cells. The handler removes itself
		// once it has run.
		this.grid.Invalidated += new EventHandler(InvalidateStyle);

		this.firstIndexStart = firstIndexStart;
		this.firstIndexEnd = firstIndexEnd;
		this.secondIndexStart = secondIndexStart;
		this.secondIndexEnd = secondIndexEnd;

		this.valid = true;
	}

	private void InvalidateStyle(object sender, EventArgs e)
	{
		valid = false;
		// Removing a newly created delegate works because delegate equality compares the target
		// and the method, so this detaches the handler added in the constructor.
		grid.Invalidated -= new EventHandler(InvalidateStyle);
	}

	public override IxvoTran.Drawing.Brush BackgroundBrush
	{
		get
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			// Only the corner cell is read, so cells elsewhere in the block may hold a different
			// brush if they were styled one by one.
			return grid[firstIndexStart, secondIndexStart].Style.BackgroundBrush;
		}
		set
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			// The first index drives the outer loop. A block of 2 by 3 indices performs six
			// assignments, all with the same value.
			for (int i = firstIndexStart; i <= firstIndexEnd; ++i)
				for (int j = secondIndexStart; j <= secondIndexEnd; ++j)
					grid[i, j].Style.BackgroundBrush = value;
		}
	}

	public override IxvoTran.Drawing.Pen LeftBorderPen
	{
		get
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			// Follows the same corner-read and block-write pattern as BackgroundBrush.
			return grid[firstIndexStart, secondIndexStart].Style.LeftBorderPen;
		}
		set
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			for (int i = firstIndexStart; i <= firstIndexEnd; ++i)
				for (int j = secondIndexStart; j <= secondIndexEnd; ++j)
					grid[i, j].Style.LeftBorderPen = value;
		}
	}

	public override IxvoTran.Drawing.Pen TopBorderPen
	{
		get
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			return grid[firstIndexStart, secondIndexStart].Style.TopBorderPen;
		}
		set
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			for (int i = firstIndexStart; i <= firstIndexEnd; ++i)
				for (int j = secondIndexStart; j <= secondIndexEnd; ++j)
					grid[i, j].Style.TopBorderPen = value;
		}
	}

	public override IxvoTran.Drawing.Pen RightBorderPen
	{
		get
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			return grid[firstIndexStart, secondIndexStart].Style.RightBorderPen;
		}
		set
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			for (int i = firstIndexStart; i <= firstIndexEnd; ++i)
				for (int j = secondIndexStart; j <= secondIndexEnd; ++j)
					grid[i, j].Style.RightBorderPen = value;
		}
	}
	/// <summary>
	/// The bottom border uses the same pattern, so each cell in the block gets its own bottom edge
	/// set.
	/// </summary>
	public override IxvoTran.Drawing.Pen BottomBorderPen
	{
		get
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			return grid[firstIndexStart, secondIndexStart].Style.BottomBorderPen;
		}
		set
		{
			if (!valid)
				throw new InvalidOperationException("Invalid style access");
			for (int i = firstIndexStart; i <= firstIndexEnd; ++i)
				for (int j = secondIndexStart; j <= secondIndexEnd; ++j)
					grid[i, j].Style.BottomBorderPen = value;
		}
	}
}
