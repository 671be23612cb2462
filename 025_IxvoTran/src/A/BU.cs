using System;

namespace A
{
	/// <summary>
	/// Marks a type's access, as IxvoTran.AccessAttribute does for the named files.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class BU : Attribute
	{
		public BU(RU access)
		{
		}
	}
}
