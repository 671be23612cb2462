using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Represents a converter that accepts an enumerated value parameter and returns Visibility.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EnumToVisibilityConverter : IValueConverter
    {
        #region Implementation of IValueConverter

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
            // Only enum values are compared; any other value, including null, is passed through
            // unchanged as the result.
            if (value is Enum)
            {
                // A missing or non-string parameter also passes the value through rather than
                // producing a Visibility.
                if (parameter is string)
                {
                    // Parsing is case-sensitive and uses the enum type of the bound value, so the
                    // parameter must name a member of that type exactly; an unknown name throws
                    // here.
                    object parameterValue = Enum.Parse(value.GetType(), parameter.ToString(), false);
                    bool valueMatch = value.Equals(parameterValue);
                    // A matching member gives Visible and any other member gives Collapsed, never
                    // Hidden.
                    return valueMatch ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            return value;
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
            // The converter is one-way; bindings that write back through it throw.
            throw new NotImplementedException();
        }

        #endregion
    }
}
