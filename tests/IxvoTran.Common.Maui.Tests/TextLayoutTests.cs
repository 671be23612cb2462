using System.Collections.Generic;
using System.IO;
using IxvoTran.Drawing;
using IxvoTran.Text;
using Microsoft.Maui.Graphics;
using Xunit;
using Font = IxvoTran.Drawing.Font;

namespace IxvoTran.Common.Maui.Tests
{
	public class TextLayoutTests
	{
		[Fact]
		public void StyledTextIsMeasuredAndLaidOutThroughMauiGraphics()
		{
			using (var file = File.OpenRead("/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf"))
				FontManager.Register(file, "Text Mono");
			var font = new Font("Text Mono", 20, FontStyle.Regular, GraphicsUnit.Pixel);
			var context = new SkiaBitmapExportContextEx(200, 100, 1);
			using (var graphics = new MauiGraphics(context.Canvas, context))
			{
				StyledText text = new StyledText();
				text.Setup("<b>abc</b> de fgh", graphics, font);
				Word bold = text.Words[0];
				Assert.Equal("abc", bold.Value);
				Assert.True(bold.Width > 20);
				Assert.Equal(bold.Width * 2 / 3, bold.GetWidth(0, 2), 1);
				Assert.True(text.Height > 0);

				// Two words fit a line of the rectangle: the third goes to the next line.
				var layout = new Layout();
				layout.LayoutInRectangle(text, new RectF(0, 0, bold.Width * 2.5f, 100), new LayoutOptions(), graphics, font);
				var lines = new List<float>();
				layout.Draw(0, 0, (word, dest, hint) => { if (word.Trim().Length > 0 && !lines.Contains(dest.Y)) lines.Add(dest.Y); },
					new DrawTextHint(graphics, font, new SolidBrush(Colors.Black), new StringFormat(), false));
				Assert.Equal(2, lines.Count);
			}
		}
	}
}
