using System;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Drawing
{
    /// <summary>
    /// The class that provides methods used to convert a text to a <see cref="Thickness"/>. Usage: [TypeConverter(typeof(ThicknessConverter))].
    /// </summary>
    public class ThicknessConverter : TypeConverter
    {
        /// <summary>
        /// Returns a value that represents whether this <see cref="ThicknessConverter" /> can convert a type specified in sourceType to a
        /// specific <see cref="Thickness" />.
        /// </summary>
        /// <param name="context">The description of the context of the type conversion.</param>
        /// <param name="sourceType">The type of the object this converter returns.</param>
        /// <returns>A value that indicates whether the specified object can be converted.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string input is accepted here, and other types go to the base converter.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the specified object to a <see cref="Thickness" />.
        /// </summary>
        /// <param name="context">The description of the context of the conversion.</param>
        /// <param name="culture">The description of the context of the conversion.</param>
        /// <param name="value">The description of the context of the conversion.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A non-string value, or null, skips parsing and goes to the base converter, which
            // throws for a type it cannot convert.
            string valueString = value as string;
            if (valueString != null)
            {
                // Parsing always uses the invariant culture, so a comma is never read as a decimal
                // point; "1,5" is treated as two values, 1 and 5.
                double lengthValue = 0.0;

                // first try as a number for uniform system
                if (double.TryParse(valueString,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out lengthValue))
                {
                    return new Thickness(lengthValue);
                }

                // try comma separated with two values for symmetric (left,top)
                // and four values for asymmetric (left,top,right,bottom)
                string[] parts = valueString.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Two lengths
                if (parts.Length == 2)
                {
                    // first is for left/right
                    double horizontal = 0.0;
                    double vertical = 0.0;
                    if (double.TryParse(parts[0],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out horizontal) &&
                        double.TryParse(parts[1],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out vertical))
                    {
                        // Two values mean left and right equal the first and top and bottom equal
                        // the second; "4,8" gives 4, 8, 4, 8.
                        return new Thickness(horizontal, vertical, horizontal, vertical);
                    }
                }

                // Four lengths
                else if (parts.Length == 4)
                {
                    double left = 0.0;
                    double top = 0.0;
                    double right = 0.0;
                    double bottom = 0.0;
                    if (double.TryParse(parts[0],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out left) &&
                        double.TryParse(parts[1],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out top) &&
                        double.TryParse(parts[2],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out right) &&
                        double.TryParse(parts[3],
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture,
                        out bottom))
                    {
                        // Four values are read as left, top, right, bottom.
                        return new Thickness(left, top, right, bottom);
                    }
                }
            }

            // Any other number of values, or a value that does not parse, goes to the base
            // converter, which throws.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns a value that represents whether this <see cref="ThicknessConverter" /> can convert a <see cref="Thickness" /> to the specified type.
        /// </summary>
        /// <param name="context">The description of the context of the type conversion.</param>
        /// <param name="destinationType">The type the conversion is checked for.</param>
        /// <returns>A value that indicates whether the <c>Thickness</c> can be converted into the specified <c>Type</c>.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts a <see cref="Thickness" /> to a text.
        /// </summary>
        /// <param name="context">The description of the context of the conversion.</param>
        /// <param name="culture">The description of the context of the conversion.</param>
        /// <param name="value">The description of the context of the conversion.</param>
        /// <param name="destinationType">The <c>Type</c> to which to convert the <c>Thickness</c>.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertTo(
            ITypeDescriptorContext context, 
            CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            // The cast throws if value is null or is not a Thickness, even when the target is not
            // a string.
            Thickness thickness = (Thickness)value;

            if (destinationType == typeof(string))
            {
                // Consistency check for uniformity
                if (DoubleUtils.AreClose(thickness.Left, thickness.Top) &&
                    DoubleUtils.AreClose(thickness.Top, thickness.Right) &&
                    DoubleUtils.AreClose(thickness.Right, thickness.Bottom))
                {
                    return string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}",
                        thickness.Left);
                }

                // Otherwise we return all four distinct values.
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}, {1}, {2}, {3}",
                    thickness.Left,
                    thickness.Top,
                    thickness.Right,
                    thickness.Bottom);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
