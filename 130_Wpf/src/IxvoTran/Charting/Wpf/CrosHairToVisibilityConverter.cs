/*
 * Multi-binding converter that shows the crosshair only while it is enabled and the mouse point
 * lies inside the plot rectangle; every other case gives Collapsed.
 */
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Charting.Wpf
{
	public class CrosHairToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Expects values in the order bool, Point, Rect; an unset or wrongly typed entry
			// yields Collapsed instead of an invalid cast.
			if (!(values[0] is bool) || !(values[1] is Point) || !(values[2] is Rect))
			{
				return Visibility.Collapsed;
			}

			bool enabled = (bool)values[0];
			Point mousePosition = (Point)values[1];
			Rect plotArea = (Rect)values[2];

			if (enabled)
			{
				if (plotArea.Contains(mousePosition))
				{
					return Visibility.Visible;
				}
			}

			return Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}
