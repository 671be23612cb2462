/*
 * Replaces every property descriptor from the parent with a StylePropertyDescriptor that keeps its
 * name, component type and property type. Each wrapper also gets RefreshProperties.All, so
 * changing one value makes a property grid query all properties again.
 */
using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	internal class StyleTypeDescriptor: CustomTypeDescriptor
	{
		public StyleTypeDescriptor (ICustomTypeDescriptor parent, object instance) : base(parent)
		{
			this.instance = instance;
		}
		
		public override PropertyDescriptorCollection GetProperties (Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = base.GetProperties(attributes);
			PropertyDescriptor[] result = new PropertyDescriptor[properties.Count];
			for (int i = 0; i < properties.Count; i++)
				result[i] = new StylePropertyDescriptor(properties[i], new Attribute[] { new RefreshPropertiesAttribute(RefreshProperties.All) }, properties[i].ComponentType, properties[i].PropertyType);
			return new PropertyDescriptorCollection(result);
		}
		private object instance;
	}
}
