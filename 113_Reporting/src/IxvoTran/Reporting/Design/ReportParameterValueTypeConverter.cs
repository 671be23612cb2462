using System;
using System.ComponentModel;
using System.Globalization;

using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Converts a report parameter's value to and from text according to the parameter's declared
    /// Type. Parameters of type Object, and contexts whose instance is not a ReportParameter, fall
    /// through to the base TypeConverter.
    /// </summary>
    internal class ReportParameterValueTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to 
        /// the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> that provides a format context.
        /// </param>
        /// <param name="sourceType">
        /// A <see cref="Type"/> that represents the type you wish to convert from.
        /// </param>
        /// <returns>
        /// <b>true</b> if this converter can perform the conversion; otherwise, <b>false</b>
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Text conversion is offered only when the edited instance is a ReportParameter whose
            // Type is not Object. Object values have no text form here. The context must be
            // non-null because Instance is read without a check.
            if (sourceType == typeof(string))
            {
                ReportParameter parameter = context.Instance as ReportParameter;
                if (parameter != null)
                {
                    return parameter.Type != ReportParameterType.Unknown;
                }
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the 
        /// specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> that provides a format context.
        /// </param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only string input is parsed. Any other input, or a parameter of type Object, is
            // passed to the base converter.
            string s = value as string;
            if (s != null)
            {
                ReportParameter parameter = context.Instance as ReportParameter;
                if (parameter != null)
                {
                    // Parsing follows the given culture, so "1,5" is read as 1.5 under a culture
                    // with a comma decimal separator. Malformed text raises the Convert method's
                    // format exception to the caller.
                    switch (parameter.Type)
                    {
                        case ReportParameterType.Integer:
                            return System.Convert.ToInt32(value, culture);
                        case ReportParameterType.Double:
                            return System.Convert.ToDouble(value, culture);
                        // String and Color values are stored as the text itself, with no parsing.
                        case ReportParameterType.Text:
                            return s;
                        case ReportParameterType.Boolean:
                            return System.Convert.ToBoolean(value, culture);
                        case ReportParameterType.Date:
                            return System.Convert.ToDateTime(value, culture);
                        case ReportParameterType.Expression:
                            return s;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, 
        /// using the specified context.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> that provides a format context.
        /// </param>
        /// <param name="destinationType">
        /// A <see cref="Type"/> that represents the type you wish to convert to.
        /// </param>
        /// <returns>
        /// <p><b>true</b> if this converter can perform the conversion; otherwise, <b>false</b>.</p>
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // This mirrors CanConvertFrom, so every type that can be edited as text can also be
            // displayed as text.
            if (destinationType == typeof(string))
            {
                ReportParameter parameter = context.Instance as ReportParameter;
                if (parameter != null)
                {
                    return parameter.Type != ReportParameterType.Unknown;
                }
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> that provides a format context.
        /// </param>
        /// <param name="culture">
        /// A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed.
        /// </param>
        /// <param name="value">The <see cref="Object"/> to convert.</param>
        /// <param name="destinationType">The <see cref="Type"/> to convert the value parameter to.</param>
        /// <returns>An <see cref="Object"/> that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                ReportParameter parameter = context.Instance as ReportParameter;
                if (parameter != null)
                {
                    // A parameter with no value is shown as an empty string rather than being
                    // handed to the base converter.
                    if (value == null)
                        return "";

                    // The casts assume the stored value already matches the declared Type. A value
                    // of another type throws InvalidCastException, for example an int value on a
                    // parameter declared Float.
                    switch (parameter.Type)
                    {
                        case ReportParameterType.Integer:
                            return System.Convert.ToString((int)value, culture);
                        case ReportParameterType.Double:
                            return System.Convert.ToString((double)value, culture);
                        case ReportParameterType.Text:
                            return value as string;
                        case ReportParameterType.Boolean:
                            return System.Convert.ToString((bool)value, culture);
                        case ReportParameterType.Date:
                            return System.Convert.ToString((DateTime)value, culture);
                        case ReportParameterType.Expression:
                            return value as string;
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
