/*
 * Converts strings to and from two report value types. DimensionConverter parses and formats a
 * Dimension as two number-and-unit parts separated by the culture's list separator, mapping unit
 * suffixes to MeasureUnit values in both directions. GraphicsUnitConverter turns a name into a
 * GraphicsUnit by reflecting over the type's fields and writes one back out as its Name. Other
 * source and target types go to the TypeConverter base, except that GraphicsUnitConverter accepts
 * only strings as input.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using IxvoTran.Reporting.Silverlight;

namespace ReportLayout2
{
    internal class DimensionConverter : TypeConverter
    {
        public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (string))
                return (true);
            else
                return (base.CanConvertFrom (context, sourceType));
        }


        public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
        {
            return (base.CanConvertTo(context, destinationType));
        }


        public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value as string;
            if (stringValue == null)
                return base.ConvertFrom (context, culture, value);

            // Empty or whitespace-only input yields null rather than a Dimension.
            stringValue = stringValue.Trim();
            if (stringValue.Length == 0)
                return null;

            if (culture == null)
                culture = CultureInfo.InvariantCulture;

            // Only the first character of the list separator is used; with the invariant culture
            // it is a comma, so "10mm, 20%" splits into "10mm" and " 20%".
            char sep = culture.TextInfo.ListSeparator[0];
            string[] strValues = stringValue.Split (sep);
            double[] numbers = new double[strValues.Length];
            MeasureUnit[] units = new MeasureUnit[strValues.Length];
            char[] UnitSymbols = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            for (int i = 0; i < numbers.Length; i++)
            {
                string strValue = strValues[i].Trim();
                // The unit is whatever follows the last digit: for "10mm" idx is 1, giving number
                // "10" and unit "mm"; for "12" the last character is a digit, so the unit stays
                // empty and maps to Document.
                int idx = strValue.LastIndexOfAny(UnitSymbols);
                string unit = "";
                if (idx != strValue.Length - 1)
                {
                    unit = strValue.Substring(idx + 1).Trim();
                    strValue = strValue.Substring(0, idx + 1).Trim();
                }
                numbers[i] = System.Convert.ToDouble (strValue, culture);
                units[i] = ConvertToUnit(unit);
            }

            // Both arrays have the same length as the split, so this throws unless there are
            // exactly two parts, width first and height second.
            if (numbers.Length != 2 && units.Length != 2)
                throw new ArgumentException (Strings.GetString ("DimensionMismatch"));

            return new Dimension (numbers[0], units[0], numbers[1], units[1]);
        }

        public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException ("destinationType");

            // to string
            if (value is Dimension)
                if (destinationType == typeof (string))
                {
                    Dimension dim = (Dimension)value;

                    if (culture == null)
                        culture = CultureInfo.InvariantCulture;

                    // The parts are joined with the list separator plus a space, e.g. "10mm, 20%";
                    // ConvertFrom reads this back because it trims each part.
                    string sep = culture.TextInfo.ListSeparator + " ";
                    string[] strValues = new string[2];
                    int i = 0;
                    strValues[i++] = string.Format ("{0}{1}", System.Convert.ToString (dim.Width, culture), GetUnitSymbol (context !=  null ? context.Container : null, dim.WidthUnit));
                    strValues[i++] = string.Format ("{0}{1}", System.Convert.ToString (dim.Height, culture), GetUnitSymbol (context != null ? context.Container : null, dim.HeightUnit));
                    return string.Join (sep, strValues);
                }

            return base.ConvertTo (context, culture, value, destinationType);
        }

        /// <summary>
        /// Document has no suffix, so a Document value prints as a bare number and parses back
        /// through the empty-unit case.
        /// </summary>
        private static string GetUnitSymbol (IContainer container, MeasureUnit unit)
        {
            switch (unit)
            {
                case MeasureUnit.Inch: return "in";
                case MeasureUnit.Millimeter: return "mm";
                case MeasureUnit.Point: return "pt";
                case MeasureUnit.Document: return "";
                case MeasureUnit.Percent: return "%";
                case MeasureUnit.PercentRemainder: return "%r";
                case MeasureUnit.WpfPoint: return "px";
                default: return "";
            }
        }

        /// <summary>
        /// Inverse of GetUnitSymbol; any other suffix, including "px" or "cm", becomes WpfPoint.
        /// </summary>
        private static MeasureUnit ConvertToUnit(string unit)
        {
            switch (unit)
            {
                case "in": return MeasureUnit.Inch;
                case "mm": return MeasureUnit.Millimeter;
                case "pt": return MeasureUnit.Point;
                case "": return MeasureUnit.Document;
                case "%": return MeasureUnit.Percent;
                case "%r": return MeasureUnit.PercentRemainder;
                default:
                    return MeasureUnit.WpfPoint;
            }
        }
    }



    internal class GraphicsUnitConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted; unlike DimensionConverter, the base converter is not
            // consulted.
            return (sourceType == typeof(string));
        }


        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }


        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string measureUnitStr = (string)value;
            // The name must match a public field of GraphicsUnit exactly, case included; that
            // field's value is returned as the unit.
            FieldInfo fi = typeof(GraphicsUnit).GetField(value.ToString());
            if (fi == null)
                throw new FormatException("'" + measureUnitStr + "' is not a valid GraphicsUnit name.");

            object o = fi.GetValue(null);
            return o;
        }


        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The Name is returned whatever destinationType is requested; the cast throws if value
            // is not a GraphicsUnit.
            return ((GraphicsUnit)value).Name;
        }
    }
}
