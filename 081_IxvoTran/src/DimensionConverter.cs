/*
 * Converts a Dimension, a width and a height that each carry a MeasureUnit, to and from text and
 * to an InstanceDescriptor that tells designer serialization which Dimension constructor to call.
 * Parsing trims the text, normalizes separators, splits it on the invariant list separator and
 * then splits each part into a number and an optional unit suffix. Formatting does the reverse,
 * and for document units it takes the suffix from a GraphicsUnit property on the designer's root
 * component when one is reachable. CreateInstance and GetProperties let a property grid edit the
 * four members and rebuild the value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

using d = System.Drawing;

using IxvoTran.Reporting;

internal class DimensionConverter : TypeConverter 
{
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		if (sourceType == typeof(string))
		{
			return true;
		}
		return base.CanConvertFrom(context, sourceType);
	}

	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
		{
			return true;
		}
		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		string text = value as string;
		if (text == null)
		{
			return base.ConvertFrom(context, culture, value);
		}
		text = text.Trim();
		if (text.Length == 0)
		{
			// Blank or whitespace-only input gives null rather than a Dimension.
			return null;
		}
		// The caller's culture is replaced with the invariant one, so stored text parses the same
		// on every machine and the split character is the invariant list separator.
		culture = CultureInfo.InvariantCulture;
		text = DimensionConverter.NormalizeSeparators(text);
		char c = culture.TextInfo.ListSeparator[0];
		string[] parts = text.Split(new char[]
		{
			c
		});
		float[] sizes = new float[parts.Length];
		MeasureUnit[] units = new MeasureUnit[parts.Length];
		TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
		for (int i = 0; i < sizes.Length; i++)
		{
			string part = parts[i].Trim();
			// Digits holds only 0–9, so everything after the last digit becomes the unit text. For
			// example, in "12.5 u" lastDigit is 3, unitText is "u" and the number is "12.5". When
			// the last character is a digit, or the part is empty, lastDigit equals Length - 1 and
			// no unit is split off.
			int lastDigit = part.LastIndexOfAny(DimensionConverter.Digits);
			string unitText = "";
			if (lastDigit != part.Length - 1)
			{
				unitText = part.Substring(lastDigit + 1).Trim();
				part = part.Substring(0, lastDigit + 1).Trim();
			}
			// The float converter parses with the invariant culture, and a part that is not a
			// number makes it throw.
			sizes[i] = (float)converter.ConvertFromString(context, culture, part);
			// A part without a unit suffix keeps MeasureUnit.Document.
			MeasureUnit measureUnit = MeasureUnit.Document;
			if (unitText != "")
			{
				measureUnit = DimensionConverter.ParseUnit(unitText);
			}
			units[i] = measureUnit;
		}
		// Both arrays have parts.Length elements, so any part count other than two throws.
		if (sizes.Length != 2 && units.Length != 2)
		{
			throw new ArgumentException(StringTable.GetString(15828));
		}
		return new Dimension(sizes[0], units[0], sizes[1], units[1]);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
	{
		if (destType == null)
		{
			throw new ArgumentNullException(StringTable.GetString(15791));
		}
		if (value is Dimension)
		{
			if (destType == typeof(string))
			{
				Dimension dimension = (Dimension)value;

				culture = CultureInfo.InvariantCulture;
				// Each part is formatted through a string-table template from the number and its
				// unit suffix, and the parts are joined with the invariant list separator followed
				// by a further string-table text.
				string separator = culture.TextInfo.ListSeparator + StringTable.GetString(15747);
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
				string[] parts = new string[2];
				int index = 0;
				parts[index++] = string.Format(StringTable.GetString(15745), converter.ConvertToString(context, culture, dimension.Width), DimensionConverter.GetUnitSuffix((context != null) ? context.Container : null, dimension.WidthUnit));
				parts[index++] = string.Format(StringTable.GetString(15745), converter.ConvertToString(context, culture, dimension.Height), DimensionConverter.GetUnitSuffix((context != null) ? context.Container : null, dimension.HeightUnit));
				return string.Join(separator, parts);
			}
			if (destType == typeof(InstanceDescriptor))
			{
				Dimension dimension = (Dimension)value;
				// If either unit is not Document, the four-argument constructor is used so that
				// the units survive serialization. Otherwise the shorter two-float constructor is
				// used. If the wanted constructor is not found, control falls through to the base
				// converter.
				if (dimension.WidthUnit != MeasureUnit.Document || dimension.HeightUnit != MeasureUnit.Document)
				{
					ConstructorInfo constructor = typeof(Dimension).GetConstructor(new Type[]
					{
						typeof(float),
						typeof(MeasureUnit),
						typeof(float),
						typeof(MeasureUnit)
					});
					if (constructor != null)
					{
						return new InstanceDescriptor(constructor, new object[]
						{
							dimension.Width,
							dimension.WidthUnit,
							dimension.Height,
							dimension.HeightUnit
						});
					}
				}
				else
				{
					ConstructorInfo twoSizeConstructor = typeof(Dimension).GetConstructor(new Type[]
					{
						typeof(float),
						typeof(float)
					});
					if (twoSizeConstructor != null)
					{
						return new InstanceDescriptor(twoSizeConstructor, new object[]
						{
							dimension.Width,
							dimension.Height
						});
					}
				}
			}
		}
		return base.ConvertTo(context, culture, value, destType);
	}

	public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
	{
		if (propertyValues == null)
		{
			throw new ArgumentNullException(StringTable.GetString(13867));
		}
		object width = propertyValues[StringTable.GetString(14051)];
		object widthUnit = propertyValues[StringTable.GetString(14061)];
		object height = propertyValues[StringTable.GetString(14035)];
		object heightUnit = propertyValues[StringTable.GetString(14044)];
		// Each value must be present and of the exact type, float or MeasureUnit, or an
		// ArgumentException is thrown.
		if (width == null || height == null || !(width is float) || !(height is float) || widthUnit == null || heightUnit == null || !(widthUnit is MeasureUnit) || !(heightUnit is MeasureUnit))
		{
			throw new ArgumentException(StringTable.GetString(14005));
		}
		return new Dimension((float)width, (MeasureUnit)widthUnit, (float)height, (MeasureUnit)heightUnit);
	}

	public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
	{
		// The fixed name list sets the order in which the four Dimension properties appear in a
		// property grid.
		return TypeDescriptor.GetProperties(typeof(Dimension), attributes).Sort(new string[]
		{
			StringTable.GetString(13952),
			StringTable.GetString(13960),
			StringTable.GetString(13668),
			StringTable.GetString(13677)
		});
	}

	public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	private static string NormalizeSeparators(string text)
	{
		// Separators change only when the text contains a certain string-table text. Commas then
		// become periods if a second text is also present, and semicolons then become commas, so
		// the later split on commas sees the rewritten separators.
		if (text.Contains(StringTable.GetString(15484)))
		{
			if (text.Contains(StringTable.GetString(15480)))
			{
				text = text.Replace(',', '.');
			}
			text = text.Replace(';', ',');
		}
		return text;
	}

	private static string GetUnitSuffix(IContainer ic, MeasureUnit unit)
	{
		switch (unit)
		{
		case MeasureUnit.Document:
			// A document unit has no fixed suffix. Its suffix comes from a GraphicsUnit-typed
			// property on the designer host's root component. Units other than the four listed, or
			// a missing host, component or property, give an empty suffix.
			if (ic != null && ic is System.ComponentModel.Design.IDesignerHost)
			{
				IComponent rootComponent = (ic as System.ComponentModel.Design.IDesignerHost).RootComponent;
				if (rootComponent != null)
				{
					PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(rootComponent)[StringTable.GetString(15468)];
					if (propertyDescriptor != null)
					{
						Type propertyType = propertyDescriptor.PropertyType;
						if (propertyType == typeof(d.GraphicsUnit))
						{
							switch ((d.GraphicsUnit)propertyDescriptor.GetValue(rootComponent))
							{
							case d.GraphicsUnit.Inch:
								return StringTable.GetString(15430);
							case d.GraphicsUnit.Millimeter:
								return StringTable.GetString(15427);
							case d.GraphicsUnit.Pixel:
								return StringTable.GetString(15424);
							case d.GraphicsUnit.Point:
								return StringTable.GetString(15437);
							}
						}
					}
				}
			}
			return "";
		case MeasureUnit.Percent:
			return StringTable.GetString(15380);
		case MeasureUnit.PercentRemainder:
			return StringTable.GetString(13898);
		}
		return "";
	}

	private static MeasureUnit ParseUnit(string text)
	{
		// Empty text gives Document, the two recognized texts give Percent and PercentRemainder,
		// and null or any other text also falls back to Document.
		if (text?.Length == 0 || text == StringTable.GetString(13871) || text == StringTable.GetString(13869))
		{
			if (text != null && text.Length == 0)
			{
				return MeasureUnit.Document;
			}
			if (text == StringTable.GetString(13871))
			{
				return MeasureUnit.Percent;
			}
			if (text == StringTable.GetString(13869))
			{
				return MeasureUnit.PercentRemainder;
			}
		}
		return MeasureUnit.Document;
	}

	static DimensionConverter()
	{
		// Holds the decimal digits that ConvertFrom uses to find where the number in each part
		// ends.
		DimensionConverter.Digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
	}

	private static char[] Digits;
}
