using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base class of the item and diagram styles (Styles.cs). A style holds a table of named
	/// settings; a setting that was never assigned holds no value, so an item that uses the style
	/// falls back to the next style of its theme hierarchy. Written from its callers (Styles,
	/// Theme, StylePropertyDescriptor).
	/// </summary>
	public class Style
	{
		/// <summary>
		/// Maps the class id of each registered style class to the name its type has in saved
		/// files; the XML and JSON persist contexts read it through Theme.
		/// </summary>
		internal static Dictionary<string, string> TypeMap
		{
			get { return typeMap; }
		}

		private static Dictionary<string, string> typeMap = new Dictionary<string, string>();

		private PropertyTable properties;

		/// <summary>
		/// Initializes a new instance of the Style class.
		/// </summary>
		public Style()
		{
			properties = new PropertyTable();
		}

		/// <summary>
		/// Raised when a setting of this style gets or loses a value.
		/// </summary>
		public event EventHandler<StylePropertyChangedEventArgs> PropertyChanged;

		/// <summary>
		/// Declares a setting. The returned key is what GetValue and SetValue take.
		/// </summary>
		protected object RegisterProperty(string name)
		{
			return properties.DeclareWithHandler(name, OnPropertyChanged);
		}

		/// <summary>
		/// Returns the value of a setting declared by RegisterProperty, or null while it holds none.
		/// </summary>
		protected object GetValue(object property)
		{
			return properties.GetValue((IProperty)property);
		}

		/// <summary>
		/// Assigns a setting declared by RegisterProperty.
		/// </summary>
		protected void SetValue(object property, object value)
		{
			properties.SetValue((IProperty)property, value);
		}

		/// <summary>
		/// Returns the setting with the specified name, or null when the style declares none.
		/// </summary>
		internal IProperty GetProperty(string name)
		{
			return properties.Find(name);
		}

		/// <summary>
		/// Returns every setting the style declares.
		/// </summary>
		internal IEnumerable<IProperty> GetProperties()
		{
			return properties.GetAll();
		}

		private void OnPropertyChanged(object sender, PropertyChangeArgs e)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new StylePropertyChangedEventArgs(e.Property.Name, e.OldValue, e.NewValue));
		}
	}
}
