using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using IxvoTran.Reporting;

internal class LocationConverter : TypeConverter
{        
    #region Functionality

    static char[] NumericChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

    /// <summary>
    /// Returns whether this converter can convert an object of the given
    /// type to the type of this converter, using the specified context.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        // We can only handle strings.
        if (sourceType == typeof(string))
            return true;

        // Let the base class check.
        return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Returns whether this converter can convert the object
    /// to the specified type, using the specified context.
    /// </summary>
    public override bool CanConvertTo(ITypeDescriptorContext context,
        Type destinationType)
    {
        // C# designer expects object of supported type.
        if (destinationType == typeof(InstanceDescriptor))
            return true;

        // Let the base class check. It knows how to do this.
        return base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// Converts a given value object to Location object.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context,
        CultureInfo culture, object value)
    {
        string strValue = value as string;

        // Pass control back to base class if value is not a string.
        if (strValue == null)
            return base.ConvertFrom(context, culture, value);

        // Return null if string clears *all* components.
        strValue = strValue.Trim();
        // Whitespace-only input yields null instead of a Location.
        if (strValue.Length == 0)
            return null;

        // The culture argument is replaced, so parsing does not depend on the user's locale. The
        // invariant list separator is a comma.
        culture = CultureInfo.InvariantCulture;
        strValue = AdjustNumericSettings(strValue);

        string separator   // Get the character that the current culture uses as
            // the elements list separator.
            = culture.TextInfo.ListSeparator;   
        string[] elements = strValue.Split(separator[0]);
        float[] values = new float[elements.Length];
        MeasureUnit[] units = new MeasureUnit[elements.Length];

        // Get converter to use with individual elements of the string.
        TypeConverter valueConverter
            = TypeDescriptor.GetConverter(typeof(float));

        // Convert all elements to values and units of measure.
        for (int i = 0; i < values.Length; i++)
        {
            string curPart = elements[i].Trim();

            // The unit is whatever follows the last digit. For example, "12.5 xyz" gives the
            // number "12.5" and the unit "xyz".
            int sepPos = curPart.LastIndexOfAny(NumericChars);
            string unitString = "";
            if (sepPos != curPart.Length - 1)
            {
                unitString = curPart.Substring(sepPos + 1).Trim();
                curPart = curPart.Substring(0, sepPos + 1).Trim();
            }

            values[i] = (float)valueConverter.ConvertFromString(
                context, culture, curPart);
            
            MeasureUnit unit = MeasureUnit.Document;
            // Unrecognised unit text, including the document unit names written by
            // MeasureUnitToString, parses back as Document, so those strings round-trip.
            if (unitString != "")
                unit = StringToMeasureUnit(unitString);                    
            units[i] = unit;
        }

        // Ensure that we have exactly two values.
        if (values.Length != 2 && units.Length != 2)
            throw new ArgumentException(StringTable.zs(14228));

        return new Location(values[0], units[0], values[1], units[1]);
    }

