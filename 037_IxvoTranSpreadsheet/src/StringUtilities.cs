/*
 * Classifies a string's letter case and reapplies a case to another string, and also tests whether
 * a string is whitespace only.
 */
using System;

namespace IxvoTran.Spreadsheet
{
	internal static class StringUtilities
	{ 
		public static Case FindCase( this string value)
		{
			if (String.IsNullOrEmpty(value)) return Case.None;

			var firstLetterUpper = Char.IsUpper( value[0]);
			int upperCount = 0, lowerCount = 0;

			foreach (var c in value)
			{
				if (Char.IsLower(c))
					lowerCount++;
				else
					if (Char.IsUpper(c)) upperCount++;
			}

			// For example, "HELLO" is Upper, "Hello" is Title and "HeLLo" is Mixed, while "abc"
			// and "123" are Lower because no uppercase letter appears.
			if (upperCount > 0)
			{
				if (lowerCount == 0)
					return Case.Upper;

				if (firstLetterUpper && upperCount == 1)
					return Case.Title;

				return Case.Mixed;
			}
			
			return Case.Lower;
		}

		public static string ToCase(this string value, Case c)
		{
			if (String.IsNullOrEmpty(value)) return value;

			switch (c)
			{
				case Case.Lower: 
				// Mixed is rendered as all lowercase.
				case Case.Mixed: 
					return value.ToLowerInvariant();
				case Case.Upper: 
					return value.ToUpperInvariant();
				case Case.Title:
					char first = Char.ToUpper(value[0]);
					return first + value.Substring(1).ToLowerInvariant();
				default: return value;
			} // switch
		}

		public static bool IsWhitespace(this string s)
		{
			// An empty string has no characters to fail the test, so it counts as whitespace.
			foreach (char c in s)
			{
				if (!System.Char.IsWhiteSpace(c))
					return false;
			}

			return true;
		}
	}
}
