using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Common.Maui.Tests
{
	public class MauiMatrixTests
	{
		[Fact]
		public void SingularMatrixHasNoInverse()
		{
			var matrix = new MauiMatrix();
			matrix.Scale(0, 1);
			Assert.Null(matrix.Inverse());
		}

		[Fact]
		public void TransformRectBoundsARotatedOrMirroredRectangle()
		{
			var rotated = new MauiMatrix();
			rotated.RotateAt(90);
			Rect bounds = rotated.TransformRect(new Rect(0, 0, 10, 5));
			Assert.Equal(-5, bounds.Left, 3);
			Assert.Equal(0, bounds.Top, 3);
			Assert.Equal(5, bounds.Width, 3);
			Assert.Equal(10, bounds.Height, 3);

			var mirrored = new MauiMatrix();
			mirrored.Scale(-1, -1);
			Assert.Equal(new Rect(-10, -5, 10, 5), mirrored.TransformRect(new Rect(0, 0, 10, 5)));
		}

		[Fact]
		public void ShearShiftsXByYAndYByX()
		{
			var matrix = new MauiMatrix();
			matrix.Shear(2, 0);
			Assert.Equal(new Point(7, 3), matrix.TransformPoint(new Point(1, 3)));
		}
	}
}
