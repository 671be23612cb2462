/*
 * Evaluates conditional-format operators, comparing a number against one or two numeric bounds, or
 * a text against a parameter string using the rules of a given culture.
 */
using System;
using System.Globalization;

namespace IxvoTran.Spreadsheet
{
    static class Comparison
    {
        /// <summary>
        /// The one-bound operators, LessThan, LessThanOrEqual, GreaterThan and GreaterThanOrEqual,
        /// read first. A missing bound gives false, except for NotEqual, which gives true.
        /// </summary>
        public static bool CompareNumbers(double number, ComparisonOperator op, double? first, double? second)
        {
            switch (op)
            {
                case ComparisonOperator.Between:
                    if (first == null || second == null)
                        return false;
                    // Both ends are inclusive: with bounds 1 and 5, the number 5 matches. The
                    // bounds are not reordered, so first 10 and second 1 match no number.
                    return first <= number && number <= second;

                case ComparisonOperator.NotBetween:
                    if (first == null || second == null)
                        return false;
                    // With both bounds present, this is exactly the negation of Between: with
                    // bounds 1 and 5, the numbers 0 and 6 match, but 5 does not.
                    return !(first <= number) || !(number <= second);

                case ComparisonOperator.Equal: 
                    if (first == null)
                        return false;
                                            
                    // Values count as equal when they differ by less than NumberUtilities.Epsilon,
                    // so small floating-point errors still match.
                    return Math.Abs(number - first.Value) < NumberUtilities.Epsilon;

                case ComparisonOperator.NotEqual: 
                    if (first == null)
                        return true;

                    // The exact complement of Equal, using the same tolerance.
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

                // Text-only operators such as Contain and NotContain never match a number.
                default: return false;
            }
        }

        public static bool CompareTexts(CultureInfo locale, string text, ComparisonOperator op, string param)
        {
            // Comparison in this overload is case-sensitive.
            return CompareTexts(locale, text, op, param, false);
        }

        public static bool CompareTexts(CultureInfo locale, string text, ComparisonOperator op, string param, bool ignoreCase)
        {
            // Equal and NotEqual go through this culture-aware comparer, which treats two nulls as
            // equal and sorts null before any string. Contain and NotContain instead search with
            // the culture's CompareInfo.
            StringComparer comparer = StringComparer.Create(locale, ignoreCase);

            switch (op)
            {
                case ComparisonOperator.Equal:
                    return comparer.Compare(text, param) == 0;

                case ComparisonOperator.NotEqual:
                    return comparer.Compare(text, param) != 0;

                case ComparisonOperator.Contain:
                    // A null on either side is never contained. An empty parameter is found at
                    // index 0, so every non-null text contains it.
                    if (text == null || param == null)
                        return false;
                    return locale.CompareInfo.IndexOf(text, param, ignoreCase ? CompareOptions.IgnoreCase : 0) != -1;

                case ComparisonOperator.NotContain:
                    // Null input gives true here, so NotContain is always the exact negation of
                    // Contain.
                    if (text == null || param == null)
                        return true;
                    return locale.CompareInfo.IndexOf(text, param, ignoreCase ? CompareOptions.IgnoreCase : 0) == -1;

                default: return false;
            }
        }
    }
}
