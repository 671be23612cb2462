using System.Drawing;
using IxvoTran.SvgViewer;
using Xunit;

public class SvgViewerTests
{
	[Fact]
	public void ZoomStepsAndScrollbarsFollowTheZoomFactor()
	{
		using (var viewer = new SvgViewer { Size = new Size(100, 100), SizeMode = SizeMode.Stretch })
		{
			viewer.ZoomIn();
			Assert.Equal(110, viewer.ZoomFactor);
			Assert.NotNull(viewer.HScrollBar);
			Assert.NotNull(viewer.VScrollBar);

			viewer.ZoomOut();
			Assert.Equal(100, viewer.ZoomFactor);
			Assert.Null(viewer.HScrollBar);

			viewer.ZoomFactor = 10;
			viewer.ZoomOut();
			Assert.Equal(9, viewer.ZoomFactor);
			viewer.ZoomIn();
			viewer.ZoomIn();
			Assert.Equal(15, viewer.ZoomFactor);
			viewer.ZoomFactor = 5000;
			Assert.Equal(1500, viewer.ZoomFactor);
		}
	}
}
