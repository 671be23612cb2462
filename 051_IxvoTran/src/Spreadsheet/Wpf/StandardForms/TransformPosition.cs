/*
 * Matches an InsertWorksheetPosition against the one in the converter parameter for radio-button
 * binding, and writes back only on a true value. Any other value returns Binding.DoNothing. Both
 * directions print the target type's full name to the console.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transfors insertion positions.
	/// </summary>
	internal class TransformPosition : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Console.WriteLine(targetType.FullName);
			return (InsertWorksheetPosition)parameter == (InsertWorksheetPosition)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Console.WriteLine(targetType.FullName);
			if (!(value is bool) || !(bool)value)
				return Binding.DoNothing;
			return (InsertWorksheetPosition)parameter;
		}
	}
}
