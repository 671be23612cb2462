using System.IO;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using Xunit;
using Font = IxvoTran.Drawing.Font;

namespace IxvoTran.Common.Maui.Tests
{
	public class MauiGraphicsTests
	{
		private static SKBitmap Render(System.Action<MauiGraphics> draw)
		{
			var context = new SkiaBitmapExportContextEx(120, 80, 1);
			using (var graphics = new MauiGraphics(context.Canvas, context))
			{
				draw(graphics);
				var png = new MemoryStream();
				context.WriteToStream(png);
				png.Position = 0;
				return SKBitmap.Decode(png);
			}
		}

		[Fact]
		public void DrawsAnIGraphicsSceneIntoASkiaBitmap()
		{
			SKBitmap png = Render(g =>
			{
				IGraphics graphics = g;
				graphics.FillRectangle(new SolidBrush(Colors.Red), 10, 10, 40, 30);
				graphics.FillPolygon(new SolidBrush(Colors.Lime), new[] { new Point(70, 10), new Point(110, 10), new Point(90, 40) });
				graphics.DrawLine(new Pen(Colors.Blue, 3), 10, 60, 110, 60);
			});

			Assert.Equal(new SKColor(255, 0, 0), png.GetPixel(30, 25));
			Assert.Equal(new SKColor(0, 255, 0), png.GetPixel(90, 20));
			Assert.Equal(new SKColor(0, 0, 255), png.GetPixel(60, 60));
			Assert.Equal(0, png.GetPixel(5, 75).Alpha);
		}

		[Fact]
		public void RestoreUndoesTheTransformsMadeAfterSave()
		{
			SKBitmap png = Render(graphics =>
			{
				object state = graphics.Save();
				graphics.TranslateTransform(60, 40);
				graphics.FillRectangle(new SolidBrush(Colors.Red), 0, 0, 20, 20);
				graphics.Restore(state);
				graphics.FillRectangle(new SolidBrush(Colors.Blue), 0, 0, 20, 20);
			});

			Assert.Equal(new SKColor(255, 0, 0), png.GetPixel(70, 50));
			Assert.Equal(new SKColor(0, 0, 255), png.GetPixel(10, 10));
			Assert.True(new MauiGraphics(null).Transform.IsIdentity);
		}

		[Fact]
		public void FullArcAwayFromTheOriginKeepsItsSize()
		{
			SKBitmap png = Render(graphics => graphics.DrawArc(new Pen(Colors.Blue, 3), 60, 40, 20, 20, 0, 360));

			Assert.Equal(new SKColor(0, 0, 255), png.GetPixel(80, 50));
			Assert.Equal(new SKColor(0, 0, 255), png.GetPixel(70, 40));
		}

		[Fact]
		public void RegisteredFontFromAStreamIsUsedForText()
		{
			// A monospaced face registered under a name of its own: its narrow and wide letters
			// measure alike, which the proportional fallback face would not.
			using (var file = File.OpenRead("/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf"))
				FontManager.Register(file, "Registered Mono");

			Size narrow = Size.Zero, wide = Size.Zero;
			SKBitmap png = Render(graphics =>
			{
				var font = new Font("Registered Mono", 20, FontStyle.Regular, GraphicsUnit.Pixel);
				narrow = graphics.MeasureString("iiiii", font);
				wide = graphics.MeasureString("WWWWW", font);
				graphics.DrawString("WWW", font, new SolidBrush(Colors.Black), new Rect(0, 0, 120, 40));
			});

			Assert.True(narrow.Width > 30);
			Assert.Equal(wide.Width, narrow.Width, 1);
			int inked = 0;
			for (int x = 0; x < 60; x++)
				for (int y = 0; y < 30; y++)
					if (png.GetPixel(x, y).Alpha > 128)
						inked++;
			Assert.True(inked > 50);
		}
	}
}
