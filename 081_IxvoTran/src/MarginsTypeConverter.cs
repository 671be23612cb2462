/*
 * Converts Margins to and from text, and to an InstanceDescriptor so a designer can emit
 * constructor code. It can also build a Margins from Left, Top, Right and Bottom property values,
 * and exposes those sub-properties in that order. Parsing splits the text on the culture's list
 * separator and cuts a trailing unit suffix from each part. Formatting appends a unit taken from
 * the designer root component's Unit property.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using IxvoTran.Reporting;

class MarginsTypeConverter : TypeConverter
{
	/// <summary>
	/// Used to find where the number in a part ends, so that text such as a unit suffix after the
	/// last digit can be cut off.
	/// </summary>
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
				// Blank or whitespace-only text gives null rather than a Margins.
				return null;
			}
			if (culture == null)
			{
				culture = CultureInfo.CurrentCulture;
			}
			// Only the first character of the list separator is used; with "," the text "1in, 2in,
			// 3in, 4in" splits into four parts.
			char listSeparator = culture.TextInfo.ListSeparator[0];
			string[] parts = text.Split(new char[]
			{
				listSeparator
			});
			float[] values = new float[parts.Length];
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
			for (int i = 0; i < values.Length; i++)
			{
				string part = parts[i].Trim();
				// For example "2.5mm" has its last digit at index 2 of 5 characters, so the part
				// is cut to "2.5" before it is parsed.
				int lastDigit = part.LastIndexOfAny(PadDigits);
				if (lastDigit != part.Length - 1)
				{
					part.Substring(lastDigit + 1).Trim();
					part = part.Substring(0, lastDigit + 1).Trim();
				}
				values[i] = (float)converter.ConvertFromString(context, culture, part);
			}
			// The count is checked only after every part has been parsed, so a part that is not a
			// number fails in the float converter first.
			if (values.Length != 4 && values.Length != 1)
			{
				throw new ArgumentException("Text parameter is not valid.");
			}
			if (values.Length == 4)
			{
				return new Margins(values[0], values[1], values[2], values[3]);
			}
			if (values.Length == 1)
			{
				return new Margins(values[0]);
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
				// Parts are joined with the separator and a space, in the order Left, Top, Right,
				// Bottom, which is the order the four-value constructor takes when the text is
				// parsed back.
				string separator = culture.TextInfo.ListSeparator + " ";
				string compactUnit = MarginsTypeConverter.GetCompactUnit(context != null ? context.Container : null);
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
				string[] parts = new string[4];
				int index = 0;
				parts[index++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Left), compactUnit);
				parts[index++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Top), compactUnit);
				parts[index++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Right), compactUnit);
				parts[index++] = string.Format("{0}{1}", converter.ConvertToString(context, culture, margins.Bottom), compactUnit);
				return string.Join(separator, parts);
			}
			if (destinationType == typeof(InstanceDescriptor))
			{
				Margins margins2 = (Margins)value;
				// When all four sides are equal, the single-value constructor is described, which
				// gives shorter generated code; otherwise the four-value constructor is used.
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
					ConstructorInfo fourSideConstructor = typeof(Margins).GetConstructor(new Type[]
					{
						typeof(float),
						typeof(float),
						typeof(float),
						typeof(float)
					});
					if (fourSideConstructor != null)
					{
						return new InstanceDescriptor(fourSideConstructor, new object[]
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
	private static string GetCompactUnit(IContainer container)
	{
		// The suffix comes only from a GraphicsUnit Unit property on the root component; units
		// other than the four listed give an empty suffix.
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
		object left = propertyValues["Left"];
		object right = propertyValues["Right"];
		object bottom = propertyValues["Bottom"];
		object top = propertyValues["Top"];
		// Each entry must be a boxed float, so a double or a missing key throws.
		if (left == null || right == null || bottom == null || top == null || !(left is float) || !(right is float) || !(bottom is float) || !(top is float))
		{
			throw new ArgumentException("Invalid property value entry specified.");
		}
		return new Margins((float)left, (float)top, (float)right, (float)bottom);
	}
	public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
	{
		return true;
	}
	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
	{
		// Orders the sub-properties shown in a property grid to match the constructor and text
		// order.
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
