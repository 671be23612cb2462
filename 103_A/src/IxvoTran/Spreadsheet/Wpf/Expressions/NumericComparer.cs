using System;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf;
using SD = System.Diagnostics;
// Claim:
//--  Maintaining Floating Point Precision in the .NET Framework
//-  http://msdn2.microsoft.com/en-us/library/ms973852.aspx

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
/// <summary>
/// Static precision dependent methods for comparing and equality of reals.
/// </summary>
internal static class NumericComparer
{
	/// <summary>
	/// Tests a <see cref="Number"/> if it is equal zero.
	/// </summary>
	/// <param name="value">Argument value.</param>
	/// <returns>True if the argument is zero.</returns>
	public static bool IsZero(Number value)
	{
		// Values whose magnitude is below this threshold count as zero.
		return Math.Abs(value.Value) < 1.1102230246251567e-15;
	}
	/// <summary>
	/// Tests a floating point number if it is equal zero.
	/// </summary>
	/// <param name="value">Argument value.</param>
	/// <returns>True if the argument is zero.</returns>
	public static bool IsZero(double value)
	{
		return Math.Abs(value) < 1.1102230246251567e-15;
	}
	/// <summary>
	/// Tests if the mantissas of two floating point numbers are equal.
	/// </summary>
	/// <param name="x">Operand.</param>
	/// <param name="y">Operand.</param>
	/// <returns>True if the two numbers have the same mantissas.</returns>
	public static bool AreEquivalent(double x, double y)
	{
		// Exact equality is checked first, which covers equal infinities.
		if (x == y)
			return true;
		// Equal if they are close enough to each other
		var epsilon = (Math.Abs(x) + Math.Abs(y) + 10) * 1.1102230246251568e-16;
		var difference = x - y;
		return -epsilon < difference && epsilon > difference;
	}
	/// <summary>
	/// Tests if the first number is not equal and greater than the second number. 
	/// </summary>
	/// <param name="x">Operand.</param>
	/// <param name="y">Operand.</param>
	/// <returns>True if the first number is not equal and greater than the second one.</returns>
	public static bool AreNonEqualGreater(double x, double y)
	{
		// Strictly greater only when the values are also not within tolerance of each other.
		if (x > y)
			return !AreEquivalent(x, y);
		return false;
	}
	/// <summary>
	/// Tests if the first number is greater or equal than the second number.
	/// </summary>
	/// <param name="x">Operand.</param>
	/// <param name="y">Operand.</param>
	/// <returns>True if the first number is greater or equal than the second number.</returns>
	public static bool AreNonEqualGreaterOrEqual(double x, double y)
	{
		// Values at or below y count only if they are within tolerance of it. Anything above y
		// passes.
		if (x <= y)
			return AreEquivalent(x, y);
		return true;
	}
	/// <summary>
	/// Tests if the first number is not equal and less than the second number. 
	/// </summary>
	/// <param name="x">Operand.</param>
	/// <param name="y">Operand.</param>
	/// <returns>True if the first number is not equal and less than the second one.</returns>
	public static bool AreNonEqualLess(double x, double y)
	{
		if (x < y)
			return !AreEquivalent(x, y);
		return false;
	}
    /// <summary>
    /// Tests if the first number is less or equal than the second number.
    /// </summary>
	/// <param name="x">Operand.</param>
	/// <param name="y">Operand.</param>
	/// <returns>True if the first number is less or equal than the second number.</returns>
	public static bool AreNonEqualLessOrEqual(double x, double y)
	{
		// Values at or above y count only if they are within tolerance of it. Anything below y
		// passes.
		if (x >= y)
			return AreEquivalent(x, y);
		return true;
	}
}
}
