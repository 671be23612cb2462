using System;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Converts a <see cref="Measure"/> to and from its text form in the property grid.
	/// </summary>
	public class MeasureConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
				return text.Trim().Length == 0 ? null : new Measure(text, culture);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Measure measure = value as Measure;
			if (destinationType == typeof(string) && measure != null)
				return measure.Format(culture);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
