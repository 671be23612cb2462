using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// The members of DiagramBase its subclasses override or the printing system calls, which
	// stand in no part: the measure notification Diagram overrides, and the paginator that
	// prints the diagram as IDocumentPaginatorSource.
	public abstract partial class DiagramBase
	{
		/// <summary>
		/// Called when the size of the diagram's content must be measured again.
		/// </summary>
		internal virtual void OnMeasureInvalidated()
		{
			InvalidateMeasure();
		}

		/// <summary>
		/// Raises MeasureUnitChanged.
		/// </summary>
		internal void RaiseMeasureUnitChangedEvent()
		{
			EventHandler handler = measureUnitChangedHandler;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns the area and items the paginator prints; the whole element by default.
		/// </summary>
		internal virtual Rect GetPrintBounds()
		{
			return new Rect(RenderSize);
		}

		/// <summary>
		/// Draws the content the paginator prints, in the coordinates of GetPrintBounds.
		/// </summary>
		internal virtual void DrawPrintContent(DrawingContext dc, Rect area)
		{
			VisualBrush brush = new VisualBrush(this);
			brush.Stretch = Stretch.None;
			brush.AlignmentX = AlignmentX.Left;
			brush.AlignmentY = AlignmentY.Top;
			brush.Viewbox = area;
			brush.ViewboxUnits = BrushMappingMode.Absolute;
			dc.DrawRectangle(brush, null, new Rect(area.Size));
		}

		DocumentPaginator IDocumentPaginatorSource.DocumentPaginator
		{
			get { return new DiagramPaginator(this); }
		}

		/// <summary>
		/// Prints the diagram on pages of the paginator's page size, row by row.
		/// </summary>
		private class DiagramPaginator : DocumentPaginator
		{
			public DiagramPaginator(DiagramBase diagram)
			{
				this.diagram = diagram;
				pageSize = new Size(96 * 8.27, 96 * 11.69);
			}

			private int Columns
			{
				get { return Math.Max(1, (int)Math.Ceiling(diagram.GetPrintBounds().Width / pageSize.Width)); }
			}

			private int Rows
			{
				get { return Math.Max(1, (int)Math.Ceiling(diagram.GetPrintBounds().Height / pageSize.Height)); }
			}

			public override DocumentPage GetPage(int pageNumber)
			{
				Rect bounds = diagram.GetPrintBounds();
				int column = pageNumber % Columns;
				int row = pageNumber / Columns;
				Rect area = new Rect(bounds.X + column * pageSize.Width, bounds.Y + row * pageSize.Height,
					pageSize.Width, pageSize.Height);
				DrawingVisual visual = new DrawingVisual();
				using (DrawingContext dc = visual.RenderOpen())
					diagram.DrawPrintContent(dc, area);
				return new DocumentPage(visual, pageSize, new Rect(pageSize), new Rect(pageSize));
			}

			public override bool IsPageCountValid
			{
				get { return true; }
			}

			public override int PageCount
			{
				get { return Columns * Rows; }
			}

			public override Size PageSize
			{
				get { return pageSize; }
				set { pageSize = value; }
			}

			public override IDocumentPaginatorSource Source
			{
				get { return diagram; }
			}

			private readonly DiagramBase diagram;
			private Size pageSize;
		}
	}
}
