using System;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// A Style that spans a rectangle of grid cells, with column and row bounds both inclusive.
	/// Reads come from the top-left cell. Writes go to every cell in the range.
	/// </summary>
	internal class CellClusterStyle : Style
	{
		#region Initialization

		public CellClusterStyle(
			Grid grid,
			int columnStart, 
			int columnEnd,
			int rowStart,
			int rowEnd)
		{
			this.grid = grid;
			// Subscribes to the grid so that any structural change makes this cluster unusable.
			// The handler is removed at the first invalidation.
			this.grid.Invalidated += OnGridInvalidated;
			this.columnStart = columnStart;
			this.columnEnd = columnEnd;
			this.rowStart = rowStart;
			this.rowEnd = rowEnd;
			valid = true;
		}
 
		#endregion

		#region Event handlers

		void OnGridInvalidated(object sender, EventArgs e)
		{
			// Once cleared, valid is never set again. Every property access then throws, because
			// the stored indices may no longer point to the same cells.
			valid = false;
			grid.Invalidated -= OnGridInvalidated;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the brush used to fill the area occupided by the cluster.
		/// </summary>
		public override Brush BackgroundBrush
		{
			get
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				// Only the top-left cell is read. If the cells in the range have different
				// brushes, the others are not reflected.
				return grid[columnStart, rowStart].Style.BackgroundBrush;
			}

			set
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				// Both bounds are inclusive. If columnStart is greater than columnEnd, or rowStart
				// greater than rowEnd, no cells are written, yet the getter still reads cell
				// (columnStart, rowStart).
				for (int c = columnStart; c <= columnEnd; c++)
					for (int r = rowStart; r <= rowEnd; r++)
						grid[c, r].Style.BackgroundBrush = value;
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the left border of the cluster.
		/// </summary>
		public override Pen LeftBorderPen
		{
			get
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				return grid[columnStart, rowStart].Style.LeftBorderPen;
			}

			set
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				// Sets the pen on every cell in the range, not only on the cells along the
				// cluster's left edge.
				for (int c = columnStart; c <= columnEnd; c++)
					for (int r = rowStart; r <= rowEnd; r++)
						grid[c, r].Style.LeftBorderPen = value;
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the top border of the cluster.
		/// </summary>
		public override Pen TopBorderPen
		{
			get
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				return grid[columnStart, rowStart].Style.TopBorderPen;
			}

			set
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				for (int c = columnStart; c <= columnEnd; c++)
					for (int r = rowStart; r <= rowEnd; r++)
						grid[c, r].Style.TopBorderPen = value;
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the right border of the cluster.
		/// </summary>
		public override Pen RightBorderPen
		{
			get
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				return grid[columnStart, rowStart].Style.RightBorderPen;
			}

			set
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				for (int c = columnStart; c <= columnEnd; c++)
					for (int r = rowStart; r <= rowEnd; r++)
						grid[c, r].Style.RightBorderPen = value;
			}
		}

		/// <summary>
		/// Gets or sets the pen used to draw the bottom border of the cluster.
		/// </summary>
		public override Pen BottomBorderPen
		{
			get
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				return grid[columnStart, rowStart].Style.BottomBorderPen;
			}

			set
			{
				if (!valid)
				{
					throw new InvalidOperationException(
						"Cannot query or modify the state of a cell cluster " +
						"after its underlying grid's structure has changed.");
				}

				for (int c = columnStart; c <= columnEnd; c++)
					for (int r = rowStart; r <= rowEnd; r++)
						grid[c, r].Style.BottomBorderPen = value;
			}
		}

		#endregion

		#region State

		private Grid grid;
		private int columnStart;
		private int columnEnd;
		private int rowStart;
		private int rowEnd;
		private bool valid;

		#endregion
	}
}
