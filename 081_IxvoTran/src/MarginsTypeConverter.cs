using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using IxvoTran.Reporting;

/// <summary>
/// Converts Margins to and from text for the property grid, and to an InstanceDescriptor so
/// designer-generated code can recreate the value through a constructor.
/// </summary>
class MarginsTypeConverter : TypeConverter
{
	static char[] PadDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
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
		if (text != null)
		{
			text = text.Trim();
			if (text.Length == 0)
			{
				// Empty or whitespace-only text yields null, not a Margins with zero sides.
				return null;
			}
			if (culture == null)
			{
				culture = CultureInfo.CurrentCulture;
			}
			// Only the first character of the culture's list separator is used. ConvertTo joins
			// with the same separator, so text it produces parses back in the same culture.
			char listSeparator = culture.TextInfo.ListSeparator[0];
			string[] array = text.Split(new char[]
			{
				listSeparator
			});
			float[] array2 = new float[array.Length];
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
			for (int i = 0; i < array2.Length; i++)
			{
				string text2 = array[i].Trim();
				// Anything after the last digit, such as the unit suffix ConvertTo appends, is
				// dropped before parsing. For example, "2.5in" is parsed as 2.5.
				int num = text2.LastIndexOfAny(PadDigits);
				if (num != text2.Length - 1)
				{
					text2.Substring(num + 1).Trim();
					text2 = text2.Substring(0, num + 1).Trim();
				}
				array2[i] = (float)converter.ConvertFromString(context, culture, text2);
			}
			// Every part has already been parsed here, so a bad number throws before a bad count
			// does. One value applies to every side; four values are taken in the order ConvertTo
			// writes them.
			if (array2.Length != 4 && array2.Length != 1)
			{
				throw new ArgumentException("Text parameter is not valid.");
			}
			if (array2.Length == 4)
			{
				return new Margins(array2[0], array2[1], array2[2], array2[3]);
			}
			if (array2.Length == 1)
			{
				return new Margins(array2[0]);
			}
			return new Margins();
		}
		return base.ConvertFrom(context, culture, value);
	}
	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == null)
		{
			throw new ArgumentNullException("destinationType");
		}
		if (value is Margins)
		{
			if (destinationType == typeof(string))
			{
				Margins margins = (Margins)value;
				if (culture == null)
				{
					culture = CultureInfo.CurrentCulture;
				}
				// For example, with a "," list separator and a Millimeter unit, margins of 10 on
				// every side format as "10mm, 10mm, 10mm, 10mm".
				string separator = culture.TextInfo.ListSeparator + " ";
				string compactUnit = MarginsTypeConverter.GetCompactUnit(context != null ? context.Container : null);
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
				string[] array = new string[4];
				int num = 0;
				array[num++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Left), compactUnit);
				array[num++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Top), compactUnit);
				array[num++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Right), compactUnit);
				array[num++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Bottom), compactUnit);
				return string.Join(separator, array);
			}
			if (destinationType == typeof(InstanceDescriptor))
			{
				Margins margins2 = (Margins)value;
				// Equal sides use the single-float constructor so the generated code stays short.
				// If the matching constructor is not found, the base converter handles the
				// request.
				if (margins2.Left == margins2.Top && margins2.Top == margins2.Right && margins2.Right == margins2.Bottom)
				{
					ConstructorInfo constructor = typeof(Margins).GetConstructor(new Type[]
					{
						typeof(float)
					});
					if (constructor != null)
					{
						return new InstanceDescriptor(constructor, new object[]
						{
							margins2.Left
						});
					}
				}
				else
				{
					ConstructorInfo constructor2 = typeof(Margins).GetConstructor(new Type[]
					{
						typeof(float),
						typeof(float),
						typeof(float),
						typeof(float)
					});
					if (constructor2 != null)
					{
						return new InstanceDescriptor(constructor2, new object[]
						{
							margins2.Left,
							margins2.Top,
							margins2.Right,
							margins2.Bottom
						});
					}
				}
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}
	/// <summary>
	/// The suffix comes from a GraphicsUnit property named "Unit" on the designer's root component.
	/// With no designer host, no such property, or any other unit, values are written without a
	/// suffix.
	/// </summary>
	private static string GetCompactUnit(IContainer container)
	{
		if (container != null && container is IDesignerHost)
		{
			IComponent rootComponent = (container as IDesignerHost).RootComponent;
			if (rootComponent != null)
			{
				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(rootComponent)["Unit"];
				if (propertyDescriptor != null && propertyDescriptor.PropertyType == typeof(GraphicsUnit))
				{
					switch ((GraphicsUnit)propertyDescriptor.GetValue(rootComponent))
					{
					case GraphicsUnit.Inch:
						return "in";
					case GraphicsUnit.Millimeter:
						return "mm";
					case GraphicsUnit.Pixel:
						return "px";
					case GraphicsUnit.Point:
						return "pt";
					}
				}
			}
		}
		return "";
	}
	public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
	{
		if (propertyValues == null)
		{
			throw new ArgumentNullException("propertyValues");
		}
		object obj = propertyValues["Left"];
		object obj2 = propertyValues["Right"];
		object obj3 = propertyValues["Bottom"];
		object obj4 = propertyValues["Top"];
		// All four entries must be present and boxed as float; a double or int value is rejected,
		// not converted.
		if (obj == null || obj2 == null || obj3 == null || obj4 == null || !(obj is float) || !(obj2 is float) || !(obj3 is float) || !(obj4 is float))
		{
			throw new ArgumentException("Invalid property value entry specified.");
		}
		return new Margins((float)obj, (float)obj4, (float)obj2, (float)obj3);
	}
	public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
	{
		return true;
	}
	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
	{
		// The fixed order keeps the expanded sub-properties in the same sequence as the text form.
		return TypeDescriptor.GetProperties(typeof(Margins), attributes).Sort(new string[]
		{
			"Left",
			"Top",
			"Right",
			"Bottom"
		});
	}
	public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		return true;
	}
}
