using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The WPF part of the cell note (the rest is 037's CellAnnotation.cs, built as its WPF twin).
	/// </summary>
	public partial class CellAnnotation
	{
		/// <summary>
		/// The brush of the note's mark in its cell's corner (from IndicatorColor), or null for the
		/// default mark.
		/// </summary>
		internal Brush IndicatorBrush
		{
			get
			{
				if (IndicatorColor == null)
					return null;

				System.Drawing.Color color = IndicatorColor.Value;
				var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
				brush.Freeze();
				return brush;
			}
		}
	}
}
