using IxvoTran.Drawing;
using Microsoft.Maui.Graphics;
using Xunit;
using Font = IxvoTran.Drawing.Font;

namespace IxvoTran.Diagramming.Export.Tests
{
	public class GraphicsExtensionsTests
	{
		/// <summary>
		/// A mirrored rectangle is bounded by its transformed corners, with a positive size.
		/// </summary>
		[Fact]
		public void TransformRectBoundsAMirroredRect()
		{
			using (var matrix = new MauiMatrix())
			{
				matrix.Scale(-1, 1);
				Assert.Equal(new Rect(-10, 0, 10, 20), new Rect(0, 0, 10, 20).TransformRect(matrix));
			}
		}

		/// <summary>
		/// Font sizes are converted to inches: 25.4 mm is one inch.
		/// </summary>
		[Fact]
		public void ConvertFontSizeTurnsMillimetresIntoInches()
		{
			var font = new Font("Arial", 25.4, FontStyle.Regular, IxvoTran.Drawing.GraphicsUnit.Millimeter);
			Assert.Equal(1.0, font.ConvertFontSize(IxvoTran.Drawing.GraphicsUnit.Point), 6);
		}
	}
}
