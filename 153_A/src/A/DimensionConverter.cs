/*
 * Turns Dimension values into text and back, and into InstanceDescriptors for serialization.
 * Parsing splits the text on the culture's list separator, then splits each part into a number and
 * a trailing unit suffix. GetUnitSuffix and ParseUnit map MeasureUnit values to suffix strings
 * from StringTable. CreateInstance and GetProperties let a property grid edit the four parts of a
 * Dimension separately, using the same four property names in the same order.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using IxvoTran.Reporting.Wpf;

namespace A
{ 
// Converts an instance of IxvoTran.Reporting.Wpf.Dimension 
// to and from a string. 
class DimensionConverter : TypeConverter 
{ 
/// <summary>
/// Used to find where the numeric part of a size ends.
/// </summary>
private static char[] digits; 

static DimensionConverter()
{
digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
}

// Returns whether this converter can convert an object of the specified type 
// to this type, using the specified context. 
public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
{ 
    // We can convert from a string. 
    if (sourceType == typeof(string))
        return true;
    return base.CanConvertFrom(context, sourceType); 
} 

// Returns whether this converter can convert the object to the specified type, 
// using the specified context. 
public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
{ 
    // We can convert to a descriptor, but not back from it. 
    if (destinationType == typeof(InstanceDescriptor))
        return true; 
    return base.CanConvertTo(context, destinationType); 
} 

// Converts the given object to this type. 
public override object ConvertFrom(ITypeDescriptorContext context, 
    CultureInfo culture, object value) 
{ 
    // Convert from a string. 
    string svalue = value as string; 
    if (svalue == null) 
    { 
        return base.ConvertFrom(context, culture, value); 
    } 
    // Whitespace-only input yields null rather than a Dimension.
    svalue = svalue.Trim();
    if (svalue.Length == 0)
    { 
        return null; 
    } 
    // A null culture falls back to the invariant culture, whose list separator is ','.
    if (culture == null) 
        culture = CultureInfo.InvariantCulture;

    char separator = culture.TextInfo.ListSeparator[0]; 
    string[] parts = svalue.Split(separator); 

    double[] sizes = new double[parts.Length];
    MeasureUnit[] units = new MeasureUnit[parts.Length];

    for (int i = 0; i < sizes.Length; i++)
    {
        string sizePart = parts[i].Trim();
        // Splits at the last digit. For "12.5" the last digit is the final character, so the
        // suffix stays empty and the unit is Document. With text after the last digit, everything
        // after it becomes the suffix. Text with no digit is left whole as the number.
        int unitIdx = sizePart.LastIndexOfAny(digits);
        string unitPart = "";
        if (unitIdx != sizePart.Length - 1)
        {
            unitPart = sizePart.Substring(unitIdx + 1).Trim();
            sizePart = sizePart.Substring(0, unitIdx + 1).Trim();
        }

        // Parses with the same culture, so the decimal mark must match the separator's culture.
        sizes[i] = Convert.ToDouble(sizePart, culture);
        // A suffix that matches no entry falls back to Pixel.
        units[i] = ParseUnit(unitPart);
    }

    if (sizes.Length != 2 && units.Length != 2)
    {
        throw new ArgumentException(
            StringTable.Get(1417));
    }

    // Index 1 must exist, so the text has to contain one separator.
    return new Dimension(sizes[0], units[0], sizes[1], units[1]);
} 

// Converts the given value object to the specified type, using the specified context and culture information. 
public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
{ 
    if (destinationType == null)
    {
        throw new ArgumentNullException(StringTable.Get(1470));
    }

    if (value is Dimension)
    { 
        if (destinationType == typeof(string))
        { 
            Dimension size = (Dimension)value;
            if (culture == null)
                culture = CultureInfo.InvariantCulture;

            // The separator text is the list separator followed by one more table string, so
            // output can differ slightly from what the parser splits on.
            string separator = culture.TextInfo.ListSeparator + StringTable.Get(1501);

            // Each part is a number in the target culture followed by its unit suffix. Document
            // units get an empty suffix, which ParseUnit maps back to Document.
            string[] parts = { 
                string.Format(StringTable.Get(1504),
                    Convert.ToString(size.Width, culture), GetUnitSuffix(
                        context != null ? context.Container : null, size.WidthUnit)),
                string.Format(StringTable.Get(1504),
                    Convert.ToString(size.Height, culture), GetUnitSuffix(
                        context != null ? context.Container : null, size.HeightUnit))
            };

            return string.Join(separator, parts); 
        } 

        if (destinationType == typeof(InstanceDescriptor)) 
        { 
            Dimension size = (Dimension)value;

            // The short width/height constructor is chosen only when both units are Pixel; any
            // other unit needs the four-argument constructor to keep the units.
            if (size.WidthUnit != MeasureUnit.Pixel ||
                size.HeightUnit != MeasureUnit.Pixel)
            {
                ConstructorInfo ctor = typeof(Dimension).GetConstructor(
                    new Type[] { typeof(double), typeof(MeasureUnit),
                        typeof(double), typeof(MeasureUnit) });

                // If the constructor is not found, control reaches the base conversion at the end.
                if (ctor != null)
                { 
                    return new InstanceDescriptor(ctor, new object[] {
                        size.Width, size.WidthUnit,
                        size.Height, size.HeightUnit }); 
                }
            }
            else
            {
                ConstructorInfo ctor = typeof(Dimension).GetConstructor(
                    new Type[] { typeof(double), typeof(double) });

                if (ctor != null)
                {
                    return new InstanceDescriptor(ctor, new object[] {
                        size.Width, size.Height }); 
                }
            }
        } 
    } 
    return base.ConvertTo(context, culture, value, destinationType); 
} 

private static string GetUnitSuffix(IContainer container, MeasureUnit unit)
{
    switch (unit)
    {
        case MeasureUnit.Pixel: return StringTable.Get(1517);
        case MeasureUnit.Inch: return StringTable.Get(1522);
        case MeasureUnit.Millimeter: return StringTable.Get(1527);
        case MeasureUnit.Point: return StringTable.Get(1532);
        case MeasureUnit.Document: return "";
        case MeasureUnit.Percent: return StringTable.Get(1537);
        case MeasureUnit.PercentRemainder: return StringTable.Get(1540);
        default: return "";
    }
}

/// <summary>
/// Checked in order, so the first table string equal to the suffix wins. An empty suffix is
/// Document.
/// </summary>
private static MeasureUnit ParseUnit(string suffix)
{
    if (suffix == StringTable.Get(1517)) return MeasureUnit.Pixel;
    if (suffix == StringTable.Get(1522)) return MeasureUnit.Inch;
    if (suffix == StringTable.Get(1527)) return MeasureUnit.Millimeter;
    if (suffix == StringTable.Get(1532)) return MeasureUnit.Point;
    if (suffix == "") return MeasureUnit.Document;
    if (suffix == StringTable.Get(1537)) return MeasureUnit.Percent;
    if (suffix == StringTable.Get(1540)) return MeasureUnit.PercentRemainder;
    return MeasureUnit.Pixel;
}

public override object CreateInstance(ITypeDescriptorContext context, 
    System.Collections.IDictionary propertyValues) 
{ 
    // Property values must be present in the dictionary.
    if (propertyValues == null) 
    { 
        throw new System.ArgumentNullException(StringTable.Get(1543)); 
    } 

    object width = propertyValues[StringTable.Get(1572)];
    object wUnit = propertyValues[StringTable.Get(1583)];
    object height = propertyValues[StringTable.Get(1602)];
    object hUnit = propertyValues[StringTable.Get(1615)];

    // All four entries must be present and of the exact types; a boxed int width, for example, is
    // rejected.
    if (width == null || height == null || !(width is double) || !(height is double) ||
        wUnit == null || hUnit == null || !(wUnit is MeasureUnit) || !(hUnit is MeasureUnit))
    { 
        throw new System.ArgumentException(StringTable.Get(1636));
    } 

    return new Dimension((double)width, 
        (MeasureUnit)wUnit, (double)height, (MeasureUnit)hUnit); 
} 

public override bool GetCreateInstanceSupported( 
    ITypeDescriptorContext context) 
{ 
    return true; 
} 

public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, 
    object value, Attribute[] attributes) 
{ 
    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties( 
        typeof(Dimension), attributes); 

    // Orders the properties as width, width unit, height, height unit, the same keys
    // CreateInstance reads.
    return properties.Sort(new string[] { StringTable.Get(1572), StringTable.Get(1583), StringTable.Get(1602), StringTable.Get(1615) }); 
} 

public override bool GetPropertiesSupported( 
    ITypeDescriptorContext context) 
{ 
    return true; 
} 
}
}
