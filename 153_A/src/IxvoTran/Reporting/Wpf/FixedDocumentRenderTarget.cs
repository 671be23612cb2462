using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Documents;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Render target that uses a FixedDocument to host the report.
	/// </summary>
	public class FixedDocumentRenderTarget : IRenderTarget
	{
		/// <summary>
		/// Initializes a new instance of the FixedDocumentRenderTarget class.
		/// </summary>
		public FixedDocumentRenderTarget()
			: this(new FixedDocument())
		{
		}


		/// <summary>
		/// Initializes a new instance of the FixedDocumentRenderTarget class.
		/// </summary>
		public FixedDocumentRenderTarget(FixedDocument document)
		{
			// A null document is kept as given; AddPage and Render then throw
			// InvalidOperationException.
			this.doc = document;
		}


		void IRenderTarget.AddPage(Size size)
		{
			if (doc == null)
				throw new InvalidOperationException("FixedDocument instance is not available.");

			FixedPage page = new FixedPage();
			PageContent pagec = new PageContent();

			page.Width = size.Width;
			page.Height = size.Height;
			((IAddChild)pagec).AddChild(page);

			doc.Pages.Add(pagec);
		}


		void IRenderTarget.Render(UIElement element, double x, double y)
		{
			if (doc == null)
				throw new InvalidOperationException("FixedDocument instance is not available.");
			if (doc.Pages.Count == 0)
				throw new InvalidOperationException("No pages in target.");

			// Elements always go to the newest page, so AddPage must come before the Render calls
			// meant for that page.
			doc.Pages[doc.Pages.Count - 1].Child.Children.Add(element);
			// Later Translate calls don't move elements already placed.
			FixedPage.SetLeft(element, x + offsetX);
			FixedPage.SetTop(element, y + offsetY);
		}


		void IRenderTarget.Translate(double x, double y)
		{
			// Offsets add up and are never reset; after Translate(10, 5) and Translate(2, 0),
			// Render(1, 1) places the element at (13, 6).
			offsetX += x;
			offsetY += y;
		}


		void IRenderTarget.BeginRender()
		{
		}


		void IRenderTarget.EndRender()
		{
		}


		#region Getters

		/// <summary>
		/// Returns the FixedDocument instance that hosts the report.
		/// </summary>
		public FixedDocument Document
        {
            get { return doc; }
        }

        #endregion

        #region Members

        private FixedDocument doc;
        private double offsetX;
        private double offsetY;

        #endregion

    }

}
