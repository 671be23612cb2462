/*
 * Converts a bound chart series into the brush for its first fill, for one-way bindings only,
 * since converting back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Charting.Wpf
{
    class ChartSeriesToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ChartSeries series = value as ChartSeries;
            if (series != null)
            {
                if (series is LineSeries)
                {
                    // A line series with no fills and a scatter type other than None returns its
                    // first scatter fill instead of the series fill at index 0.
                    if (series.Fills.Count == 0)
                    {
                        LineSeries line = value as LineSeries;
                        if (line.ScatterType != ScatterType.None)
                            return line.GetScatterFill(0);
                    }
                }

                return series.GetFill(0);
            }

            // Any value that is not a ChartSeries, null included, yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
