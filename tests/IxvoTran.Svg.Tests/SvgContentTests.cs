using System.Collections.Generic;
using System.Drawing;
using System.IO;
using IxvoTran.Svg;
using Xunit;

public class SvgContentTests
{
	const string Blocked = "SvgContent reads its SVG element and attribute names through the hidden string table " +
		"(Strings.GetString, 079/src/Strings.cs), whose resource is absent: its type initializer throws.";

	[Fact(Skip = Blocked)]
	public void RendersFileToBitmapWithBoundsAndHull()
	{
		string file = Path.Combine(Path.GetTempPath(), "ixvotran-svg-test.svg");
		File.WriteAllText(file, "<svg xmlns='http://www.w3.org/2000/svg' width='100' height='100'>" +
			"<rect x='10' y='20' width='50' height='30' fill='#ff0000'/></svg>");
		SvgContent content = SvgContent.FromFile(file);

		using (Bitmap bitmap = (Bitmap)content.DrawImage(new RectangleF(0, 0, 100, 100)))
		{
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bitmap.GetPixel(30, 30).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(80, 80).A);
		}
		Assert.Equal(new RectangleF(10, 20, 50, 30), content.GetBounds());
		Assert.Equal(4, content.GetConvexHull().Length);
	}

	[Fact]
	public void ConvexHullKeepsOnlyTheOuterPoints()
	{
		PointF[] points = { new PointF(0, 0), new PointF(10, 0), new PointF(5, 5), new PointF(10, 10), new PointF(0, 10), new PointF(3, 7) };
		List<PointF> hull = new Convex(points).GenerateConvexHull();

		Assert.Equal(4, hull.Count);
		Assert.DoesNotContain(new PointF(5, 5), hull);
		Assert.DoesNotContain(new PointF(3, 7), hull);
	}

	[Fact]
	public void ConcaveHullTracesTheBorderOfTheOpaquePixels()
	{
		using (Bitmap bitmap = new Bitmap(20, 20))
		{
			using (Graphics g = Graphics.FromImage(bitmap))
				g.FillRectangle(System.Drawing.Brushes.Black, 5, 5, 10, 10);

			List<PointF> outline = new Concave(bitmap).DoMarch();

			Assert.Equal(40, outline.Count);
			Assert.All(outline, p => Assert.True(p.X == 5 || p.X == 15 || p.Y == 5 || p.Y == 15));
		}
	}
}
