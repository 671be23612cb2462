using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Converter that converts object to string and vice versa.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class StringConverter : IValueConverter
	{
		/// <summary>
		///  Converts a value. 
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns> A converted value. If the method returns null, the valid null value is used.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A string parameter is used as a format string, for example "N2" turns 3.14159 into
			// "3.14", but only for IFormattable values.
			string stringFormat = parameter as string;
			if (stringFormat != null)
			{
				IFormattable formattable = value as IFormattable;
				if (formattable != null)
				{
					return formattable.ToString(stringFormat, culture);
				}
			}
			IConvertible convertible = value as IConvertible;
			if (convertible != null)
			{
				return convertible.ToString(culture);
			}

			// A null value, with or without a format, returns null.
			return value != null ? value.ToString() : null;
		}

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns> A converted value. If the method returns null, the valid null value is used. </returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only int and double targets are parsed; any other target type gets the value back
			// unchanged.
			try
			{
				if (targetType == typeof(int))
				{
					return System.Convert.ToInt32(value, culture);
				}
				if (targetType == typeof(double))
				{
					return System.Convert.ToDouble(value, culture);
				}
			}
			catch (Exception)
			{

			}
			// Text that fails to parse is passed back as is, leaving the binding to handle it.
			return value;
		}
	}
}
