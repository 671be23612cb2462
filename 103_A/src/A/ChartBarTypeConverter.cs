/*
 * A one-way WPF value converter that maps a spreadsheet chart to the bar orientation its chart
 * type is tagged with. It reads the ChartBarTypeAttribute placed on the matching ChartType enum
 * member through reflection. A null binding value yields an empty string instead of a BarType.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace         A
{
    internal class ChartBarTypeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Casting null to a reference type does not throw, so the null check after the cast
            // still returns an empty string.
            IxvoTran.Spreadsheet.Wpf.Charts.Chart chart = (IxvoTran.Spreadsheet.Wpf.Charts.Chart)value;
            if (value == null)
                return "";
            return W(chart.Type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding back is not supported, so any binding that uses this converter must be
            // one-way.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Chart types with no ChartBarTypeAttribute attribute default to vertical bars.
        /// </summary>
        internal static BarType W(ChartType type)
        {
            Type t = typeof(ChartType);
            // The enum value's name is used to find its field, and only attributes declared
            // directly on that field are read.
            object[] attribs = t.GetMember(type.ToString())[0].GetCustomAttributes(typeof(ChartBarTypeAttribute), false);
            if (attribs.Length != 0)
                return ((ChartBarTypeAttribute)attribs[0]).BarType;
            return BarType.Vertical;
        }
    }
}