    /// <summary>
    /// Converts a given value object to the specified type using the specified context.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context,
        CultureInfo culture, object value, Type destinationType)
    {
        // Validate the destination type.
        if (destinationType == null)
            throw new ArgumentNullException(StringTable.zs(13896));

        if (value is Location)
        {
            // Can convert the Location to strings? (Designer uses them).
            if (destinationType == typeof(string))
            {
                Location pt = (Location)value;

                // Output also uses the invariant culture, so the text can always be parsed back by
                // ConvertFrom.
                culture = CultureInfo.InvariantCulture;
                string separator = culture.TextInfo.ListSeparator + StringTable.zs(13880);
                TypeConverter singleConverter = TypeDescriptor.GetConverter(typeof(float));

                string[] strValues = new string[2];
                int i = 0;

                strValues[i++] = string.Format(StringTable.zs(13862),
                   singleConverter.ConvertToString(context, culture, pt.X),
                   LocationConverter.MeasureUnitToString(context != null ? context.Container : null, pt.XUnit));
                strValues[i++] = string.Format(StringTable.zs(13862),
                   singleConverter.ConvertToString(context, culture, pt.Y),
                   LocationConverter.MeasureUnitToString(context != null ? context.Container : null, pt.YUnit));
                
                return string.Join(separator, strValues);
            }

            // Construct the program statement, C# way.
            if (destinationType == typeof(InstanceDescriptor))
            {
                Location pt = (Location)value;

                // Document units use the two-float constructor, which sets both units to Document,
                // so the generated code is shorter but builds the same value.
                if (pt.XUnit != MeasureUnit.Document ||
                    pt.YUnit != MeasureUnit.Document)
                {
                    ConstructorInfo infoAlt = typeof(Location).GetConstructor(
                        new Type[] { typeof(float), typeof(MeasureUnit), 
                        typeof(float), typeof(MeasureUnit) });
                    if (infoAlt != null)
                        return new InstanceDescriptor(infoAlt, 
                            new object[] { pt.X, pt.XUnit, pt.Y, pt.YUnit });
                }
                else
                {
                    ConstructorInfo info = typeof(Location).GetConstructor(
                        new Type[] { typeof(float), typeof(float) });
                    if (info != null)
                        return new InstanceDescriptor(info, new object[] { pt.X, pt.Y });
                }
            }

        }

        // Pass control back to the base class.
        return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Helper function that normalizes the list and decimal separators of the source string.
    /// </summary>
    static string AdjustNumericSettings(string source)
    {
        // Replacement order matters. Commas become dots first, then semicolons become commas;
        // reversing the two would turn the new list separators into decimal points.
        if (source.Contains(StringTable.zs(13852)))
        {
            if (source.Contains(StringTable.zs(13850)))
                source = source.Replace(',', '.');

            source = source.Replace(';', ',');
        }
        return source;
    }

    /// <summary>
    /// Helper function that translates a unit of measure for visual display.
    /// </summary>
    static string MeasureUnitToString(System.ComponentModel.IContainer container, MeasureUnit unit)
    {
        switch (unit)
        {
            // Document units are shown with the name of the root component's GraphicsUnit property
            // value. With no designer host, no such property, or an unlisted unit, the text is
            // empty.
            case MeasureUnit.Document:
                if (container != null)
                {
                    if (container is System.ComponentModel.Design.IDesignerHost)
                    {
                        var rootComponent = (container as System.ComponentModel.Design.IDesignerHost).RootComponent;
                        if (rootComponent != null)
                        {
                            System.ComponentModel.PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(rootComponent)[StringTable.zs(14079)];
                            if (property != null && property.PropertyType == typeof(System.Drawing.GraphicsUnit))
                            {
                                switch ((System.Drawing.GraphicsUnit)property.GetValue(rootComponent))
                                {
                                    case System.Drawing.GraphicsUnit.Inch: return StringTable.zs(14017);
                                    case System.Drawing.GraphicsUnit.Millimeter: return StringTable.zs(14030);
                                    case System.Drawing.GraphicsUnit.Pixel: return StringTable.zs(14027);
                                    case System.Drawing.GraphicsUnit.Point: return StringTable.zs(14024);
                                }
                            }
                        }
                    }
                }
                return "";
            case MeasureUnit.Percent: return StringTable.zs(13997);
            case MeasureUnit.PercentRemainder: return StringTable.zs(13995);
            default: return "";
        }
    }

    /// <summary>
    /// Helper function that parses a unit of measure from its display text.
    /// </summary>
    static MeasureUnit StringToMeasureUnit(string unitString)
    {
        // Only these two texts map to a unit other than Document.
        if (unitString == StringTable.zs(13982))
            return MeasureUnit.Percent;
        if (unitString == StringTable.zs(13962))
            return MeasureUnit.PercentRemainder;
        return MeasureUnit.Document;
    }

    /// <summary>
    /// Returns whether changing a value requires creating a new instance, using the specified context.
    /// </summary>
    public override bool GetCreateInstanceSupported(
        ITypeDescriptorContext context)
    {
        // Location is a struct, so when a sub-property changes the designer rebuilds the whole
        // value through CreateInstance.
        return true;
    }

    /// <summary>
    /// Creates a new instance of a Location.
    /// </summary>
    public override object CreateInstance(
        ITypeDescriptorContext context,
        System.Collections.IDictionary propertyValues)
    {
        // Sanity check.
        if (propertyValues == null)
            throw new ArgumentNullException(StringTable.zs(12884));

        // Create a new instance from the supplied values.
        object x = propertyValues[StringTable.zs(12811)];
        object xUnit = propertyValues[StringTable.zs(12761)];
        object y = propertyValues[StringTable.zs(12739)];
        object yUnit = propertyValues[StringTable.zs(12737)];

        // Be sure that all the values are present and 
        // they are of the expected types.
        if ((x == null) || (y == null) || 
            !(x is float) || !(y is float) || 
            xUnit == null || yUnit == null ||
            !(xUnit is MeasureUnit) || !(yUnit is MeasureUnit))
            throw new ArgumentException(StringTable.zs(12747));
        else
            return new Location((float)x, 
                (MeasureUnit)xUnit, (float)y, (MeasureUnit)yUnit);
    }

    /// <summary>
    /// Gets a collection of properties for the type of location.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
        // Sort the properties before returning them, in order to avoid
        // disordered sequence (unpredictable).
        return TypeDescriptor.GetProperties(
            typeof(Location), attributes).Sort(new string[] { StringTable.zs(12707),
            StringTable.zs(12705), StringTable.zs(12715), StringTable.zs(12713) });
    }

    /// <summary>
    /// Returns whether this object supports properties, using the specified context.
    /// </summary>
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        // Good for visual designer.
        return true;
    }

    #endregion
}
