/*
 * Two value converters split a Thickness according to the parameter string "Left/Right" or
 * "Top/Bottom". Any other parameter throws NotImplementedException, and ConvertBack always throws.
 * TimelineBorderConverter keeps only the named pair of sides and zeroes the other two.
 * FakeTimelineBorderConverter always keeps Left and Top and zeroes just one side: Bottom for
 * "Left/Right", Right for "Top/Bottom".
 */
using System;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class TimelineBorderConverter : IValueConverter
	{
		public TimelineBorderConverter() { }

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string param = (string)parameter;
			// The unboxing cast throws unless the bound value is a Thickness.
			Thickness dimThickness = (Thickness)value;
			// For example, (1,2,3,4) with "Left/Right" gives (1,0,3,0).
			if (param == "Left/Right")
				return new Thickness(dimThickness.Left, 0, dimThickness.Right, 0);
			else if (param == "Top/Bottom")
				return new Thickness(0, dimThickness.Top, 0, dimThickness.Bottom);

			throw new NotImplementedException();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

    [EditorBrowsable(EditorBrowsableState.Never)]
	public class FakeTimelineBorderConverter : IValueConverter
	{
        public FakeTimelineBorderConverter() { }

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string param = (string)parameter;
			Thickness dimThickness = (Thickness)value;
			// For example, (1,2,3,4) with "Left/Right" gives (1,2,3,0).
			if (param == "Left/Right")
                return new Thickness(dimThickness.Left, dimThickness.Top, dimThickness.Right, 0);
			else if (param == "Top/Bottom")
                return new Thickness(dimThickness.Left, dimThickness.Top, 0, dimThickness.Bottom);

			throw new NotImplementedException();
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
