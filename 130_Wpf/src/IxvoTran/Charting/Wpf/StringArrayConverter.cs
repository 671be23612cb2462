using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Converts a comma-separated string, as written in XAML, to a list of the strings between the
	/// commas, and a list back to such a string.
	/// </summary>
	public class StringArrayConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);

			ArrayList list = new ArrayList();
			foreach (string item in text.Split(','))
				list.Add(item.Trim());
			return list;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			IList list = value as IList;
			if (destinationType == typeof(string) && list != null)
			{
				string[] items = new string[list.Count];
				for (int i = 0; i < list.Count; i++)
					items[i] = Convert.ToString(list[i], culture);
				return string.Join(",", items);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
