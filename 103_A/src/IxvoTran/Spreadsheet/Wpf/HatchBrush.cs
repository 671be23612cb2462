using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Marks a WPF brush as a hatch fill: the brush carries its hatch colour in the attached
	/// ForeColor property, which <see cref="Utilities.ColorFromBrush"/> reads as the brush's colour.
	/// </summary>
	internal static class HatchBrush
	{
		public static readonly DependencyProperty ForeColorProperty = DependencyProperty.RegisterAttached(
			"ForeColor", typeof(Color), typeof(HatchBrush), new PropertyMetadata(Colors.Black));

		public static bool IsHatchBrush(Brush brush)
		{
			return brush != null && brush.ReadLocalValue(ForeColorProperty) != DependencyProperty.UnsetValue;
		}
	}
}
