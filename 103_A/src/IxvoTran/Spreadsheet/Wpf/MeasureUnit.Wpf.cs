using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The WPF part of MeasureUnit (the rest is 037's MeasureUnit.cs, built as its WPF twin):
	/// conversions at 96 pixels per inch, of values and of WPF rectangles.
	/// </summary>
	public partial class MeasureUnit
	{
		public double Convert(double value, MeasureUnit targetUnit)
		{
			return Convert(value, targetUnit, null);
		}

		public Rect Convert(Rect rect, MeasureUnit targetUnit)
		{
			if (rect.IsEmpty)
				return rect;
			return new Rect(Convert(rect.X, targetUnit), Convert(rect.Y, targetUnit),
				Convert(rect.Width, targetUnit), Convert(rect.Height, targetUnit));
		}
	}
}
