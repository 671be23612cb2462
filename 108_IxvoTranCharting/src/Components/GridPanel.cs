/*
 * Lays out child components in a grid of rows and columns, using each child's GridRow and
 * GridColumn index to pick its cell. Measure records the tallest visible child in each row and the
 * widest in each column. Arrange then runs PartitionParts over the rows and over the columns to
 * set their positions and share out spare space. Finally it places each child into its cell.
 * Arrange reads the sizes stored by Measure, so Measure must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Represents a grid of rows and columns containing other components.
	/// </summary>
	public class GridPanel : Panel
	{
		private List<GridRow> rows;
		private List<GridColumn> columns;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridPanel"/> class.
		/// </summary>
		public GridPanel()
		{
			// A new grid starts with one row and one column, which gives a single cell.
			Rows = new List<GridRow>();
			Rows.Add(new GridRow());

			Columns = new List<GridColumn>();
			Columns.Add(new GridColumn());
		}

		/// <summary>
		/// Array of <see cref="GridRow"/> instances.
		/// </summary>
		public List<GridRow> Rows
		{
			get { return rows; }
			set { rows = value; }
		}

		/// <summary>
		/// Array of <see cref="GridColumn"/> instances.
		/// </summary>
		public List<GridColumn> Columns
		{
			get { return columns; }
			set { columns = value; }
		}

		/// <inheritdoc/>
		public override void Measure(double maxWidth, double maxHeight,
						RenderContext context)
		{
			base.Measure(maxHeight, maxHeight, context);

			// Measured sizes are cleared so that values from an earlier pass do not carry over.
			// Max then keeps the largest child size for each row and column.
			foreach (var r in Rows)
				r.MeasuredHeight = null;
			foreach (var c in Columns)
				c.MeasuredWidth = null;

			foreach (var i in Children)
			{
				if (i.Visibility != Visibility.Collapsed)
				{
					var size = MeasureChild(i, maxWidth, maxHeight, context);

					if (i.GridRow < Rows.Count)
					{
						var row = Rows[i.GridRow];
						row.MeasuredHeight = Max(row.MeasuredHeight, size.Height);
					}
					if (i.GridColumn < Columns.Count)
					{
						var column = Columns[i.GridColumn];
						column.MeasuredWidth = Max(column.MeasuredWidth, size.Width);
					}
				}
			}

			DesiredHeight = null;
			foreach (GridRow r in Rows)
			{
				DesiredHeight = Add(DesiredHeight, r.MeasuredSize());
			}

			DesiredWidth = null;
			foreach (GridColumn c in Columns)
			{
				DesiredWidth = Add(DesiredWidth, c.MeasuredSize());
			}

			DesiredHeight = null;
			DesiredWidth = null;
		}

		/// <summary>
		/// Gives each non-relative part its measured size and splits the remaining space equally
		/// among the relative parts. For example, with 300 available, a fixed 100 column and two
		/// relative columns, each relative column gets 100, at positions 0, 100 and 200.
		/// </summary>
		double PartitionParts<T>(List<T> parts, double available) where T : ILayoutElement
		{
			// Calculate available size for relative parts
			double occupied = 0;
			int relativeCount = 0;
			
			foreach (var p in parts)
			{
				var s = p.MeasuredSize();
				// A part that is not relative has either an explicit size or a non-null measured
				// size, so the cast is given a value.
				if (!p.RelativeSize())
					occupied += (double)s;
				else
					relativeCount++;
			}

			double perPart = 0;
			if (relativeCount > 0)
				perPart = (available - occupied) / relativeCount;

			// When the fixed parts need more than the space available, relative parts get zero
			// size.
			if (perPart < 0)
				perPart = 0;

			// Arrange parts of the grid
			double pos = 0;
			foreach (var p in parts)
			{
				p.SetPos(pos);
				var s = p.MeasuredSize();
				pos = Add(pos, p.RelativeSize() ? perPart : (double)s).Value;
			}

			return perPart;
		}

		/// <inheritdoc/>
		public override void Arrange(double x, double y, double w, double h,
						RenderContext context)
		{
			base.Arrange(x, y, w, h, context);

			double rowHeight = PartitionParts(Rows, h);
			double colWidth = PartitionParts(Columns, w);

			// Arrange items in rows and columns
			foreach (var i in Children)
			{
				if (i.Visibility != Visibility.Collapsed)
				{
					GridRow row = null;
					if (i.GridRow < Rows.Count)
						row = Rows[i.GridRow];

					GridColumn col = null;
					if (i.GridColumn < Columns.Count)
						col = Columns[i.GridColumn];

					// A child whose row or column index falls outside the lists is measured but
					// not placed.
					if (col != null && row != null)
						ArrangeInRect(i, context, col.XInParent, row.YInParent,
						col.RelativeSize() ? colWidth : (double)col.MeasuredSize(),
						row.RelativeSize() ? rowHeight : (double)row.MeasuredSize());
				}
			}
		}
	}
}
