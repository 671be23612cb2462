/*
 * Holds a workbook, sheet, cell and value as plain strings, and converts between a DashStyle and
 * the matching static property of DashStyles for WPF binding. Convert maps a style to the
 * PropertyInfo that yields it, and ConvertBack reads that property back into a style.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
namespace A
{
    /// <summary>
    /// Settable holder for a cell's location and text; no property checks or parses what it stores.
    /// </summary>
    class CellReference
    {
        string _book;
        public string Book
        {
            get
            {
                return _book;
            }
            set
            {
                _book = value;
            }
        }
        string _sheet;
        public string Sheet
        {
            get
            {
                return _sheet;
            }
            set
            {
                _sheet = value;
            }
        }
        string _cell;
        public string Cell
        {
            get
            {
                return _cell;
            }
            set
            {
                _cell = value;
            }
        }
        string value;
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
    }
    class DashStyleConverter : IValueConverter
    {
        public DashStyleConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each DashStyles property is read with no instance; the first whose value
            // Object.Equals the input wins, otherwise null is returned.
            foreach (PropertyInfo item in typeof(DashStyles).GetProperties())
            {
                object eq = item.GetValue(null, null);
                if (Object.Equals(value, eq))
                {
                    return item;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null selection, or a property declared on WMP, gives null instead of a style.
            if (value == null || (value as PropertyInfo).DeclaringType == typeof(WMP))
            {
                return null;
            }
            else
            {
                // For a static property such as those on DashStyles, GetValue ignores the target
                // argument.
                return (value as PropertyInfo).GetValue(value, null) as System.Windows.Media.DashStyle;
            }
        }
    }
}
