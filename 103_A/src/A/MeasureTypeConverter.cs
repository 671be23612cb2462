/*
 * Lets Measure values be parsed from and written to strings in the given culture. It can also turn
 * a Measure into an InstanceDescriptor that names Measure's (double, MeasureUnit) constructor with
 * the value's Amount and Unit, so a serializer can rebuild it. Every other source or destination
 * type goes to the base TypeConverter, which throws NotSupportedException for conversions it does
 * not handle.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Licensing;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	internal class MeasureTypeConverter : TypeConverter
	{
		public MeasureTypeConverter() { }

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(String))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is String)
				return new Measure((String)value, culture);

			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(String))
				return true;
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(String) && value is Measure)
				return ((Measure)value).ToString(culture);

			if (destinationType == typeof(InstanceDescriptor) && value is Measure)
			{
				Measure temp = (Measure)value;

				ConstructorInfo ctor = typeof(Measure).GetConstructor(new Type[] {
					typeof(double), typeof(MeasureUnit) });

				// If Measure has no such constructor, the call falls through to the base, which
				// throws NotSupportedException for InstanceDescriptor.
				if (ctor != null)
					return new InstanceDescriptor(ctor, new object[] { temp.Amount, temp.Unit });
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
