/*
 * Converts a BrushCollection to and from text, and to an InstanceDescriptor for designer code
 * generation, and shows each brush as its own editable property. ConvertTo joins the serialized
 * brushes with ", " and uses that one string in two ways: as the text result, and as the argument
 * to the collection's string constructor. ConvertFrom passes text to that same constructor.
 * GetProperties makes one descriptor per index, and each descriptor reads and writes the element
 * at its index.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using IxvoTran.Drawing;

/// <summary>
/// TypeConverter derived class which provides specific conversion methods from
/// and to strings for the BrushCollection type.
/// </summary>
class BrushCollectionConverter : TypeConverter
{
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
			return true;

		if (destinationType == typeof(string))
			return true;

		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		// Serialization runs before the destination type is checked, so a null value is handed
		// to the base conversion first.
		BrushCollection brushes = value as BrushCollection;
		if (brushes == null)
			return base.ConvertTo(context, culture, value, destinationType);

		StringBuilder res = new StringBuilder();
		// The loop stops before the last element so separators fall only between items; three
		// brushes give "A, B, C" with no trailing ", ".
		for(int i = 0; i < brushes.Count - 1; i++) {
			res.Append(GraphicObject.Serialize(brushes[i]));
			res.Append(", ");
		}
		if (brushes.Count > 0)
			res.Append(GraphicObject.Serialize(brushes[brushes.Count - 1]));

		if (destinationType == typeof(string))
			return res.ToString();
		else if (destinationType == typeof(InstanceDescriptor))
		{
			// An empty collection is rebuilt with the parameterless constructor. Otherwise the
			// joined string goes to the string constructor, the same path ConvertFrom uses. The
			// final true marks the descriptor as complete.
			if (brushes.Count == 0)
				return new InstanceDescriptor(typeof(BrushCollection).GetConstructor(Type.EmptyTypes), null, true);
			else
				return new InstanceDescriptor(typeof(BrushCollection).GetConstructor(new Type[1] {typeof(string)}),
					new object[] { res.ToString() }, true);
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		if (sourceType == typeof(string))
			return true;
		return base.CanConvertFrom(context, sourceType);
	}
	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		if (value is string)
			return new BrushCollection(value as string);
		return base.ConvertFrom(context, culture, value);
	}

	public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
		object value, Attribute[] attributes)
	{
		BrushCollection brushes = value as BrushCollection;

		PropertyDescriptor[] items = null;
		// With no brushes, items stays null and is passed as is to the collection constructor.
		if (brushes.Count > 0)
		{
			items = new PropertyDescriptor[brushes.Count];
			for (int i = 0; i < brushes.Count; ++i)
			{
				Brush brush = brushes[i];
				// A descriptor keeps only its index, not the brush, and shows up as "Brush 0",
				// "Brush 1" and so on.
				items[i] = new BrushItemPropertyDescriptor(i, typeof(BrushCollection), "Brush " + i.ToString(),
					typeof(Brush));
			}
		}

		return new PropertyDescriptorCollection(items);
	}

	protected class BrushItemPropertyDescriptor : TypeConverter.SimplePropertyDescriptor
	{
		private int _index;

		public BrushItemPropertyDescriptor(int index, Type type, string name, Type propertyType)
			: base(type, name, propertyType)
		{
			_index = index;
		}

		public override object GetValue(object component)
		{
			BrushCollection b = component as BrushCollection;
			if (b != null)
			{
				// The index is checked against the current Count because the collection may have
				// shrunk since the descriptor was made; out of range yields null.
				if (_index >= 0 && _index < b.Count)
					return (component as BrushCollection)[_index];
			}
			return null;
		}

		public override void SetValue(object component, object value)
		{
			BrushCollection b = component as BrushCollection;
			Brush v = value as Brush;
			if (b != null)
			{
				if (v != null)
				{
					if (_index >= 0 && _index < b.Count)
						b[_index] = v;
				}
				else 
				{
					// A null value resets the slot to a clone of DefaultBrush when one exists, so
					// the slot does not hold the default object itself.
					if (b.DefaultBrush != null)
						b[_index] = b.DefaultBrush.Clone() as Brush;
					else
						b[_index] = null;
				}
			}
			// The change notification is raised even when nothing was assigned, such as for a
			// non-BrushCollection component.
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		/// <summary>
		/// These entries are marked design-time only and grouped under "Collection".
		/// </summary>
		public override bool DesignTimeOnly { get { return true; }}
		public override string Category { get { return "Collection"; }}
	}
}
