using System.Collections.Generic;
using IxvoTran.Vsx;
using Xunit;

public class PathMathTests
{
	[Fact]
	public void EllipticalArcThroughThreePointsOfACircle()
	{
		var arc = new EllipticalArc(new List<Point> { new Point(0, 0), new Point(1, -1), new Point(2, 0) }, 0, 1);

		Assert.Equal(1, arc.Center.X, 6);
		Assert.Equal(0, arc.Center.Y, 6);
		Assert.Equal(0, arc.Bounds.X, 6);
		Assert.Equal(-1, arc.Bounds.Y, 6);
		Assert.Equal(2, arc.Bounds.Width, 6);
		Assert.Equal(2, arc.Bounds.Height, 6);
		Assert.Equal(-180, arc.Start, 6);
		Assert.Equal(180, arc.Sweep, 6);
	}

	[Fact]
	public void EllipticalArcWhoseFirstTwoPointsShareX()
	{
		var arc = new EllipticalArc(new List<Point> { new Point(0, 0), new Point(0, 2), new Point(1, 1) }, 0, 1);

		Assert.Equal(0, arc.Center.X, 6);
		Assert.Equal(1, arc.Center.Y, 6);
		Assert.Equal(2, arc.Bounds.Width, 6);
	}

	[Fact]
	public void EllipseBoundsFromItsAxisPointsOrNoneWhenUndetermined()
	{
		var ellipse = new Ellipse(new Point(2, 1), new Point(4, 1), new Point(2, 2));
		Assert.Equal(0, ellipse.Bounds.X, 6);
		Assert.Equal(0, ellipse.Bounds.Y, 6);
		Assert.Equal(4, ellipse.Bounds.Width, 6);
		Assert.Equal(2, ellipse.Bounds.Height, 6);

		Assert.Null(new Ellipse(new Point(0, 0), new Point(1, 1), new Point(2, 2)).Bounds);
	}
}
