using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Collections;
using IxvoTran.Reporting.Wpf;

/// <summary>
/// Converts measurment values with unit suffix to Dimension value and viceversa.
/// </summary>
internal class DimensionConverter : TypeConverter
{
	/// <summary>
	/// Digits mark where the number ends, so the text after the last digit is read as the unit
	/// suffix.
	/// </summary>
	static private char [] delimiters = { '0', '1', '2', '3', '4', '5', '6',
		'7', '8', '9' };

	/// <summary>
	/// Gets if the type converter can convert object from the specified
	/// source type.
	/// </summary>
	public override bool CanConvertFrom(ITypeDescriptorContext context, 
		Type sourceType)
	{
		// We can convert from a string.
		if (sourceType == typeof(string))
		{
			return true;
		}
		return base.CanConvertFrom(context, sourceType);
	}


	/// <summary>
	/// Gets if the type converter can convert object to the specified target type.
	/// </summary>
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		// We can convert to an InstanceDescriptor object.
		if (destinationType == typeof(InstanceDescriptor))
		{
			return true;
		}
		return base.CanConvertTo(context, destinationType);
	}


	/// <summary>
	/// Converts the provided object to Dimension object.
	/// </summary>
	public override object ConvertFrom(ITypeDescriptorContext context, 
		CultureInfo culture, object value) 
	{ 
		string eValue = value as string; 
		if (eValue == null) 
		{ 
			return base.ConvertFrom(context, culture, value); 
		}

		// Remove white space.
		eValue = eValue.Trim();
		if (eValue.Length==0)
		{
			return null;
		}

		if (culture==null) 
		{ 
			culture=CultureInfo.InvariantCulture; 
		}
		// Only the first character of the culture's list separator splits the text, so a
		// multi-character separator is matched by its first character alone.
		char [] separatorChars = 
			new char[] { culture.TextInfo.ListSeparator[0] };
		string[] values = eValue.Split(separatorChars);
		double[] sizes = new double[values.Length];
		MeasureUnit[] units = new MeasureUnit[values.Length];

		for (int i=0; i<sizes.Length; i++)
		{
			// Remove trailing spaces.
			string current = values[i].Trim();

			// Extract the unit and the double value.
			int lastIndex = current.LastIndexOfAny(delimiters);
			string unit = "";
			// When the text ends in a digit there is no suffix, and the empty unit string is read
			// as Document units.
			if (lastIndex != current.Length - 1)
			{
				unit = current.Substring(lastIndex+1).Trim();
				current = current.Substring(0, lastIndex+1).Trim();
			}
			// The number is parsed with the same culture as the separator, so "10,5mm" in a
			// culture with a comma decimal separator needs a list separator other than a comma.
			sizes[i] = Convert.ToDouble(current, culture);
			units[i] = ReadMeasureUnit(unit);
		}

		// The check passes as long as either array has two entries; both arrays are always the
		// same length, so it amounts to requiring exactly two parts.
		if (sizes.Length != 2 && units.Length != 2)
			throw new ArgumentException(LocalHelper.GetString("BadDimensionString"));

		// The first part is the width and the second the height, e.g. "10mm; 5in" gives width 10
		// mm and height 5 in.
		return new Dimension(sizes[0], units[0],
			sizes[1], units[1]);
	}


	/// <summary>
	/// Converts the specified Dimension object to a representation in the 
	/// specified destination type.
	/// </summary>
	public override object ConvertTo(ITypeDescriptorContext context,
		CultureInfo culture, object value,
		Type destinationType) 
	{
		if (destinationType == null) 
		{
			throw new ArgumentNullException(LocalHelper.GetString("InvalidTargetType")); 
		}

		if (value is Dimension)
		{
			Dimension dimensionValue = (Dimension)value;
			// Converts to string.
			if (destinationType == typeof(string)) 
			{
				if (culture == null) 
				{ 
					culture = CultureInfo.InvariantCulture; 
				}

				// A space is added after the separator on output, and ConvertFrom trims it again
				// when the text is read back.
				string separator = culture.TextInfo.ListSeparator + " ";
				string[] properties = new string[2];
				int i = 0;

				properties[i++] = string.Format("{0}{1}",
					Convert.ToString(dimensionValue.Width, culture),
					GetUnitSuffix(context!=null ? context.Container : null, dimensionValue.WidthUnit));
				properties[i++] = string.Format("{0}{1}",
					Convert.ToString(dimensionValue.Height, culture),
					GetUnitSuffix(context!=null ? context.Container : null, dimensionValue.HeightUnit));
				return string.Join(separator, properties);
			}

			// Converts to instance descriptor.
			if (destinationType == typeof(InstanceDescriptor))
			{
				// A Dimension with both units in pixels is described by the two-argument
				// constructor; any other unit needs the four-argument form so the units are kept.
				if (dimensionValue.WidthUnit!=MeasureUnit.Pixel ||
					dimensionValue.HeightUnit!=MeasureUnit.Pixel)
				{
					// Non-pixel units have to be serialized as well.
					ConstructorInfo ctr = typeof(Dimension).GetConstructor(
						new Type[] { typeof(System.Double),
									   typeof(MeasureUnit),
									   typeof(System.Double),
									   typeof(MeasureUnit)});
					if (ctr!=null)
					{
						return new InstanceDescriptor(ctr,
							new object[]{
											dimensionValue.Width,
											dimensionValue.WidthUnit,
											dimensionValue.Height,
											dimensionValue.HeightUnit
										});
					}
				}
				else
				{
					ConstructorInfo ctr = typeof(Dimension).GetConstructor(
						new Type[] { typeof(System.Double),
									   typeof(System.Double)});
					if (ctr!=null)
					{
						return new InstanceDescriptor(ctr,
							new object[]{
											dimensionValue.Width,
											dimensionValue.Height
										});
					}
				}
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}


	/// <summary>
	/// Gets the unit suffix.
	/// </summary>
	private static string GetUnitSuffix(IContainer eValue, MeasureUnit enumValue)
	{
		switch (enumValue)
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
				// Document units have no suffix, matching ReadMeasureUnit, which reads an empty
				// suffix as Document.
				return "";
			case MeasureUnit.Percent:
				return "%";
			case MeasureUnit.PercentRemainder:
				// "%*" is written here; ReadMeasureUnit reads both "%*" and a lone "*" as
				// PercentRemainder.
				return "%*";
			default:
				return "";
		}
	}


	/// <summary>
	/// Reads the MeasureUnit.
	/// </summary>
	private static MeasureUnit ReadMeasureUnit(string value)
	{
		if (value!=null)
		{
			// Each case switches on length and one character first, then compares the whole
			// string, so lookalikes such as "ix" fall through.
			switch (value.Length)
			{
				case 2:
					switch (value[1])
					{
						case 'x':
							if (value == "px")
							{
								return MeasureUnit.Pixel;
							}
							break;
						case 'n':
							if (value == "in")
							{
								return MeasureUnit.Inch;
							}
							break;
						case 'm':
							if (value == "mm")
							{
								return MeasureUnit.Millimeter;
							}
							break;
						case 't':
							if (value == "pt")
							{
								return MeasureUnit.Point;
							}
							break;
						case '*':
							if (value == "%*")
							{
								return MeasureUnit.PercentRemainder;
							}
							break;
					}
					break;
				case 1:
					switch (value[0])
					{
						case '%':
							return MeasureUnit.Percent;
						case '*':
							return MeasureUnit.PercentRemainder;
					}
					break;
				case 0:
					return MeasureUnit.Document;
			}
		}
		// Any unit text that is not recognised reads as Pixel.
		return MeasureUnit.Pixel;
	}


	/// <summary>
	/// Creates an instance of the Dimension class with the specified unit.
	/// </summary>
	public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
	{
		if (propertyValues==null) 
		{
			throw new ArgumentNullException("propertyValues");
		}
		object width = propertyValues["Width"];
		object widthUnit = propertyValues["WidthUnit"];
		object height = propertyValues["Height"];
		object heightUnit = propertyValues["HeightUnit"];
		// Every one of the four values must be present and of the exact type, or creation fails
		// with an ArgumentException.
		if (width==null || height==null ||
			!(width is double) || !(height is double) ||
			widthUnit==null || heightUnit==null ||
			!(widthUnit is MeasureUnit) || !(heightUnit is MeasureUnit))
		{
			throw new ArgumentException(LocalHelper.GetString("CreateInstanceFailed"));
		}
		return new Dimension((double)width,(MeasureUnit)widthUnit,
			(double)height,(MeasureUnit)heightUnit);
	}


	/// <summary>
	/// Gets if the type converter can create instance of the Dimension type.
	/// </summary>
	public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
	{
		return true;
	}


	/// <summary>
	/// Gets the properties of the Dimension type.
	/// </summary>
	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
		object value, Attribute[] attributes) 
	{
		// Properties are listed with each unit ahead of its value.
		return TypeDescriptor.GetProperties(typeof(Dimension), attributes).Sort(
			new string[] { "WidthUnit", "Width", "HeightUnit", "Height" });
	}


	/// <summary>
	/// Gets if the type converter can convert object..
	/// </summary>
	public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		return true;
	}
}
