/*
 * Parses doubles with the .NET parser and then rejects digit grouping that the culture does not
 * allow, taking currency or number group settings according to AllowCurrencySymbol; it also offers
 * zero and integer checks with a 1e-10 tolerance.
 */
namespace A {
    using System;

    internal static class DoubleExtractor {
        public static readonly double Precision = 1e-10;

        public static bool TryParse(string s, System.Globalization.NumberStyles style, IFormatProvider provider, out double result) {
            if (double.TryParse(s, style, provider, out result)) {
                // The currency rules are used when AllowCurrencySymbol is set, and the number
                // rules otherwise.
                if ((style & System.Globalization.NumberStyles.AllowCurrencySymbol) > 0)
                    return ParseCurrency(s, provider);
                else
                    return ParseNumber(s, provider);
            }

            return false;
        }

        /// <summary>
        /// A provider with no NumberFormatInfo skips the group check and accepts the parsed value.
        /// </summary>
        private static bool ParseNumber(string s, IFormatProvider provider) {
            var f = (System.Globalization.NumberFormatInfo)provider.GetFormat(typeof(System.Globalization.NumberFormatInfo));
            if (f == null) return true;

            return HandleFormat(s, f.NumberGroupSeparator, f.NumberGroupSizes);
        }

        private static bool ParseCurrency(string s, IFormatProvider provider) {
            var f = (System.Globalization.NumberFormatInfo)provider.GetFormat(typeof(System.Globalization.NumberFormatInfo));
            if (f == null) return true;

            return HandleFormat(s, f.CurrencyGroupSeparator, f.CurrencyGroupSizes);
        }

        /// <summary>
        /// Walks the string and measures each digit run that ends in a separator; the first run may
        /// have any length, but later runs must have a length found in groupSizes. Example with
        /// separator ',' and sizes {3}: "1,234,567" passes, "1,23,456" fails at the run of 2. The
        /// first non-separator character after digits, such as a decimal point, ends the check with
        /// true.
        /// </summary>
        private static bool HandleFormat(string s, string separator, int[] groupSizes) {
            bool first = true, thousands = false, separatorFound = false;
            int count = 0, length = s.Length, digitsBegin = -1;

            for (; count < length; ++count) {
                char c = s[count];

                bool digit = c >= '0' && c <= '9';
                separatorFound = false;

                if (digit) {
                    if (digitsBegin == -1)
                        digitsBegin = count;
                    thousands = true;
                }
                else {
                    separatorFound = IsSeparator(s, count, separator, 0, separator.Length);

                    if (thousands) {
                        if (!first && Array.IndexOf(groupSizes, (count - digitsBegin)) == -1)
                            return false;
                        else {
                            if (!separatorFound)
                                return true;

                            first = false;
                        }
                    }
                    else if (separatorFound) {
                        // A separator seen before any digit is rejected.
                        return false;
                    }
                    digitsBegin = -1;
                }
            }

            // A string ending in a separator is rejected.
            if (separatorFound) return false;

            // The last run, reaching the end of the string, is checked like the others unless it
            // is the only run.
            if (digitsBegin != -1 &&
                !first &&
                Array.IndexOf(groupSizes, (s.Length - digitsBegin)) == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Compares end characters of separator, starting at begin, with s starting at index;
        /// running past either string gives false.
        /// </summary>
        private static bool IsSeparator(string s, int index, string separator, int begin, int end) {
            int l = s.Length;
            int l2 = separator.Length;
            for (int i = 0; i < end; ++i) {
                if (index >= l || begin >= l2)
                    return false;

                if (s[index] != separator[begin])
                    return false;

                ++index;
                ++begin;
            }

            return true;
        }

        /// <summary>
        /// Example: 2.99999999999 rounds to 3 and differs by 1e-11, so it counts as an integer.
        /// </summary>
        public static bool IsInteger(double value) {
            var truncate = Math.Round(value);
            return Math.Abs(truncate - value) < Precision;
        }

        public static bool IsZero(double value) {
            return Math.Abs(value) < Precision;
        }
    }
}
