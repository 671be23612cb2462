// Stand-in for Visual Studio's WPF designer host (not served): the editing model of an element
// placed in the designer, here a plain wrapper of the object whose properties it sets.
using System;
using System.Reflection;

namespace Microsoft.Windows.Design.Model
{
	public class ModelItem
	{
		public ModelItem(object instance)
		{
			Instance = instance;
			Properties = new ModelPropertyCollection(this);
		}

		public object Instance { get; private set; }

		public Type ItemType
		{
			get { return Instance.GetType(); }
		}

		public ModelPropertyCollection Properties { get; private set; }

		public bool IsItemOfType(Type type)
		{
			return type.IsAssignableFrom(ItemType);
		}
	}

	public class ModelPropertyCollection
	{
		readonly ModelItem item;

		internal ModelPropertyCollection(ModelItem item)
		{
			this.item = item;
		}

		public ModelProperty this[string name]
		{
			get
			{
				PropertyInfo property = item.ItemType.GetProperty(name);
				if (property == null)
					throw new ArgumentException(item.ItemType + " has no property " + name, "name");
				return new ModelProperty(item, property);
			}
		}
	}

	public class ModelProperty
	{
		readonly ModelItem parent;
		readonly PropertyInfo property;

		internal ModelProperty(ModelItem parent, PropertyInfo property)
		{
			this.parent = parent;
			this.property = property;
		}

		public ModelItem SetValue(object value)
		{
			property.SetValue(parent.Instance, value, null);
			return value == null ? null : new ModelItem(value);
		}
	}
}
