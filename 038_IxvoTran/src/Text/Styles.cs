using System;

namespace IxvoTran.Text
{
	/// <summary>
	/// Specifies the styles of a word of a <see cref="StyledText"/>.
	/// </summary>
	[Flags]
	public enum Styles
	{
		/// <summary>No style: the word is drawn with the text's own font and color.</summary>
		Off = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Strikethrough = 8,
		Subscript = 16,
		Superscript = 32,
		/// <summary>The word has its own color.</summary>
		Color = 64
	}
}
