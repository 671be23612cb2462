/*
 * Converts a Pen to and from a string through GraphicObject.Serialize and Deserialize. It also
 * turns a Pen into an InstanceDescriptor that rebuilds it with a one-string constructor.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using IxvoTran.Drawing;

/// <summary>
/// TypeConverter derived class which provides specific conversion methods from
/// and to strings for the Pen type.
/// </summary>
class PenConverter : TypeConverter
{
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
			return true;

		if(destinationType == typeof(string))
			return true;

		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		Pen pen = value as Pen;

		// For a string target the value is serialized even when it is not a Pen, in which case pen
		// is null.
		if (destinationType == typeof(string))
		{
			return GraphicObject.Serialize(pen);
		}
		else if (destinationType == typeof(InstanceDescriptor))
		{
			if (value != null)
			{
				// The constructor is looked up on the pen's runtime type, so a derived type is
				// rebuilt as itself. If that type has no string constructor, the base conversion
				// runs instead.
				ConstructorInfo info = pen.GetType().GetConstructor(new Type[1] { typeof(string) });
				if (info != null)
					return new InstanceDescriptor(info, new object[] { pen.__nbd7333b06d436e7cae2560e0() });
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		if(sourceType == typeof(string))
			return true;

		return base.CanConvertFrom(context, sourceType);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		// ConvertFrom returns whatever Deserialize produces; it is not cast to Pen here.
		if(value is string)
			return GraphicObject.Deserialize(value as string);

		return base.ConvertFrom(context, culture, value);
	}
}
