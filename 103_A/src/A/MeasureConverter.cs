/*
 * Type converter for Measure. It turns strings into Measure values using the caller's culture, and
 * turns Measure values into culture-formatted strings or into an InstanceDescriptor that rebuilds
 * them from amount and unit.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows;
using System.ComponentModel.Design.Serialization;

namespace A
{
    internal class MeasureConverter : TypeConverter
    {
        public MeasureConverter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Parsing is left to the Measure(string, CultureInfo) constructor, so number
            // formatting follows the supplied culture. Other inputs go to the base converter,
            // which throws NotSupportedException.
            if (value is string)
                return new Measure((string)value, culture);
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Measure)
                return ((Measure)value).ToString(culture);

            if (destinationType == typeof(InstanceDescriptor) && value is Measure)
            {
                Measure measure = (Measure)value;
                // The descriptor names the (double, MeasureUnit) constructor with the current
                // Amount and Unit, so a serializer can emit a constructor call that reproduces the
                // value. If no such constructor is found, the request falls through to the base
                // converter.
                ConstructorInfo constructor = typeof(Measure).GetConstructor(new Type[] { typeof(double), typeof(MeasureUnit) });

                if (constructor != null)
                    return new InstanceDescriptor(constructor, new object[] { measure.Amount, measure.Unit });
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
