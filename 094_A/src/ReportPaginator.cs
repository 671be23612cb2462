using System.Windows.Controls;
using System.Windows.Documents;

using System.Windows;

using IxvoTran.Scheduling.Reporting;

/// <summary>
/// An implementation of the DocumentPaginator class
/// used to print exported reports.
/// </summary>
internal class ReportPaginator : System.Windows.Documents.DocumentPaginator
{
	private Report report;

	private ReportPaginator.PageBuilder pageBuilder;

	public ReportPaginator(Report owner)
	{
		this.report = owner;
		this.pageBuilder = new ReportPaginator.PageBuilder(owner);
	}

	/// <summary>
	/// Returns a document page, given its ordinal in the document.
	/// </summary>
	/// <param name="pageNumber">Zero-based ordinal of the page to be returned.</param>
	/// <returns>The requested document page.</returns>
	public override System.Windows.Documents.DocumentPage GetPage(int pageNumber)
	{
		// The page must be laid out before its canvas is read, because layout replaces the canvas
		// with a new one for that page.
		this.pageBuilder.LayoutPage(pageNumber);
		Canvas pageCanvas = this.pageBuilder.PageCanvas;
		// The canvas is measured and arranged by hand because it is not in a visual tree, so
		// layout would not otherwise run. The arrange offsets it by the left and top margins.
		pageCanvas.Measure(this.pageBuilder.PageContentSize);
		pageCanvas.Arrange(new Rect(this.report.Options.PageMargins.Left,
			this.report.Options.PageMargins.Top,
			this.pageBuilder.PageContentSize.Width,
			this.pageBuilder.PageContentSize.Height));

		// The full page size is used as both the bleed box and the content box.
		return new DocumentPage(pageCanvas, this.pageBuilder.PageSize, 
			new Rect(this.pageBuilder.PageSize), new Rect(this.pageBuilder.PageSize));
	}

	/// <summary>
	/// Returns a Boolean that is true when the value of PageCount is definitive and 
	/// false when PageCount is only an estimate.
	/// </summary>
	/// <returns>A Boolean that is true when the value of PageCount is definitive and 
	/// false when PageCount is only an estimate.</returns>
	public override bool IsPageCountValid
	{
		get
		{
			return this.pageBuilder.IsPageCountValid;
		}
	}

	/// <summary>
	/// Returns a count of the number of pages currently formatted.
	/// </summary>
	/// <returns>A count of the number of pages that have been formatted.</returns>
	public override int PageCount
	{
		get
		{
			return this.pageBuilder.PageCount;
		}
	}

	/// <summary>
	/// Returns the suggested width and height of each page.
	/// </summary>
	/// <returns>The suggested page size.</returns>
	public override System.Windows.Size PageSize
	{
		get
		{
			return this.pageBuilder.PageSize;
		}
		set
		{
			this.pageBuilder.PageSize = value;
		}
	}

	/// <summary>
	/// Returns the original element that is being paginated.
	/// </summary>
	/// <returns>The original element that is being paginated.</returns>
	public override System.Windows.Documents.IDocumentPaginatorSource Source
	{
		get
		{
			return this.pageBuilder.Report;
		}
	}

	/// <summary>
	/// Lays out the report pages on canvases.
	/// </summary>
	public class PageBuilder : ReportPageLayoutBase
	{
		/// <summary>
		/// Refers to the report whose exported data we are trying to paginate.
		/// </summary>
		private Report report;

		/// <summary>
		/// Contains a single page's controls.
		/// </summary>
		private System.Windows.Controls.Canvas pageCanvas;

		public PageBuilder(Report report)
			: base(report)
		{
			this.report = report;
		}

		protected override void BeginPage(Size newPageSize)
		{
			// A fresh canvas per page keeps elements of earlier pages off this one, because a WPF
			// element can have only one parent.
			this.pageCanvas = new Canvas {
				Width = newPageSize.Width,
				Height = newPageSize.Height 
			};
		}

		/// <summary>
		/// Nothing is needed here because the canvas is complete once its elements are placed.
		/// </summary>
		protected override void EndPage()
		{
		}

		/// <summary>
		/// The element is added to the canvas first and then positioned through the Canvas attached
		/// properties.
		/// </summary>
		protected override void drawElement(UIElement element, double left, double top)
		{
			this.pageCanvas.Children.Add(element);

			Canvas.SetLeft(element, left);
			Canvas.SetTop(element, top);
		}

		/// <summary>
		/// Contains the controls for a single page.
		/// </summary>
		public System.Windows.Controls.Canvas PageCanvas
		{
			get
			{
				return this.pageCanvas;
			}
		}

		/// <summary>
		/// The report being paginated.
		/// </summary>
		public IxvoTran.Scheduling.Reporting.Report Report
		{
			get
			{
				return this.report;
			}
		}
	}
}
