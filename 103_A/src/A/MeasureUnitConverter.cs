/*
 * Converts MeasureUnit values to and from their names through reflection over the public static
 * fields of MeasureUnit. It also offers MeasureUnit.DefaultUnits as the list of standard values.
 * Input it cannot resolve is returned unchanged rather than raising an error.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.ComponentModel;
using System.Windows;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Controls;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using Windows = System.Windows;

namespace A
{
    internal class MeasureUnitConverter : TypeConverter
    {
        public MeasureUnitConverter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted, and the base converter is not consulted.
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string name = value as string;
            if (name == null)
                return value;

            name = name.Trim();
            // The lookup trims the input and ignores case, so " Foo " and "foo" both match a
            // public static field named Foo. A name that matches no field returns the original
            // string, not a MeasureUnit.
            FieldInfo field = typeof(MeasureUnit).GetField(name, BindingFlags.Static | BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase);
            if (field != null)
                return field.GetValue(null);

            return value;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            MeasureUnit unit = value as MeasureUnit;
            if (unit == null)
                return value;

            // The string form is unit.Name, which ConvertFrom resolves back only when a public
            // static field carries that name.
            if (destinationType == typeof(string))
                return unit.Name;

            if (destinationType == typeof(InstanceDescriptor))
            {
                // The descriptor points at the static field itself, so serialized output refers to
                // the shared instance. A unit whose Name matches no field is returned as it is.
                FieldInfo field = typeof(MeasureUnit).GetField(unit.Name, BindingFlags.Static | BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase);
                if (field != null)
                    return new InstanceDescriptor(field, null);
            }

            return value;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// GetStandardValuesExclusive keeps the base result of false, so values outside this list
        /// are still accepted.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(MeasureUnit.DefaultUnits);
        }
    }
}
