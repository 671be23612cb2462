using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Reporting.Wpf.Export
{
	/// <summary>
	/// Represents a render target that lays out the rendered elements in virtual grid suitable for export to Excel.
	/// </summary>
	public class VirtualGridRenderTarget : IRenderTarget
	{
		private double minCellSize;
		private double maxCellSize;

		private List<double> columnEdges;
		private List<double> rowEdges;
		private List<double> pages;

		private double translateX;
		private double translateY;
		private double height;

		private Dictionary<UIElement, Rect> elements;
		private Dictionary<UIElement, GridPlacement> renderInfos;

		/// <summary>
		/// Creates an instance of the <see cref="VirtualGridRenderTarget"/> class.
		/// </summary>
		public VirtualGridRenderTarget()
		{
			this.MinCellSize = 1;
			this.MaxCellSize = double.MaxValue;
		}

		void IRenderTarget.AddPage(Size pageSize)
		{
			// Each page after the first starts where the previous page ended, so translateY
			// accumulates the heights of all earlier pages; the first page has height 0 and adds
			// nothing.
			if (this.height != 0)
				this.translateY += this.height;

			// Page starts are kept in points, the same unit as the grid edges, so every page
			// boundary also becomes a row edge.
			double point = GraphicsUnit.WpfPoint.Convert(this.translateY, GraphicsUnit.Point);
			this.pages.Add(point);
			this.AddRow(point);

			this.height = pageSize.Height;
		}

		void IRenderTarget.Render(UIElement element, double x, double y)
		{
			FrameworkElement frameworkElement = element as FrameworkElement;
			if (frameworkElement == null)
				return;

			// Only FrameworkElements are placed, because the size comes from their explicit Width
			// and Height; other elements are ignored.
			Rect bounds = new Rect(x, y, frameworkElement.Width, frameworkElement.Height);
			bounds.X += this.translateX;
			bounds.Y += this.translateY;
			
			bounds.X = GraphicsUnit.WpfPoint.Convert(bounds.X, GraphicsUnit.Point);
			bounds.Y = GraphicsUnit.WpfPoint.Convert(bounds.Y, GraphicsUnit.Point);
			bounds.Width = GraphicsUnit.WpfPoint.Convert(bounds.Width, GraphicsUnit.Point);
			bounds.Height = GraphicsUnit.WpfPoint.Convert(bounds.Height, GraphicsUnit.Point);

			// Both edges of every element become grid lines, so each element covers a whole number
			// of cells.
			this.AddColumn(bounds.Left);
			this.AddColumn(bounds.Right);
			this.AddRow(bounds.Top);
			this.AddRow(bounds.Bottom);

			// Adding the same element twice throws, because Dictionary.Add rejects duplicate keys.
			this.elements.Add(element, bounds);
		}

		void IRenderTarget.Translate(double dx, double dy)
		{
			this.translateX += dx;
			this.translateY += dy;
		}

		void IRenderTarget.BeginRender()
		{
			this.columnEdges = new List<double>();
			this.rowEdges = new List<double>();
			this.pages = new List<double>();

			this.translateX = 0;
			this.translateY = 0;
			this.height = 0;

			this.elements = new Dictionary<UIElement, Rect>();
			this.renderInfos = new Dictionary<UIElement, GridPlacement>();
		}

		void IRenderTarget.EndRender()
		{
			// Gaps wider than MaxCellSize are filled with extra edges every MaxCellSize. For
			// example, with a maximum of 50, edges 0 and 120 gain 50 and 100. The index is
			// advanced past each inserted edge so the original edge is checked again against the
			// new previous value.
			double previous = 0;
			for (int i = 0; i < this.columnEdges.Count; i++)
			{
				while (this.columnEdges[i] - previous > this.MaxCellSize)
				{
					this.columnEdges.Insert(i, previous + this.MaxCellSize);
					previous = this.columnEdges[i];
					i++;
				}

				previous = this.columnEdges[i];
			}

			previous = 0;
			for (int i = 0; i < this.rowEdges.Count; i++)
			{
				while (this.rowEdges[i] - previous > this.MaxCellSize)
				{
					this.rowEdges.Insert(i, previous + this.MaxCellSize);
					previous = this.rowEdges[i];
					i++;
				}

				previous = this.rowEdges[i];
			}

			// Leading zero edges are dropped, so column and row 0 end at the first nonzero edge
			// and GetColumnWidth(0) can return the first edge itself.
			while (this.columnEdges.Count > 0 && this.columnEdges[0] == 0)
			{
				this.columnEdges.RemoveAt(0);
			}

			while (this.rowEdges.Count > 0 && this.rowEdges[0] == 0)
			{
				this.rowEdges.RemoveAt(0);
			}

			// The first page always starts at the top, so it needs no break.
			if (this.pages.Count > 0)
				this.pages.RemoveAt(0);

			foreach (UIElement element in this.elements.Keys)
			{
				Rect bounds = this.elements[element];

				// GetRow returns the index of the edge above the element, so the element starts in
				// the cell after it. The span is the end edge index minus the start cell. Because
				// an edge equal to 0 was removed, an element at the top gets -1 + 1 = 0.
				int row = this.GetRow(bounds.Top) + 1;
				int endRow = this.GetRow(bounds.Bottom);

				int column = this.GetColumn(bounds.Left) + 1;
				int endColumn = this.GetColumn(bounds.Right);

				this.renderInfos[element] = new GridPlacement
				{
					Row = row,
					RowSpan = endRow - row,
					Column = column,
					ColumnSpan = endColumn - column,
				};
			}
		}

		/// <summary>
		/// The edges stay sorted and free of near-duplicates. A value within MinCellSize of an
		/// existing edge is merged into that edge, which keeps cells from being narrower than
		/// MinCellSize.
		/// </summary>
		private void AddColumn(double column)
		{
			for (int i = 0; i < this.columnEdges.Count; i++)
			{
				double current = this.columnEdges[i];

				if (this.IsEqual(current, column))
					return;

				if (current > column)
				{
					this.columnEdges.Insert(i, column);
					return;
				}
			}

			this.columnEdges.Add(column);
		}

		private void AddRow(double row)
		{
			for (int i = 0; i < this.rowEdges.Count; i++)
			{
				double current = this.rowEdges[i];

				if (this.IsEqual(current, row))
					return;

				if (current > row)
				{
					this.rowEdges.Insert(i, row);
					return;
				}
			}

			this.rowEdges.Add(row);
		}

		private int GetRow(double row)
		{
			return this.GetIndex(row, this.rowEdges);
		}

		private int GetColumn(double column)
		{
			return this.GetIndex(column, this.columnEdges);
		}

		/// <summary>
		/// This returns the first edge within MinCellSize of the value, or -1 if none is found. It
		/// is a linear scan.
		/// </summary>
		private int GetIndex(double value, List<double> values)
		{
			for (int i = 0; i < values.Count; i++)
			{
				double current = values[i];
				if (this.IsEqual(current, value))
					return i;
			}

			return -1;
		}

		private bool IsEqual(double first, double second)
		{
			// This is a tolerance comparison, so MinCellSize also sets how close two coordinates
			// must be to count as one grid line.
			return System.Math.Abs(first - second) <= this.MinCellSize;
		}

		/// <summary>
		/// Returns the starting row for the output of <paramref name="element"/>.
		/// </summary>
		/// <param name="element">The element whose output's index is desired.</param>
		/// <returns>Returns the row where <paramref name="element"/> should start to be output.</returns>
		public int GetElementRow(UIElement element)
		{
			return this.renderInfos[element].Row;
		}

		/// <summary>
		/// Returns the starting column for the output of <paramref name="element"/>.
		/// </summary>
		/// <param name="element">The element whose output's index is desired.</param>
		/// <returns>Returns the column where <paramref name="element"/> should start to be output.</returns>
		public int GetElementColumn(UIElement element)
		{
			return this.renderInfos[element].Column;
		}

		/// <summary>
		/// Returns the row span for the output of <paramref name="element"/>.
		/// </summary>
		/// <param name="element">The element whose row span is desired.</param>
		/// <returns>Returns the number of rows that <paramref name="element"/> should span upon output.</returns>
		public int GetElementRowSpan(UIElement element)
		{
			return this.renderInfos[element].RowSpan;
		}

		/// <summary>
		/// Returns the column span for the output of <paramref name="element"/>.
		/// </summary>
		/// <param name="element">The element whose column span is desired.</param>
		/// <returns>Returns the number of columns that <paramref name="element"/> should span upon output.</returns>
		public int GetElementColumnSpan(UIElement element)
		{
			return this.renderInfos[element].ColumnSpan;
		}

		/// <summary>
		/// Returns the width <paramref name="column"/> should have.
		/// </summary>
		/// <param name="column">The index of the column whose width is desired.</param>
		/// <returns>Returns the width <paramref name="column"/> should have.</returns>
		public double GetColumnWidth(int column)
		{
			// The edges are cumulative positions, so a width is the difference between
			// neighbouring edges.
			if (column == 0)
				return this.columnEdges[0];
			return this.columnEdges[column] - this.columnEdges[column - 1];
		}

		/// <summary>
		/// Returns the height <paramref name="row"/> should have.
		/// </summary>
		/// <param name="row">The index of the row whose height is desired.</param>
		/// <returns>Returns the height <paramref name="row"/> should have.</returns>
		public double GetRowHeight(int row)
		{
			if (row == 0)
				return this.rowEdges[0];
			return this.rowEdges[row] - this.rowEdges[row - 1];
		}

		/// <summary>
		/// Returns whether a page break should be output at the specified <paramref name="height"/>.
		/// </summary>
		/// <param name="height">The height to check for.</param>
		/// <returns>Returns whether a page break should be output at <paramref name="height"/>.</returns>
		public bool IsPageBreak(double height)
		{
			foreach (double page in this.pages)
			{
				if (this.IsEqual(page, height))
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// Gets the elements in the report.
		/// </summary>
		public IEnumerable<UIElement> Elements
		{
			get { return this.renderInfos.Keys; }
		}

		/// <summary>
		/// Gets the list of the widths of the columns.
		/// </summary>
		public List<double> ColumnWidths
		{
			// This returns the edge positions themselves, not per-column widths; use
			// GetColumnWidth for a single width.
			get { return this.columnEdges; }
		}

		/// <summary>
		/// Gets the list of the heights of the rows.
		/// </summary>
		public List<double> RowHeights
		{
			// This returns the edge positions themselves, not per-row heights; use GetRowHeight
			// for a single height.
			get { return this.rowEdges; }
		}

		/// <summary>
		/// Gets the list of the page locations.
		/// </summary>
		public List<double> Pages
		{
			get { return this.pages; }
		}

		/// <summary>
		/// Gets or sets the minimum cell size to be used when laying out the columns and rows.
		/// </summary>
		public double MinCellSize
		{
			get { return this.minCellSize; }
			set { this.minCellSize = value; }
		}

		/// <summary>
		/// Gets or sets the maximum cell size to be used when laying out the columns and rows.
		/// </summary>
		public double MaxCellSize
		{
			get { return this.maxCellSize; }
			set { this.maxCellSize = value; }
		}
	}
}
