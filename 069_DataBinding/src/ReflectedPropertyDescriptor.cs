/*
 * Exposes one named property of a type as a PropertyDescriptor, looking for a public property
 * first and then a non-public instance one. When neither exists and the type implements an
 * interface named IVirtualPropertyProvider, reads and writes go by name to that interface's
 * GetValue and SetValue.
 */
using System;
using System.ComponentModel;
using System.Reflection;

internal class ReflectedPropertyDescriptor : PropertyDescriptor
{
	public ReflectedPropertyDescriptor(Type parentType, string name)
		: base(name, null)
	{
		this.parentType = parentType;
		this.propInfo = parentType.GetProperty(name);
		if (propInfo == null)
			propInfo = parentType.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
		if (propInfo == null)
		{
			// The interface is matched by its simple name, case-sensitively; a type with neither
			// the property nor the interface throws here.
			if (parentType.GetInterface("IVirtualPropertyProvider", false) == null)
				throw new Exception("Property does not exist: " + name);
		}
	}

	public override bool CanResetValue(object component)
	{
		return false;
	}

	public override Type ComponentType
	{
		get
		{
			return parentType;
		}
	}

	public override object GetValue(object component)
	{
		if (component == null)
			throw new ArgumentNullException();

		if (propInfo != null)
			return propInfo.GetValue(component, null);
		// A component that does not implement the interface yields null from the cast, so this
		// call throws.
		return (component as IxvoTran.DataBinding.IVirtualPropertyProvider).GetValue(this.Name);
	}

	public override bool IsReadOnly
	{
		get 
		{
			// Properties served through the interface always count as writable.
			return propInfo != null && !propInfo.CanWrite;
		}
	}

	public override Type PropertyType
	{
		get
		{
			if (propInfo != null)
				return propInfo.PropertyType;
			return typeof(object);
		}
	}

	public override void ResetValue(object component)
	{
	}

	public override void SetValue(object component, object value)
	{
		if (component == null)
			throw new ArgumentNullException();

		if (propInfo != null)
			propInfo.SetValue(component, value, null);
		else
			(component as IxvoTran.DataBinding.IVirtualPropertyProvider).SetValue(this.Name, value);
	}

	public override bool ShouldSerializeValue(object component)
	{
		return false;
	}

	private PropertyInfo propInfo;
	private Type parentType;
}
