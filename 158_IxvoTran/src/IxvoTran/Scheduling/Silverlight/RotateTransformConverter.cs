/*
 * Maps a bool to a rotation for bindings: true gives a new 270-degree RotateTransform and false a
 * new 0-degree one, and ConvertBack always throws NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Silverlight
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RotateTransformConverter : IValueConverter
	{
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The unboxing cast throws on null or a non-bool value.
			bool flag = (bool)value;
			RotateTransform rotateTransform;
			if (flag)
			{
				rotateTransform = new RotateTransform();
				rotateTransform.Angle = 270.0;
				return rotateTransform;
			}
			rotateTransform = new RotateTransform();
			rotateTransform.Angle = 0.0;
			return rotateTransform;
		}
	}
}
