/*
 * Value converter that picks the visibility of one crosshair part from the CrossHairType value and
 * a string parameter naming that part. "ShowCrosshair" is visible only in plain crosshair mode,
 * and "ShowValues" in any of the three value modes.
 */
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Charting.Wpf
{
	public class CrossHairTypeToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Value must be a CrossHairType and parameter a string, or the casts throw; any other
			// parameter text gives Collapsed.
			CrossHairType crossHairType = (CrossHairType)value;
			string visibilityType = (string)parameter;

			if (visibilityType == "ShowCrosshair")
			{
				return crossHairType == CrossHairType.ShowCrosshair ? Visibility.Visible : Visibility.Collapsed;
			}
			if (visibilityType == "ShowValues")
			{
				return crossHairType == CrossHairType.ShowValuesX || crossHairType == CrossHairType.ShowValuesY || crossHairType == CrossHairType.ShowValuesXY ? Visibility.Visible : Visibility.Collapsed;
			}

			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}
