using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using IxvoTran.Pdf;
using Xunit;

namespace IxvoTran.Pdf.Tests
{
	/// <summary>
	/// Writes PDF files through PdfGraphics and renders them with pdftoppm (poppler-utils) at
	/// 72 dpi, so one pixel of the picture is one point of the page.
	/// </summary>
	public class PdfGraphicsTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "PdfGraphicsTests-" + Guid.NewGuid().ToString("N"));

		public PdfGraphicsTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void DrawsLinesShapesTextAndImage()
		{
			string pdf = Path.Combine(folder, "job.pdf");
			RectangleF bounds = new RectangleF(0, 0, 400, 300);
			using (PdfGraphics g = new PdfGraphics(bounds, pdf))
			using (Bitmap image = new Bitmap(20, 20))
			using (Font font = new Font(FontFamily.GenericSansSerif, 28, GraphicsUnit.Point))
			{
				using (Graphics ig = Graphics.FromImage(image))
					ig.Clear(Color.Yellow);

				g.CreatePage(bounds);
				g.DrawLine(new Pen(Color.Blue, 6), 20, 20, 380, 20);
				g.FillRectangle(Brushes.Red, 20, 40, 100, 80);
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddEllipse(150, 40, 100, 80);
					g.FillPath(new SolidBrush(Color.Lime), path);
				}
				g.DrawString("Hello", font, Brushes.Black, new RectangleF(20, 140, 300, 50), StringFormat.GenericDefault);
				g.DrawImage(image, new RectangleF(300, 200, 60, 60));
			}

			using (Bitmap page = Render(pdf))
			{
				Assert.Equal(new Size(400, 300), page.Size);
				AssertColor(Color.Blue, page.GetPixel(200, 20));
				AssertColor(Color.Red, page.GetPixel(70, 80));
				AssertColor(Color.Lime, page.GetPixel(200, 80));
				AssertColor(Color.Yellow, page.GetPixel(330, 230));
				AssertColor(Color.White, page.GetPixel(135, 80));
				AssertColor(Color.White, page.GetPixel(200, 250));

				int ink = 0;
				for (int x = 20; x < 200; x++)
					for (int y = 140; y < 190; y++)
						if (page.GetPixel(x, y).GetBrightness() < 0.5f)
							ink++;
				Assert.InRange(ink, 150, 4000);
			}
		}

		[Fact]
		public void MapsPageUnitsMarginsTransformAndClipToPoints()
		{
			string pdf = Path.Combine(folder, "pixels.pdf");
			RectangleF bounds = new RectangleF(0, 0, 400, 200);
			using (FileStream stream = File.Create(pdf))
			using (PdfGraphics g = new PdfGraphics(bounds, stream))
			{
				g.PageUnit = GraphicsUnit.Pixel;
				g.PageMargins = new Margins(36, 36, 36, 36);
				g.ReArrange(bounds);
				Assert.Equal(0.75f, g.UnitScale, 3);
				g.CreatePage(PdfGraphics.ConvertRect(g.UnitScale, bounds));

				g.TranslateTransform(100, 0);
				g.SetClip(new RectangleF(0, 0, 100, 200));
				g.FillRectangle(Brushes.Red, -100, 40, 400, 80);
			}

			using (Bitmap page = Render(pdf))
			{
				// 400 x 200 pixels are 300 x 150 points, plus 36 points on each side.
				Assert.Equal(new Size(372, 222), page.Size);
				// The clip keeps pixels 100..200 of the fill: points 36 + 75 .. 36 + 150.
				AssertColor(Color.Red, page.GetPixel(150, 36 + 60));
				AssertColor(Color.White, page.GetPixel(100, 36 + 60));
				AssertColor(Color.White, page.GetPixel(195, 36 + 60));
				AssertColor(Color.White, page.GetPixel(150, 36 + 20));
			}
		}

		[Fact]
		public void FillsWithTextureBrush()
		{
			string pdf = Path.Combine(folder, "texture.pdf");
			RectangleF bounds = new RectangleF(0, 0, 200, 200);
			using (PdfGraphics g = new PdfGraphics(bounds, pdf))
			using (Bitmap image = new Bitmap(20, 20))
			{
				using (Graphics ig = Graphics.FromImage(image))
					ig.Clear(Color.Yellow);

				g.CreatePage(bounds);
				using (TextureBrush brush = new TextureBrush(image))
					g.FillRectangle(brush, 20, 20, 160, 160);
			}

			using (Bitmap page = Render(pdf))
			{
				AssertColor(Color.Yellow, page.GetPixel(100, 100));
				AssertColor(Color.White, page.GetPixel(10, 10));
			}
		}

		[Fact]
		public void WritesPageLinkWithNegativeNumber()
		{
			string pdf = Path.Combine(folder, "link.pdf");
			RectangleF bounds = new RectangleF(0, 0, 200, 200);
			using (PdfGraphics g = new PdfGraphics(bounds, pdf))
			{
				g.CreatePage(bounds);
				g.BeginHyperLink("page://-1", null);
				g.FillRectangle(Brushes.Red, 20, 20, 160, 160);
				g.EndHyperLink();
			}

			using (Bitmap page = Render(pdf))
				AssertColor(Color.Red, page.GetPixel(100, 100));
		}

		[Fact]
		public void ClosesEveryFigureOfAStrokedPath()
		{
			string pdf = Path.Combine(folder, "figures.pdf");
			RectangleF bounds = new RectangleF(0, 0, 200, 100);
			using (PdfGraphics g = new PdfGraphics(bounds, pdf))
			using (GraphicsPath path = new GraphicsPath())
			{
				g.CreatePage(bounds);
				path.AddRectangle(new RectangleF(20, 20, 60, 60));
				path.AddRectangle(new RectangleF(120, 20, 60, 60));
				g.DrawPath(new Pen(Color.Blue, 6), path);
			}

			using (Bitmap page = Render(pdf))
			{
				AssertColor(Color.Blue, page.GetPixel(20, 50));
				AssertColor(Color.Blue, page.GetPixel(120, 50));
			}
		}

		[Fact]
		public void StretchesImageOverItsRectangle()
		{
			string pdf = Path.Combine(folder, "stretch.pdf");
			RectangleF bounds = new RectangleF(0, 0, 200, 200);
			using (PdfGraphics g = new PdfGraphics(bounds, pdf))
			using (Bitmap image = new Bitmap(40, 20))
			{
				using (Graphics ig = Graphics.FromImage(image))
					ig.Clear(Color.Yellow);
				g.CreatePage(bounds);
				g.DrawImage(image, new RectangleF(50, 50, 80, 80));
			}

			using (Bitmap page = Render(pdf))
			{
				AssertColor(Color.Yellow, page.GetPixel(90, 55));
				AssertColor(Color.Yellow, page.GetPixel(90, 125));
			}
		}

		[Fact]
		public void FillsOpenFiguresWithTheAlternateFillMode()
		{
			string pdf = Path.Combine(folder, "evenodd.pdf");
			RectangleF bounds = new RectangleF(0, 0, 200, 200);
			using (PdfGraphics g = new PdfGraphics(bounds, pdf))
			using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
			{
				g.CreatePage(bounds);
				path.AddLines(new PointF[] { new PointF(20, 20), new PointF(180, 20), new PointF(180, 180), new PointF(20, 180) });
				path.StartFigure();
				path.AddLines(new PointF[] { new PointF(60, 60), new PointF(140, 60), new PointF(140, 140), new PointF(60, 140) });
				g.FillPath(Brushes.Red, path);
			}

			using (Bitmap page = Render(pdf))
			{
				AssertColor(Color.Red, page.GetPixel(40, 100));
				AssertColor(Color.White, page.GetPixel(100, 100));
			}
		}

		private Bitmap Render(string pdf)
		{
			string prefix = Path.Combine(folder, Path.GetFileNameWithoutExtension(pdf));
			ProcessStartInfo start = new ProcessStartInfo("pdftoppm", "-r 72 -png -singlefile \"" + pdf + "\" \"" + prefix + "\"")
			{
				UseShellExecute = false,
				RedirectStandardError = true
			};
			using (Process process = Process.Start(start))
			{
				string errors = process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, "pdftoppm: " + errors);
				Assert.Equal("", errors.Trim());
			}
			using (Bitmap png = new Bitmap(prefix + ".png"))
				return new Bitmap(png);
		}

		private static void AssertColor(Color expected, Color actual)
		{
			Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40,
				"expected " + expected + ", got " + actual);
		}
	}
}
