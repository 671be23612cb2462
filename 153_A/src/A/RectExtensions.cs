/*
 * Adds a GetSize extension for WPF Rect and defines LocationConverter, a TypeConverter for
 * Location. The converter parses text such as "10px, 20mm" and formats Location values back to
 * that form. It produces InstanceDescriptors for designer serialization and builds instances from
 * property dictionaries for property grids. Parsing splits on the culture's list separator and
 * strips a unit suffix after the last digit of each part. ParseUnit maps that suffix to a
 * MeasureUnit, and UnitSuffix is its inverse when formatting.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Windows;
using IxvoTran.Reporting.Wpf;
using System.Reflection;

namespace A
{
    static class RectExtensions
    {
        /// <summary>
        /// Returns the Size of the Rect.
        /// </summary>
        public static Size GetSize(this Rect rect)
        {
            return rect.Size;
        }
    }

    #region LocationConverter

    class LocationConverter : TypeConverter
    {
        public LocationConverter() { }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Non-string values go to the base converter.
            string str = value as string;
            if (str == null)
                return base.ConvertFrom(context, culture, value);

            str = str.Trim();
            // Blank or whitespace-only text converts to null rather than to a Location.
            if (str.Length == 0)
                return null;

            if (culture == null)
                culture = CultureInfo.InvariantCulture;

            // Only the first character of the list separator is used; under the invariant culture
            // it is a comma.
            char separator = culture.TextInfo.ListSeparator[0];
            string[] split = str.Split(new char[] { separator });
            double[] nl = new double[split.Length];
            MeasureUnit[] ul = new MeasureUnit[split.Length];
            for (int i = 0; i < nl.Length; i++)
            {
                string input = split[i].Trim();

                int u = input.LastIndexOfAny(Digits);
                string unit = "";

                // When the part ends in a digit the unit stays "", which ParseUnit maps to
                // Document.
                if (u != input.Length - 1)
                {
                    unit = input.Substring(u + 1).Trim();
                    input = input.Substring(0, u + 1).Trim();
                }

                nl[i] = Convert.ToDouble(input, culture);
                ul[i] = ParseUnit(unit);
            }

            // Both arrays have one entry per part, so this requires exactly two parts; "1, 2, 3"
            // or "1" throws ArgumentException.
            if (nl.Length != 2 && ul.Length != 2)
            {
                throw new ArgumentException("Failed to convert Location from string");
            }
            else
            {
                return new Location(nl[0], ul[0], nl[1], ul[1]);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (value is Location)
            {
                if (destinationType == typeof(string))
                {
                    Location location = (Location)value;

                    if (culture == null)
                        culture = CultureInfo.InvariantCulture;

                    // Joins with the separator plus a space, for example "10px, 20mm" under the
                    // invariant culture. ConvertFrom trims each part, so the space parses back
                    // cleanly.
                    string separator = culture.TextInfo.ListSeparator + " ";

                    string[] components = new string[2];
                    int n = 0;
                    components[n++] = string.Format("{0}{1}", Convert.ToString(location.X, culture), UnitSuffix(context != null ? context.Container : null, location.XUnit));
                    components[n++] = string.Format("{0}{1}", Convert.ToString(location.Y, culture), UnitSuffix(context != null ? context.Container : null, location.YUnit));

                    return string.Join(separator, components);
                }

                if (destinationType == typeof(InstanceDescriptor))
                {
                    Location location = (Location)value;

                    // Locations with pixel units on both axes use the two-double constructor; any
                    // other unit needs the four-argument one. If the chosen constructor is not
                    // found, the value falls through to the base converter.
                    if (location.XUnit != MeasureUnit.Pixel || location.YUnit != MeasureUnit.Pixel)
                    {
                        ConstructorInfo constructor = typeof(Location).GetConstructor(new Type[] { typeof(double), typeof(MeasureUnit), typeof(double), typeof(MeasureUnit) });

                        if (constructor != null)
                            return new InstanceDescriptor(constructor, new object[] { location.X, location.XUnit, location.Y, location.YUnit });
                    }
                    else
                    {
                        ConstructorInfo constructor = typeof(Location).GetConstructor(new Type[] { typeof(double), typeof(double) });

                        if (constructor != null)
                            return new InstanceDescriptor(constructor, new object[] { location.X, location.Y });
                    }
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        static string UnitSuffix(IContainer container, MeasureUnit unit)
        {
            // Document and any unlisted unit produce no suffix, which ParseUnit reads back as
            // Document.
            switch (unit)
            {
                case MeasureUnit.Pixel:
                    return "px";

                case MeasureUnit.Inch:
                    return "in";

                case MeasureUnit.Millimeter:
                    return "mm";

                case MeasureUnit.Point:
                    return "pt";

                case MeasureUnit.Document:
                    return "";

                case MeasureUnit.Percent:
                    return "%";

                case MeasureUnit.PercentRemainder:
                    return "%r";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. "%r" survives intact because the split happens
        /// after the last digit.
        /// </summary>
        static MeasureUnit ParseUnit(string suffix)
        {
            switch (suffix)
            {
                case "px":
                    return MeasureUnit.Pixel;
                case "in":
                    return MeasureUnit.Inch;
                case "mm":
                    return MeasureUnit.Millimeter;
                case "pt":
                    return MeasureUnit.Point;
                case "":
                    return MeasureUnit.Document;
                case "%":
                    return MeasureUnit.Percent;
                case "%r":
                    return MeasureUnit.PercentRemainder;

                // An unrecognised suffix such as "cm" falls back to Pixel, so "10cm" parses as 10
                // pixels.
                default:
                    return MeasureUnit.Pixel;
            }
        }

        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            if (propertyValues == null)
                throw new ArgumentNullException("propertyValues");

            object xval = propertyValues["X"];
            object xunit = propertyValues["XUnit"];
            object yval = propertyValues["Y"];
            object yunit = propertyValues["YUnit"];

            // X and Y must be boxed doubles and the units boxed MeasureUnit values; a missing key
            // or a boxed int for X fails here with ArgumentException.
            if (xval == null || yval == null || !(xval is double) || !(yval is double) ||
                xunit == null || yunit == null || !(xunit is MeasureUnit) || !(yunit is MeasureUnit))
            {
                throw new ArgumentException("Failed to create Location from IDictionary");
            }

            return new Location((double)xval, (MeasureUnit)xunit, (double)yval, (MeasureUnit)yunit);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) { return true; }

        /// <summary>
        /// Sorts the properties so a grid shows X, XUnit, Y, YUnit in that order.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) { return TypeDescriptor.GetProperties(typeof(Location), attributes).Sort(new string[] { "X", "XUnit", "Y", "YUnit" }); }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return true; }

        /// <summary>
        /// Only ASCII digits count, so signs, decimal separators and exponents never end the number
        /// part.
        /// </summary>
        static char[] Digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
    }

    #endregion
}
