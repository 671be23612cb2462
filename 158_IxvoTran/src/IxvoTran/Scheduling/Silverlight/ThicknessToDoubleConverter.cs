using System;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Converts an int into a Thickness, either uniform or applied to a single edge chosen by the
    /// converter parameter.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class ThicknessToDoubleConverter : IValueConverter
    {
        /// <summary>
        /// Initializes an new instance of the <see cref="ThicknessToDoubleConverter"/> class.
        /// </summary>
        public ThicknessToDoubleConverter()
        {
        }

        /// <summary>
        /// Converts a source value to the value of the binding target property.
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; a double or any other type fails the unboxing cast
            // with an exception.
            double thick = (double)(int)value;

            // With a parameter, only the matching edge receives the value. For example, 2 becomes
            // a thickness of 2 on that one edge and 0 on the others.
            if (parameter != null)
            {
                if ((string)parameter == App.MultiCalendarCells.StringResources.GetString(11698))
                    return new Thickness(thick, 0, 0, 0);
                else if ((string)parameter == App.MultiCalendarCells.StringResources.GetString(574))
                    return new Thickness(0, thick, 0, 0);
                else if ((string)parameter == App.MultiCalendarCells.StringResources.GetString(11707))
                    return new Thickness(0, 0, thick, 0);
                else if ((string)parameter == App.MultiCalendarCells.StringResources.GetString(594))
                    return new Thickness(0, 0, 0, thick);
            }
            else
            {
                // With no parameter, all four edges get the value; for example, 3 gives a
                // thickness of 3 on every side.
                return new Thickness(thick);
            }

            // Reached when a parameter is given but matches none of the four strings; the result
            // is a zero thickness.
            return new Thickness();
        }

        /// <summary>
        /// Converts a binding target value to the source binding value.
        /// </summary>
        /// <param name="targetType">The type of the binding source property.</param>
        /// <param name="value">The target value.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This converter is one-way only, so using it in a two-way binding throws when the
            // target value is pushed back to the source.
            throw new NotSupportedException();
        }
    }
}
