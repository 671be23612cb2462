using System.Collections.Generic;

namespace IxvoTran.Common.Wpf
{
	/// <summary>
	/// Provides utility functions for text manipulation.
	/// </summary>
	public class TextUtils
	{
		/// <summary>
		/// Determines if the specified code point belongs to a right-to-left script.
		/// </summary>
		/// <param name="c">The code point to be tested.</param>
		/// <returns>True if the code point has a right-to-left direction, false otherwise.</returns>
		public static bool RightToLeftChar(int c)
		{
			// A fixed list of single code points and inclusive ranges; anything not listed,
			// including every value below 0x05BE, is treated as not right-to-left.
			return
				c == 0x05BE ||
				c == 0x05C0 ||
				c == 0x05C3 ||
				c == 0x05C6 ||
				(0x05D0 <= c && c <= 0x05EA) ||
				(0x05F0 <= c && c <= 0x05F4) ||
				c == 0x0608 ||
				c == 0x060B ||
				c == 0x060D ||
				c == 0x061B ||
				(0x061E <= c && c <= 0x064A) ||
				(0x066D <= c && c <= 0x066F) ||
				(0x0671 <= c && c <= 0x06D5) ||
				(0x06E5 <= c && c <= 0x06E6) ||
				(0x06EE <= c && c <= 0x06EF) ||
				(0x06FA <= c && c <= 0x070D) ||
				c == 0x0710 ||
				(0x0712 <= c && c <= 0x072F) ||
				(0x074D <= c && c <= 0x07A5) ||
				c == 0x07B1 ||
				(0x07C0 <= c && c <= 0x07EA) ||
				(0x07F4 <= c && c <= 0x07F5) ||
				c == 0x07FA ||
				(0x0800 <= c && c <= 0x0815) ||
				c == 0x081A ||
				c == 0x0824 ||
				c == 0x0828 ||
				(0x0830 <= c && c <= 0x083E) ||
				(0x0840 <= c && c <= 0x0858) ||
				c == 0x085E ||
				c == 0x200F ||                  // RIGHT-TO-LEFT MARK
				c == 0xFB1D ||
				(0xFB1F <= c && c <= 0xFB28) ||
				(0xFB2A <= c && c <= 0xFB36) ||
				(0xFB38 <= c && c <= 0xFB3C) ||
				c == 0xFB3E ||
				(0xFB40 <= c && c <= 0xFB41) ||
				(0xFB43 <= c && c <= 0xFB44) ||
				(0xFB46 <= c && c <= 0xFBC1) ||
				(0xFBD3 <= c && c <= 0xFD3D) ||
				(0xFD50 <= c && c <= 0xFD8F) ||
				(0xFD92 <= c && c <= 0xFDC7) ||
				(0xFDF0 <= c && c <= 0xFDFC) ||
				(0xFE70 <= c && c <= 0xFE74) ||
				(0xFE76 <= c && c <= 0xFEFC) ||
				(0x10800 <= c && c <= 0x10805) ||
				c == 0x10808 ||
				(0x1080A <= c && c <= 0x10835) ||
				(0x10837 <= c && c <= 0x10838) ||
				c == 0x1083C ||
				(0x1083F <= c && c <= 0x10855) ||
				(0x10857 <= c && c <= 0x1085F) ||
				(0x10900 <= c && c <= 0x1091B) ||
				(0x10920 <= c && c <= 0x10939) ||
				c == 0x1093F ||
				c == 0x10A00 ||
				(0x10A10 <= c && c <= 0x10A13) ||
				(0x10A15 <= c && c <= 0x10A17) ||
				(0x10A19 <= c && c <= 0x10A33) ||
				(0x10A40 <= c && c <= 0x10A47) ||
				(0x10A50 <= c && c <= 0x10A58) ||
				(0x10A60 <= c && c <= 0x10A7F) ||
				(0x10B00 <= c && c <= 0x10B35) ||
				(0x10B40 <= c && c <= 0x10B55) ||
				(0x10B58 <= c && c <= 0x10B72) ||
				(0x10B78 <= c && c <= 0x10B7F);
		}

		/// <summary>
		/// Determines if the first readable text character has a right-to-left direction.
		/// </summary>
		/// <param name="s">The string to be tested.</param>
		/// <returns>True if the culture of first readable letter is right-to-left, false otherwise.</returns>
		public static bool FirstLetterRightToLeft(string s)
		{
			foreach (int c in UnicodeCodePoints(s))
			{
				// Code points above 0xFFFF are taken as letters without a check, because the char
				// cast would cut them short. Digits, spaces and punctuation before the first
				// letter are skipped.
				if (c > 0xFFFF || char.IsLetter((char)c))
				{
					// Only the first letter decides; later text is never looked at.
					if(RightToLeftChar(c))
						return true;
					return false;
				}
			}

			// Empty text or text without letters counts as left-to-right.
			return false;
		}

		/// <summary>
		/// Determines if any of the characters in the given string is a right-to-left one.
		/// </summary>
		/// <param name="s">The string to be tested.</param>
		/// <returns>True if any of the characters in the string is a right-to-left one; false otherwise.</returns>
		public static bool AnyCharRightToLeft(string s)
		{
			foreach (int c in UnicodeCodePoints(s))
			{
				// Unlike FirstLetterRightToLeft, every code point is tested, including marks and
				// punctuation that the table lists.
				if (RightToLeftChar(c))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Enumerates the Unicode code points of a string, combining surrogate pairs.
		/// </summary>
		public static IEnumerable<int> UnicodeCodePoints(string s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				// A surrogate pair is combined into one value; an unpaired surrogate makes this
				// throw.
				int utf32 = char.ConvertToUtf32(s, i);
				// Values above 0xFFFF came from two chars, so the low surrogate is skipped to
				// avoid reading it again on its own.
				if (utf32 > 0xffff)
					i++;
				yield return utf32;
			}
		}
	}
}
