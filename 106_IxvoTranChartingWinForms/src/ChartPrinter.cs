using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// Enables you to print charts.
	/// </summary>
	[ToolboxBitmap(typeof(ChartPrinter), "ChartPrinter")]
	[Description("Enables you to print charts.")]
	public class ChartPrinter : System.Drawing.Printing.PrintDocument
	{
		/// <summary>
		/// Creates a new instance of the ChartPrinter class.
		/// </summary>
		public ChartPrinter()
		{
			InitializeComponent();
			m_chart = null; // at design-time there is no need to have a default chart
			m_landscape = true;
		}

		/// <summary>
		/// Creates a new instance of the ChartPrinter class.
		/// </summary>
		/// <param name="container">The container.</param>
		public ChartPrinter(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			m_chart = null; // at design-time there is no need to have a default chart
			m_landscape = true;
		}

		/// <summary>
		/// Cleans up all resources used by the object.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Raises the BeginPrint event.
		/// </summary>
		/// <param name="e">A System.Drawing.Printing.PrintEventArgs that contains the event data.</param>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			if (m_chart == null) e.Cancel = true;
		}

		/// <summary>
		/// Raises the QueryPageSettings event.
		/// </summary>
		/// <param name="e">A System.Drawing.Printing.QueryPageSettingsEventArgs that contains the event data.</param>
		protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			base.OnQueryPageSettings(e);

			e.PageSettings.Landscape = m_landscape;
		}

		/// <summary>
		/// Raises the PrintPage event.
		/// </summary>
		/// <param name="e">A PrintPageEventArgs that contains the event data.</param>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);

			// A metafile with zero height is not drawn, and that check also keeps the aspect ratio
			// below from dividing by zero.
			Metafile m = m_chart.CreateMetafile();
			if (m.Height > 0)
			{
				PageSettings settings = this.DefaultPageSettings;

				// PaperSize and Margins are in hundredths of an inch, so dividing by 100 gives
				// inches, which are then converted to the unit the page is drawn in; 850 becomes
				// 8.5 in.
				float paperWidth = ConvertUnits(
					settings.PaperSize.Width / 100f, GraphicsUnit.Inch, e.Graphics.PageUnit);
				float paperHeight = ConvertUnits(
					settings.PaperSize.Height / 100f, GraphicsUnit.Inch, e.Graphics.PageUnit);

				float marginLeft = ConvertUnits(
					settings.Margins.Left / 100f, GraphicsUnit.Inch, e.Graphics.PageUnit);
				float marginTop = ConvertUnits(
					settings.Margins.Top / 100f, GraphicsUnit.Inch, e.Graphics.PageUnit);
				float marginRight = ConvertUnits(
					settings.Margins.Right / 100f, GraphicsUnit.Inch, e.Graphics.PageUnit);
				float marginBottom = ConvertUnits(
					settings.Margins.Bottom / 100f, GraphicsUnit.Inch, e.Graphics.PageUnit);

				// In landscape the paper's height becomes the printable width, and the left and
				// right margins are taken from it.
				SizeF pageSize = m_landscape ?
					new SizeF(paperHeight - marginLeft - marginRight, paperWidth - marginTop - marginBottom) :
					new SizeF(paperWidth - marginLeft - marginRight, paperHeight - marginTop - marginBottom);

				// Fit onto page
				Rectangle newsize = new Rectangle(Point.Empty, m.Size);
				// The picture is fitted by comparing aspect ratios: a page of 1000x500 (ratio 2)
				// with a 400x100 chart (ratio 4) is limited by width and gives 1000x250.
				float ratiop = (pageSize.Width / pageSize.Height);
				float ratiopi = ((float)m.Width / (float)m.Height);
				// A zero ratio means the page has no printable height left, and the chart is then
				// drawn at its own size from the origin.
				if (ratiop < ratiopi && ratiop != 0)
					newsize = new Rectangle((int)marginLeft, (int)(marginTop),
						(int)pageSize.Width, (int)(pageSize.Width / ratiopi));
				else
					if (ratiop != 0)
						newsize = new Rectangle((int)marginLeft, (int)(marginTop),
							(int)(pageSize.Height * ratiopi), (int)(pageSize.Height));
				e.Graphics.DrawImage(m, newsize);
			}
			// The metafile is created on every page and disposed even when nothing was drawn.
			m.Dispose();

			// The whole chart always fits on one page.
			e.HasMorePages = false;
		}

		/// <summary>
		/// Both factors are units per inch, so the result scales by their ratio; 2 inches to Point
		/// gives 2 * 72 / 1 = 144.
		/// </summary>
		float ConvertUnits(float value, GraphicsUnit from, GraphicsUnit to)
		{
			float fp = GetScaleFactor(from);
			float tp = GetScaleFactor(to);
			return value * (tp / fp);
		}

		/// <summary>
		/// Returns units per inch, with pixels taken as 96 per inch; any unit not listed, World for
		/// example, also falls back to 96.
		/// </summary>
		float GetScaleFactor(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Display:
					return 100f;

				case GraphicsUnit.Document:
					return 300f;

				case GraphicsUnit.Inch:
					return 1f;

				case GraphicsUnit.Millimeter:
					return 25.4f;

				case GraphicsUnit.Pixel:
					return 96f;

				case GraphicsUnit.Point:
					return 72f;
			}
			return 96f;
		}

		/// <summary>
		/// Gets or sets the chart that will be printed.
		/// </summary>
		public Chart Chart
		{
			get { return m_chart; }
			set { m_chart = value; }
		}

		/// <summary>
		/// Gets or sets the print orientation.
		/// </summary>
		public bool Landscape
		{
			get { return m_landscape; }
			set { m_landscape = value; }
		}
		private IxvoTran.Charting.WinForms.Chart m_chart;
		private bool m_landscape;

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		private System.ComponentModel.Container components;
	}
}
