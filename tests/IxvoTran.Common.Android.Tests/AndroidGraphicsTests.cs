using System.IO;
using System.Threading;
using System.Linq;
using Android.Graphics;
using IxvoTran.Common.Android;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Xunit;
using Brush = IxvoTran.Drawing.Brush;
using Color = Xamarin.Forms.Color;

namespace IxvoTran.Common.Android.Tests
{
	public class AndroidGraphicsTests
	{
		public AndroidGraphicsTests()
		{
			Device.PlatformServices = new Xamarin.Forms.StandIn.PlatformServices();
			Platform.Init();
		}

		static void AssertBounds(float left, float top, float right, float bottom, RectF actual)
		{
			Assert.Equal(left, actual.Left, 3);
			Assert.Equal(top, actual.Top, 3);
			Assert.Equal(right, actual.Right, 3);
			Assert.Equal(bottom, actual.Bottom, 3);
		}

		static byte[] Png(int width, int height)
		{
			var stream = new MemoryStream();
			Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, stream);
			return stream.ToArray();
		}

		[Fact]
		public void DrawsLinesShapesTextAndImagesWhereTheTransformPutsThem()
		{
			var canvas = new Canvas(Bitmap.CreateBitmap(300, 200, Bitmap.Config.Argb8888));
			// Platform.Init put the Android factory in place.
			Assert.IsType<AndroidGraphics>(GraphicsFactory.CreateGraphics());
			var graphics = new AndroidGraphics(canvas);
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
			graphics.DrawImage(image, new Rectangle(200, 100, 80, 40));

			var ops = canvas.Operations;
			Assert.Equal(new[] { "Line", "Rect", "Oval", "Text", "Bitmap" }, ops.Select(o => o.Name));
			AssertBounds(10, 20, 60, 20, ops[0].Bounds);
			Assert.Equal(Paint.Style.Stroke, ops[0].Paint.GetStyle());
			Assert.Equal(2, ops[0].Paint.StrokeWidth);
			Assert.Equal(new global::Android.Graphics.Color(255, 0, 0, 255).ToArgb(), ops[0].Color.ToArgb());
			AssertBounds(15, 25, 35, 35, ops[1].Bounds);
			Assert.Equal(Paint.Style.Fill, ops[1].Paint.GetStyle());
			Assert.Equal(new global::Android.Graphics.Color(0, 0, 255, 255).ToArgb(), ops[1].Color.ToArgb());
			AssertBounds(110, 20, 150, 40, ops[2].Bounds);
			// Two glyphs of 0.6 em, centred in the 100 wide box, on the first line's baseline.
			Assert.Equal("Hi", ops[3].Text);
			AssertBounds(10 + 50 - 6, 20 + 50, 10 + 50 + 6, 20 + 50 + 12, ops[3].Bounds);
			// The image's own size (40 x 20) is stretched to the rectangle.
			AssertBounds(210, 120, 290, 160, ops[4].Bounds);
		}

		[Fact]
		public void PathsHitTestAndIntersectAsFilled()
		{
			var ring = GraphicsFactory.CreatePath(FillMode.Alternate);
			ring.AddRectangle(new Rectangle(0, 0, 100, 100));
			ring.AddRectangle(new Rectangle(25, 25, 50, 50));
			var inHole = GraphicsFactory.CreatePath(new Rectangle(40, 40, 10, 10));
			var onRing = GraphicsFactory.CreatePath(new Rectangle(10, 10, 10, 10));
			var outside = GraphicsFactory.CreatePath(new Rectangle(200, 0, 10, 10));

			Assert.False(ring.IntersectsWith(inHole));
			Assert.True(ring.IntersectsWith(onRing));
			Assert.False(ring.IntersectsWith(outside));
			Assert.Equal(new Rectangle(0, 0, 100, 100), ring.GetBounds());
		}
	}
}
