using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	public class PercentConverter : IValueConverter
	{
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A non-double value or a missing parameter passes through unchanged, as does a
			// parameter that does not parse.
			if (!(value is double) || parameter == null)
				return value;

			var raw = (double)value;
			var factor = 0d;
			try
			{
				var parse = double.TryParse(
					parameter.ToString(),
					NumberStyles.Any,
					CultureInfo.InvariantCulture,
					out factor);
				if (!parse) return value;
			}
			catch
			{
				return value;
			}

			// The parameter is a percentage of the input. For example, value 200 with parameter
			// "15" gives 15 * 200 / 100 = 30.
			var converted = factor * raw / 100;
			// When the target is a Thickness, the result becomes a uniform margin on all four
			// sides.
			if (targetType == typeof(Thickness))
				return new Thickness(converted);

			return converted;

		}

		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
