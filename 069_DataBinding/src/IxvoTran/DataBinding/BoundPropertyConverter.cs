/*
 * Lets a designer serialize a BoundProperty as a constructor call. When asked for an
 * InstanceDescriptor, it picks the constructor taking two strings, a PropertyType and a string,
 * and passes the object's SourceMember, TargetMember, PropertyType and ManyToManyTable in that
 * order.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace IxvoTran.DataBinding
{
	internal class BoundPropertyConverter : TypeConverter
	{
		public BoundPropertyConverter()
		{ 
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				// Any non-BoundProperty value requested as an InstanceDescriptor yields null
				// rather than going to the base converter.
				if (value is BoundProperty)
				{
					BoundProperty newProperty = value as BoundProperty;

					ConstructorInfo ctor = typeof(BoundProperty).GetConstructor(
						new Type[]{
							typeof(String),
							typeof(String),
							typeof(PropertyType),
							typeof(String)});

					return new InstanceDescriptor(ctor, new object[] {
						newProperty.SourceMember,
						newProperty.TargetMember,
						newProperty.PropertyType,
						newProperty.ManyToManyTable});
				}

				return null;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
