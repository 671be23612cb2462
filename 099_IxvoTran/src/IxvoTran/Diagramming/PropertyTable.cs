/*
 * Keeps named properties in a dictionary keyed by name, and every entry is a StyleProperty created
 * through DeclareCore. Each IProperty overload checks for null and then forwards only the Name, so
 * any property with a matching name acts on this table's entry. Reads are lenient and return null
 * or false for unknown names. SetValue and Unset throw InvalidOperationException when the name is
 * not declared.
 */
#nullable disable
using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	internal class PropertyTable
	{
		public PropertyTable ()
		{
			properties = new Dictionary<string, IProperty>();
		}
		
		public IProperty Declare (string name)
		{
			return DeclareCore(name, null, null);
		}
		
		public IProperty DeclareWithValue (string name, object defaultValue)
		{
			return DeclareCore(name, defaultValue, null);
		}
		
		public IProperty DeclareWithHandler (string name, ItemChangedHandler handler)
		{
			return DeclareCore(name, null, handler);
		}
		
		/// <summary>
		/// Each name can be declared only once, and a repeated name throws instead of replacing the
		/// entry. Keys use the dictionary's default string comparison, so "Color" and "color" are
		/// separate properties.
		/// </summary>
		public IProperty DeclareCore (string name, object defaultValue, ItemChangedHandler handler)
		{
			if (properties.ContainsKey (name))
				throw new InvalidOperationException (StringDecoder.Lookup (53400));
			StyleProperty property = new StyleProperty(name, handler, defaultValue);
			properties.Add (name, property);
			return property;
		}
		
		public IProperty Find (string name)
		{
			IProperty property = null;
			if (!properties.TryGetValue (name, out property))
				return null;
			return property;
		}
		
		public IEnumerable<IProperty> GetAll ()
		{
			return properties.Values;
		}
		
		public object GetValue (IProperty property)
		{
			if (property == null)
				throw new ArgumentNullException (StringDecoder.Lookup (53368));
			return GetValue(property.Name);
		}
		
		public object GetValue (string name)
		{
			IProperty property = Find(name);
			if (property == null)
				return null;
			// An entry that is not a StyleProperty reads as null, the same as a missing name. A
			// declared but unset StyleProperty returns its default value here, not null.
			StyleProperty styleProperty = property as StyleProperty;
			if (styleProperty == null)
				return null;
			return styleProperty.Value;
		}
		
		public void SetValue (IProperty property, object value)
		{
			if (property == null)
				throw new ArgumentNullException (StringDecoder.Lookup (53346));
			SetValue(property.Name, value);
		}
		
		/// <summary>
		/// Unlike GetValue, writing to an undeclared name throws, so properties must be declared
		/// before any value is set.
		/// </summary>
		public void SetValue (string name, object value)
		{
			IProperty property = Find(name);
			if (property == null)
				throw new InvalidOperationException (string.Format (StringDecoder.Lookup (53748), name));
			StyleProperty styleProperty = property as StyleProperty;
			if (styleProperty == null)
				throw new InvalidOperationException (string.Format (StringDecoder.Lookup (53748), name));
			styleProperty.Value = value;
		}
		
		public void Unset (IProperty property)
		{
			if (property == null)
				throw new ArgumentNullException (StringDecoder.Lookup (53517));
			Unset(property.Name);
		}
		
		public void Unset (string name)
		{
			IProperty property = Find(name);
			if (property == null)
				throw new InvalidOperationException (string.Format (StringDecoder.Lookup (54317), name));
			// This goes through IProperty, so it resets any declared entry, not only a
			// StyleProperty.
			property.Unset();
		}
		
		public bool HasValue (IProperty property)
		{
			if (property == null)
				throw new ArgumentNullException (StringDecoder.Lookup (54279));
			return HasValue(property.Name);
		}
		
		/// <summary>
		/// An unknown name reports false instead of throwing, matching the lenient reads.
		/// </summary>
		public bool HasValue (string name)
		{
			IProperty property = Find(name);
			if (property == null)
				return false;
			return property.HasValue;
		}
		private Dictionary<string, IProperty> properties;
	}
}
