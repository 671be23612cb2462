/*
 * Turns any enum value into display text through Utilities.ToProperString and gives null for
 * anything that is not an enum. ConvertBack throws, so this converter only supports one-way
 * bindings.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform enums to proper.
	/// </summary>
	internal class TransformConditionalFormatToProper : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is Enum)
			{
				return Utilities.ToProperString((Enum)value);
			}
			else
			{
				return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
