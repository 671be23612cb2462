using System.Drawing;
using System.IO;
using IxvoTran.SvgViewer;
using Xunit;

public class SvgViewerTests
{
	[Fact(Skip = "SvgViewer.Load builds an SvgContent, which reads its SVG names through the hidden string table " +
		"(Strings.GetString, 079/src/Strings.cs) whose resource is absent: its type initializer throws.")]
	public void OpensAFileAndZooms()
	{
		string file = Path.Combine(Path.GetTempPath(), "ixvotran-viewer-test.svg");
		File.WriteAllText(file, "<svg xmlns='http://www.w3.org/2000/svg' width='300' height='300'><circle cx='150' cy='150' r='140'/></svg>");
		using (var viewer = new SvgViewer { Size = new Size(100, 100) })
		{
			viewer.Load(file);
			Assert.Equal(new RectangleF(10, 10, 280, 280), viewer.Content.GetBounds());
			viewer.ZoomIn();
			Assert.NotNull(viewer.HScrollBar);
		}
	}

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
