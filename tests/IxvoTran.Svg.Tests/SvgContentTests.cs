using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Svg;
using Xunit;

public class SvgContentTests
{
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

	[Fact]
	public void ARotatedArcLeavesTheFiguresBeforeItInPlace()
	{
		object helper = System.Activator.CreateInstance(typeof(Convex).Assembly.GetType("GeometryHelper"), true);
		using (var path = new System.Drawing.Drawing2D.GraphicsPath())
		{
			path.AddLine(0, 0, 10, 0);
			helper.GetType().GetMethod("AppendArc").Invoke(helper, new object[] { path, new PointF(10, 0), new PointF(30, 0), new PointF(5, 10), 90f, 0, 1 });
			Assert.Equal(new PointF(0, 0), path.PathPoints[0]);
		}
	}

	[Fact]
	public void AReflectedTwoStopRadialGradientMirrorsItsFirstColor()
	{
		System.Type type = typeof(Convex).Assembly.GetType("SvgRenderer");
		object renderer = System.Activator.CreateInstance(type, new object[] { null });
		var blend = new System.Drawing.Drawing2D.ColorBlend { Colors = new[] { Color.Red, Color.Blue }, Positions = new[] { 0f, 1f } };
		var flipped = (System.Drawing.Drawing2D.ColorBlend)type.GetMethod("FlipGradient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(renderer, new object[] { blend, new RectangleF(0, 0, 10, 10), new RectangleF(-45, -45, 100, 100), RectangleF.Empty, "reflect" });
		Assert.All(flipped.Colors, c => Assert.Equal(255, c.A));
	}
}
