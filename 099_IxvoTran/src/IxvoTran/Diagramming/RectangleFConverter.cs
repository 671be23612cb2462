/*
 * Converts RectangleF values to and from culture-formatted text of four numbers, and to an
 * InstanceDescriptor for designer code generation. It also rebuilds a value from its four property
 * values when the value is edited as an expandable property. ConvertFrom and the string branch of
 * ConvertTo both use the culture's list separator, so text should be read back under the culture
 * that wrote it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	public class RectangleFConverter : ExpandableObjectConverter
	{
		public RectangleFConverter()
		{
		}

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
			if (destinationType == typeof(string))
			{
				return true;
			}
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string stringValue = value as string;

			if (stringValue == null)
			{
				return base.ConvertFrom(context, culture, value);
			}

			// The text is split on every character of the culture's list separator; with "," the
			// text "1,2,3,4" yields four tokens and RectangleF(1, 2, 3, 4).
			string[] tokens = stringValue.Split(culture.TextInfo.ListSeparator.ToCharArray());
			SingleConverter converter = new SingleConverter();
			float[] values = new float[tokens.Length];
			for (int i = 0; i < values.Length; i++)
			{
				// Each token is parsed by SingleConverter with the same culture, so the count
				// check below runs only after every token has parsed.
				values[i] = (float)converter.ConvertFromString(context, culture, tokens[i]);
			}

			if (tokens.Length != 4)
				throw new ArgumentException(StringDecoder.Lookup(49497) + stringValue + StringDecoder.Lookup(49464));

			return new RectangleF(values[0], values[1], values[2], values[3]);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (!(value is RectangleF))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}

			RectangleF rect = (RectangleF)value;

			if (destinationType == typeof(string))
			{
				if (value is RectangleF)
				{
					// Fields are written in X, Y, Width, Height order, the order ConvertFrom reads
					// them back, with a looked-up string after each separator.
					return rect.X.ToString(culture) + culture.TextInfo.ListSeparator + StringDecoder.Lookup(50937) +
							rect.Y.ToString(culture) + culture.TextInfo.ListSeparator + StringDecoder.Lookup(50937) +
							rect.Width.ToString(culture) + culture.TextInfo.ListSeparator + StringDecoder.Lookup(50937) +
							rect.Height.ToString(culture);
				}
			}
			if (destinationType == typeof(InstanceDescriptor) && value is RectangleF)
			{
				// Points at the four-float RectangleF constructor and passes the values in the
				// same order, so serializers can rebuild the value with that call.
				return new InstanceDescriptor(
						typeof(RectangleF).GetConstructor(new Type[]
																	 {
																		 typeof(float),
																		 typeof(float),
																		 typeof(float),
																		 typeof(float)
																	 }),
						new object[] { rect.X,
										rect.Y,
										rect.Width,
										rect.Height
								}
				   );
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object CreateInstance(ITypeDescriptorContext context,
			 System.Collections.IDictionary propertyValues)
		{
			// Each of the four entries must be present and hold a boxed float; otherwise the
			// unboxing cast throws.
			float x = (float)propertyValues[StringDecoder.Lookup(50917)];
			float y = (float)propertyValues[StringDecoder.Lookup(50888)];
			float width = (float)propertyValues[StringDecoder.Lookup(50871)];
			float height = (float)propertyValues[StringDecoder.Lookup(50749)];

			return new RectangleF(x, y, width, height);
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
															object value, Attribute[] attributes)
		{
			// RectangleF values expose their own type's properties as the expandable child
			// entries.
			if (value is RectangleF)
			{
				return TypeDescriptor.GetProperties(value, attributes);
			}
			return base.GetProperties(context, value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
