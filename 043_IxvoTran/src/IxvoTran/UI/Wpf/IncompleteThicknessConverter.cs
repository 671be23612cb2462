using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Represents a converter of Thickness value with possibility to
    /// erase one of values.
    /// </summary>
    public class IncompleteThicknessConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a Thickness; other types throw when unboxed.
            Thickness _ContentMargin = (Thickness)value;

            // The parameter names the side to zero and must be a string, otherwise the cast
            // throws; matching is case-sensitive.
            if (parameter != null && (String)parameter == "Left")
                return new Thickness(0, _ContentMargin.Top, _ContentMargin.Right, _ContentMargin.Bottom);

            if (parameter != null && (String)parameter == "Top")
                return new Thickness(_ContentMargin.Left, 0, _ContentMargin.Right, _ContentMargin.Bottom);

            if (parameter != null && (String)parameter == "Right")
                return new Thickness(_ContentMargin.Left, _ContentMargin.Top, 0, _ContentMargin.Bottom);

            if (parameter != null && (String)parameter == "Bottom")
                return new Thickness(_ContentMargin.Left, _ContentMargin.Top, _ContentMargin.Right, 0);

            // A null or unrecognised parameter returns the thickness unchanged.
            return _ContentMargin;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter; writing back through it throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
