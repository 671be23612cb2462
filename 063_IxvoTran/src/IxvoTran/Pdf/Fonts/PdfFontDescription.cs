using System;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Font descriptor of a simple font: its metrics in the thousand-unit glyph space, and a
	/// reference to the embedded font file when the font is embedded.
	/// </summary>
	internal class PdfFontDescription : PdfObject
	{
		public readonly PdfFont PdFont;

		public PdfFontDescription(PdfFont font)
			: base(PdfObjectTypeEnum.FontDescription, font.Page)
		{
			if (font == null)
				throw new ArgumentNullException("font");

			PdFont = font;
			Parent = font;
		}

		public int Flags { get { return PdFont.Flags; } }

		public override byte[] GetContent()
		{
			string content = string.Format(Globals.Helper, Globals.FontDescPattern,
				PdFont.BriefFontName,
				PdFont.FontBBox,
				PdFont.AvgWidth,
				Flags,
				PdFont.XHeight,
				PdFont.CapHeight,
				PdFont.Ascent,
				PdFont.ItalicAngle,
				PdFont.Leading,
				PdFont.MaxWidth,
				PdFont.IsBold ? 144 : 72,
				PdFont.Descent,
				PdFont.IsBold ? 144 : 72,
				PdFont.MaxWidth);

			// The descriptor pattern has no font file entry, so the reference to an embedded
			// TrueType file goes in before the closing of the dictionary.
			if (PdFont.EmbeddedFile != null)
			{
				int end = content.LastIndexOf(">>", StringComparison.Ordinal);
				content = content.Substring(0, end) + string.Format("/FontFile2 {0} 0 R\r\n", PdFont.EmbeddedFile.ID) + content.Substring(end);
			}

			return Tools.ComposeBytes(content);
		}
	}
}
