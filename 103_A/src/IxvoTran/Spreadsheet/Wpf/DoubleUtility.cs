/*
 * Applies a comparison operator to a number and up to two optional bounds, for numeric
 * conditional-format rules. Between and NotBetween need both bounds and include them: with bounds
 * 1 and 10, both 1 and 10 count as between.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal static class DoubleUtility
	{
		public static bool Compare(double current, ComparisonOperator op, double? val0, double? val1)
		{
			switch (op)
			{
				case ComparisonOperator.Between:
					return val0 == null || val1 == null ? false : val0.Value <= current && current <= val1.Value;
				case ComparisonOperator.NotBetween:
					return val0 == null || val1 == null ? false : !(val0.Value <= current && current <= val1.Value);
				case ComparisonOperator.Equal:
					// Equality allows a difference below Precision.Tolerance. A missing operand
					// makes Equal false and NotEqual true.
					return val0 == null ? false : Math.Abs(current - val0.Value) < Precision.Tolerance;
				case ComparisonOperator.NotEqual:
					return val0 == null ? true : Math.Abs(current - val0.Value) >= Precision.Tolerance;
				case ComparisonOperator.LessThan:
					return val0 == null ? false : current < val0.Value;
				case ComparisonOperator.LessThanOrEqual:
					return val0 == null ? false : current <= val0.Value;
				case ComparisonOperator.GreaterThan:
					return val0 == null ? false : current > val0.Value;
				case ComparisonOperator.GreaterThanOrEqual:
					return val0 == null ? false : current >= val0.Value;
				default:
					return false;
			}
		}
	}
}
