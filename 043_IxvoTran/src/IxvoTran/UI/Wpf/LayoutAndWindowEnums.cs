/*
 * Enums for layout direction and selection mode, plus combinable bit flags for anchor sides and
 * window buttons.
 */
using System;

namespace IxvoTran.UI.Wpf
{
	internal enum LayoutDirection
	{
		Horizontal = 0,
		Vertical = 1
	}
	public enum SelectionMode
	{
		Single = 0,
		Multiple = 1,
		Jagged = 2
	}
	[Flags]
	internal enum AnchorSides
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		Center = 0x100,
		None = 0
	}
	[Flags]
	internal enum WindowButtons
	{
		Minimize = 1,
		Maximize = 2,
		Close = 4,
		/// <summary>
		/// Sets the low four bits, so it covers all three named buttons.
		/// </summary>
		All = 0xF,
		None = 0
	}
}
