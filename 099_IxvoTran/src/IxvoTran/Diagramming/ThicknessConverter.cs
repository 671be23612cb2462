using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Converts <see cref="Thickness"/> values to and from strings of the form
	/// "left, top, right, bottom" (a single number sets all four sides), and lets the property
	/// grid expand a thickness into its four sides.
	/// </summary>
	/// <remarks>
	/// Written from its caller: the TypeConverter attribute of <see cref="Thickness"/>. Numbers
	/// are read and written with the culture's list separator.
	/// </remarks>
	public class ThicknessConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor) ||
				base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);

			culture = culture ?? CultureInfo.CurrentCulture;
			string separator = culture.TextInfo.ListSeparator;
			string[] parts = text.Split(new string[] { separator, ";" }, StringSplitOptions.RemoveEmptyEntries);
			float[] values = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				values[i] = float.Parse(parts[i].Trim(), NumberStyles.Float, culture);

			if (values.Length == 1)
				return new Thickness(values[0]);
			if (values.Length == 4)
				return new Thickness(values[0], values[1], values[2], values[3]);
			throw new ArgumentException("A thickness needs one or four numbers: " + text);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is Thickness)
			{
				Thickness t = (Thickness)value;
				if (destinationType == typeof(string))
				{
					culture = culture ?? CultureInfo.CurrentCulture;
					string separator = culture.TextInfo.ListSeparator + " ";
					return string.Join(separator, new string[] {
						t.Left.ToString(culture), t.Top.ToString(culture),
						t.Right.ToString(culture), t.Bottom.ToString(culture) });
				}
				if (destinationType == typeof(InstanceDescriptor))
				{
					return new InstanceDescriptor(
						typeof(Thickness).GetConstructor(new Type[] { typeof(float), typeof(float), typeof(float), typeof(float) }),
						new object[] { t.Left, t.Top, t.Right, t.Bottom });
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			return new Thickness(
				(float)propertyValues["Left"], (float)propertyValues["Top"],
				(float)propertyValues["Right"], (float)propertyValues["Bottom"]);
		}
	}
}
