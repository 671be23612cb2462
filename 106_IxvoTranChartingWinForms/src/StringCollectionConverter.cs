/*
 * Converts a comma-separated string to an ObservableCollection<string> and back, and hands every
 * other source or target type to the base TypeConverter.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	public class StringCollectionConverter : System.ComponentModel.TypeConverter
	{
		public override bool CanConvertFrom(
			ITypeDescriptorContext context,
			Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(
			ITypeDescriptorContext context,
			Type destType)
		{
			if (destType == typeof(string))
				return true;

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value)
		{
			if (value is string)
			{
				string items = (string) value;
				// An empty string gives an empty collection. Otherwise each item is trimmed: "a, b
				// ,c" gives a, b and c, while "a,,b" keeps an empty middle item.
				if (string.IsNullOrEmpty(items))
					return new ObservableCollection<string>();
				else
					return new ObservableCollection<string>(items.Split(',').Select(s => s.Trim()).ToList());
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(
			ITypeDescriptorContext context,
			CultureInfo culture,
			object value,
			Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
			{
				// Items are joined with a comma and a space, so a, b, c converts back to the same
				// three items.
				return string.Join(", ",
					(value as ObservableCollection<string>).ToArray());
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
