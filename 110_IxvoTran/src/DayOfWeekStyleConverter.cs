/*
 * Lets the designer's code serializer emit a DayOfWeekStyle value as a call to its parameterless
 * constructor. CanConvertTo reports InstanceDescriptor support. ConvertTo builds the descriptor by
 * reflection. Any other target, value type, or a missing empty constructor falls through to the
 * base TypeConverter.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

class DayOfWeekStyleConverter : TypeConverter 
{
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		// Provide conversion to an Instance Descriptor
		if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			return true; 

		// Always call base, in the event
		// the default conversion is still required.
		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is IxvoTran.Scheduling.DayOfWeekStyle)
		{
			ConstructorInfo ci = typeof(IxvoTran.Scheduling.DayOfWeekStyle).GetConstructor(System.Type.EmptyTypes);

			if(ci != null)
			{
				// The argument list is null and isComplete is false, so the serialized constructor
				// call is followed by assignments of the object's properties.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}
}
