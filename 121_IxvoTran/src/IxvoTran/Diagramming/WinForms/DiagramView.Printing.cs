namespace IxvoTran.Diagramming.WinForms
{
	using System.ComponentModel;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	// Printing of the view, written from its callers: PrintPreviewForm (the view's PrintOptions,
	// previewed through a print document) and PagedDiagramView (the same PrintOptions surface).
	public partial class DiagramView
	{
		/// <summary>
		/// Gets the print settings of the view.
		/// </summary>
		[Category("Printing")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Print settings.")]
		public PrintOptions PrintOptions
		{
			get { return printOptions; }
		}

		private bool ShouldSerializePrintOptions()
		{
			return printOptions.ShouldSerialize();
		}

		private void ResetPrintOptions()
		{
			printOptions.Reset();
		}

		/// <summary>
		/// Gets or sets the texts, tooltips and images of the print preview window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PreviewOptions PreviewOptions
		{
			get { return previewOptions; }
			set { previewOptions = value ?? new PreviewOptions(); }
		}

		/// <summary>
		/// Creates the print document that prints the view's diagram with its print settings.
		/// </summary>
		public PrintDocument CreatePrintDocument()
		{
			return new DiagramPrintDocument(fg, printOptions);
		}

		/// <summary>
		/// Prints the diagram.
		/// </summary>
		public void Print()
		{
			CreatePrintDocument().Print();
		}

		/// <summary>
		/// Shows the diagram in the print preview window.
		/// </summary>
		public void PrintPreview()
		{
			using (PrintPreviewForm form = CreatePreviewForm())
				form.ShowDialog(this);
		}

		/// <summary>
		/// Returns the print preview window of the diagram, not shown yet.
		/// </summary>
		internal PrintPreviewForm CreatePreviewForm()
		{
			PrintPreviewForm form = new PrintPreviewForm(this, printOptions.DocumentName);
			form.ApplyPreviewOptions(previewOptions);
			form.Document = CreatePrintDocument();
			return form;
		}

		private PrintOptions printOptions = new PrintOptions();
		private PreviewOptions previewOptions = new PreviewOptions();
	}
}
