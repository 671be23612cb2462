using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Identifies the sides of a box whose borders a style renders.
	/// </summary>
	[Flags]
	public enum BorderSide
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		All = Left | Top | Right | Bottom
	}
}
