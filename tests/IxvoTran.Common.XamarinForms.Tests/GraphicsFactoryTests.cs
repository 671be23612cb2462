using System.Linq;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;
using Xunit;

namespace IxvoTran.Common.XamarinForms.Tests
{
	public class GraphicsFactoryTests
	{
		public GraphicsFactoryTests()
		{
			StandInPlatformProvider.Install();
		}

		[Fact]
		public void FactoryObjectsTransformAndDrawThroughThePlatform()
		{
			IMatrix matrix = GraphicsFactory.CreateMatrix();
			matrix.Translate(10, 0);
			matrix.RotateAt(90);
			Point p = matrix.TransformPoint(new Point(1, 0));
			Assert.Equal(10, p.X, 6);
			Assert.Equal(1, p.Y, 6);
			Point back = matrix.Clone().Inverse().TransformPoint(p);
			Assert.Equal(1, back.X, 6);
			Assert.Equal(0, back.Y, 6);

			IGraphicsPath path = GraphicsFactory.CreatePath(new Rectangle(0, 0, 10, 10));
			path.Transform(matrix);
			Assert.True(path.IsVisible(new Point(5, 5)));
			Assert.False(path.IsVisible(new Point(15, 5)));

			var graphics = (StandInGraphics)GraphicsFactory.CreateGraphics();
			graphics.TranslateTransform(100, 50);
			IconPainter.DrawLeftArrow(graphics, new Rectangle(0, 0, 10, 20));
			DrawnShape arrow = graphics.Shapes.Single();
			Assert.Equal("FillPath", arrow.Operation);
			Assert.Equal(Color.Black, arrow.Brush.ToColor());
			Assert.Equal(new[] { new Point(110, 50), new Point(100, 60), new Point(110, 70), new Point(110, 50) }, arrow.Points);
			Assert.Equal(new Point(10, 20), Utilities.DeviceToDoc(graphics, new Point(110, 70)));
		}
	}
}
