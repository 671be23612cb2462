using System;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// TypeConverter from/to time spans and long/double.
/// </summary>
class TimeSpanTypeConverter : TypeConverter
{
	/// <summary>
	/// Determines whether converted sourceType to this converter
	/// </summary>
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		// Conversion from arithmetic type to time span
		if (sourceType == typeof(long)) return true;
		// A double is accepted as a tick count, not as seconds or days.
		if (sourceType == typeof(double)) return true;

		return base.CanConvertFrom(context, sourceType);
	}

	/// <summary>
	/// Converts the specified value object to a TimeSpan.
	/// </summary>
	/// <param name="context"></param>
	/// <param name="culture"></param>
	/// <param name="value">The value to convert.</param>
	public override object ConvertFrom(
		ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		// ticks from double and long
		if (value is long) return new TimeSpan((long)value);
		// The cast truncates toward zero, so 1.9 gives one tick and -1.9 gives minus one tick; a
		// double outside the long range gives an unspecified tick count rather than an error.
		if (value is double) return new TimeSpan((long)(double)value);
	
		// Any other source type falls through to the base converter, which throws for types it
		// cannot handle.
		return base.ConvertFrom(context, culture, value);
	}

	/// <summary>
	/// Determines whether converted sourceType from this converter
	/// </summary>
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		// Conversion from this converter to arithmetic type
		if (destinationType == typeof(long)) return true;
		if (destinationType == typeof(double)) return true;

		return base.CanConvertTo(context, destinationType);
	}

	/// <summary>
	/// Converts the given value object to the specified objectType.
	/// </summary>
	/// <param name="context"></param>
	/// <param name="culture"></param>
	/// <param name="value">The value to convert.</param>
	/// <param name="objectType">The objectType to convert the value to.</param>
	public override object ConvertTo(
		ITypeDescriptorContext context, CultureInfo culture,
		object value, Type objectType)
	{
		// ticks to numerical types
		if (value is TimeSpan)
		{
			TimeSpan s = (TimeSpan)value;

			// Round trip: a span of one second returns 10000000 as a long, which ConvertFrom turns
			// back into the same span.
			if (objectType == typeof(long)) return s.Ticks;
			// Above 2^53 ticks a double cannot hold every value, so a round trip through double
			// can lose ticks.
			if (objectType == typeof(double)) return (double)s.Ticks;
		}

		return base.ConvertTo(context, culture, value, objectType);
	}
}
