using System.Drawing;
using System.Drawing.Drawing2D;
using Xunit;

namespace IxvoTran.Gauges.Tests
{
	public class ArcSegmentTests
	{
		[Fact]
		public void FlatArcIsSkippedInsteadOfThrowing()
		{
			// Zero height and positive width: the ellipse has no centre form, so the segment is
			// left out and the current point stays at the start.
			ArcSegment arc = new ArcSegment(new PointF(10, 0), new SizeF(20, 0), 0, false, false, true);
			using (GraphicsPath path = new GraphicsPath())
				Assert.Equal(new PointF(0, 0), arc.ComputePoint(path, new PointF(0, 0), false));
		}
	}
}
