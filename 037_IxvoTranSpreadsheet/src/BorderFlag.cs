using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The borders of a cell or range: the four sides and the two diagonals (Down runs from the
	/// top-left to the bottom-right corner, Up from the bottom-left to the top-right).
	/// </summary>
	[Flags]
	public enum BorderFlag
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		Down = 16,
		Up = 32,
		DiagonalDown = Down,
		DiagonalUp = Up,
		Diagonal = Down | Up,
		Outline = Left | Top | Right | Bottom,
		All = Outline | Diagonal
	}
}
