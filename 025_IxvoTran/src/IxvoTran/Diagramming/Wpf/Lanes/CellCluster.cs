using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Represents a cluster of cells in a grid.
	/// </summary>
	internal sealed class CellCluster : ICell
	{
		/// <summary>
		/// Initializes an instance of the <see cref="CellCluster" /> class.
		/// </summary>
		/// <param name="grid">The grid for which the cluster serves.</param>
		/// <param name="columnStart">The 0-based cluster starting column.</param>
		/// <param name="columnEnd">The 0-based cluster ending column.</param>
		/// <param name="rowStart">The 0-based cluster starting row.</param>
		/// <param name="rowEnd">The 0-based cluster ending row.</param>
		public CellCluster(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
		{
			this.grid = grid;
			// A cluster becomes unusable after any structural change to the grid, because its
			// indices may then point to different cells.
			this.grid.Invalidated += OnGridInvalidated;
			this.columnStart = columnStart;
			this.columnEnd = columnEnd;
			this.rowStart = rowStart;
			this.rowEnd = rowEnd;
			this.valid = true;
		}

		/// <summary>
		/// Handles the grid invalidation.
		/// </summary>
		/// <param name="sender">The object that originates the event.</param>
		/// <param name="e">Information about the event.</param>
		private void OnGridInvalidated(object sender, EventArgs e)
		{
			valid = false;
			grid.Invalidated -= OnGridInvalidated;
		}

		/// <summary>
		/// Gets or sets the cell cluster style.
		/// </summary>
		/// <value>A <see cref="Style" /> object.</value>
		public Style Style
		{
			get
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// The range style object is created on first read and reused afterwards. Setting a
				// property on it writes into the individual cells.
				if (style == null)
					style = new CellClusterStyle(grid, columnStart, columnEnd, rowStart, rowEnd);
				return style;
			}
			set
			{
				if (!valid)
					throw new System.InvalidOperationException("Cannot query or modify the state of a cell cluster after its underlying grid's structure has changed.");

				// The single style instance is assigned to every cell in the inclusive range, so
				// all of those cells share it. Changing it later affects all of them, and each
				// cell raises its own change notification.
				for (int i = columnStart; i <= columnEnd; ++i)
				{
					for (int j = rowStart; j <= rowEnd; ++j)
					{
						grid[i, j].Style = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets the 0-based index of the cluster starting column.
		/// </summary>
		/// <value>An <see cref="Int32" /> value.</value>
		public int ColumnStart
		{
			get { return columnStart; }
		}

		/// <summary>
		/// Gets the 0-based index of the cluster ending column.
		/// </summary>
		/// <value>An <see cref="Int32" /> value.</value>
		public int ColumnEnd
		{
			get { return columnEnd; }
		}

		/// <summary>
		/// Gets the 0-based index of the cluster starting row.
		/// </summary>
		/// <value>An <see cref="Int32" /> value.</value>
		public int RowStart
		{
			get { return rowStart; }
		}

		/// <summary>
		/// Gets the 0-based index of the cluster ending row.
		/// </summary>
		/// <value>An <see cref="Int32" /> value.</value>
		public int RowEnd
		{
			get { return rowEnd; }
		}

		/// <summary>
		/// The grid.
		/// </summary>
		private Grid grid;
		/// <summary>
		/// The cluster starting column.
		/// </summary>
		private int columnStart;
		/// <summary>
		/// The cluster ending column.
		/// </summary>
		private int columnEnd;
		/// <summary>
		/// The cluster starting row.
		/// </summary>
		private int rowStart;
		/// <summary>
		/// The cluster ending row.
		/// </summary>
		private int rowEnd;
		/// <summary>
		/// Indicates whether the cell cluster is still valid.
		/// </summary>
		private bool valid;
		private CellClusterStyle style;
	}
}
