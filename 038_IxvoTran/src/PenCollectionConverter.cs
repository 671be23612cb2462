/*
 * Converts a PenCollection to a comma-joined string of serialized pens, and to an
 * InstanceDescriptor so designer code can rebuild it with the parameterless or the string
 * constructor. ConvertFrom passes a string to the PenCollection string constructor, which splits
 * on commas and deserializes each part. GetProperties exposes each pen as a "Pen #k" entry backed
 * by PenPropertyDescriptor, which reads and writes the collection by index.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

using IxvoTran.Drawing;

internal class PenCollectionConverter : TypeConverter
{
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
	{
		if (destType == typeof(InstanceDescriptor))
			return true;
		if (destType == typeof(string))
			return true;
		return base.CanConvertTo(context, destType);
	}

	public override object ConvertTo(
		ITypeDescriptorContext context, CultureInfo culture, 
		object value, Type destType)
	{
		IxvoTran.Drawing.PenCollection pens = value as IxvoTran.Drawing.PenCollection;
		// A value that is not a PenCollection converts to an empty string when a string is
		// requested.
		if (pens == null && destType == typeof(string))
			return String.Empty;
		StringBuilder sb = new StringBuilder();
		// The loop stops before the last pen so commas only separate items; three pens give
		// "a,b,c". An empty collection yields an empty string.
		for (int i = 0; i < pens.Count - 1; i++)
		{
			sb.Append(IxvoTran.Drawing.GraphicObject.Serialize(pens[i]));
			sb.Append(",");
		}
		if (pens.Count > 0)
			sb.Append(IxvoTran.Drawing.GraphicObject.Serialize(pens[pens.Count - 1]));
		if (destType == typeof(string))
			return sb.ToString();
		if (destType == typeof(InstanceDescriptor))
		{
			// An empty collection is rebuilt by the parameterless constructor. Otherwise the
			// joined text from sb is passed to the string constructor, which splits it back on
			// commas.
			if (pens.Count == 0)
			{

			return new InstanceDescriptor(
				typeof(IxvoTran.Drawing.PenCollection).GetConstructor(
				Type.EmptyTypes), 
				null, 
				true);
			}
			else
			{
				return new InstanceDescriptor(
					typeof(IxvoTran.Drawing.PenCollection).GetConstructor(new Type[] { typeof(string) }), 
					new object[] { sb.ToString() }, 
					true);
			}
		}
		return base.ConvertTo(context, culture, value, destType);
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
	{
		if (srcType == typeof(string))
			return true;
		return base.CanConvertFrom(context, srcType);
	}

	public override object ConvertFrom(
		ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		if (value is string)
			return new IxvoTran.Drawing.PenCollection(value as string);
		return base.ConvertFrom(context, culture, value);
	}

	public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	public override PropertyDescriptorCollection GetProperties(
		ITypeDescriptorContext context, object value, Attribute[] attributes)
	{
		IxvoTran.Drawing.PenCollection pens = value as IxvoTran.Drawing.PenCollection;	

		PropertyDescriptor[] props = null;
		// When there are no pens, props stays null.
		if (pens.Count > 0)
		{
			props = new PropertyDescriptor[pens.Count];
			for (int k = 0; k < pens.Count; k++)
			{
				Pen pen = pens[k];
				props[k] = new PenPropertyDescriptor(k, typeof(IxvoTran.Drawing.PenCollection),
					"Pen #" + k.ToString(), typeof(Pen));
			}
		}

		return new PropertyDescriptorCollection(props);
	}

	protected class PenPropertyDescriptor : SimplePropertyDescriptor
	{
		private int index;

		public PenPropertyDescriptor(
			int index,
			Type componentType,
			string name,
			Type propertyType)
			: base(componentType, name, propertyType)
		{
			this.index = index;
		}

		public override object GetValue(object component)
		{
			if (component is IxvoTran.Drawing.PenCollection)
			{
				// An index that is now out of range returns null, for example when pens were
				// removed after the descriptors were created.
				if (index >= 0 && index < (component as IxvoTran.Drawing.PenCollection).Count)
					return (component as IxvoTran.Drawing.PenCollection)[index];
				else
					return null;
			}
			return null;
		}

		public override void SetValue(object component, object value)
		{
			if (component is IxvoTran.Drawing.PenCollection)
			{
				IxvoTran.Drawing.PenCollection pens = component as IxvoTran.Drawing.PenCollection;
				// Only a Pen with an in-range index is stored, through the indexer, which raises
				// PenChanged when the pen differs. OnValueChanged is raised in every case.
				if (value is IxvoTran.Drawing.Pen)
				{
					IxvoTran.Drawing.Pen pen = value as IxvoTran.Drawing.Pen;
					if (index >= 0 && index < pens.Count)
						pens[index] = pen;
				}
			}
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override bool DesignTimeOnly { get { return true; } }
		public override string Category { get { return "Presets"; } }
	}
}
