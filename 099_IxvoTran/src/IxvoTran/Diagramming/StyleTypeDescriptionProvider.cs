/*
 * Wraps the provider already registered for Style when this object is built. It returns a
 * StyleTypeDescriptor around that provider's descriptor, so TypeDescriptor consumers see Style
 * properties through StylePropertyDescriptor.
 */
using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	internal class StyleTypeDescriptionProvider: TypeDescriptionProvider
	{
		public StyleTypeDescriptionProvider () : this(TypeDescriptor.GetProvider(typeof(Style)))
		{
		}
		
		public StyleTypeDescriptionProvider (TypeDescriptionProvider parent) : base(parent)
		{
		}
		
		public override ICustomTypeDescriptor GetTypeDescriptor (Type objectType, object instance)
		{
			return new StyleTypeDescriptor(base.GetTypeDescriptor(objectType, instance), instance);
		}
	}
}
