using System.IO;
using System.Linq;
using System.Threading;
using CoreGraphics;
using IxvoTran.Drawing;
using UIKit;
using Xamarin.Forms;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;

namespace IxvoTran.Common.iOS.Tests
{
	public class IOSGraphicsTests
	{
		public IOSGraphicsTests()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
		}

		static void AssertBounds(double left, double top, double right, double bottom, CGRect actual)
		{
			Assert.Equal(left, actual.Left, 3);
			Assert.Equal(top, actual.Top, 3);
			Assert.Equal(right, actual.Right, 3);
			Assert.Equal(bottom, actual.Bottom, 3);
		}

		static void AssertColor(double r, double g, double b, CGColor color)
		{
			Assert.Equal(new[] { r, g, b, 1 }, color.Components.Select(c => (double)c));
		}

		[Fact]
		public void DrawsLinesShapesTextAndImagesWhereTheTransformPutsThem()
		{
			// Platform.Init put the iOS factory in place; its image graphics draw in a new
			// image context.
			Assert.IsType<IOSGraphics>(GraphicsFactory.CreateImageGraphics(new Rectangle(0, 0, 300, 200)));
			var context = UIGraphics.GetCurrentContext();
			UIGraphics.EndImageContext();
			var graphics = new IOSGraphics(context);
			var png = new UIImage(new CGImage(40, 20)).AsPNG().ToArray();
			var image = ImageSource.FromStream(() => new MemoryStream(png));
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
				new StringFormat { HorizontalAlignment = Drawing.HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
			graphics.DrawImage(image, new Rectangle(200, 100, 80, 40), ImageAlignment.Fit, 0, Point.Zero);

			var ops = context.Operations;
			Assert.Equal(new[] { "Stroke", "Fill", "Stroke", "Text", "Image" }, ops.Select(o => o.Name));
			AssertBounds(10, 20, 60, 20, ops[0].Bounds);
			Assert.Equal(2, (double)ops[0].LineWidth);
			AssertColor(1, 0, 0, ops[0].StrokeColor);
			AssertBounds(15, 25, 35, 35, ops[1].Bounds);
			AssertColor(0, 0, 1, ops[1].FillColor);
			AssertBounds(110, 20, 150, 40, ops[2].Bounds);
			// Two glyphs of 0.6 em, centred in the box; one line of 1.2 em, centred vertically.
			Assert.Equal("Hi", ops[3].Text);
			AssertBounds(10 + 50 - 6, 20 + 50 + 9, 10 + 50 + 6, 20 + 50 + 21, ops[3].Bounds);
			// Fit keeps the image's 2:1 shape in the 2:1 rectangle.
			AssertBounds(210, 120, 290, 160, ops[4].Bounds);
		}

		[Fact]
		public void PathsFlattenAndBoundTheirFigures()
		{
			var path = GraphicsFactory.CreatePath();
			path.AddBezier(new Point(0, 0), new Point(0, 100), new Point(100, 100), new Point(100, 0));
			path.Flatten(10);

			var points = path.GetLastPoint();
			Assert.Equal(new Point(100, 0), points);
			var bounds = path.GetBounds();
			Assert.Equal(0, bounds.Left, 6);
			Assert.Equal(100, bounds.Right, 6);
			// The flattened curve reaches three quarters of its control points' height.
			Assert.Equal(75, bounds.Height, 6);
		}
	}
}
