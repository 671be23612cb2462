/*
 * Lets designers and markup turn text into GraphicsUnit values and back by the unit's name. Text
 * is resolved by reflecting over GraphicsUnit's public static fields, output is the unit's Name,
 * and the dropdown lists GraphicsUnit.GetStandardValues().
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Diagramming.Wpf
{
    internal class GraphicsUnitConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// A non-string value makes the cast throw InvalidCastException before the lookup.
        /// </summary>
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            string s = (string)value;

            // The string must match a public static field name of GraphicsUnit exactly; any other
            // name leads to a FormatException.
            System.Reflection.FieldInfo fi = typeof(GraphicsUnit).GetField(value.ToString());
            if (fi == null)
                throw new FormatException("'" + s + "' is not a valid GraphicsUnit name.");
            return fi.GetValue(null);
        }

        /// <summary>
        /// Returns the name whatever destinationType is requested.
        /// </summary>
        public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            GraphicsUnit measureUnit = (GraphicsUnit)value;
            return measureUnit.Name;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GraphicsUnit.GetStandardValues();
        }
    }
}
