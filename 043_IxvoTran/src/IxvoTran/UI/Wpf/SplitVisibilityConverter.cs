/*
 * Binding converter that turns an IxvoTranButtonType into a Visibility: SplitDropDown gives
 * Visible and every other value gives Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf
{
    public class SplitVisibilityConverter : IValueConverter
	{
		#region IValueConverter Members
        /// <summary>
        /// The parameter, target type and culture are ignored; only the bound value decides the
        /// result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    	{
			// The bound value must be a IxvoTranButtonType, or the cast throws.
			IxvoTranButtonType boxItem = (IxvoTranButtonType) value;
            if (boxItem == IxvoTranButtonType.SplitDropDown)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
		}
		
		/// <summary>
		/// The conversion works one way only.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
