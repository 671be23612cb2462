/*
 * Turns a bool binding value into TextWrapping.Wrap for true or NoWrap for false, passing any
 * other value through unchanged; converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace IxvoTran.Diagramming
{
	public class TextWrappingConverter : IValueConverter
	{
		public object Convert (object value, Type targetType, object parameter, CultureInfo l)
		{
			if (value is bool)
				return (bool)value ? TextWrapping.Wrap : TextWrapping.NoWrap;

			return value;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo l)
		{
			throw new NotSupportedException ();
		}
	}
}
