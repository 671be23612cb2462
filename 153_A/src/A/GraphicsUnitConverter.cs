/*
 * Converts GraphicsUnit values to and from their names for designers and property grids. Text is
 * resolved by looking up a public static field of that name on GraphicsUnit through reflection and
 * returning its value. Text output is the unit's Name, and the list of standard values comes from
 * a static call on GraphicsUnit.
 */
namespace A
{
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using IxvoTran.Reporting.Wpf;
    using System.Globalization;
    using System.Reflection;

    class GraphicsUnitConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Conversion to string is supported, matching ConvertTo.
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Accepts only strings, as CanConvertFrom declares; any other type fails this cast.
            string name = (string)value;
            // The text must exactly match a public static field name on GraphicsUnit.
            FieldInfo fi = typeof(GraphicsUnit).GetField(value.ToString());
            // Unknown or differently cased names end here with a FormatException.
            if (fi == null)
                throw new FormatException("'" + name + "' is not a valid GraphicsUnit name.");
            return fi.GetValue(null);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The value must be a GraphicsUnit; the destination type is not checked.
            return ((GraphicsUnit)value).Name;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The default GetStandardValuesExclusive is not overridden, so the standard values are
            // offered as a list but typed names remain allowed.
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GraphicsUnit.J();
        }
    }
}
