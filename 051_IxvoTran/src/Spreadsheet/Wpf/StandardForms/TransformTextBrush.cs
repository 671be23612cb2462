/*
 * Supplies a black SolidColorBrush when the bound text brush is null, so the text still draws in a
 * default color, and passes other brushes through unchanged. ConvertBack throws, so bindings must
 * be one-way.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform text brushes.
	/// </summary>
	internal class TransformTextBrush : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			object result = value;
			if (value == null)
			{
				result = new SolidColorBrush(Colors.Black);
			}

			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
