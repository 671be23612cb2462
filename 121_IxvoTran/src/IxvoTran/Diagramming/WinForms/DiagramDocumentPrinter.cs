using System.Drawing.Printing;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Prints and previews the pages of a <see cref="DiagramDocument"/>, one diagram page after
	/// another, each as the view prints its diagram.
	/// </summary>
	/// <remarks>Written from its caller, PagedDiagramView (Print, PrintPreview, PrintPreviewEx).</remarks>
	internal class DiagramDocumentPrinter
	{
		/// <summary>
		/// Gets or sets the document to print.
		/// </summary>
		public DiagramDocument Document { get; set; }

		/// <summary>
		/// Gets or sets the print settings.
		/// </summary>
		public PrintOptions PrintOptions { get; set; }

		/// <summary>
		/// Prints every page of the document.
		/// </summary>
		public void Print()
		{
			foreach (DiagramPage page in Document.Pages)
				new DiagramPrintDocument(page, PrintOptions).Print();
		}

		/// <summary>
		/// Shows the pages of the document in the print preview window, one window a page.
		/// </summary>
		public void PrintPreview()
		{
			foreach (DiagramPage page in Document.Pages)
			{
				using (DiagramView view = new DiagramView(page))
				{
					view.PrintOptions.Scale = PrintOptions.Scale;
					view.PrintOptions.DocumentName = PrintOptions.DocumentName;
					view.PrintOptions.HeaderFormat = PrintOptions.HeaderFormat;
					view.PrintOptions.Margins = PrintOptions.Margins;
					using (PrintPreviewForm form = view.CreatePreviewForm())
						form.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Shows the first page of the document in the specified preview form.
		/// </summary>
		public void PrintPreviewEx(Form previewForm)
		{
			PrintPreviewDialog dialog = previewForm as PrintPreviewDialog;
			if (dialog == null || Document.Pages.Count == 0)
			{
				PrintPreview();
				return;
			}
			dialog.Document = new DiagramPrintDocument(Document.Pages[0], PrintOptions);
			dialog.ShowDialog();
		}
	}
}
