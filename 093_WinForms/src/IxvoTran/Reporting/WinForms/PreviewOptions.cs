using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// Customizes the print preview window: the tooltips and texts of its tools, their images, the
	/// window icon, and whether printing shows the print dialog first.
	/// </summary>
	public class PreviewOptions
	{
		public string PrintToolTip { get; set; }
		public string ZoomToolTip { get; set; }
		public string OnePageToolTip { get; set; }
		public string TwoPagesToolTip { get; set; }
		public string ThreePagesToolTip { get; set; }
		public string FourPagesToolTip { get; set; }
		public string SixPagesToolTip { get; set; }
		public string FirstPageToolTip { get; set; }
		public string PreviousPageToolTip { get; set; }
		public string NextPageToolTip { get; set; }
		public string LastPageToolTip { get; set; }
		public string LandscapeToolTip { get; set; }
		public string PortraitToolTip { get; set; }
		public string ZoomAutoCmdText { get; set; }

		/// <summary>
		/// The icon of the preview window.
		/// </summary>
		public Icon TitleBarIcon { get; set; }

		/// <summary>
		/// Images of the tool buttons; null keeps the built-in ones.
		/// </summary>
		public ImageList ButtonImages { get; set; }

		/// <summary>
		/// When true, printing from the preview shows the print dialog first.
		/// </summary>
		public bool DisplayPrintDialog { get; set; }
	}
}
