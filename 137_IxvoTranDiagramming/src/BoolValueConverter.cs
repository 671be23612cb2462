/*
 * Maps a boolean binding value to XAML Visibility and back, with an optional parameter string that
 * inverts the forward mapping.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
	/// <include file='Sources/Doc/Overviews.docs.xml' path='Converters/BoolValueConverter/*'/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BoolValueConverter : IValueConverter
	{
		/// <include file='Sources/Doc/Overviews.docs.xml' path='Converters/BoolValueConverter.Convert/*'/>
		public object Convert(
			object value,
			Type targetType,
			object parameter,
			string language)
		{
			// With a null or other parameter, true gives Visible and false gives Collapsed; when
			// the parameter equals the string from c.hj(18183), the result is swapped, so true
			// gives Collapsed. A non-bool value fails the cast.
			return (bool)value ? (object)((parameter != null && (string)parameter == global::c.hj(18183)) ? Visibility.Collapsed : Visibility.Visible) : ((parameter != null && (string)parameter == global::c.hj(18183)) ? Visibility.Visible :  Visibility.Collapsed);
		}

		/// <include file='Sources/Doc/Overviews.docs.xml' path='Converters/BoolValueConverter.ConvertBack/*'/>
		public object ConvertBack(
			object value,
			Type targetType,
			object parameter,
			string language)
		{
			// The parameter is ignored here, so Collapsed always yields false and Visible yields
			// true.
			return ((Visibility)value == Visibility.Collapsed) ? (object)false : (object)true;
		}
	}
}
