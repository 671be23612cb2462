using System.Drawing;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Export
{
	/// <summary>
	/// The WPF to GDI+ rectangle conversion (WpfToGdi.RectFMaker) in the extension form the PDF
	/// exporter calls it by.
	/// </summary>
	internal static class RectExtensions
	{
		public static RectangleF ToRectangleF(this Rect rect)
		{
			return WpfToGdi.RectFMaker(rect);
		}
	}
}
