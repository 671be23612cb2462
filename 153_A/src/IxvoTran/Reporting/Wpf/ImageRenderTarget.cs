using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;


namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Renders the report into an image file.
	/// </summary>
	public class ImageRenderTarget : IRenderTarget
	{
		#region Instance Properties

		/// <summary>
		/// Gets or sets background brush for report pages.
		/// </summary>
		public Brush PageBackground
		{
			get { return m_PageBackground; }
			set { m_PageBackground = value; }
		}

		/// <summary>
		/// Gets or sets border brush for report pages.
		/// </summary>
		public Brush PageBorderBrush
		{
			get { return m_BorderBrush; }
			set { m_BorderBrush = value; }
		}

		/// <summary>
		/// Gets or sets whether each report page should be saved as a separate frame of the image.
		/// </summary>
		/// <remarks>
		/// Defaults to false, when all report pages are rendered into a single image.
		/// </remarks>
		public bool IsMultipage
		{
			get { return m_MultiPage; }
			set { m_MultiPage = value; }
		}

		/// <summary>
		/// Gets or sets DPI of the rendered image.
		/// </summary>
		/// <remarks>
		/// Defaults to 0, when the monitor DPI is used.
		/// </remarks>
		public double Dpi
		{
			get { return m_Dpi; }
			set { m_Dpi = value; }
		}


		#endregion

		#region Instance Members

		Brush m_PageBackground;
		Brush m_BorderBrush;
		bool m_MultiPage = false;
		double m_Dpi;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ImageRenderTarget()
		{
			m_PageImages = new List<RenderTargetBitmap>();
		}

		#endregion

		#region Instance Members

		double xTr, yTr;
		RenderTargetBitmap tmpImg;
		List<RenderTargetBitmap> m_PageImages;

		/// <summary>
		/// Saves rendered report with PngEncoder.
		/// </summary>
		/// <param name="fileName"></param>
		public void Save(string fileName)
		{
			Save(fileName, new PngBitmapEncoder());
		}

		/// <summary>
		/// Saves rendered report using the provided encoder.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="encoder"></param>
		public void Save(string fileName, BitmapEncoder encoder)
		{
			// Pushes the page still being drawn, otherwise the last page would be missing from the
			// output.
			FinishCurrentPage();

			if (IsMultipage)
			{
				// when multi page output is specified, each page image is added as a separate frame.
				foreach (RenderTargetBitmap img in m_PageImages)
					encoder.Frames.Add(BitmapFrame.Create(img));
			}
			else
			{
				// single page, all report pages are placed after each other in the image
				
				int width = 0, height = 0;
				// The stacked image is as wide as the widest page and as tall as all pages
				// together.
				foreach (RenderTargetBitmap img in m_PageImages)
				{
					width = System.Math.Max(img.PixelWidth, width);
					height += img.PixelHeight;
				}

				// default img dpi
				double rtbDpi = m_Dpi == 0 ? LayoutHelpers.GetWindowDpi() : m_Dpi;
				RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, rtbDpi, rtbDpi, PixelFormats.Pbgra32);

				double y = 0;
				for (int i = 0; i < m_PageImages.Count; i++)
				{
					Image img = new Image();
					img.Source = m_PageImages[i];
					img.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					// Arrange works in 1/96-inch units, so the pixel width is converted before
					// centring narrower pages. For example, 1200 px at 144 dpi is 800 units, and a
					// 600-unit page gets x = 100.
					img.Arrange(new Rect((width / rtbDpi * 96 - img.DesiredSize.Width) / 2, y, img.DesiredSize.Width, img.DesiredSize.Height));
					rtb.Render(img);

					// Pages are stacked top to bottom by their own height in 1/96-inch units.
					y += img.DesiredSize.Height;
				}
				
				encoder.Frames.Add(BitmapFrame.Create(rtb));
			}

			using (FileStream fs = new FileStream(fileName, FileMode.Create))
			{
				encoder.Save(fs);
				fs.Flush();
			}
		}

		/// <summary>
		/// Does nothing when no page is open. Clearing tmpImg keeps a second call from adding the
		/// same page twice.
		/// </summary>
		private void FinishCurrentPage()
		{
			if (tmpImg == null)
				return;
			if (tmpImg.CanFreeze)
				tmpImg.Freeze();

			m_PageImages.Add(tmpImg);
			tmpImg = null;
		}

		#endregion

		#region IRenderTarget Members

		void IRenderTarget.AddPage(Size pageSize)
		{
			// Each new page closes the previous one first, so pages keep the order they were added
			// in.
			FinishCurrentPage();

			// create new page image
			double dpi = m_Dpi == 0 ? LayoutHelpers.GetWindowDpi() : m_Dpi;
			// pageSize is in 1/96-inch units and is rounded up to whole pixels. For example, 816
			// units at 150 dpi gives 8.5 * 150 = 1275 px.
			tmpImg = new RenderTargetBitmap(
				(int)System.Math.Ceiling(pageSize.Width / 96 * dpi),
				(int)System.Math.Ceiling(pageSize.Height / 96 * dpi),
				dpi, dpi, PixelFormats.Pbgra32);

			// draw bkgrnd & border
			if (m_PageBackground != null || m_BorderBrush != null)
			{
				// no need to arrange, is backgrnd and border
				DrawingVisual dv = new DrawingVisual();
				DrawingContext dc = dv.RenderOpen();
				dc.DrawRectangle(m_PageBackground,
					new Pen(m_BorderBrush, 1), new Rect(new Point(0, 0), pageSize));
				dc.Close();
				tmpImg.Render(dv);
			}
		}

		/// <summary>
		/// AddPage must come first, since tmpImg is null until then. The position is offset by
		/// every Translate so far.
		/// </summary>
		void IRenderTarget.Render(UIElement item, double x, double y)
		{
			item.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			item.Arrange(new Rect(x + xTr, y + yTr,
				item.DesiredSize.Width, item.DesiredSize.Height));
			tmpImg.Render(item);
		}

		void IRenderTarget.Translate(double x, double y)
		{
			// Offsets accumulate and are never reset, not even when a new page starts.
			xTr += x;
			yTr += y;
		}

		void IRenderTarget.BeginRender()
		{ }

		void IRenderTarget.EndRender()
		{ }

		#endregion
	}
}
