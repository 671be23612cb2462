/*
 * Maps a bool binding value to a star-sized grid column width: true gives a zero share, so the
 * column collapses, and false gives an equal share of 1.
 */
namespace IxvoTran.Scheduling.Silverlight
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Hidden from the editor's member lists.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class GridColumnConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or is not a bool.
            bool grpList = (bool)value;

            if (grpList)
                return new GridLength(0, GridUnitType.Star);
            else
                return new GridLength(1, GridUnitType.Star);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion works one way only, so a two-way binding that writes back through this
            // converter will throw.
            throw new NotImplementedException();
        }

        #endregion
    }
}
