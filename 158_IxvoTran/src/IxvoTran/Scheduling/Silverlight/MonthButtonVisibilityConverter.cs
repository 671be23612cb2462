/*
 * Turns header style flags, or a calendar view, into a Visibility for XAML bindings. The string
 * converter parameter chooses which flag or view to test.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;

namespace IxvoTran.Scheduling.Silverlight
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MonthButtonVisibilityConverter : IValueConverter
    {
        public MonthButtonVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is cast to string, so a null parameter fails every test and falls
            // through to Visible, while a parameter of another type throws InvalidCastException.
            if ((string)parameter == "YearButtons")
            {
                MonthHeaderStyles style = (MonthHeaderStyles)value;
                // This is a bit test: a style holding YearButtons together with other flags still
                // masks to YearButtons, so the button is shown.
                if ((style & MonthHeaderStyles.YearButtons) == MonthHeaderStyles.YearButtons)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else if ((string)parameter == "MonthButtons")
            {
                MonthHeaderStyles style = (MonthHeaderStyles)value;
                if ((style & MonthHeaderStyles.MonthButtons) == MonthHeaderStyles.MonthButtons)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else if ((string)parameter == "AllButtons")
            {
                // AllButtons and AllTitles read the value as MonthRangeHeaderStyles instead of
                // MonthHeaderStyles.
                MonthRangeHeaderStyles style = (MonthRangeHeaderStyles)value;
                if ((style & MonthRangeHeaderStyles.Buttons) == MonthRangeHeaderStyles.Buttons)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else if ((string)parameter == "AllTitles")
            {
                MonthRangeHeaderStyles style = (MonthRangeHeaderStyles)value;
                if ((style & MonthRangeHeaderStyles.Title) == MonthRangeHeaderStyles.Title)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else if ((string)parameter == "NoMultipleTitles")
            {
                CalendarView view = (CalendarView)value;
                return (view == CalendarView.SingleMonth) ? Visibility.Visible : Visibility.Collapsed;
            }

            // An unrecognised parameter leaves the element visible.
            return Visibility.Visible;
        }

        /// <summary>
        /// Only one-way binding is supported, and a call here throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
