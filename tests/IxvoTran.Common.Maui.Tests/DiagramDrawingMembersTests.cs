using System.IO;
using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using Xunit;
using Font = IxvoTran.Drawing.Font;

namespace IxvoTran.Common.Maui.Tests
{
	// The GDI+-named members that the diagram model calls, where MauiGraphics draws or measures
	// with them.
	public class DiagramDrawingMembersTests
	{
		static DiagramDrawingMembersTests()
		{
			using (var file = File.OpenRead("/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf"))
				FontManager.Register(file, "Members Mono");
		}

		private static readonly Font Mono = new Font("Members Mono", 20, FontStyle.Regular, GraphicsUnit.Pixel);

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

		private static bool Inked(SKBitmap png, int left, int right, int top, int bottom)
		{
			for (int x = left; x < right; x++)
				for (int y = top; y < bottom; y++)
					if (png.GetPixel(x, y).Alpha > 128)
						return true;
			return false;
		}

		[Fact]
		public void DashOffsetShiftsTheDashesByPenWidths()
		{
			// Dashes of 5 pen widths on and 5 off with a pen 2 wide: 10 on, 10 off; an offset of 5
			// pen widths starts the line on a gap.
			SKBitmap png = Render(graphics =>
			{
				graphics.DrawLine(new Pen(Colors.Black, 2) { DashStyle = DashStyle.Dash }, 0, 20, 120, 20);
				graphics.DrawLine(new Pen(Colors.Black, 2) { DashStyle = DashStyle.Dash, DashOffset = 5 }, 0, 50, 120, 50);
			});

			Assert.True(Inked(png, 4, 6, 19, 21));
			Assert.False(Inked(png, 14, 16, 19, 21));
			Assert.False(Inked(png, 4, 6, 49, 51));
			Assert.True(Inked(png, 14, 16, 49, 51));
		}

		[Fact]
		public void EllipsisTrimmingKeepsAnUnwrappedLineInItsRectangle()
		{
			// As a tree view node's caption: no wrapping, trimmed with an ellipsis. Untrimmed, the
			// line runs on past the rectangle.
			var trimmed = new StringFormat { FormatFlags = StringFormatFlags.NoWrap, Trimming = StringTrimming.EllipsisCharacter };
			var untrimmed = new StringFormat { FormatFlags = StringFormatFlags.NoWrap };
			SKBitmap png = Render(graphics =>
			{
				graphics.DrawString("WWWWWWWWWW", Mono, new SolidBrush(Colors.Black), new Rect(0, 0, 60, 30), trimmed);
				graphics.DrawString("WWWWWWWWWW", Mono, new SolidBrush(Colors.Black), new Rect(0, 40, 60, 30), untrimmed);
			});

			Assert.False(trimmed.WrapText);
			Assert.True(Inked(png, 0, 60, 0, 30));
			Assert.False(Inked(png, 62, 120, 0, 30));
			Assert.True(Inked(png, 62, 120, 40, 70));
		}

		[Fact]
		public void MeasureCharacterRangesPlacesEachRangeAlongTheLine()
		{
			var format = new StringFormat();
			format.SetMeasurableCharacterRanges(new[] { new CharacterRange(1, 2), new CharacterRange(3, 1) });
			RectF[] ranges = null;
			Render(graphics => ranges = graphics.MeasureCharacterRanges("iWW", Mono, new Rect(10, 5, 1000, 1000), format));

			// A monospaced face: the range after one character starts one advance in and is two
			// advances wide; a range past the end of the text measures empty.
			Assert.Equal(2, ranges.Length);
			float advance = ranges[0].Width / 2;
			Assert.True(advance > 5);
			Assert.Equal(10 + advance, ranges[0].X, 2);
			Assert.Equal(5, ranges[0].Y);
			Assert.Equal(RectF.Zero, ranges[1]);
		}

		[Fact]
		public void InterpolationColorsAndResetClipShapeTheFill()
		{
			// A gradient that InternalUtils.LinearGradient makes: the middle stop of its
			// interpolation colors lies at the middle; after ResetClip the fill reaches past the
			// clip that was set.
			var gradient = new LinearGradientBrush(Colors.Red, Colors.Blue);
			gradient.InterpolationColors = new ColorBlend(3)
			{
				Colors = new[] { Colors.Red, Colors.Lime, Colors.Blue },
				Positions = new[] { 0f, 0.5f, 1f }
			};
			SKBitmap png = Render(graphics =>
			{
				graphics.FillRectangle(gradient, 0, 0, 120, 20);
				graphics.SetClip(new Rect(0, 30, 10, 10));
				graphics.ResetClip();
				graphics.FillRectangle(new SolidBrush(Colors.Blue), 0, 30, 120, 40);
			});

			SKColor middle = png.GetPixel(60, 10);
			Assert.True(middle.Green > 200 && middle.Red < 60 && middle.Blue < 60);
			Assert.Equal(new SKColor(0, 0, 255), png.GetPixel(100, 60));
		}

		[Fact]
		public void AddPathContinuesTheOpenFigureOnlyWhenConnecting()
		{
			// As a shape's outline takes its arcs (GraphicsPathBuilder): joined by a line.
			var arc = new MauiGraphicsPath();
			arc.AddArc(20, 0, 20, 20, 180, 90);
			var connected = new MauiGraphicsPath();
			connected.AddLine(0, 10, 10, 10);
			var separate = connected.Clone();
			connected.AddPath(arc, true);
			separate.AddPath(arc, false);

			Assert.Equal(1, connected.MauiPath.SubPathCount);
			Assert.Equal(2, separate.MauiPath.SubPathCount);
			Assert.Equal(new Rect(0, 0, 30, 10), connected.GetBounds());
		}
	}
}
