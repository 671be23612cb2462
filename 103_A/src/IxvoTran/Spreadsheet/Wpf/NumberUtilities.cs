/*
 * Parses doubles with an extra check that digit group separators sit where the culture's group
 * sizes allow, and offers tolerance-based integer and zero tests. TryParseDouble lets
 * double.TryParse do the parsing, then takes currency or number grouping rules from the provider
 * and hands them to a character scan that checks group lengths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal static class NumberUtilities
    {
        /// <summary>
        /// Returns false if parsing fails or the grouping is wrong; in the second case result still
        /// holds the parsed value. The provider must not be null, because its GetFormat is called
        /// directly.
        /// </summary>
        public static bool TryParseDouble( string s, System.Globalization.NumberStyles style, IFormatProvider provider, out double result )
        {
            if( double.TryParse( s, style, provider, out result ) )
            {
                // Currency grouping rules apply whenever the style allows a currency symbol, even
                // if s contains none.
                if( ( style & System.Globalization.NumberStyles.AllowCurrencySymbol ) > 0 )
                    return IsCurrencyedCorrectly( s, provider );
                else
                    return IsThousandedCorrectly( s, provider );
            }

            return false;
        }

        private static bool IsThousandedCorrectly( string s, IFormatProvider provider )
        {
            System.Globalization.NumberFormatInfo format = (System.Globalization.NumberFormatInfo)provider.GetFormat( typeof( System.Globalization.NumberFormatInfo ) );
            // Without a NumberFormatInfo no grouping rule is known, so the parsed value is
            // accepted.
            if( format == null )
                return true;

            return IsSeparatedCorrectly( s, format.NumberGroupSeparator, format.NumberGroupSizes );
        }

        private static bool IsCurrencyedCorrectly( string s, IFormatProvider provider )
        {
            System.Globalization.NumberFormatInfo format = (System.Globalization.NumberFormatInfo)provider.GetFormat( typeof( System.Globalization.NumberFormatInfo ) );
            if( format == null )
                return true;

            return IsSeparatedCorrectly( s, format.CurrencyGroupSeparator, format.CurrencyGroupSizes );
        }

        /// <summary>
        /// Example with ',' and sizes {3}: '1,234,567' passes, and '1,23' fails because its last
        /// group has 2 digits. '1,234.5' checks 234, stops at '.', and passes. ',123' and '123,'
        /// fail. The first digit group is never length-checked, so '12345,678' passes.
        /// </summary>
        private static bool IsSeparatedCorrectly( string s, string sep, int[] sizes )
        {
            bool firstValid = true;

            bool isDigitPrev = false;
            bool isSeparatorPrev = false;

            int num = 0;
            int length = s.Length;
            int lastDigit = -1;
            for( ; num < length; num++ )
            {
                char symbol = s[num];

                bool isDigit = ( symbol >= '0' && symbol <= '9' );
                isSeparatorPrev = false;

                if( isDigit )
                {
                    if( lastDigit == -1 )
                        lastDigit = num;
                    isDigitPrev = true;
                }
                else
                {
                    isSeparatorPrev = IsStringAtIndex( s, num, sep, 0, sep.Length );

                    // isDigitPrev is never cleared, so this branch means a digit has appeared
                    // anywhere earlier.
                    if( isDigitPrev )
                    {
                        if( !firstValid )
                        {
                            if( Array.IndexOf( sizes, num - lastDigit ) == -1 )
                                return false;
                        }

                        // The first non-separator after the digits ends the check, so decimals,
                        // exponents or trailing symbols are not examined.
                        if( !isSeparatorPrev )
                            return true;
                        firstValid = false;
                    }
                    else if( isSeparatorPrev )
                        return false;

                    lastDigit = -1;
                }
            }

            // isSeparatorPrev is reset on every character, so here it means the string ends with a
            // separator.
            if( isSeparatorPrev )
                return false;

            if( lastDigit != -1 )
            {
                if( !firstValid )
                {
                    if( Array.IndexOf( sizes, s.Length - lastDigit ) == -1 )
                        return false;
                }
            }

            return true;
        }

        private static bool IsStringAtIndex( string main, int mainIdx, string sub, int subIdx, int length )
        {
            int mainLength = main.Length;
            int subLength = sub.Length;
            for( int i = 0; i < length; i++ )
            {
                if( mainIdx >= mainLength || subIdx >= subLength )
                    return false;
                if( main[mainIdx] != sub[subIdx] )
                    return false;
                mainIdx++;
                subIdx++;
            }
            return true;
        }

        public static bool IsInteger( double value )
        {
            // Absolute tolerance: 3.00000000001 counts as an integer, 3.0001 does not.
            return Math.Abs( Math.Round( value ) - value ) < Epsilon;
        }

        public static bool IsZero( double value )
        {
            return Math.Abs( value ) < Epsilon;
        }

        public static readonly double Epsilon = 1e-10;
    }
}
