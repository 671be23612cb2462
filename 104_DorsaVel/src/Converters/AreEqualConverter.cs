using System;
using System.Globalization;
using System.Windows.Data;

namespace DorsaVel.Converters
{
    /// <summary>
    /// True when the bound value equals the parameter; set back to true, it gives the parameter
    /// (a checked item makes its own value the bound one), and to false, it leaves the value.
    /// </summary>
    public class AreEqualConverter : IValueConverter
    {
        public static AreEqualConverter Singleton { get; } = new AreEqualConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, parameter);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? parameter : Binding.DoNothing;
    }
}
