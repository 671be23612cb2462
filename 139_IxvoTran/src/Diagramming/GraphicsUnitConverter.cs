/*
 * Lets designers and property grids turn GraphicsUnit values into strings and back. A string maps
 * by reflection to the GraphicsUnit field with that exact name, and a unit converts back to its
 * Name.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Diagramming
{
	internal class GraphicsUnitConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context,
			Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context,
			Type destinationType)
		{
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			string s = (string)value;
			// The string must exactly match a public static field name such as "Inch".
			FieldInfo fi = typeof(GraphicsUnit).GetField(value.ToString());
			if (fi == null)
				throw new FormatException("'" + s + "' is not a valid GraphicsUnit name.");
			// The field is static, so no target instance is passed.
			object result = fi.GetValue(null);
			return result;
		}

		public override object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			// Returns Name whatever destination type is asked for. A unit built with a name that
			// matches no field cannot convert back.
			return ((GraphicsUnit)value).Name;
		}
	}
}
