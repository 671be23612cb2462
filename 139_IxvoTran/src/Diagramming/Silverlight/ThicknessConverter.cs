using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Allows Double values to be bound to Thickness properties.
	/// </summary>
	public class ThicknessConverter  : IValueConverter
	{		
		#region IValueConverter Members

		/// <summary>
		/// Modifies the source data before passing it to the target for display in the UI.
		/// </summary>
		/// <param name="value">The source data being passed to the target.</param>
		/// <param name="targetType">The Double type.</param>
		/// <param name="parameter">Optional. Specifies the thickness the target value will have. Possible values are Left, Top, Right, Bottom or nothing.</param>
		/// <param name="culture">The culture of the conversion.</param>
		/// <returns>The converted value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double dValue;
			Thickness newValue;

			try
			{
				// Non-numeric values throw and fall through to the catch, which returns the input
				// unchanged.
				dValue = System.Convert.ToDouble(value);
				// Without a recognised parameter the value applies to all four sides, e.g. 5 gives
				// Thickness(5,5,5,5).
				newValue = new Thickness(dValue);

				if (parameter != null)
				{
					// Comparison is exact and case-sensitive; other strings keep the uniform
					// thickness.
					if (parameter.ToString() == "Left")
						newValue = new Thickness(dValue, 0, 0, 0);

					if (parameter.ToString() == "Top")
						newValue = new Thickness(0, dValue, 0, 0);

					if (parameter.ToString() == "Right")
						newValue = new Thickness(0, 0, dValue, 0);

					if (parameter.ToString() == "Bottom")
						newValue = new Thickness(0, 0, 0, dValue);
				}

				return newValue;
			}
			catch
			{}

			// Reached only when conversion failed.
			return value;
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value">Thickness.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
