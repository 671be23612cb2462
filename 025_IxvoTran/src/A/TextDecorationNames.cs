/*
 * Converts between the four stock WPF text decorations and string names, in both directions.
 */
using System.Windows;

namespace A
{
	internal class TextDecorationNames
	{
		public static string ToName(TextDecorationCollection decoration)
		{
			// Compares by reference with the shared TextDecorations instances, so a separately
			// built but equal collection gets the fallback name.
			if (decoration == TextDecorations.Underline)
				return YXO.I(1487);
			else if (decoration == TextDecorations.Baseline)
				return YXO.I(41387);
			else if (decoration == TextDecorations.Strikethrough)
				return YXO.I(41404);
			else if (decoration == TextDecorations.OverLine)
				return YXO.I(41431);
			else
				return YXO.I(11815);
		}

		public static TextDecorationCollection FromName(string decoration)
		{
			// A name that matches none of the four gives null.
			if (decoration == YXO.I(1487))
				return TextDecorations.Underline;
			else if (decoration == YXO.I(41387))
				return TextDecorations.Baseline;
			else if (decoration == YXO.I(41404))
				return TextDecorations.Strikethrough;
			else if (decoration == YXO.I(41431))
				return TextDecorations.OverLine;
			else
				return null;
		}
	}
}
