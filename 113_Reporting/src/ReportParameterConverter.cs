using System;
using System.ComponentModel;
using IxvoTran.Reporting;

/// <summary>
/// Converts between ReportParameterDefaultValue and a set of other types.
/// </summary>
internal class ReportParameterConverter : TypeConverter
{
  /// <summary>
  /// Determines whether an object of one type can
  /// be converted to an ReportParameterDefaultValue object.
  /// </summary>
  public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
  {
    if (sourceType == typeof(string))
    {
      ReportParameter param = context.Instance as ReportParameter;
      if (param != null)
        return param.Type != ReportParameterType.Undefined;
    }

    return base.CanConvertFrom(context, sourceType);
  }

  /// <summary>
  /// Converts an object to an ReportParameterDefaultValue object.
  /// </summary>
  public override object ConvertFrom(ITypeDescriptorContext context,
    System.Globalization.CultureInfo culture, object value)
  {
    string sValue = value as string;
    if (sValue != null)
    {
      ReportParameter param = context.Instance as ReportParameter;
      if (param != null)
      {
        // The parsed type follows the parameter's declared type, so changing Type changes how the
        // same text is read; for example "12" becomes an int for Int and stays a string for
        // String.
        switch (param.Type)
        {
          case ReportParameterType.Int:
            // Text that does not parse for the type makes Convert throw, and the exception reaches
            // the caller.
            return Convert.ToInt32(value, culture);
          case ReportParameterType.Double:
            return Convert.ToDouble(value, culture);
          case ReportParameterType.String:
            return sValue;
          case ReportParameterType.Bool:
            return Convert.ToBoolean(value, culture);
          case ReportParameterType.DateTime:
            return Convert.ToDateTime(value, culture);
          case ReportParameterType.Object:
            return sValue;
        }
      }
    }
    // Reached for non-string input, a context without a ReportParameter, or Undefined type.
    return base.ConvertFrom(context, culture, value);
  }

  /// <summary>
  /// Determines whether an object of one type can
  /// be converted to an ReportParameterDefaultValue object.
  /// </summary>
  public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
  {
    if (destinationType == typeof(string))
    {
      ReportParameter param = context.Instance as ReportParameter;
      if (param != null)
        return param.Type != ReportParameterType.Undefined;
    }

    return base.CanConvertTo(context, destinationType);
  }

  /// <summary>
  /// Attempts to convert the ReportParameterDefaultValue object to the specified type.
  /// </summary>
  public override object ConvertTo(ITypeDescriptorContext context,
    System.Globalization.CultureInfo culture, object value, Type destinationType)
  {
    if (destinationType == typeof(string))
    {
      ReportParameter param = context.Instance as ReportParameter;
      if (param != null)
      {
        // A missing default value is shown as empty text rather than failing the casts below.
        if (value == null)
          return "";

        switch (param.Type)
        {
          case ReportParameterType.Int:
            // These casts require the stored value to already match the declared type; a mismatch
            // throws InvalidCastException.
            return Convert.ToString((int)value, culture);
          case ReportParameterType.Double:
            return Convert.ToString((double)value, culture);
          case ReportParameterType.String:
            return value as string;
          case ReportParameterType.Bool:
            return Convert.ToString((bool)value, culture);
          case ReportParameterType.DateTime:
            return Convert.ToString((DateTime)value, culture);
          // Object values that are not strings come back as null here.
          case ReportParameterType.Object:
            return value as string;
        }
      }
    }
    return base.ConvertTo(context, culture, value, destinationType);
  }
}
