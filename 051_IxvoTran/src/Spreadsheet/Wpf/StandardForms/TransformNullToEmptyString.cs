using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transforms null or empty values to a visible state and other values to a hidden state.
	/// </summary>
	internal class TransformNullToEmptyString : IValueConverter
	{
		/// <summary>
		/// Null, and values whose text is empty, give Visible; anything else gives Hidden, which
		/// keeps its layout space.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return System.Windows.Visibility.Visible;
			}
			else
			{
				if (string.IsNullOrEmpty(value.ToString()))
				{
					return System.Windows.Visibility.Visible;
				}
				else
				{
					return System.Windows.Visibility.Hidden;
				}
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
