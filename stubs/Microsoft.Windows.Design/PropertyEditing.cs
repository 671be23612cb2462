// Stand-in for Visual Studio's WPF designer host (not served): the property editing attributes.
// NewItemTypesAttribute lists the item types that a collection or property editor offers to add.
using System;

namespace Microsoft.Windows.Design.PropertyEditing
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
	public sealed class NewItemTypesAttribute : Attribute
	{
		public NewItemTypesAttribute(params Type[] types)
		{
			Types = types;
		}

		public Type[] Types { get; private set; }
	}
}
