/*
 * A one-way WPF value converter that turns a spreadsheet chart into the label text for its chart
 * type. That text is the ChartType string stored in the ULP attribute on the matching ChartType
 * enum member. A null value yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace         A
{
    internal class ChartTypeLabelConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Chart chart = (Chart)value;
            if (value == null)
                return "";
            return W(chart.Type);
        }

        /// <summary>
        /// Binding back is unsupported, so bindings using this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        internal static string W(ChartType type)
        {
            Type t = typeof(ChartType);
            // Every ChartType member passed here must carry a ULP attribute; otherwise indexing
            // the empty attribute array throws.
            return ((ULP)t.GetMember(type.ToString())[0].GetCustomAttributes(typeof(ULP), false)[0]).ChartType;
        }
    }
}
