using System;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies to which sides of a group master an item is anchored.
	/// </summary>
	[Flags]
	public enum GroupAnchorStyles
	{
		/// <summary>
		/// No member is 0, so default is an unnamed empty set; Left | Right equals 5.
		/// </summary>
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8
	}
}
