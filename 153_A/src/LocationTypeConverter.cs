/*
 * Converts between text and Location values, and describes a Location so a designer can serialize
 * or edit it. ConvertFrom splits the text on the culture's list separator, cuts each part after
 * its last digit into a number and a unit suffix, and maps the suffix through ParseUnit. ConvertTo
 * does the reverse with GetUnitSuffix, or builds an InstanceDescriptor naming a Location
 * constructor. CreateInstance and GetProperties let a property grid show a Location's members and
 * rebuild it from edited values.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Globalization;
using System.Reflection;
using IxvoTran.Reporting.Wpf;

internal class LocationTypeConverter : TypeConverter
{
    /// <summary>
    /// Searched with LastIndexOfAny to find where the numeric part of a coordinate ends and its
    /// unit suffix begins.
    /// </summary>
    static private char[] digits;
    static LocationTypeConverter()
    {
        digits = new char[]{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9'};
    }
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
            return true;
        else
            return base.CanConvertFrom(context, sourceType);
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(InstanceDescriptor))
            return true;
        else
            return base.CanConvertTo(context, destinationType);
    }
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        string text = value as string;
        if (text == null)
            return base.ConvertFrom(context, culture, value);
        text = text.Trim();
        // Text that is empty or only whitespace yields null instead of a Location.
        if (text.Length == 0)
            return null;
        if (culture == null)
            culture = CultureInfo.InvariantCulture;
        // Only the first character of the list separator is used for splitting.
        char separator = culture.TextInfo.ListSeparator[0];
        string[] parts = text.Split(separator);
        double[] values = new double[parts.Length];
        MeasureUnit[] units = new MeasureUnit[parts.Length];
        for (int i = 0; i < values.Length; ++i)
        {
            string part = parts[i].Trim();
            // For "12.5mm" the last digit is at index 3, so the number is "12.5" and the suffix
            // "mm" goes to ParseUnit; a part ending in a digit keeps an empty suffix, which
            // ParseUnit maps to Document.
            int index = part.LastIndexOfAny(digits);
            string unit = "";
            if (index != part.Length - 1)
            {
                unit = part.Substring(index + 1).Trim();
                part = part.Substring(0, index + 1).Trim();
            }
            values[i] = Convert.ToDouble(part, culture);
            units[i] = ParseUnit(unit);
        }
        if ((values.Length != 2) && (units.Length != 2))
            throw new ArgumentException(StringLookup.rx(27615));
        // Only the first two parsed parts build the Location, as X and Y.
        return new Location(values[0], units[0], values[1], units[1]);
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == null)
            throw new ArgumentNullException(StringLookup.rx(27570));
        if (value is Location)
        {
            if (destinationType == typeof(string))
            {
                Location location = (Location) value;
                if (culture == null)
                    culture = CultureInfo.InvariantCulture;
                // Parts are joined with the culture's list separator followed by a looked-up
                // string.
                string separator = culture.TextInfo.ListSeparator + StringLookup.rx(27528);
                string[] text = new String[2];
                int i = 0;
                // Each coordinate is written with the culture's number format plus the suffix for
                // its unit; a Document unit gets no suffix.
                text[i++] = string.Format(StringLookup.rx(27092), Convert.ToString(location.X, culture), GetUnitSuffix(((context != null)?context.Container:null), location.XUnit));
                text[i++] = string.Format(StringLookup.rx(27092), Convert.ToString(location.Y, culture), GetUnitSuffix(((context != null)?context.Container:null), location.YUnit));
                return string.Join(separator, text);
            }
            else
            if (destinationType == typeof(InstanceDescriptor))
            {
                Location location = (Location) value;
                // If either unit is not Pixel, the four-argument constructor is described so both
                // units are kept; otherwise the shorter two-argument constructor suffices. If the
                // constructor is not found, control falls through to the base conversion.
                if ((location.XUnit != MeasureUnit.Pixel) || (location.YUnit != MeasureUnit.Pixel))
                {
                    ConstructorInfo ctor = typeof(Location).GetConstructor(new Type[] {typeof(double), typeof(IxvoTran.Reporting.Wpf.MeasureUnit), typeof(double), typeof(IxvoTran.Reporting.Wpf.MeasureUnit)});
                    if (ctor != null)
                        return new InstanceDescriptor(ctor, new object[]{location.X, location.XUnit, location.Y, location.YUnit});
                }
                else
                {
                    ConstructorInfo ctor = typeof(Location).GetConstructor(new Type[] {typeof(double),  typeof(double)});
                    if (ctor != null)
                        return new InstanceDescriptor(ctor, new object[]{location.X, location.Y});
                }
            }
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
    static private string GetUnitSuffix(IContainer container, MeasureUnit unit)
    {
        switch (unit)
        {
            case MeasureUnit.Pixel: return StringLookup.rx(27091);
            case MeasureUnit.Inch: return StringLookup.rx(27086);
            case MeasureUnit.Millimeter: return StringLookup.rx(27081);
            case MeasureUnit.Point: return StringLookup.rx(27057);
            case MeasureUnit.Document: return "";
            case MeasureUnit.Percent: return StringLookup.rx(27052);
            case MeasureUnit.PercentRemainder: return StringLookup.rx(27054);
            default: return "";
        }
    }
    /// <summary>
    /// Chooses by suffix length: empty means Document, one character is checked for '%' or '*', and
    /// two characters are narrowed by the second character and then compared to a looked-up string.
    /// Null or any unrecognised suffix falls back to Pixel.
    /// </summary>
    static private MeasureUnit ParseUnit(string unit)
    {
        if (unit != null)
        {
            switch (unit.Length)
            {
                case 0: return MeasureUnit.Document;
                case 1: switch (unit[0])
                    {
                        case '%': return MeasureUnit.Percent;
                        case '*': return MeasureUnit.PercentRemainder;
                    }
                    break;
                case 2: switch (unit[1])
                    {
                        case 'x': if (unit == StringLookup.rx(27048)) return MeasureUnit.Pixel; break;
                        case 'n': if (unit == StringLookup.rx(27051)) return MeasureUnit.Inch; break;
                        case 'm': if (unit == StringLookup.rx(26238)) return MeasureUnit.Millimeter; break;
                        case 't': if (unit == StringLookup.rx(26231)) return MeasureUnit.Point; break;
                    }
                    break;
            }
        }
        return MeasureUnit.Pixel;
    }
    public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
    {
        if (propertyValues == null)
            throw new ArgumentNullException(StringLookup.rx(26148));
        // Reads the four member values by name; all four must be present and of type double or
        // MeasureUnit, or an ArgumentException is thrown.
        object X = propertyValues[StringLookup.rx(26126)];
        object XUnit = propertyValues[StringLookup.rx(26120)];
        object Y = propertyValues[StringLookup.rx(26118)];
        object YUnit = propertyValues[StringLookup.rx(26362)];
        if ((X == null) || (Y == null) || (!(X is double)) || (!(Y is double)) || (XUnit == null) || (YUnit == null) || (!(XUnit is MeasureUnit)) || (!(YUnit is MeasureUnit)))
            throw new ArgumentException(StringLookup.rx(26349));
        return new Location((double) X, (MeasureUnit) XUnit, (double) Y, (MeasureUnit) YUnit);
    }
    /// <summary>
    /// Returning true tells a property grid that a changed member rebuilds the Location through
    /// CreateInstance.
    /// </summary>
    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
        return true;
    }
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
        // The member properties are listed in the fixed order given by the four looked-up names,
        // not alphabetically.
        return TypeDescriptor.GetProperties(typeof(Location), attributes).Sort(new string[]{StringLookup.rx(26316), StringLookup.rx(26311), StringLookup.rx(26301), StringLookup.rx(26281)});
    }
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        // Returning true makes the designer show the Location as an expandable set of members.
        return true;
    }
}
