/*
 * Converts a string to a GraphicsUnit by reading the public static field of that name through
 * reflection, and converts a GraphicsUnit back to its Name. GraphicsUnit.GetStandardValues
 * supplies the values offered as standard choices.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using IxvoTran.Reporting.Wpf;

class GraphicsUnitConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return (sourceType == typeof(string));
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
    {
        return base.CanConvertTo(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // CanConvertFrom accepts only string, and this cast throws InvalidCastException for any
        // other type.
        string s = (string)value;
        // The name is taken as a public static field of GraphicsUnit.
        FieldInfo fi = typeof(GraphicsUnit).GetField(value.ToString());
        if (fi == null)
            throw new FormatException("'" + s + "' is not a valid GraphicsUnit name.");
        return fi.GetValue(null);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
       object value, Type destinationType)
    {
       return ((GraphicsUnit)value).Name;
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
