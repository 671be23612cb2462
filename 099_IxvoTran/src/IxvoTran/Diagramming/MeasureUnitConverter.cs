using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Converts <see cref="MeasureUnit"/> values to and from their names, for the property grid
	/// and for designer-generated code.
	/// </summary>
	/// <remarks>
	/// Written from its caller: the TypeConverter attribute of <see cref="MeasureUnit"/>. A unit
	/// is shown by its name (Millimeter, Inch, Point, Pixel, ...), the registered units are the
	/// standard values, and designer code refers to the static field of the unit.
	/// </remarks>
	public class MeasureUnitConverter : TypeConverter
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
			string name = value as string;
			if (name != null)
			{
				name = name.Trim();
				foreach (MeasureUnit unit in MeasureUnit.DefaultUnits)
					if (string.Equals(unit.Name, name, StringComparison.OrdinalIgnoreCase))
						return unit;
				FieldInfo field = FindField(name);
				if (field != null)
					return field.GetValue(null);
				throw new ArgumentException("Unknown measure unit: " + name);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			MeasureUnit unit = value as MeasureUnit;
			if (unit != null)
			{
				if (destinationType == typeof(string))
					return unit.Name;
				if (destinationType == typeof(InstanceDescriptor))
				{
					foreach (FieldInfo field in typeof(MeasureUnit).GetFields(BindingFlags.Public | BindingFlags.Static))
						if (field.FieldType == typeof(MeasureUnit) && ReferenceEquals(field.GetValue(null), unit))
							return new InstanceDescriptor(field, null);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new System.Collections.ArrayList(MeasureUnit.DefaultUnits));
		}

		private static FieldInfo FindField(string name)
		{
			foreach (FieldInfo field in typeof(MeasureUnit).GetFields(BindingFlags.Public | BindingFlags.Static))
				if (field.FieldType == typeof(MeasureUnit) && string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase))
					return field;
			return null;
		}
	}
}
