using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Splits an area of a diagram into pages, each drawn with a VisualBrush of a presenter that
	/// shows the whole diagram. Written from its caller (the PDF exporter, which walks the
	/// brush's presenter rather than the brush): PagesArea is the printed part of the diagram
	/// (its bounds when null), PageSize the size of a page, PrintOptions.Scale the percent a page
	/// shows the diagram at, and PrintOptions.Margins the blank edge of a page.
	/// </summary>
	internal class VisualBrushPaginator : DocumentPaginator
	{
		public VisualBrushPaginator(Diagram diagram, PrintOptions printOptions)
		{
			this.diagram = diagram;
			this.printOptions = printOptions;
			pageSize = new Size(96 * 8.27, 96 * 11.69);
		}

		/// <summary>
		/// Gets or sets the area of the diagram to print, in the diagram's unit.
		/// </summary>
		public Rect? PagesArea { get; set; }

		/// <summary>
		/// Gets the printed area in WPF points.
		/// </summary>
		private Rect Area
		{
			get { return diagram.MeasureUnit.Convert(PagesArea ?? diagram.Bounds, GraphicsUnit.WpfPoint); }
		}

		/// <summary>
		/// Gets the size a page's content covers in the diagram, in WPF points.
		/// </summary>
		private Size ContentSize
		{
			get
			{
				double scale = printOptions.Scale / 100;
				Thickness m = printOptions.Margins;
				return new Size(
					Math.Max(1, pageSize.Width - m.Left - m.Right) / scale,
					Math.Max(1, pageSize.Height - m.Top - m.Bottom) / scale);
			}
		}

		private int Columns
		{
			get { return Math.Max(1, (int)Math.Ceiling(Area.Width / ContentSize.Width - 1e-9)); }
		}

		private int Rows
		{
			get { return Math.Max(1, (int)Math.Ceiling(Area.Height / ContentSize.Height - 1e-9)); }
		}

		/// <summary>
		/// Gets the part of the diagram a page shows, in WPF points, row by row.
		/// </summary>
		public Rect GetPageRect(int pageNumber)
		{
			Rect area = Area;
			Size content = ContentSize;
			return new Rect(
				area.X + (pageNumber % Columns) * content.Width,
				area.Y + (pageNumber / Columns) * content.Height,
				content.Width, content.Height);
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= PageCount)
				return null;

			// The presenter shows the whole diagram from the top-left of its bounds, as the
			// diagram's image export lays it out.
			Rect bounds = diagram.MeasureUnit.Convert(diagram.Bounds, GraphicsUnit.WpfPoint);
			if (presenter == null)
				presenter = CreatePresenter(diagram, bounds);

			Rect pageRect = GetPageRect(pageNumber);
			VisualBrush brush = new VisualBrush(presenter);
			brush.Stretch = Stretch.Fill;
			brush.ViewboxUnits = BrushMappingMode.Absolute;
			brush.Viewbox = new Rect(pageRect.X - bounds.X, pageRect.Y - bounds.Y, pageRect.Width, pageRect.Height);

			Thickness m = printOptions.Margins;
			Rect contentRect = new Rect(m.Left, m.Top,
				Math.Max(1, pageSize.Width - m.Left - m.Right), Math.Max(1, pageSize.Height - m.Top - m.Bottom));
			DrawingVisual visual = new DrawingVisual();
			using (DrawingContext dc = visual.RenderOpen())
				dc.DrawRectangle(brush, null, contentRect);
			return new DocumentPage(visual, pageSize, new Rect(pageSize), contentRect);
		}

		/// <summary>
		/// Creates a presenter that lays out the whole diagram at 100% from the top-left of its
		/// bounds (in WPF points); the SVG export draws from one too.
		/// </summary>
		internal static DiagramPresenter CreatePresenter(Diagram diagram, Rect bounds)
		{
			DiagramPresenter presenter = new DiagramPresenter();
			presenter.Diagram = diagram;
			presenter.ZoomFactor = 100;
			presenter.Measure(bounds.Size);
			presenter.Arrange(new Rect(bounds.Size));
			presenter.UpdateLayout();
			return presenter;
		}

		/// <summary>
		/// Releases the presenter the pages were drawn from.
		/// </summary>
		public void Done()
		{
			if (presenter != null)
			{
				presenter.Dispose();
				presenter = null;
			}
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

		private readonly Diagram diagram;
		private readonly PrintOptions printOptions;
		private DiagramPresenter presenter;
		private Size pageSize;
	}
}
