using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Implements classes which are used to convert stored properties into valid enumeration
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class MinimizeVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Invoked by the binding engine just before a property value is propagated to the target.
        /// </summary> 
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without resizing there is no minimize, so the button is collapsed. Every other
            // ResizeMode shows it.
            ResizeMode boxItem = (ResizeMode)value;
            if (boxItem == ResizeMode.NoResize)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        /// <summary>
        /// Invoked by the binding engine just before a property value is updated.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; converting back is not supported.
            throw new NotSupportedException();
        }
        #endregion
    }
}
