/*
 * Lets code that goes through TypeConverter turn strings into Measure values and back. Parsing is
 * handed to the Measure string constructor and formatting to Measure.Format, and every other type
 * is left to the base converter.
 */
using System;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

/// <summary>
/// A converter for a measurements.
/// </summary>
internal class MeasureTypeConverter : TypeConverter
{
    /// <inheritdoc />
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
            return true;
        return base.CanConvertFrom(context, sourceType);
    }

    /// <inheritdoc />
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // The culture becomes the parse provider, so a null culture falls back to the invariant
        // culture, and a string that fails to parse throws ArithmeticException from the
        // constructor.
        if (value is string)
            return new Measure((string)value, culture);
        return base.ConvertFrom(context, culture, value);
    }

    /// <inheritdoc />
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(string))
            return true;
        return base.CanConvertTo(context, destinationType);
    }

    /// <inheritdoc />
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        // The text holds up to four decimals followed by the unit suffix, with no suffix when the
        // unit Id is -1.
        if (destinationType == typeof(string) && value is Measure)
        {
            return ((Measure)value).Format(culture);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
