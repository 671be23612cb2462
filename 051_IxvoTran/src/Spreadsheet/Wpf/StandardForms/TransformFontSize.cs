using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transfors font size values.
	/// </summary>
	internal class TransformFontSize : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A missing or null size falls back to 12 points; the result is given in pixels.
			var size = 12.0;
			if (value is double?)
			{
				if (((double?)value).HasValue)
				{
					size = ((double?)value).Value;
				}
			}

			return Utilities.GetPixelsFromPoints(size);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A double of exactly 1 maps back to null; any other pixel value goes back in points.
			if (value is double && (double)value == 1)
			{
				return null;
			}
			else if (value is double)
			{
				return Utilities.GetPointsFromPixels((double)value);
			}
			else
			{
				return value;
			}
		}
	}
}
