/*
 * Compares numbers against one or two optional limits, and texts against one parameter under a
 * given culture, for each comparison operator. ConditionalFormat.Check picks the numeric or text
 * path and calls into it. Operators that make no sense for a path fall to the default branch and
 * yield false.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Provides methods for comparison of texts and numbers.
	/// </summary>
	internal static class Comparison
	{
		/// <summary>
		/// A missing limit makes most operators false. NotEqual is the exception: a missing limit
		/// counts as unequal to every number.
		/// </summary>
		public static bool CompareNumbers(
			double number, ComparisonOperator op,
			double? first, double? second
			)
		{
			switch (op)
			{
				// Both ends are inclusive: with limits 1 and 5, both 1 and 5 match. If first is
				// greater than second, no number matches.
				case ComparisonOperator.Between:
					if (first == null || second == null)
						return false;

					return first.Value <= number && number <= second.Value;

				case ComparisonOperator.NotBetween:
					if (first == null || second == null)
						return false;

					// Exact complement of Between, so the limits themselves never satisfy
					// NotBetween.
					return !(first.Value <= number) || !(number <= second.Value);

				case ComparisonOperator.Equal:
					if (first == null)
						return false;

					// some arthmetics is not very accurate,
					// so we compare with 'epsilon'
					return Math.Abs(number - first.Value) < NumberUtilities.Epsilon;

				case ComparisonOperator.NotEqual:
					if (first == null)
						return true;

					// some arthmetics is not very accurate,
					// so we compare with 'epsilon'
					return Math.Abs(number - first.Value) >= NumberUtilities.Epsilon;

				case ComparisonOperator.LessThan:
					if (first == null)
						return false;

					return number < first.Value;

				case ComparisonOperator.LessThanOrEqual:
					if (first == null)
						return false;

					return number <= first.Value;

				case ComparisonOperator.GreaterThan:
					if (first == null)
						return false;

					return number > first.Value;

				case ComparisonOperator.GreaterThanOrEqual:
					if (first == null)
						return false;

					return number >= first.Value;

				default:
					return false;
			}
		}

		/// <summary>
		/// Case-sensitive form of the overload below.
		/// </summary>
		public static bool CompareTexts(CultureInfo locale, string text, ComparisonOperator op, string param)
		{
			return CompareTexts(locale, text, op, param, false);
		}

		public static bool CompareTexts(CultureInfo locale, string text, ComparisonOperator op, string param, bool ignoreCase)
		{
			// Equal and NotEqual use this culture-aware comparer, which also accepts nulls: two
			// null strings compare equal.
			StringComparer stringComparer = StringComparer.Create(locale, ignoreCase);

			switch (op)
			{
				case ComparisonOperator.Equal:
					return stringComparer.Compare(text, param) == 0;

				case ComparisonOperator.NotEqual:
					return stringComparer.Compare(text, param) != 0;

				case ComparisonOperator.Contain:
					// A null text or parameter counts as containing nothing, so Contain yields
					// false here and NotContain yields true.
					if (text == null || param == null)
						return false;
					// An empty parameter is found at position 0, so every non-null text contains
					// it.
					return locale.CompareInfo.IndexOf(text, param, ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None) != -1;

				case ComparisonOperator.NotContain:
					if (text == null || param == null)
						return true;
					return locale.CompareInfo.IndexOf(text, param, ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None) == -1;

				default:
					return false;
			}
		}
	}
}
