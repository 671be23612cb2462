/*
 * Converts Dimension values, a width and a height each paired with a MeasureUnit, from text, to
 * text, and to InstanceDescriptor for designer code generation. Text holds two parts split by the
 * culture's list separator, each a number with an optional unit suffix. Suffixes are LOP strings,
 * read by GetMeasureUnit and written by GetUnitSuffix, so an empty suffix round-trips as Document.
 * The converter also exposes Dimension's four sub-properties in a fixed order and rebuilds a
 * Dimension from their values through CreateInstance.
 */
namespace A
{
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System;
    using System.Globalization;
    using System.Reflection;
    using IxvoTran.Reporting.Wpf;

    internal class DimensionTypeConverter : TypeConverter
    {
        /// <summary>
        /// Digits only: the number part of each dimension ends at its last digit, so a sign,
        /// decimal point or exponent before that digit stays with the number.
        /// </summary>
        static char[] numbers = new char[] { '0', '1', '2',
			'3', '4', '5', '6', '7', '8',
			'9' };

        public DimensionTypeConverter()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context,
            Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            CultureInfo culture, object value)
        {
            // Non-string input goes to the base converter; blank or whitespace-only text gives
            // null, not a Dimension.
            string dim = value as string;
            if (dim == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            dim = dim.Trim();
            if (dim.Length == 0)
            {
                return null;
            }

            // Without a culture the invariant one applies, so parts are split on a comma and
            // numbers use a period.
            if (culture == null)
            {
                culture = CultureInfo.InvariantCulture;
            }

            // Only the first character of the list separator is used.
            char separator = culture.TextInfo.ListSeparator[0];

            string[] dims = dim.Split(separator);
            double[] nums = new double[dims.Length];
            MeasureUnit[] units = new MeasureUnit[dims.Length];

            for (int i = 0; i < nums.Length; ++i)
            {
                string s = dims[i].Trim();
                int numEndIndex = s.LastIndexOfAny(numbers);
                string unitStr = "";
                if (numEndIndex != s.Length - 1)
                {
                    unitStr = s.Substring(numEndIndex + 1).Trim();
                    s = s.Substring(0, numEndIndex + 1).Trim();
                }

                nums[i] = Convert.ToDouble(s, culture);
                units[i] = GetMeasureUnit(unitStr);
            }

            // Both arrays share the part count, so this throws unless there were exactly two
            // parts; "5" and "1,2,3" both fail.
            if (nums.Length != 2 && units.Length != 2)
            {
                throw new ArgumentException(LOP.GetString(1088));
            }

            return new Dimension(nums[0], units[0], nums[1], units[1]);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException(LOP.GetString(1141));
            }

            // Only Dimension to string or to InstanceDescriptor is handled here; every other pair,
            // and a constructor not found below, falls through to the base converter.
            if (value is Dimension)
            {
                if (destinationType == typeof(string))
                {
                    Dimension dim = (Dimension)value;

                    if (culture == null)
                    {
                        culture = CultureInfo.InvariantCulture;
                    }

                    // The separator is the list separator plus a LOP string, and each side is the
                    // culture-formatted number combined with its unit suffix through a LOP format
                    // string.
                    string separator = culture.TextInfo.ListSeparator + LOP.GetString(1172);

                    string[] items = new string[2];
                    int i = 0;
                    items[i++] = string.Format(
                        LOP.GetString(1175),
                        Convert.ToString(dim.Width, culture),
                        GetUnitSuffix(context != null ? context.Container : null, dim.WidthUnit));
                    items[i++] = string.Format(
                        LOP.GetString(1175),
                        Convert.ToString(dim.Height, culture),
                        GetUnitSuffix(context != null ? context.Container : null, dim.HeightUnit));

                    return string.Join(separator, items);
                }
                else if (destinationType == typeof(InstanceDescriptor))
                {
                    Dimension dim = (Dimension)value;

                    // When both units are Pixel the two-argument constructor is described,
                    // otherwise the four-argument one, so non-pixel units survive in generated
                    // code.
                    if (dim.WidthUnit != MeasureUnit.Pixel ||
                        dim.HeightUnit != MeasureUnit.Pixel)
                    {
                        ConstructorInfo unitConstructor = typeof(Dimension).GetConstructor(
                            new Type[] {
							typeof(double), typeof(MeasureUnit),
							typeof(double), typeof(MeasureUnit)});
                        if (unitConstructor != null)
                        {
                            return new InstanceDescriptor(unitConstructor, new object[] {
								dim.Width, dim.WidthUnit, dim.Height, dim.HeightUnit });
                        }
                    }
                    else
                    {
                        ConstructorInfo pixelConstructor = typeof(Dimension).GetConstructor(
                            new Type[] { typeof(double), typeof(double) });
                        if (pixelConstructor != null)
                        {
                            return new InstanceDescriptor(pixelConstructor, new object[] {
								dim.Width, dim.Height });
                        }
                    }
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Document and any unlisted unit give an empty suffix; GetMeasureUnit reads an empty
        /// suffix back as Document.
        /// </summary>
        private static string GetUnitSuffix(IContainer container, MeasureUnit unit)
        {
            switch (unit)
            {
                case MeasureUnit.Pixel:
                    return LOP.GetString(1188);
                case MeasureUnit.Inch:
                    return LOP.GetString(1193);
                case MeasureUnit.Millimeter:
                    return LOP.GetString(1198);
                case MeasureUnit.Point:
                    return LOP.GetString(1203);
                case MeasureUnit.Document:
                    return "";
                case MeasureUnit.Percent:
                    return LOP.GetString(1208);
                case MeasureUnit.PercentRemainder:
                    return LOP.GetString(1211);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matches the suffix exactly against the same LOP strings that GetUnitSuffix writes; a
        /// suffix that matches none of them falls back to Pixel rather than failing.
        /// </summary>
        private static MeasureUnit GetMeasureUnit(string unit)
        {
            if (unit == LOP.GetString(1188))
            {
                return MeasureUnit.Pixel;
            }
            if (unit == LOP.GetString(1193))
            {
                return MeasureUnit.Inch;
            }
            if (unit == LOP.GetString(1198))
            {
                return MeasureUnit.Millimeter;
            }
            if (unit == LOP.GetString(1203))
            {
                return MeasureUnit.Point;
            }
            if (unit != null && unit.Length == 0)
            {
                return MeasureUnit.Document;
            }
            if (unit == LOP.GetString(1208))
            {
                return MeasureUnit.Percent;
            }
            if (unit == LOP.GetString(1211))
            {
                return MeasureUnit.PercentRemainder;
            }

            return MeasureUnit.Pixel;
        }

        /// <summary>
        /// Rebuilds a Dimension from sub-property values stored under the four LOP names that
        /// GetProperties also orders by.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context,
            System.Collections.IDictionary propertyValues)
        {
            if (propertyValues == null)
            {
                throw new ArgumentNullException(LOP.GetString(1214));
            }

            object value = propertyValues[LOP.GetString(1243)];
            object unit = propertyValues[LOP.GetString(1254)];
            object heightValue = propertyValues[LOP.GetString(1273)];
            object heightUnit = propertyValues[LOP.GetString(1286)];

            // Each value must already be a boxed double or MeasureUnit of the right kind; a width
            // boxed as the int 5 fails the double test and throws ArgumentException.
            if (value == null || heightValue == null ||
                !(value is double) || !(heightValue is double) ||
                unit == null || heightUnit == null ||
                !(unit is MeasureUnit) || !(heightUnit is MeasureUnit))
            {
                throw new ArgumentException(LOP.GetString(1307));
            }

            return new Dimension((double)value, (MeasureUnit)unit,
                (double)heightValue, (MeasureUnit)heightUnit);
        }

        /// <summary>
        /// Returning true lets a designer rebuild the whole Dimension through CreateInstance
        /// whenever one sub-property is edited.
        /// </summary>
        public override bool GetCreateInstanceSupported(
            ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(typeof(Dimension),
                attributes).Sort(new string[] { LOP.GetString(1243), LOP.GetString(1254),
				LOP.GetString(1273), LOP.GetString(1286) });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
