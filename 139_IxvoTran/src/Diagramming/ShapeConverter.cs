using System;
using System.ComponentModel;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines the behavior of Shape converter.
	/// </summary>
	/// <remarks>
	/// The type converter is used when customizing properties involving
	/// Shape in designer tools.
	/// </remarks>
	public class ShapeConverter : TypeConverter
	{
		/// <summary>
		/// Indicates if the shape could be converted from the given type.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are the only extra source type. A shape round-trips as its Id, which
			// ConvertFrom resolves with Shape.FromId.
			if (sourceType == typeof(string))
				return true;
			else
				return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Indicates if the shape could be converted in the given type.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			else
				return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the shape from the given type to a <b>Shape</b>.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value)
		{
			string shapeId = value as string;
			// Non-string values go to the base TypeConverter, which throws NotSupportedException
			// for them.
			if (shapeId == null)
				return base.ConvertFrom(context, culture, value);
			else
				return Shape.FromId(shapeId);
		}

		/// <summary>
		/// Converts a <b>Shape</b> to the given type.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			Shape shape = value as Shape;
			// Null or non-Shape values, and targets other than string, fall through to the base
			// conversion.
			if ((destinationType == typeof(string)) && (shape != null))
				return shape.Id;
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
