/*
 * Classifies a string's letter casing as an NLR value, or reapplies such a value to other text
 * using invariant-culture case changes, and tests whether text is all whitespace.
 */
namespace A
{
	internal static class CasingExtensions
	{
		public static NLR GetCasing(this string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return NLR.J;
			}
			bool startsUpper = char.IsUpper(text[0]);
			int lowerCount = 0;
			int upperCount = 0;
			foreach (char c in text)
			{
				if (char.IsLower(c))
				{
					lowerCount++;
				}
				if (char.IsUpper(c))
				{
					upperCount++;
				}
			}
			// Examples: "ABC" gives K, "Abc" gives P, "aBc" or "ABc" gives I, and "abc" or "123"
			// gives U.
			if (upperCount > 0)
			{
				if (lowerCount == 0)
				{
					return NLR.K;
				}
				if (startsUpper && upperCount == 1)
				{
					return NLR.P;
				}
				return NLR.I;
			}
			else
			{
				return NLR.U;
			}
		}

		public static string ApplyCasing(this string text, NLR casing)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			switch (casing)
			{
			case NLR.U:
			case NLR.I:
				return text.ToLowerInvariant();
			case NLR.K:
				return text.ToUpperInvariant();
			case NLR.P:
				// Only the first character is uppercased and the rest is lowercased, so "hELLO"
				// becomes "Hello".
				return char.ToUpper(text[0]) + text.Substring(1).ToLowerInvariant();
			default:
				return text;
			}
		}

		/// <summary>
		/// An empty string returns true, and a null string throws.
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
