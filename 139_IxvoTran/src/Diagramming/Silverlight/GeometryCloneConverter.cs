using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
    /// Represents a converter that returns clones of RectangleGeometry objects in order to be used
    /// as indirect Geometry binding.
    /// </summary>
    public class GeometryCloneConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns the clone of the value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type. Has no meaning in this converter.</param>
        /// <param name="parameter">A parameter. Not used.</param>
        /// <param name="culture">The current culture. Not used.</param>
        /// <returns>The clone.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a RectangleGeometry reaches Utilities.Clone as null. Returning a
            // clone rather than the bound geometry gives each target its own instance, so a
            // geometry is not shared between elements.
            return Utilities.Clone(value as RectangleGeometry);
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">Not implemented.</param>
        /// <param name="targetType">Not implemented.</param>
        /// <param name="parameter">Not implemented.</param>
        /// <param name="culture">Not implemented.</param>
        /// <returns>Not implemented.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; any TwoWay binding through this converter
            // throws when the target pushes a value back.
            throw new NotImplementedException();
        }

        #endregion
    }
}
