/*
 * Lets a WPF binding receive a copy of a rectangle geometry, made by Utilities.Clone, rather than
 * the bound instance; the reverse conversion is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Diagramming
{
	public class GeometryCloneConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that is not a RectangleGeometry reaches Clone as null, because the as cast
			// yields null instead of throwing.
			return Utilities.Clone(value as RectangleGeometry);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
