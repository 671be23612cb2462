using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Draws a dotted dark orange outline around the range currently being edited in place.
	/// </summary>
	class InplaceSelectionPresenter : VisualElement
	{
		private Pen pen;

		public InplaceSelectionPresenter()
		{
			// The pen is built once and frozen so every draw call can reuse it.
			pen = new Pen(Brushes.DarkOrange, 2);
			pen.DashStyle = DashStyles.Dot;
			pen.Freeze();
		}
		
		public void Update(WorksheetView view)
		{
			Worksheet worksheet = view.Worksheet;
			DrawingContext context = RenderOpen();

			CellRef range = view.InplaceRangeCurrent;
			if (range != null)
			{
				Rect rect = view.GetRangeRect(range);
				// Shrinking by one keeps the 2-unit outline inside the range rectangle. An empty
				// or zero-sized rectangle (a range out of view) is not drawn.
				if (rect.Width > 0 && rect.Height > 0)
				{
					rect.Width -= 1;
					rect.Height -= 1;
					context.DrawRectangle(null, pen, rect);
				}
			}

			// The context is closed even when there is no range to outline.
			context.Close();
		}
	}
}
