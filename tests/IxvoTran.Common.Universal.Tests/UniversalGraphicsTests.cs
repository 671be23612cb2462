using System.IO;
using System.Linq;
using System.Threading;
using IxvoTran.Drawing;
using Microsoft.Graphics.Canvas;
using Xamarin.Forms;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Common.Universal.Tests
{
	public class UniversalGraphicsTests
	{
		public UniversalGraphicsTests()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
		}

		static void AssertBounds(double left, double top, double right, double bottom, Windows.Foundation.Rect actual)
		{
			Assert.Equal(left, actual.X, 3);
			Assert.Equal(top, actual.Y, 3);
			Assert.Equal(right, actual.X + actual.Width, 3);
			Assert.Equal(bottom, actual.Y + actual.Height, 3);
		}

		static byte[] Png(int width, int height)
		{
			var bytes = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height };
			return bytes;
		}

		[Fact]
		public void DrawsLinesShapesTextAndImagesWhereTheTransformPutsThem()
		{
			Assert.IsType<UniversalGraphicsPath>(GraphicsFactory.CreatePath());
			var target = new CanvasRenderTarget(CanvasDevice.GetSharedDevice(), 300, 200, 96);
			var graphics = new UniversalGraphics(target) { Session = target.CreateDrawingSession() };
			var image = ImageSource.FromStream(() => new MemoryStream(Png(40, 20)));
			bool imageReady = false;
			graphics.ImageReady += (s, e) => imageReady = true;
			// The first request only starts loading the image; nothing is drawn for it.
			graphics.DrawImage(image, new Rectangle(0, 0, 80, 40));
			Assert.True(SpinWait.SpinUntil(() => imageReady, 5000));

			graphics.TranslateTransform(10, 20);
			graphics.DrawLine(new Pen(Color.Red, 2), 0, 0, 50, 0);
			graphics.FillRectangle(new SolidBrush(Color.Blue), 5, 5, 20, 10);
			graphics.DrawEllipse(new Pen(Color.Green, 1), new Rectangle(100, 0, 40, 20));
			graphics.DrawString("Hi", Font.SystemFontOfSize(10), new SolidBrush(Color.Black), new Rectangle(0, 50, 100, 30),
				new StringFormat { HorizontalAlignment = Drawing.HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top });
			graphics.DrawImage(image, new Rectangle(200, 100, 80, 40), ImageAlignment.Fit, 0, Point.Zero);

			var ops = target.Operations;
			Assert.Equal(new[] { "DrawLine", "FillRectangle", "DrawEllipse", "DrawText", "DrawImage" }, ops.Select(o => o.Name));
			AssertBounds(10, 20, 60, 20, ops[0].Bounds);
			Assert.Equal(2, ops[0].StrokeWidth);
			Assert.Equal(Windows.UI.Color.FromArgb(255, 255, 0, 0), ops[0].Color);
			AssertBounds(15, 25, 35, 35, ops[1].Bounds);
			Assert.Equal(Windows.UI.Color.FromArgb(255, 0, 0, 255), ops[1].Color);
			AssertBounds(110, 20, 150, 40, ops[2].Bounds);
			// Two glyphs of 0.6 em, centred in the 100 wide box, at its top.
			Assert.Equal("Hi", ops[3].Text);
			AssertBounds(10 + 50 - 6, 20 + 50, 10 + 50 + 6, 20 + 50 + 12, ops[3].Bounds);
			// Fit keeps the image's 2:1 shape in the 2:1 rectangle.
			AssertBounds(210, 120, 290, 160, ops[4].Bounds);
		}

		[Fact]
		public void PathsHitTestAndIntersectAsFilled()
		{
			var ring = GraphicsFactory.CreatePath(FillMode.Alternate);
			ring.AddRectangle(new Rectangle(0, 0, 100, 100));
			ring.AddRectangle(new Rectangle(25, 25, 50, 50));
			var arc = GraphicsFactory.CreatePath();
			arc.AddEllipse(new Rectangle(0, 0, 100, 50));

			Assert.True(ring.IsVisible(new Point(10, 10)));
			Assert.False(ring.IsVisible(new Point(50, 50)));
			Assert.False(ring.IntersectsWith(GraphicsFactory.CreatePath(new Rectangle(40, 40, 10, 10))));
			Assert.True(ring.IntersectsWith(GraphicsFactory.CreatePath(new Rectangle(90, 90, 20, 20))));
			// The ellipse's curves reach the rectangle's edges.
			var bounds = arc.GetBounds();
			Assert.Equal(0, bounds.Left, 3);
			Assert.Equal(100, bounds.Right, 3);
			Assert.Equal(50, bounds.Bottom, 3);
		}
	}
}
