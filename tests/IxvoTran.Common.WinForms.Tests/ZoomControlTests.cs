using System;
using System.Windows.Forms;
using IxvoTran.Common.WinForms;
using IxvoTran.Diagramming.WinForms;
using Xunit;

namespace IxvoTran.Common.WinForms.Tests
{
	public class ZoomControlTests
	{
		class View : IZoomTarget
		{
			public float Zoom = 100, ScrollX;
			public event EventHandler ZoomLevelChanged;
			public event EventHandler ViewChanged;
			public void SetZoomLevel(float zoom) { Zoom = zoom; }
			public float GetZoomLevel() { return Zoom; }
			public void SetScrollX(float scrollX) { ScrollX = scrollX; }
			public float GetScrollX() { return ScrollX; }
			public void SetScrollY(float scrollY) { }
			public float GetScrollY() { return 0; }
			public void ScrollTo(float x, float y) { }
			public bool IsDrawing { get; set; }
		}

		class Zoom : ZoomControl
		{
			public void Click(int x, int y)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			}
		}

		[Fact]
		public void ButtonsZoomAndPanTheTarget()
		{
			var view = new View();
			using (var zoom = new Zoom { Width = 100, Height = 300, Target = view })
			{
				// The + button sits at (42, 78), 17 px square; the left pan arrow at (32, 24).
				zoom.Click(50, 85);
				Assert.Equal(110, view.Zoom);
				Assert.Equal(110, zoom.ZoomFactor);

				zoom.Click(34, 28);
				Assert.Equal(-10, view.ScrollX);
			}
		}

		[Fact]
		public void ClickOnTheLabelLeavesTheZoom()
		{
			var view = new View();
			using (var zoom = new Zoom { Width = 100, Height = 300, Target = view })
			{
				// The label under the - button spans the last NumberHeight px (about 24) above
				// the bottom padding; y 274 is in it, below the - button.
				zoom.Click(50, 274);
				Assert.Equal(100, view.Zoom);
				Assert.Equal(100, zoom.ZoomFactor);
			}
		}
	}
}
