using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Diagramming.WinForms
{
	// Joined from 093_WinForms/src/IxvoTran/Reporting/WinForms/PreviewOptions.cs (the reporting
	// preview's options, another assembly), with the scale commands and the fit-to-page tooltip
	// the diagram's PrintPreviewForm applies as well.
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
		public string FitToPageToolTip { get; set; }
		public string LandscapeToolTip { get; set; }
		public string PortraitToolTip { get; set; }
		public string ZoomAutoCmdText { get; set; }
		public string ScaleFitToPageCmdText { get; set; }
		public string OriginalScaleCmdText { get; set; }
		public string DoubleScaleCmdText { get; set; }
		public string HalveScaleCmdText { get; set; }
		public string IncreaseScaleCmdText { get; set; }
		public string DecreaseScaleCmdText { get; set; }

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
