using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Represents a CLR property.
	/// </summary>
	internal class GeneralPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Stays the type given to the constructor even when a subclass instance is passed to
		/// GetValue or SetValue.
		/// </summary>
		private Type _componentType;
		/// <summary>
		/// Null when neither a public nor a non-public instance property matches; then values go
		/// through IVirtualPropertyProvider by name.
		/// </summary>
		private PropertyInfo _info;

		/// <summary>
		/// Initializes a new instance of the GeneralPropertyDescriptor class.
		/// </summary>
		/// <param name="componentType" type="Type">
		///		The type of the component.
		///	</param>
		/// <param name="propertyName" type="string">
		///		The name of the property.
		///	</param>
		public GeneralPropertyDescriptor(Type componentType, string propertyName)
			: base(propertyName, null)
		{
			_componentType = componentType;
			// Tries public properties first, so a public property wins over a non-public one with
			// the same name.
			_info = _componentType.GetProperty(propertyName);

			if (_info == null)
			{
				_info = _componentType.GetProperty(propertyName,
					BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
			}

			// A missing property is accepted only if the type declares IVirtualPropertyProvider;
			// the name is then resolved at call time.
			if (_info == null)
			{
				if (componentType.GetInterface("IVirtualPropertyProvider",false) == null)
					throw new Exception("No such property: " + propertyName);
			}
		}

		/// <summary>
		/// When overridden in a derived class, returns whether resetting an object changes its value.
		/// </summary>
		/// <returns>
		/// true if resetting the component changes its value; otherwise, false.
		/// </returns>
		/// <param name="component">The component to test for reset capability.</param>
		public override bool CanResetValue(object component)
		{
			// Reset is never offered, matching the empty ResetValue.
			return false;
		}

		/// <summary>
		/// When overridden in a derived class, gets the current value of the property on a component.
		/// </summary>
		/// <returns>
		/// The value of a property for a given component.
		/// </returns>
		/// <param name="component">The component with the property for which to retrieve the value.</param>
		public override object GetValue(object component)
		{
			if (component == null)
				throw new ArgumentNullException();

			if (_info != null)
				return _info.GetValue(component, null);

			// Reached only for virtual properties; the constructor ensured the component type
			// implements IVirtualPropertyProvider.
			return (component as IVirtualPropertyProvider).GetValue(this.Name);
		}

		/// <summary>
		/// When overridden in a derived class, resets the value for this property of the component to the default value.
		/// </summary>
		/// <param name="component">The component with the property value that is to be reset to the default value.</param>
		public override void ResetValue(object component)
		{
		}

		/// <summary>
		/// When overridden in a derived class, sets the value of the component to a different value.
		/// </summary>
		/// <param name="component">The component with the property value that is to be set.</param>
		/// <param name="value">The new value.</param>
		public override void SetValue(object component, object value)
		{
			if (component == null)
				throw new ArgumentNullException();

			if (_info != null)
			{
				_info.SetValue(component, value, null);
			}
			else
				(component as IVirtualPropertyProvider).SetValue(this.Name, value);
		}

		/// <summary>
		/// When overridden in a derived class, determines a value indicating whether the value of this property needs to be persisted.
		/// </summary>
		/// <returns>
		/// true if the property should be persisted; otherwise, false.
		/// </returns>
		/// <param name="component">The component with the property to be examined for persistence.</param>
		public override bool ShouldSerializeValue(object component)
		{
			// Values are never reported for persistence, so designers do not serialize them
			// through this descriptor.
			return false;
		}

		/// <summary>
		/// When overridden in a derived class, gets the type of the component this property is bound to.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Type"/> that represents the type of component this property is bound to. When the <see cref="M:System.ComponentModel.PropertyDescriptor.GetValue(System.Object)"/> or <see cref="M:System.ComponentModel.PropertyDescriptor.SetValue(System.Object,System.Object)"/> methods are invoked, the object specified might be an instance of this type.
		/// </returns>
		public override Type ComponentType
		{
			get
			{
				return _componentType;
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether this property is read-only.
		/// </summary>
		/// <returns>
		/// true if the property is read-only; otherwise, false.
		/// </returns>
		public override bool IsReadOnly
		{
			get
			{
				if (_info != null)
					return !_info.CanWrite;

				// Virtual properties are always treated as writable.
				return false;
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets the type of the property.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Type"/> that represents the type of the property.
		/// </returns>
		public override Type PropertyType
		{
			get
			{
				if (_info != null)
					return _info.PropertyType;

				// Virtual properties have no static type, so object is reported.
				return typeof(object);
			}
		}
	}
}
