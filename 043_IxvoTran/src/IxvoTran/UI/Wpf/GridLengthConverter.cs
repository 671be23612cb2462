using System;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Represents a converter from double values to GridLength values.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GridLengthConverter : IValueConverter
	{
        #region Implementation of IValueConverter
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The bound value must be a boxed double; any other type, including null, throws an
			// InvalidCastException. The result is a pixel-unit length.
			return new GridLength((double)value);
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way converter; writing back through it throws.
			throw new NotImplementedException();
		}

		#endregion
    }
}
