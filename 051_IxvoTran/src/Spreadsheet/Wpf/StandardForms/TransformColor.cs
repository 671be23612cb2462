/*
 * Maps a bound color or brush to the matching public static property of Colors, so a list of color
 * properties can show the selection, and maps a chosen property back to a SolidColorBrush.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Reflection;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform colors and brushes.
	/// </summary>
	internal class TransformColor : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				// A null value selects the first property GetProperties returns for AutomatiColor.
				// ConvertBack recognizes that property by its declaring type and turns it back
				// into null.
				return typeof(AutomatiColor).GetProperties()[0];
			}
			PropertyInfo[] properties = typeof(Colors).GetProperties();

			for (var i = 0; i < properties.Length; i++)
			{
				var prop = properties[i];
				var currentVal = prop.GetValue(prop, null);
				// The property is static, so its target argument is ignored. Matching compares
				// ToString text, so a brush matches a Colors entry only when both print the same
				// text; with no match the result is null.
				if (value.ToString() == currentVal.ToString())
				{
					return prop;
				}
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{

			if (value == null || ((PropertyInfo)value).DeclaringType == typeof(AutomatiColor))
			{
				return null;
			}
			return new SolidColorBrush((Color)((PropertyInfo)value).GetValue(value, null));
		}
	}
}
