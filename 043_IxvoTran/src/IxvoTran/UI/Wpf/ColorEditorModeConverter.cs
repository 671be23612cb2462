using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Implements classes which are used to convert stored properties into valid enumeration
    /// </summary>
	public class ColorEditorModeConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Invoked by the binding engine just before a property value is propagated to the target.
		/// </summary> 
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    	{
			// Parameter "0" hides a part when only custom colors are shown, and "1" hides a part
			// when only default colors are shown. Any other parameter leaves the part visible.
			ColorEditorMode colorMode = (ColorEditorMode) value;
            if (parameter != null && (string)parameter == "0")
            {
                return (colorMode == ColorEditorMode.ShowCustomColors) ? Visibility.Collapsed : Visibility.Visible;
            }
            else if (parameter != null && (string)parameter == "1")
            {
                return (colorMode == ColorEditorMode.ShowBasicColors) ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                return Visibility.Visible;
            }
		}
		
		/// <summary>
		/// Invoked by the binding engine just before a property value is updated.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// One-way only; the binding must not write back.
			throw new NotSupportedException();
		}
		#endregion
	}
}
