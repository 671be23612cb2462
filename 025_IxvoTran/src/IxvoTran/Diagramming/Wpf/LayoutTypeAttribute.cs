/*
 * Enum-only attribute, one per enum and not inherited, that stores the name given to its
 * constructor and returns it from Name.
 */
using System;
using System.Runtime.CompilerServices;

namespace IxvoTran.Diagramming.Wpf
{
	#region LayoutTypeAttribute

	[AttributeUsage(AttributeTargets.Enum, Inherited=false, AllowMultiple=false)]
	internal sealed class LayoutTypeAttribute : Attribute
	{
		private string name;

		public LayoutTypeAttribute(string name)
		{
			this.name = name;
		}
	
		public string Name
		{
			get { return name; }
		}
	}

	#endregion
}
