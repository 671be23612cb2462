using System;
using System.IO;
using System.Windows;

namespace IxvoTran.Reporting.Silverlight.Export
{
	/// <summary>
	/// Represents an object, which can export a report to PDF file.
	/// </summary>
	public class PdfExporter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfExporter"/> class.
		/// </summary>
		public PdfExporter()
		{
			//default page size and orientation (letter, portrait)
			PageSize = new Size(816, 1056);
			// Portrait is the default; layout receives PageSize, Margins and this orientation
			// together.
			PageOrientation = PageOrientation.Portrait;

			//default margins (0.5in)
			Margins = new Thickness(48);

			//default image encoding
			WriteImageMask = true;
		}

		/// <summary>
		/// Exports the specified report to file.
		/// </summary>
		/// <param name="report">Report to export.</param>
		/// <param name="fileName">Path to target PDF file.</param>
		public void Export(Report report, string fileName)
		{
			// FileMode.Create truncates an existing file. FileShare.Read lets other readers open
			// it while the export writes.
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				// The stream is disposed when this call returns, even if layout or rendering
				// throws.
				Export(report, stream);
			}
		}

		/// <summary>
		/// Exports the specified report to stream.
		/// </summary>
		/// <param name="report">Report to export.</param>
		/// <param name="stream">Target stream.</param>
		public void Export(Report report, Stream stream)
		{
			//layout report
			ReportLayout layout = report.Layout(PageSize, Margins, PageOrientation);

			//create native PDF document
			PdfRenderTarget target = new PdfRenderTarget();
			// Set before rendering so every image drawn goes through the chosen encoding path.
			target.UseJpegEncoding = useJpegEncoding;
        	target.WriteImageMask = WriteImageMask;
			// The handlers are attached for one export only and detached after rendering, so a
			// reused exporter never subscribes twice.
			target.PreprocessText += OnPreprocessText;
			target.EncodeImage += OnEncodeImage;
            target.RenderElement += OnRenderElement;

			//render layout
			layout.RenderAllPages(target);

            // Detached before Save, so saving raises none of these events. If rendering throws,
            // the handlers stay on a target that is discarded anyway.
            target.RenderElement -= OnRenderElement;
			target.EncodeImage -= OnEncodeImage;
			target.PreprocessText -= OnPreprocessText;

			//save file
			target.Save(stream);
		}

		/// <summary>
		/// Forwards target events so subscribers see this exporter as the sender, not the internal
		/// render target.
		/// </summary>
		private void OnPreprocessText(object sender, TextEventArgs e)
		{
			OnPreprocessText(e);
		}

		private void OnEncodeImage(object sender, ImageEncodeEventArgs e)
		{
			OnEncodeImage(e);
		}

        private void OnRenderElement(object sender, RenderElementEventArgs e)
        {
            OnRenderElement(e);
        }

		/// <summary>
		/// Raises the PreprocessText event.
		/// </summary>
		/// <param name="e">A TextEventArgs that contains event data.</param>
		protected virtual void OnPreprocessText(TextEventArgs e)
		{
			// Null check, so an export with no subscribers leaves the text unchanged.
			if (PreprocessText != null)
			{
				PreprocessText(this, e);
			}
		}

		/// <summary>
		/// Raises the EncodeImage event.
		/// </summary>
		/// <param name="e">An ImageEncodeEventArgs that contains event data.</param>
		protected virtual void OnEncodeImage(ImageEncodeEventArgs e)
		{
			// With no subscriber the event result stays unset.
			if (EncodeImage != null)
			{
				EncodeImage(this, e);
			}
		}

		/// <summary>
		/// Raises the RenderElement event.
		/// </summary>
		/// <param name="e">A RenderElementEventArgs that contains event data.</param>
		protected virtual void OnRenderElement(RenderElementEventArgs e)
		{
			// With no subscriber Handled stays false and the element draws nothing.
			if (RenderElement != null)
			{
				RenderElement(this, e);
			}
		}

		/// <summary>
		/// Gets page size in device independent units.
		/// </summary>
		public Size PageSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets page orientation.
		/// </summary>
		public PageOrientation PageOrientation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets page margins.
		/// </summary>
		public Thickness Margins
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether is image jpeg encoded.
		/// </summary>
		public bool UseJpegEncoding
		{
			get
			{
				return useJpegEncoding;
			}
			set
			{
				useJpegEncoding = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether WriteImageMask flag 
		/// in image XObject is set.
		/// </summary>
		public bool WriteImageMask
		{
			get;
			set;
		}

		/// <summary>
		/// Allow changing the text which is about to be rendered in the report.
		/// </summary>
		public event EventHandler<TextEventArgs> PreprocessText;

		/// <summary>
		/// Allows changing an image before it is encoded to the PDF output.
		/// </summary>
		public event EventHandler<ImageEncodeEventArgs> EncodeImage;

        /// <summary>
        /// Allow handling rendering of custom Silverlight elements.
        /// </summary>
        public event EventHandler<RenderElementEventArgs> RenderElement;

		/// <summary>
		/// Backing field copied to the render target at export time, so a change during an export
		/// applies only to the next export.
		/// </summary>
		private bool useJpegEncoding;
	}
}
