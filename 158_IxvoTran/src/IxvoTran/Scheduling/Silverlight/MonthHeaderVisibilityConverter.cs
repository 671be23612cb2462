using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.ComponentModel;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Converts the MonthHeader property of the scheduler ItemsControl to a Visibility property according to the flags.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class MonthHeaderVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Converts the MonthHeader property of the scheduler ItemsControl to a Visibility property according to the flags.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The binding must supply a MonthHeaderStyles value and a string parameter, otherwise
			// the casts throw.
			MonthHeaderStyles style = (MonthHeaderStyles)value;

			if ((string)parameter == "Header")
			{
				// Any non-None combination of flags shows the header row.
				return (style != MonthHeaderStyles.None) ? Visibility.Visible : Visibility.Collapsed;
			}

			if ((string)parameter == "SubheaderPerMonth")
			{
				return ((style & MonthHeaderStyles.SubheaderPerDay)
					== MonthHeaderStyles.SubheaderPerDay) ? Visibility.Visible : Visibility.Collapsed;
			}

			if ((string)parameter == "SubheaderPerDay")
			{
				return ((style & MonthHeaderStyles.SubheaderPerDay)
					== MonthHeaderStyles.SubheaderPerDay) ? Visibility.Collapsed : Visibility.Visible;
			}

			// A parameter that matches none of the names yields null rather than a Visibility.
			return null;
		}
		
		/// <summary>
		/// Not supported.
		/// </summary>
		/// <exception cref="System.NotSupportedException">Always thrown.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
