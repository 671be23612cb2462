using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Text;
using Xunit;

public class TextTests
{
	[Fact]
	public void PlainTextMeasuresItsWordsThroughGdiGraphics()
	{
		using (GdiGraphics graphics = new GdiGraphics())
		using (Font font = new Font(FontFamily.GenericSansSerif, 12))
		{
			PlainText text = new PlainText();
			text.Setup("ab  cd\r\nef", graphics, font);

			Assert.Equal(new[] { "ab", "  ", "cd", "\r\n", "ef" }, new[] { text.Words[0].Value, text.Words[1].Value, text.Words[2].Value, text.Words[3].Value, text.Words[4].Value });
			Assert.True(text.Words[0].Width > 0 && text.Words[1].Width > 0);
			Assert.Equal(text.Words[0].Width, text.Words[0].GetWidth(0, 2), 3);
			Assert.True(text.Height > 0);
		}
	}

	[Fact]
	public void WhitespaceWordMeasuresAsWideAsItsSpaces()
	{
		using (GdiGraphics graphics = new GdiGraphics())
		using (Font font = new Font(FontFamily.GenericMonospace, 12))
		{
			PlainText text = new PlainText();
			text.Setup("ab  cd", graphics, font);

			float letters = text.Words[0].Width;
			Assert.InRange(text.Words[1].Width, letters * 0.8f, letters * 1.2f);
		}
	}
}
