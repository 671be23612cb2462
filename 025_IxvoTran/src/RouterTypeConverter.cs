using System;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

/// <summary>
/// TypeConverter for <see cref="ILinkRouter"/> class.
/// </summary>
/// <exclude/>
internal class RouterTypeConverter : System.ComponentModel.TypeConverter
{
    #region TypeConverter overrides

    /// <summary>
    /// Returns if conversion is supported.
    /// </summary>
    public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
            return true;

        return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Returns whether this converter can convert the object to the specified type.
    /// </summary>
    public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(string))
            return true;

        if (destinationType == typeof(InstanceDescriptor))
            return true;

        return base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// Converts the given value to an object reference.
    /// </summary>
    public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        // Non-string input goes to the base converter, which throws when it cannot convert.
        if (!(value is string s))
            return base.ConvertFrom(context, culture, value);

        if (s == "QuickRouter")
			return new QuickRouter();

        if (s == "GridRouter")
			return new GridRouter();

        if (s == "PatternRouter")
			return new PatternRouter();

        if (s == "CompositeRouter")
            return new CompositeRouter();

        // Any name outside the four known routers yields null instead of throwing, so an unknown
        // string clears the router.
        return null;
    }

    /// <summary>
    /// Converts the given value object to the specified type.
    /// </summary>
    public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string))
        {
            // Only these four router types get a name; other types fall through to the base
            // converter.
            if (value is QuickRouter)
                return "QuickRouter";

            if (value is GridRouter)
				return "GridRouter";

            if (value is PatternRouter)
				return "PatternRouter";

            if (value is CompositeRouter)
                return "CompositeRouter";
        }

        // Design-time serialization rebuilds the router through its parameterless constructor, so
        // router settings are not carried over.
        if (destinationType == typeof(InstanceDescriptor) && value != null)
        {
            System.Reflection.ConstructorInfo ci = value.GetType().GetConstructor(new Type[] {});
			return new InstanceDescriptor(ci, null);
		}

        return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// Returns whether this object supports a standard set of values that can be 
    /// picked from a list, using the specified context.
    /// </summary>
    public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
    {
        // A designer can offer the four routers as a drop-down list.
        return true;
    }

    /// <summary>
    /// Returns a collection of standard values for the data type this validator is designed for 
    /// when provided with the specified context.
    /// </summary>
    public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
    {
        // Each call creates fresh router instances, so callers never share state through this
        // list.
        return new StandardValuesCollection(new ILinkRouter[] {
            new QuickRouter(),
            new GridRouter(),
            new PatternRouter(),
            new CompositeRouter()
        });
    }

    /// <summary>
    /// Returns whether the collection of standard values returned from <b>GetStandardValues</b> 
    /// is an exclusive list.
    /// </summary>
    public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
    {
        // The list is exclusive: the designer offers only these values and allows no free text.
        return true;
    }

    #endregion
}
