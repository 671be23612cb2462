using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Text;
using System;
using IxvoTran.Charting;

namespace IxvoTran.Charting.Design
{
	/// <summary>
	/// Converts instances of DoubleCollections to InstanceDescriptors used during design time.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DoubleCollectionConverter : TypeConverter
	{
		#region Constructor
		
		public DoubleCollectionConverter() : base()
		{
		}
		#endregion
		#region Methods

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
				return true;
			
			return base.CanConvertFrom(context, t);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor) || 
				destType == typeof(string)) 
			{
				return true;
			}

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			if (value is string)
				return new DoubleCollection(value as string);

			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			// The value is used as an IList; its items are cast to double and formatted by
			// Convert.FromDouble.
			ICollection new_value = value as ICollection;
			IList list = new_value as IList;
			if (list == null)
				return base.ConvertTo(context, info, value, destType);

			// First goal is to make a string out of the collection
			StringBuilder attGenerator = new StringBuilder();
			// Add attribute-value pairs
			for (int i = 0; i < list.Count - 1; i++)
				attGenerator.Append(Convert.FromDouble((double)list[i])).Append("; ");

			// Add the last pair
			if (list.Count > 0)
				attGenerator.Append(Convert.FromDouble((double)list[list.Count - 1]));
			
			// We're done. Return the string
			if (destType == typeof(string))
				return attGenerator.ToString();

			// Otherwise we need to return an InstanceDescriptor that is able to construct a valid DoubleCollection instance
			if (destType == typeof(InstanceDescriptor))
			{
				// The stored string is passed to the DoubleCollection string constructor, so that
				// constructor must parse this exact format.
				ConstructorInfo ci = typeof(DoubleCollection).GetConstructor(new Type[] { typeof(string) });
				return new InstanceDescriptor(ci, new object[] { attGenerator.ToString() }, true);
			}

			return base.ConvertTo(context, info, value, destType);
		}
		#endregion
	}
}
