using System;
using System.Globalization;
using System.Security;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace IxvoTran
{
/// <summary>
/// A type converter for Thickness structures
/// </summary>
    public class ThicknessConverter : TypeConverter
    {
        /// <summary>
        /// CanConvertFrom()
        ///
        /// Returns whether or not this class can convert from a given type.
        /// </summary>
        /// <param name="typeDescriptorContext">The ITypeDescriptorContext for this class.</param>
        /// <param name="sourceType">The Type being queried for support.</param>
        /// <returns>
        /// bool - True if the this converter can convert from the provided type,
        /// false if it cannot.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext? typeDescriptorContext, Type? sourceType)
        {
            // A null source type gives TypeCode.Empty and so returns false; unlike the point
            // converter this does not defer to the base.
            TypeCode tc = Type.GetTypeCode(sourceType);
            switch (tc)
            {
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.String:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// CanConvertTo()
        ///
        /// Returns whether or not this class can convert to a given type.
        /// </summary>
        /// <param name="typeDescriptorContext">The ITypeDescriptorContext for this class.</param>
        /// <param name="destinationType">The Type being queried for support.</param>
        /// <returns>
        /// bool - True if the this converter can convert to the provided type,
        /// false if it cannot.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext? typeDescriptorContext, Type? destinationType)
        {
            if ((destinationType == typeof(InstanceDescriptor)) ||
                (destinationType == typeof(string)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ConvertFrom()
        ///
        /// Attempts to convert to a Thickness from the given object.
        /// </summary>
        /// <param name="typeDescriptorContext">The ITypeDescriptorContext for this class.</param>
        /// <param name="cultureInfo">The CultureInfo which is respected when converting.</param>
        /// <param name="source">The object to convert to a Thickness.</param>
        /// <returns>
        /// object - The Thickness which was created.
        /// </returns>
        public override object? ConvertFrom(ITypeDescriptorContext? typeDescriptorContext, CultureInfo? cultureInfo, object? source)
        {
            // Null is rejected outright instead of yielding a default thickness.
            if (source == null)
                throw GetConvertFromException(source);

            if (source is short)
            {
                // A single number sets all four sides to that value.
                return new Thickness((float)(short)source);
            }
            else if (source is ushort)
            {
                return new Thickness((float)(ushort)source);
            }
            else if (source is int)
            {
                return new Thickness((float)(int)source);
            }
            else if (source is uint)
            {
                return new Thickness((float)(uint)source);
            }
            else if (source is long)
            {
                return new Thickness((float)(long)source);
            }
            else if (source is ulong)
            {
                // Large ulong, long or decimal values lose precision when narrowed to float.
                return new Thickness((float)(ulong)source);
            }
            else if (source is double)
            {
                return new Thickness((float)(double)source);
            }
            else if (source is float)
            {
                return new Thickness((float)source);
            }
            else if (source is decimal)
            {
                return new Thickness((float)(decimal)source);                
            }
            else if (source is string)
            {
                // A null culture reaches ParseThickness, where NumberFormatInfo.GetInstance and
                // float.Parse fall back to the current culture.
                return ParseThickness((string)source, cultureInfo!);
            }
            // Types not handled above are returned unchanged rather than converted or rejected.
            return source!;
        }

        /// <summary>
        /// ConvertTo()
        ///
        /// Attempts to convert a Thickness to the given type.
        /// </summary>
        /// <param name="typeDescriptorContext">The ITypeDescriptorContext for this class.</param>
        /// <param name="cultureInfo">The CultureInfo which is respected when converting.</param>
        /// <param name="value">The Thickness to convert.</param>
        /// <param name="destinationType">The type to which to convert the Thickness instance.</param>
        /// <returns>
        /// object - The object which was created.
        /// </returns>
        [SecurityCritical]
        public override object? ConvertTo(ITypeDescriptorContext? typeDescriptorContext, CultureInfo? cultureInfo, object? value, Type? destinationType)
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.Get(7543));
            }
            if (destinationType == (Type?)null)
            {
                throw new ArgumentNullException(StringTable.Get(7492));
            }

            if (!(value is Thickness))
            {
                throw new ArgumentException(StringTable.Get(7543));
            }

            Thickness thickness = ((Thickness)value);

            if (destinationType == typeof(string))
            {
                // The string form always lists four sides, even when they were given as one or two
                // numbers.
                return FormatThickness(thickness, cultureInfo!);
            }
            if (destinationType == typeof(InstanceDescriptor))
            {
                // The constructor argument order here must match the Thickness constructor taking
                // four floats and a Boolean, and IsRelative is carried only by this path, not by
                // the string form.
                return new InstanceDescriptor(typeof(Thickness).GetConstructor(new Type[] { typeof(float), typeof(float), typeof(float), typeof(float), typeof(Boolean) }),
                    new object[] { thickness.Left, thickness.Top, thickness.Right, thickness.Bottom, thickness.IsRelative }
                    );
            }

            throw new ArgumentException(StringTable.Get(7492));
        }

        /// <summary>
        /// Picks a separator that cannot clash with the decimal point: "," by default, or ";" for
        /// cultures such as de-DE whose decimal separator is ",".
        /// </summary>
        private static char GetNumericListSeparator(CultureInfo? culture)
        {
            char numericSeparator = ',';

            // Determine NumberFormatInfo to use for getting the numeric list separator
            NumberFormatInfo numberFormat = NumberFormatInfo.GetInstance(culture);

            // If the decimal separator of the culture is the same as the separator, switch to ";"
            if (numberFormat.NumberDecimalSeparator.Length > 0)
            {
                if (numericSeparator == numberFormat.NumberDecimalSeparator[0])
                {
                    numericSeparator = ';';
                }
            }
            return numericSeparator;
        }

        internal static Thickness ParseThickness(string s, CultureInfo? cultureInfo)
        {
            Thickness value;

            char numericListSeparator = GetNumericListSeparator(cultureInfo);

            // Empty entries are dropped, so "1,,2" parses as two values.
            string[] intermediateValue = s.Split(new char[] { numericListSeparator }, StringSplitOptions.RemoveEmptyEntries);

            float[] numbers = new float[4];

            int count = 0;
            while (count < intermediateValue.Length)
            {
                // More than four values forces count to 5 so the switch below reports a
                // FormatException.
                if (count >= 4)
                {
                    count = 5;
                    break;
                }

                numbers[count] = float.Parse(intermediateValue[count], cultureInfo);
                count++;
            }

            switch (count)
            {
                case 1:
                    value = new Thickness(numbers[0]);
                    break;

                case 2:
                    // Two values mean horizontal then vertical: "1,2" gives Left=1, Top=2,
                    // Right=1, Bottom=2.
                    value = new Thickness(numbers[0], numbers[1], numbers[0], numbers[1]);
                    break;

                case 4:
                    value = new Thickness(numbers[0], numbers[1], numbers[2], numbers[3]);
                    break;

                // Zero or three values are rejected.
                default:
                    throw new FormatException();
            }

            return value;
        }

        internal static string FormatThickness(Thickness th, CultureInfo? cultureInfo)
        {
            char numericListSeparator = GetNumericListSeparator(cultureInfo);
            System.Text.StringBuilder s = new System.Text.StringBuilder(64);

            // The order Left, Top, Right, Bottom matches the four-value parse, so a formatted
            // string round-trips through ParseThickness.
            s.Append(th.Left.ToString(cultureInfo));
            s.Append(numericListSeparator);
            s.Append(th.Top.ToString(cultureInfo));
            s.Append(numericListSeparator);
            s.Append(th.Right.ToString(cultureInfo));
            s.Append(numericListSeparator);
            s.Append(th.Bottom.ToString(cultureInfo));

            return s.ToString();
        }
    }
}
