/*
 * Lets designer code serialization rebuild a TResource through its public parameterless
 * constructor; all other conversions fall back to the expandable object converter.
 */
using System.ComponentModel.Design.Serialization;
using IxvoTran.Scheduling;
using System;
using System.Reflection;
using System.ComponentModel;

namespace Converters {
	class ResourceConverter<TResource> : ExpandableObjectConverter
		where TResource:Resource {
		public ResourceConverter ()
		{
		}
		public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof (InstanceDescriptor))
				return true;

			return base.CanConvertTo (context, destinationType);
		}
		public override object ConvertTo (ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof (InstanceDescriptor)) {
				if (value is TResource) {
					ConstructorInfo ctor = typeof (TResource).GetConstructor (Type.EmptyTypes);
					// A TResource without a public parameterless constructor falls through to the
					// base conversion.
					if (ctor != null) {
						// No constructor arguments; false marks the descriptor incomplete, so the
						// serializer must still write the object's property values separately.
						return new InstanceDescriptor (ctor, null, false);
					}
				}
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
