/*
 * Applies a comparison operator to two strings using the collation of the given culture,
 * optionally ignoring case. Equal and NotEqual compare whole strings, Contain and NotContain
 * search for the operand inside the current text, and any other operator gives false.
 */
using System;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal static class StringUtility
	{
		public static bool Compare(CultureInfo culture, string current, ComparisonOperator op, string operand)
		{
			// This overload compares with case sensitivity.
			return Compare(culture, current, op, operand, false);
		}

		public static bool Compare(CultureInfo culture, string current, ComparisonOperator op, string operand, bool ignoreCase)
		{
			var sc = StringComparer.Create(culture, ignoreCase);
			switch (op)
			{
				case ComparisonOperator.Equal:
					return 0 == sc.Compare(current, operand);
				case ComparisonOperator.NotEqual:
					return 0 != sc.Compare(current, operand);
				case ComparisonOperator.Contain:
					// A null on either side never counts as containing, so Contain is false here
					// and NotContain below is true.
					if (current == null || operand == null)
						return false;
					return -1 != culture.CompareInfo.IndexOf(current, operand, ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None);
				case ComparisonOperator.NotContain:
					if (current == null || operand == null)
						return true;
					return -1 == culture.CompareInfo.IndexOf(current, operand, ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None);
				default:
					return false;
			}
		}
	}
}
