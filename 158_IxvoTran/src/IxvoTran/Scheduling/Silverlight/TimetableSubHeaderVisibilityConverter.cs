using System;
using System.ComponentModel;

using System.Windows.Data;
using System.Windows;
using System.Windows.Browser;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Toggles visibility of the header text on x-Timetables.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class TimetableSubHeaderVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the TimetableSubHeaderVisibilityConverter class.
        /// </summary>
        public TimetableSubHeaderVisibilityConverter() { }

        /// <summary>
        /// Implements System.Windows.Data.IValueConverter.Convert.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or not a GroupType.
            GroupType groupType = (GroupType)value;

            // Any grouping shows the header; only GroupType.None hides it.
            return (groupType == GroupType.None) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Implements System.Windows.Data.IValueConverter.ConvertBack.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; binding this converter TwoWay throws on write-back.
            throw new NotImplementedException();
        }
    }
}
