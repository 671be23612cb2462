using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	/// <summary>
	/// Used to convert Boolean values to visibility state.
	/// </summary>
	public class VisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Non-boolean values pass through unchanged. A parameter of "~", "!" or "-" inverts the
		/// value; false maps to Collapsed, so hidden items take no layout space.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
			{
				bool visible = (bool)value;
				if (parameter != null)
				{
					if (parameter.ToString() == "~" ||
						parameter.ToString() == "!" ||
						parameter.ToString() == "-")
						visible = !visible;
				}
				
				return visible ? Visibility.Visible : Visibility.Collapsed;
			}
			else
				return value;

		}

		/// <summary>
		/// Conversion works one way only.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
