using System;
using System.Windows;
using System.Windows.Media;

using Brush = System.Windows.Media.Brush;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Style of a cluster of cells in a grid.
	/// </summary>
	internal class CellClusterStyle : Style
	{
		/// <summary>
		/// Initializes an instance of the <see cref="CellClusterStyle" /> class.
		/// </summary>
		/// <param name="grid">The grid to which the cluster belongs.</param>
		/// <param name="columnStart">The 0-based cluster starting column.</param>
		/// <param name="columnEnd">The 0-based cluster ending column.</param>
		/// <param name="rowStart">The 0-based cluster starting row.</param>
		/// <param name="rowEnd">The 0-based cluster ending row.</param>
		public CellClusterStyle(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
		{
			this.grid = grid;
			// Any structural change to the grid makes this object unusable, since its stored
			// column and row range may no longer match the cells. The handler is detached from
			// the grid when the grid is invalidated.
			this.grid.Invalidated += OnGridInvalidated;
			this.columnStart = columnStart;
			this.columnEnd = columnEnd;
			this.rowStart = rowStart;
			this.rowEnd = rowEnd;
			// The range is not checked against the grid here. An out-of-range or reversed range
			// only shows up when a property is accessed.
			this.valid = true;
		}

		/// <summary>
		/// Handles the grid invalidation.
		/// </summary>
		/// <param name="sender">The object that originates the event.</param>
		/// <param name="e">Information about the event.</param>
		private void OnGridInvalidated(object sender, EventArgs e)
		{
			// This is one-way. Once the grid is invalidated, every getter and setter on this
			// object throws, and a new style has to be obtained from the cluster.
			valid = false;
			grid.Invalidated -= OnGridInvalidated;
		}

		/// <summary>
		/// Gets or sets the cells background brush.
		/// </summary>
		/// <value>A <see cref="Brush" /> object.</value>
		public override Brush BackgroundBrush
		{
			get
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// The getter reports only the top-left cell of the range. If the cells were styled
				// separately, the other cells may differ from the returned value.
				return grid[columnStart, rowStart].Style.BackgroundBrush;
			}
			set
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// The setter writes the same value into every cell's own style, both bounds
				// inclusive. For example, columns 1..2 and rows 0..3 update 8 cells, and each cell
				// raises its own change notification.
				for (int i = columnStart; i <= columnEnd; ++i)
				{
					for (int j = rowStart; j <= rowEnd; ++j)
					{
						grid[i, j].Style.BackgroundBrush = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the left border pen.
		/// </summary>
		/// <value>A <see cref="Pen" /> object.</value>
		public override Pen LeftBorderPen
		{
			get
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// As with the background brush, only the top-left cell's pen is returned. The
				// setter also applies the left pen to inner cells, not just to the cluster's left
				// edge.
				return grid[columnStart, rowStart].Style.LeftBorderPen;
			}
			set
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				for (int i = columnStart; i <= columnEnd; ++i)
				{
					for (int j = rowStart; j <= rowEnd; ++j)
					{
						grid[i, j].Style.LeftBorderPen = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the top border pen.
		/// </summary>
		/// <value>A <see cref="Pen" /> object.</value>
		public override Pen TopBorderPen
		{
			get
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// Only the top-left cell is read. The setter gives every row in the range a top
				// pen, not just the first row.
				return grid[columnStart, rowStart].Style.TopBorderPen;
			}
			set
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				for (int i = columnStart; i <= columnEnd; ++i)
				{
					for (int j = rowStart; j <= rowEnd; ++j)
					{
						grid[i, j].Style.TopBorderPen = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the right border pen.
		/// </summary>
		/// <value>A <see cref="Pen" /> object.</value>
		public override Pen RightBorderPen
		{
			get
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// The value is read from the top-left cell, not from the right-most column. The
				// setter writes the right pen to every column in the range.
				return grid[columnStart, rowStart].Style.RightBorderPen;
			}
			set
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				for (int i = columnStart; i <= columnEnd; ++i)
				{
					for (int j = rowStart; j <= rowEnd; ++j)
					{
						grid[i, j].Style.RightBorderPen = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the bottom border pen.
		/// </summary>
		/// <value>A <see cref="Pen" /> object.</value>
		public override Pen BottomBorderPen
		{
			get
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// The value is read from the top-left cell, not from the bottom row. The setter
				// writes the bottom pen to every row in the range.
				return grid[columnStart, rowStart].Style.BottomBorderPen;
			}
			set
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				for (int i = columnStart; i <= columnEnd; ++i)
				{
					for (int j = rowStart; j <= rowEnd; ++j)
					{
						grid[i, j].Style.BottomBorderPen = value;
					}
				}
			}
		}

		/// <summary>
		/// The grid.
		/// </summary>
		private Grid grid;
		/// <summary>
		/// The start column.
		/// </summary>
		private int columnStart;
		/// <summary>
		/// The end column.
		/// </summary>
		private int columnEnd;
		/// <summary>
		/// The start row.
		/// </summary>
		private int rowStart;
		/// <summary>
		/// The end row.
		/// </summary>
		private int rowEnd;
		/// <summary>
		/// Indicates whether the cell cluster is still valid.
		/// </summary>
		private bool valid;
	}
}
