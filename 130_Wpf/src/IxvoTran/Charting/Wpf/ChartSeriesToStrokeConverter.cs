/*
 * Converts a bound chart series into its first stroke, with the same branching as the brush
 * converter, and throws on converting back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Charting.Wpf
{
    class ChartSeriesToStrokeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ChartSeries series = value as ChartSeries;
            if (series != null)
            {
                if (series is LineSeries)
                {
                    // The test is on Fills, as in the brush converter: a line series with no fills
                    // and a scatter type other than None returns its first scatter stroke.
                    if (series.Fills.Count == 0)
                    {
                        LineSeries line = value as LineSeries;
                        if (line.ScatterType != ScatterType.None)
                            return line.GetScatterStroke(0);
                    }
                }
                return series.GetStroke(0);
            }
            // Null or non-series input yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
