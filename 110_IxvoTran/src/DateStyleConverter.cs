/*
 * Lets the designer's code serializer write a DateStyle value as a call to its parameterless
 * constructor. CanConvertTo reports InstanceDescriptor support. ConvertTo builds that descriptor
 * by reflection. Other targets, other values, or a DateStyle without an empty constructor go to
 * the base TypeConverter.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

class DateStyleConverter : TypeConverter 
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
		if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is IxvoTran.Scheduling.DateStyle)
		{
			ConstructorInfo ci = typeof(IxvoTran.Scheduling.DateStyle).GetConstructor(System.Type.EmptyTypes);

			if(ci != null)
			{
				// No constructor arguments are passed, and isComplete is false, so the serializer
				// must also write the object's property values after constructing it.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, null, false);
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}
}
