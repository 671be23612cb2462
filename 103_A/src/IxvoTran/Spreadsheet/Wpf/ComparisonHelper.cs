/*
 * Evaluates a comparison operator against numbers or strings and returns a bool for each operator
 * the method handles, and false for any other. The numeric overload reads its bounds from minValue
 * and maxValue and decides per operator what a missing bound means. The string overloads compare
 * with the given culture, and the four-argument form passes ignoreCase as false.
 */
using System;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal static class ComparisonHelper
    {
        /// <summary>
        /// For a range, minValue is the lower bound and maxValue the upper. The single-operand
        /// tests, less-than and greater-than alike, use minValue.
        /// </summary>
        public static bool Compare(
           double number,
           ComparisonOperator op,
           double? minValue,
           double? maxValue)
        {
            switch (op)
            {
                // Both bounds are inclusive: the number 5 with bounds 1 and 5 gives true.
                case ComparisonOperator.Between:

                    if (minValue == null ||
                        maxValue == null)
                    {
                        return false;
                    }

                    if (number < minValue.Value)
                        return false;

                    if (number > maxValue.Value)
                        return false;

                    return true;

                case ComparisonOperator.NotBetween:

                    // As with Between, a missing bound returns false, so NotBetween is not simply
                    // the negation of Between.
                    if (minValue == null ||
                        maxValue == null)
                    {
                        return false;
                    }

                    if (number < minValue.Value)
                        return true;

                    if (number > maxValue.Value)
                        return true;

                    return false;

                case ComparisonOperator.Equal:

                    if (minValue == null)
                    {
                        return false;
                    }

                    // Equality allows a tolerance of TCV.V rather than demanding an exact match,
                    // so values closer than that count as equal.
                    return Math.Abs(number - minValue.Value) <
                      TCV.V;

                case ComparisonOperator.NotEqual:

                    // With no value to compare against, NotEqual is true while Equal is false.
                    if (minValue == null)
                    {
                        return true;
                    }

                    return Math.Abs(number - minValue.Value) >=
                      TCV.V;

                case ComparisonOperator.LessThan:

                    // Every ordering test fails when minValue is null.
                    if (minValue == null)
                    {
                        return false;
                    }

                    return number < minValue.Value;

                case ComparisonOperator.LessThanOrEqual:

                    if (minValue == null)
                    {
                        return false;
                    }

                    return number <= minValue.Value;

                case ComparisonOperator.GreaterThan:

                    if (minValue == null)
                    {
                        return false;
                    }

                    return number > minValue.Value;

                case ComparisonOperator.GreaterThanOrEqual:

                    if (minValue == null)
                    {
                        return false;
                    }

                    return number >= minValue.Value;

                // String-only operators such as Contain land here and return false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Case-sensitive shortcut for the overload below.
        /// </summary>
        public static bool Compare(System.Globalization.CultureInfo culture, 
            string source, ComparisonOperator op, string destination)
        {
            return Compare(culture, source, op, destination, false);
        }

        public static bool Compare(System.Globalization.CultureInfo culture, 
            string source, ComparisonOperator op, string destination,
            bool ignoreCase)
        {
            // Culture-aware comparer; Equal and NotEqual rely on it to order null before any
            // string and to treat two nulls as equal.
            var comparer = StringComparer.Create(culture, ignoreCase);

            switch (op)
            {
                case ComparisonOperator.Equal:
                    return comparer.Compare(source, destination) == 0;

                case ComparisonOperator.NotEqual:
                    return comparer.Compare(source, destination) != 0;

                case ComparisonOperator.Contain:

                    // A null on either side makes Contain false and NotContain true.
                    if (source == null || destination == null)
                    {
                        return false;
                    }

                    return culture.CompareInfo.IndexOf(source, destination, 
                        ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None) != -1;

                case ComparisonOperator.NotContain:

                    if (source == null || destination == null)
                    {
                        return true;
                    }

                    return culture.CompareInfo.IndexOf(source, destination,
                        ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None) == -1;

                // Ordering operators have no string meaning here and return false.
                default:
                    return false;
            }
        }
    }
}
