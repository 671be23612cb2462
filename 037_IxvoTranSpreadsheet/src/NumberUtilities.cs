/*
 * Parses numbers more strictly than double.TryParse by also checking that group separators fit the
 * culture's group sizes. It also supplies epsilon-based tests for whole numbers and zero.
 * TryParseDouble chooses currency or number separator settings from the NumberStyles flags, and
 * ValidateSeparator walks the text digit run by digit run.
 */
using System;
using System.Globalization;

namespace IxvoTran.Spreadsheet
{
    internal static class NumberUtilities
    {
        public static bool TryParseDouble(string s, NumberStyles style, IFormatProvider provider, out double result)
        {
            // Parsing comes first; the separator layout is checked only when the text is already a
            // valid double.
            if (double.TryParse(s, style, provider, out result))
            {
                // With AllowCurrencySymbol the currency group separator and sizes are checked.
                // Otherwise the number group separator and sizes are checked.
                if ((style & NumberStyles.AllowCurrencySymbol) > 0)
                    return ValidateCurrencySeparator(s, provider);
                else
                    return ValidateThousandsSeparator(s, provider);
            }
            else
                return false;
        }

        /// <summary>
        /// Shared tolerance for IsInteger and IsZero; for example, 3.0000000000001 differs from 3
        /// by 1e-13, so it counts as an integer.
        /// </summary>
        public static readonly double Epsilon = 1e-10;

        static bool ValidateThousandsSeparator(string value, IFormatProvider formatProvider)
        {
            var info = (NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo));
            // If the provider supplies no NumberFormatInfo, the text is accepted without any
            // separator check.
            if (info == null)
                return true;

            return ValidateSeparator(value, info.NumberGroupSeparator, info.NumberGroupSizes);
        }

        static bool ValidateCurrencySeparator(string value, IFormatProvider formatProvider)
        {
            var info = (NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo));
            // The same fallback applies here: no format info means the text is accepted.
            if (info == null)
                return true;

            return ValidateSeparator(value, info.CurrencyGroupSeparator, info.CurrencyGroupSizes);
        }

        /// <summary>
        /// Walks the text, measuring each digit run that ends at a separator, and requires each run
        /// after the first to have a length found in sizes. For example, "1,234,567" with sizes {3}
        /// passes, while "1,23,456" fails at the run "23". Any listed size is accepted for any
        /// group.
        /// </summary>
        static bool ValidateSeparator(string input, string separator, int[] sizes)
        {
            bool first = true;
            bool foundDigit = false;
            bool foundSeparator = false;

            var i = 0;
            var len = input.Length;
            // Despite its name, this holds the index where the current digit run starts, or -1
            // when no run is open.
            int numberGroupEnd = -1;

            while (i < len)
            {
                char ch = input[i];
                bool isDigit = ch >= '0' && ch <= '9';
                foundSeparator = false;

                if (isDigit)
                {
                    if (numberGroupEnd == -1)
                        numberGroupEnd = i;

                    foundDigit = true;
                }
                else
                {
                    // The separator is matched at position i, but the loop still advances by one
                    // character.
                    foundSeparator = AreEqual(input, i, separator, 0, separator.Length);

                    if (foundDigit)
                    {
                        // The first run is never length-checked, so the leading group may be
                        // shorter, as the "1" in "1,234".
                        if (!first && Array.IndexOf(sizes, i - numberGroupEnd) == -1)
                            return false;
                        else if (foundSeparator)
                        {
                            first = false;
                        }
                        else
                            return true;
                    }
                    else if (foundSeparator)
                        return false;

                    numberGroupEnd = -1;
                }

                i++;
            }

            // A separator as the last character is rejected.
            if (foundSeparator)
                return false;

            // The final run is checked only if some separator was seen; for example, "1,234" gives
            // 5 - 2 = 3.
            if (numberGroupEnd != -1 && !first)
            {
                var numberGroupStart = input.Length - numberGroupEnd;
                if (Array.IndexOf(sizes, numberGroupStart) == -1)
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Compares count characters from each string, and returns false if either string ends
        /// first.
        /// </summary>
        static bool AreEqual(string s1, int i1, string s2, int i2, int count)
        {
            int len1 = s1.Length, len2 = s2.Length;
            for (int i = 0; i < count; ++i)
            {
                if (i1 >= len1 || i2 >= len2)
                    return false;

                if (s1[i1] != s2[i2])
                    return false;

                ++i1;
                ++i2;
            }

            return true;
        }

        /// <summary>
        /// Treats values within Epsilon of their rounded value as whole numbers.
        /// </summary>
        public static bool IsInteger(double value) => Math.Abs(Math.Round(value) - value) < Epsilon;

        public static bool IsZero(double value) => Math.Abs(value) < Epsilon;
    }
}
