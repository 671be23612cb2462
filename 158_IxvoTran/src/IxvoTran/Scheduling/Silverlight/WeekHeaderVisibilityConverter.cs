/*
 * Turns a month week-header setting into Visibility for bindings, with the converter parameter
 * choosing which check applies.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class WeekHeaderVisibilityConverter : System.Windows.Data.IValueConverter
	{
		public WeekHeaderVisibilityConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			MonthWeekHeaderStyle style = (MonthWeekHeaderStyle)value;
			// Left and Right show the element only when the style names that side.
			if ((string)parameter == "Left")
                return style == MonthWeekHeaderStyle.Left ? Visibility.Visible : Visibility.Collapsed;
            if ((string)parameter == "Right")
                return style == MonthWeekHeaderStyle.Right ? Visibility.Visible : Visibility.Collapsed;

			// For CellLayout the same value is read as a MonthCellLayout instead, and only the
			// Grid layout shows the element.
			if ((string)parameter == "CellLayout")
			{ 
				MonthCellLayout updated = (MonthCellLayout)value;
				return updated == MonthCellLayout.Grid ? Visibility.Visible : Visibility.Collapsed;
			}

			// Any other parameter leaves the element visible.
			return Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
