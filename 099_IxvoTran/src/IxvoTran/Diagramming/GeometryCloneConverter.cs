/*
 * A one-way binding converter that gives each target its own copy of a RectangleGeometry, made by
 * Utilities.CloneRectangleGeometry.
 */
using System;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
    public class GeometryCloneConverter : IValueConverter
    {
        public object Convert(
			object value,
			Type targetType,
			object parameter,
			string culture)
        {
            // A value of any other type reaches the clone helper as null.
            return Utilities.CloneRectangleGeometry(value as RectangleGeometry);
        }

        public object ConvertBack(
			object value,
			Type targetType,
			object parameter,
			string culture)
        {
            throw new NotSupportedException();
        }
    }
}
