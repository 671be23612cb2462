using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Mapping.WebForms;
using Xunit;

namespace IxvoTran.Mapping.WebForms.Tests
{
	public class GdiCanvasTests
	{
		[Fact]
		public void BrushSetBySetBrushServesMoreThanOneFill()
		{
			using (Bitmap bitmap = new Bitmap(20, 20))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				GdiCanvas canvas = new GdiCanvas(g, new System.Drawing.Point(0, 0));
				canvas.Transform = new Matrix();
				canvas.SetBrush(null);
				List<IxvoTran.Mapping.Point> square = new List<IxvoTran.Mapping.Point>
				{
					new IxvoTran.Mapping.Point(0, 0), new IxvoTran.Mapping.Point(10, 0),
					new IxvoTran.Mapping.Point(10, 10), new IxvoTran.Mapping.Point(0, 10)
				};

				canvas.FillPolygon(square);
				canvas.FillPolygon(square);
			}
		}
	}
}
