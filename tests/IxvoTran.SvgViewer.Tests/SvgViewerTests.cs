using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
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

	[Fact]
	public void MouseEventsReachTheViewersSubscribers()
	{
		using (var viewer = new MouseViewer { Size = new Size(100, 100) })
		{
			var raised = new List<string>();
			viewer.MouseDown += (s, e) => raised.Add("down");
			viewer.MouseMove += (s, e) => raised.Add("move");
			viewer.MouseUp += (s, e) => raised.Add("up");

			viewer.Drag(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0), new MouseEventArgs(MouseButtons.Left, 0, 30, 30, 0));

			Assert.Equal(new[] { "down", "move", "up" }, raised);
		}
	}

	class MouseViewer : SvgViewer
	{
		public void Drag(MouseEventArgs from, MouseEventArgs to)
		{
			OnMouseDown(from);
			OnMouseMove(to);
			OnMouseUp(to);
		}
	}
}
