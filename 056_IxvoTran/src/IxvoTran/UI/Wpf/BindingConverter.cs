using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Converts a property value to the text of its value box and back, with the type converter of
	/// the property type (the converter parameter). Text that doesn't convert leaves the property as
	/// it is.
	/// </summary>
	internal class BindingConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || targetType != typeof(string))
				return value;

			return TypeDescriptor.GetConverter(value.GetType()).ConvertToString(null, culture, value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Type propertyType = parameter as Type ?? targetType;
			if (value == null || propertyType.IsInstanceOfType(value))
				return value;

			try
			{
				return TypeDescriptor.GetConverter(propertyType).ConvertFrom(null, culture, value);
			}
			catch (Exception)
			{
				return DependencyProperty.UnsetValue;
			}
		}
	}
}
