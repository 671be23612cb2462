/*
 * Classifies the letter case of a string, rewrites a string into one of those case classes, and
 * tests whether a string is all whitespace. ApplyCase accepts the TextCase values that GetCase
 * returns.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal static class StringCaseExtensions
    {
        /// <summary>
        /// Only letters count. A string with no uppercase letters is Lower, even "123". All
        /// uppercase letters and no lowercase gives Upper ("ABC1"). An uppercase first character
        /// with exactly one uppercase letter gives Capitalized ("Hello"). Anything else, such as
        /// "hEllo" or "HeLLo", is Mixed. Null or empty gives None.
        /// </summary>
        public static TextCase GetCase(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return TextCase.None;
            }
            bool flag = char.IsUpper(text[0]);
            int num = 0;
            int num2 = 0;
            foreach (char c in text)
            {
                if (char.IsLower(c))
                {
                    num++;
                }
                if (char.IsUpper(c))
                {
                    num2++;
                }
            }
            if (num2 > 0)
            {
                if (num == 0)
                {
                    return TextCase.Upper;
                }
                if (flag && num2 == 1)
                {
                    return TextCase.Capitalized;
                }
                return TextCase.Mixed;
            }
            return TextCase.Lower;
        }

        public static string ApplyCase(this string text, TextCase textCase)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            switch (textCase)
            {
                case TextCase.Lower:
                // Mixed is rendered the same as Lower, as all lowercase.
                case TextCase.Mixed:
                    return text.ToLowerInvariant();
                case TextCase.Upper:
                    return text.ToUpperInvariant();
                case TextCase.Capitalized:
                    // The first character uses culture-sensitive char.ToUpper while the rest uses
                    // invariant lowercasing; for example, "hELLO" becomes "Hello".
                    return char.ToUpper(text[0]).ToString() + text.Substring(1).ToLowerInvariant();
                // None and any other value return the text unchanged.
                default:
                    return text;
            }
        }

        /// <summary>
        /// Returns true for an empty string, since no character fails the test. The text must not
        /// be null, because Length is read directly.
        /// </summary>
        public static bool IsWhiteSpace(this string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
