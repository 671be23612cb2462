using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Utility class that returns a copy of a DoubleCollection.
	/// </summary>
	public class DashArrayConverter : IValueConverter
	{
		/// <summary>
		///  Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">Optional converter parameter.</param>
		/// <param name="culture">The culture of the conversion.</param>
		/// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			DoubleCollection sdc = value as DoubleCollection;
			// Only a DoubleCollection bound to a DoubleCollection target is cloned, giving each
			// target its own copy; anything else passes through.
			if (sdc != null && targetType == typeof(DoubleCollection))
				return Utilities.Clone(sdc);
			else
				return value;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">Optional converter parameter.</param>
		/// <param name="culture">The culture of the conversion.</param>
		/// <returns> A converted value. If the method returns null, the valid null value is used.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			// Converting back is unsupported and always throws.
			throw new NotImplementedException();
		}
	}
}
