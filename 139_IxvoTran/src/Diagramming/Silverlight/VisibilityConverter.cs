using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	///  Converts a Boolean value to or from visibility state.
	/// </summary>
	public class VisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Converts a Boolean to Visibility value, or vice versa.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="targetType">The output type desired.</param>
		/// <param name="parameter">Optional converter parameters.</param>
		/// <param name="culture">Culture information.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// Only Boolean input is converted; any other value passes through unchanged.
			if (value is Boolean) {
				Boolean bValue = (Boolean)value;
				// A parameter of "~", "!" or "-" inverts the result, so true becomes Collapsed.
				if (parameter != null)
					if (parameter.ToString() == "~" || parameter.ToString() == "!" || parameter.ToString() == "-")
						bValue = !bValue;
				// False maps to Collapsed rather than Hidden, so the element takes no layout
				// space.
				return bValue ?
                        Visibility.Visible :
                        Visibility.Collapsed;
			}
			else
				return value;
		}

		/// <summary>
		/// Converts a Boolean to Visibility value, or vice versa.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="targetType">The output type desired.</param>
		/// <param name="parameter">Optional converter parameters.</param>
		/// <param name="culture">Culture information.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Binding back from Visibility is unsupported, so two-way bindings with this converter
			// throw.
			throw new NotImplementedException();
		}
	}
}
