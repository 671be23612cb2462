/*
 * Makes an expandable property show the runtime type name of its value as its text, such as
 * "Style" for a Style instance, while ExpandableObjectConverter still supplies the nested child
 * properties.
 */
#nullable disable
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	internal class ExpandableValueConverter: ExpandableObjectConverter
	{
		public ExpandableValueConverter ()
		{
		}
		
		public override bool CanConvertTo (ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		
		public override object ConvertTo (ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// A null value has no type to name, so a fixed looked-up string is returned
				// instead.
				if (value != null)
					return value.GetType().Name;
				return StringDecoder.Lookup (54712);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
