namespace IxvoTran.Spreadsheet.Wpf
{
	using System;

#if DEVELOP_WPF
	using IxvoTran.Spreadsheet;
	using IxvoTran.Spreadsheet.WpfViews;
	using IxvoTran.Spreadsheet.Shapes.WpfViews;
#endif
	
	internal class MeasureUnitConverter : System.ComponentModel.TypeConverter
    {
		/// <summary>
		/// Initializes a new instance of the MeasureUnitConverter class.
		/// </summary>
		public MeasureUnitConverter()
		{ }

		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(String))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is String)
				return new Measure((String)value, culture);

			return base.ConvertFrom(context, culture, value);
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(String))
				return true;

			// Allow serialization to code.
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(String) && value is Measure)
				return ((Measure)value).ToString(culture);

			// Serialize to code.
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value is Measure)
			{
				Measure measure = ((Measure)value);
				System.Reflection.ConstructorInfo constructorInfo = typeof(Measure).GetConstructor(
					new Type[] { typeof(double), typeof(MeasureUnit) });

				if (constructorInfo != null)
				{
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
						constructorInfo,
						new object[] { measure.Amount, measure.Unit });
                }
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
    }
}
