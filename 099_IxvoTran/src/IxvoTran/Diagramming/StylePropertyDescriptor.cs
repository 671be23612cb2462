/*
 * Property-grid descriptor that reads and writes a named property on a Style through
 * Style.GetProperty rather than reflection. A property with no explicit value reads as null, and
 * assigning null resets it. List values are reset by clearing them in place. They count as
 * serializable only when non-empty, so unset values and empty lists are left out.
 */
#nullable disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	internal class StylePropertyDescriptor: PropertyDescriptor
	{
		public StylePropertyDescriptor (MemberDescriptor descriptor, Attribute[] attributes, System.Type componentType, System.Type propertyType) : base(descriptor, attributes)
		{
			this.componentType = componentType;
			this.propertyType = propertyType;
		}
		
		public override object GetValue (object component)
		{
			Style style = component as Style;
			if (style == null)
				return null;
			IProperty property = style.GetProperty(Name);
			if (property == null)
				return null;
			// Only an explicit value is reported. The property's default is never returned here.
			if (!property.HasValue)
				return null;
			return property.GetValue();
		}
		
		public override void SetValue (object component, object value)
		{
			// Null is turned into a reset, so null can never be stored through this descriptor.
			if (value == null)
			{
				ResetValue(component);
				return;
			}
			Style style = component as Style;
			if (style == null)
				return;
			IProperty property = style.GetProperty(Name);
			if (property == null)
				return;
			property.SetValue(value);
		}
		
		/// <summary>
		/// Reset is offered exactly when there is something to serialize: an explicit value that is
		/// not an empty list.
		/// </summary>
		public override bool CanResetValue (object component)
		{
			return ShouldSerializeValue(component);
		}
		
		public override void ResetValue (object component)
		{
			Style style = component as Style;
			if (style == null)
				return;
			IProperty property = style.GetProperty(Name);
			if (property == null)
				return;
			if (!property.HasValue)
				return;
			// A list is cleared in place, so the same list instance stays assigned and still has a
			// value. Any other value goes back to unset.
			System.Collections.IList list = property.GetValue() as System.Collections.IList;
			if (list != null)
				list.Clear();
			else
				property.Unset();
		}
		
		public override bool ShouldSerializeValue (object component)
		{
			Style style = component as Style;
			if (style == null)
				return false;
			IProperty property = style.GetProperty(Name);
			if (property == null)
				return false;
			if (!property.HasValue)
				return false;
			System.Collections.IList list = property.GetValue() as System.Collections.IList;
			return list == null || list.Count > 0;
		}
		
		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		
		public override AttributeCollection Attributes
		{
			get
			{
				AttributeCollection attributes = base.Attributes;
				// Only IList<NodeEffect> properties get DesignerSerializationVisibility.Hidden
				// appended, which tells the designer serializer to skip them. All other property
				// types keep their base attributes unchanged.
				if (PropertyType != typeof(IList<NodeEffect>))
					return attributes;
				List<Attribute> list = new List<Attribute>();
				foreach (Attribute attribute in attributes)
					list.Add(attribute);
				list.Add(new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));
				return new AttributeCollection(list.ToArray());
			}
		}
		
		public override System.Type ComponentType
		{
			get
			{
				return componentType;
			}
		}
		
		public override System.Type PropertyType
		{
			get
			{
				return propertyType;
			}
		}
		private System.Type componentType;
		private System.Type propertyType;
	}
}
