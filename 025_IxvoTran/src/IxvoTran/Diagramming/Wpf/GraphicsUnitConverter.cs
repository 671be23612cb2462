using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A type converter for the GraphicsUnit class.
	/// </summary>
	internal class GraphicsUnitConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether the specific source type can be converted from this converter.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		/// <summary>
		/// Returns whether the specific destination type can be converted from this converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts a string to a GraphicsUnit.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value)
		{
			string gu = (string)value;
			// The text must match the name of a public static field on GraphicsUnit, compared
			// case-sensitively. That field's value is returned as the unit.
			System.Reflection.FieldInfo fi = typeof(GraphicsUnit).GetField(value.ToString());
			if (fi == null)
				throw new FormatException("'" + gu + "' is not a valid GraphicsUnit name.");
			return fi.GetValue(null);
		}

		/// <summary>
		/// Converts a GraphicsUnit to string representation.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Writes the unit's Name, so the text can be read back by ConvertFrom as long as Name
			// matches the field name.
			return ((GraphicsUnit)value).Name;
		}

		/// <summary>
		/// Returns whether property has standard values.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Lets property editors show a drop-down list of units instead of free text.
			return true;
		}

		/// <summary>
		/// Returns standard values.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(
			ITypeDescriptorContext context)
		{
			return GraphicsUnit.GetStandardValues();
		}
	}
}
