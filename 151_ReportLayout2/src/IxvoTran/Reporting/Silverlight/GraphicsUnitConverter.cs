using System.ComponentModel;
using System.Globalization;
using System;
using System.Reflection;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Provides a type converter to convert units of measurement
	/// between serialization format and pixels.
	/// </summary>
	internal class GraphicsUnitConverter : TypeConverter
	{
		/// <summary>
		/// Determines whether this converter can convert
		/// an object from a specified type to the type of
		/// this converter.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides
		/// a format context.</param>
		/// <param name="sourceType">A Type that represents the type you wish to
		/// convert from.</param>
		/// <returns><b>true</b> if this converter can perform the conversion;
		/// otherwise, <b>false</b>.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Only strings are accepted; the base converter is not consulted for other source
			// types.
			if (sourceType == typeof(string))
				return true;

			return false;
		}

		/// <summary>
		/// Determines whether this converter can convert
		/// an object from a specified type to the type of
		/// <i>destinationType</i>.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides
		/// a format context.</param>
		/// <param name="destinationType">A Type that represents the type you wish to
		/// convert to.</param>
		/// <returns><b>true</b> if this converter can perform the conversion;
		/// otherwise, <b>false</b>.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// This calls the single-argument overload, which passes a null context through to
			// CanConvertFrom above, so the result is true only for string.
			return CanConvertFrom(destinationType);
		}

		/// <summary>
		/// Converts the specified value to
		/// an object of the type of this converter.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides
		/// a format context.</param>
		/// <param name="culture">A CultureInfo object that specifies the
		/// localization settings to use during the conversion.</param>
		/// <param name="value">The object to convert.</param>
		/// <returns>An Object that represents the converted
		/// <i>value</i>.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string str = (string)value;

			Type type = typeof(GraphicsUnit);
			// The text must match a public static field name of GraphicsUnit exactly, with the
			// same case, since GetField is looked up by name.
			FieldInfo fi = type.GetField(value.ToString());
			if (fi == null)
				throw new FormatException("'" + str + "' is not a valid GraphicsUnit name.");
			// Passing null reads the field statically, so the result is the shared GraphicsUnit
			// instance held by that field.
			object s = fi.GetValue(null);

			return s;

		}

		/// <summary>
		/// Converts the specified value to the specified
		/// type in <i>destinationType</i>.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides
		/// a format context.</param>
		/// <param name="culture">A CultureInfo object that specifies the
		/// localization settings to use during the conversion.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">The target type.</param>
		/// <returns>An Object that represents the converted
		/// <i>value</i>.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// destinationType is not checked; the unit's Name is returned whatever type is
			// requested, and a value that is not a GraphicsUnit fails at this cast.
			GraphicsUnit unit = (GraphicsUnit)value;
			return unit.Name;
		}
	}
}
