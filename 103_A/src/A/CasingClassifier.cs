/*
 * Classifies a string's letter casing as a LetterCasing value and rewrites a string into a given
 * casing. The value V returns for one string can be passed to K to give another string the same
 * style. J tests whether a string holds only whitespace.
 */
namespace A
{
    internal static class CasingClassifier
    {
        public static LetterCasing V(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return LetterCasing.V;
            }
            // Reading index 0 is possible because the emptiness check above rules out a zero
            // length.
            bool startsUpper = char.IsUpper(text[0]);
            int lowerCount = 0;
            int upperCount = 0;
            int i = 0;
            while (i < text.Length)
            {
                char value = text[i];
                if (char.IsLower(value))
                {
                    lowerCount++;
                }
                if (char.IsUpper(value))
                {
                    upperCount++;
                }
                i++;
            }
            // Characters that are neither upper nor lower, such as digits, are not counted. So
            // "A1" gives J, "Hello" gives W (one upper letter, and it is first), "hEllo" gives U,
            // and "123" or "abc" gives K.
            if (upperCount > 0)
            {
                if (lowerCount == 0)
                {
                    return LetterCasing.J;
                }
                if (startsUpper && upperCount == 1)
                {
                    return LetterCasing.W;
                }
                return LetterCasing.U;
            }
            return LetterCasing.K;
        }

        public static string K(this string text, LetterCasing casing)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            switch (casing)
            {
            // LetterCasing.V and any unlisted value return the text unchanged.
            default:
                return text;
            case LetterCasing.K:
            case LetterCasing.U:
                return text.ToLowerInvariant();
            case LetterCasing.J:
                return text.ToUpperInvariant();
            case LetterCasing.W:
                return char.ToUpper(text[0]) + text.Substring(1).ToLowerInvariant();
            }
        }

        public static bool J(this string text)
        {
            // An empty string has no non-whitespace character, so it returns true.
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
