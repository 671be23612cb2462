/*
 * Converts MeasureUnit values to and from their names by looking up a public static field of
 * MeasureUnit with that name, ignoring case, and offers MeasureUnit.DefaultUnits as the standard
 * values.
 */
namespace A {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.Reflection;

    using IxvoTran.Spreadsheet.Wpf;

    internal class MeasureUnitTypeConverter : TypeConverter {
        public MeasureUnitTypeConverter() {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(string))
                return true;

            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return false;
        }

        /// <summary>
        /// Input that is not a string, or whose trimmed text names no such field, is returned
        /// unchanged rather than raising an error.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            string s = value as string;
            if (s == null)
                return value;

            s = s.Trim();
            FieldInfo unitField = typeof(MeasureUnit).GetField(
                s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);

            if (unitField != null)
                return unitField.GetValue(null);

            return value;
        }

        /// <summary>
        /// Non-MeasureUnit values come back unchanged; the string form is Name, which converts back
        /// only when it matches a field name.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            MeasureUnit unit = value as MeasureUnit;
            if (unit == null)
                return value;

            if (destinationType == typeof(string)) {
                return unit.Name;
            }
            else if (destinationType == typeof(InstanceDescriptor)) {
                // An InstanceDescriptor pointing at the static field lets designer serialization
                // refer to the shared unit; with no matching field the unit itself is returned.
                FieldInfo unitField = typeof(MeasureUnit).GetField(
                    unit.Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);

                if (unitField != null)
                    return new InstanceDescriptor(unitField, null);
            }

            return value;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
            return new StandardValuesCollection(MeasureUnit.DefaultUnits);
        }
    }
}
