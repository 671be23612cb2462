using IxvoTran.Licensing;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Converts MonthHeaderStyles values to visibilities, used for MonthView bindings internal.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MonthButtonVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The converter parameter picks which flag or view is tested, and the value must be of
			// the enum matching that branch. A mismatched value type throws on the cast or
			// unboxing. A parameter that is not a string throws on the string cast.
			if ((string)parameter == StringLookup.GetString(17508))
			{
				// Each flag is tested with a mask, so other flags set in the same value do not
				// change the result.
				if (((MonthHeaderStyles)value & MonthHeaderStyles.YearButtons) ==
					MonthHeaderStyles.YearButtons)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
			else if ((string)parameter == StringLookup.GetString(17535))
			{
				if (((MonthHeaderStyles)value & MonthHeaderStyles.MonthButtons) ==
					MonthHeaderStyles.MonthButtons)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
			else if ((string)parameter == StringLookup.GetString(17477))
			{
				if (((MonthRangeHeaderStyles)value & MonthRangeHeaderStyles.Buttons) ==
					MonthRangeHeaderStyles.Buttons)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
			else if ((string)parameter == StringLookup.GetString(17492))
			{
				if (((MonthRangeHeaderStyles)value & MonthRangeHeaderStyles.Title) ==
					MonthRangeHeaderStyles.Title)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
			else if ((string)parameter == StringLookup.GetString(17457))
			{
				// This branch compares the value with equality, not a mask, so only the
				// SingleMonth view gives Visible.
				if ((CalendarView)value == CalendarView.SingleMonth)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}

			// A parameter that matches no branch, null included, leaves the element visible.
			return Visibility.Visible;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <exception cref="System.NotSupportedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The converter only works one way, so bindings that use it must not write back to the
			// source.
			throw new NotSupportedException();
		}
	}



}
