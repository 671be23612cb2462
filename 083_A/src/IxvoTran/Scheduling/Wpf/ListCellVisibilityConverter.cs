/*
 * Turns a bound value into a WPF Visibility, choosing the rule by comparing the converter
 * parameter with strings fetched from StringLookup by number. Three rules test flags of a
 * ListViewHeaderStyles value, one compares a GroupType, one always collapses, and any other
 * parameter gives Visible. Conversion runs one way only.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using IxvoTran.Common.Wpf;
using IxvoTran.Licensing;

namespace IxvoTran.Scheduling.Wpf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ListCellVisibilityConverter : IValueConverter
    {
        public object Convert(Object value,
            Type targetType,
            Object parameter,
            CultureInfo culture)
        {
            // The parameter is cast to string, so a parameter of another type throws. The value
            // must then be a ListViewHeaderStyles, and either Header or HeaderPerCell being set
            // makes it Visible.
            if ((string)parameter == StringLookup.GetString(29320))
            {
                ListViewHeaderStyles headers = (ListViewHeaderStyles)value;
                if ((headers & ListViewHeaderStyles.Header) == ListViewHeaderStyles.Header ||
                    (headers & ListViewHeaderStyles.HeaderPerCell) == ListViewHeaderStyles.HeaderPerCell)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }

            if ((string)parameter == StringLookup.GetString(19467))
            {
                ListViewHeaderStyles headers = (ListViewHeaderStyles)value;
                // Visible only for Header without HeaderPerCell. Header alone shows, while Header
                // with HeaderPerCell collapses, so this rule and the next never both show.
                if ((headers & ListViewHeaderStyles.Header) == ListViewHeaderStyles.Header &&
                    (headers & ListViewHeaderStyles.HeaderPerCell) != ListViewHeaderStyles.HeaderPerCell)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }

            if ((string)parameter == StringLookup.GetString(19684))
            {
                ListViewHeaderStyles headers = (ListViewHeaderStyles)value;
                if ((headers & ListViewHeaderStyles.HeaderPerCell) == ListViewHeaderStyles.HeaderPerCell)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }

            if ((string)parameter == StringLookup.GetString(19844))
                return Visibility.Collapsed;

            // The value must be a GroupType here, and None collapses.
            if ((string)parameter == StringLookup.GetString(19084))
                return ((GroupType)value) == GroupType.None ? Visibility.Collapsed : Visibility.Visible;

            return Visibility.Visible;
        }

        public object ConvertBack(Object value,
            Type targetType,
            Object parameter,
            CultureInfo culture)
        {
            // Conversion back to the source is not supported, so a two-way binding throws.
            throw new NotImplementedException();
        }
    }
}
