/*
 * Passes a bound int or double to CalendarSettings.Validate with the range 0 to 1000, using the
 * int overload for int values; ConvertBack is not supported.
 */
using System;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ValidateDoubleConverter : IValueConverter
	{
		public ValidateDoubleConverter() { }

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is int)
				return CalendarSettings.Validate((int)value, 0, 1000);
			// Any value that is not an int is unboxed as double, so a float or null throws here.
			return CalendarSettings.Validate((double)value, 0d, 1000d);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
