using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using IxvoTran.Drawing;
using Xunit;

public class DrawingTests
{
	[Fact]
	public void GdiGraphicsPaintsWithTheWrappersGdiBrushesAndPens()
	{
		using (Bitmap bitmap = new Bitmap(40, 20))
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			IGraphics graphics = new GdiGraphics(g);
			RectangleF rect = new RectangleF(0, 0, 40, 10);
			var gradient = new IxvoTran.Drawing.LinearGradientBrush(Color.Red, Color.Blue, 0);
			using (System.Drawing.Brush brush = gradient.CreateGdiBrush(rect))
				graphics.FillRectangle(brush, rect);
			using (System.Drawing.Pen pen = new IxvoTran.Drawing.Pen(Color.Lime, 2).CreateGdiPen(graphics))
				graphics.DrawLine(pen, 0, 15, 40, 15);

			Assert.True(bitmap.GetPixel(1, 5).R > 200 && bitmap.GetPixel(1, 5).B < 50);
			Assert.True(bitmap.GetPixel(38, 5).B > 200 && bitmap.GetPixel(38, 5).R < 50);
			Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(20, 15).ToArgb());
		}
	}

	[Fact]
	public void PensAndBrushesRoundTripThroughTheirConverters()
	{
		var pen = new IxvoTran.Drawing.Pen(new IxvoTran.Drawing.HatchBrush(HatchStyle.Cross, Color.Red, Color.White), 2.5f)
			{ DashStyle = DashStyle.Custom, DashPattern = new float[] { 3, 1 } };
		var pens = new PenCollection();
		pens.Add(pen);
		pens.Add(new IxvoTran.Drawing.Pen(Color.FromArgb(128, 1, 2, 3)));
		TypeConverter penConverter = TypeDescriptor.GetConverter(typeof(PenCollection));
		var read = (PenCollection)penConverter.ConvertFrom(penConverter.ConvertToString(pens));

		Assert.Equal(2, read.Count);
		Assert.Equal(2.5f, read[0].Width);
		Assert.Equal(new float[] { 3, 1 }, read[0].DashPattern);
		Assert.Equal(HatchStyle.Cross, ((IxvoTran.Drawing.HatchBrush)read[0].Brush).HatchStyle);
		Assert.Equal(Color.FromArgb(128, 1, 2, 3).ToArgb(), read[1].Color.ToArgb());

		var brushes = new BrushCollection();
		brushes.Add(new IxvoTran.Drawing.SolidBrush(Color.Red));
		brushes.Add(new IxvoTran.Drawing.PathGradientBrush(Color.Red, Color.White));
		TypeConverter brushConverter = TypeDescriptor.GetConverter(typeof(BrushCollection));
		var readBrushes = (BrushCollection)brushConverter.ConvertFrom(brushConverter.ConvertToString(brushes));
		Assert.Equal(Color.Red.ToArgb(), ((IxvoTran.Drawing.SolidBrush)readBrushes[0]).Color.ToArgb());
		Assert.Equal(Color.White.ToArgb(), ((IxvoTran.Drawing.PathGradientBrush)readBrushes[1]).CenterColor.ToArgb());

		var theme = (IxvoTran.Drawing.LinearGradientBrush)GraphicObject.Deserialize("<?xml version=\"1.0\"?>" +
			"<LinearGradientBrush Color=\"ff454a54\" EndColor=\"ff383c42\" Points=\"0,0;0,16384\"/>");
		Assert.Equal(90f, theme.Angle);
		Assert.Equal(Color.FromArgb(0x38, 0x3c, 0x42).ToArgb(), theme.LinearColors[1].ToArgb());
	}

	[Fact]
	public void SolidBrushSurvivesBinarySerialization()
	{
		var formatter = new BinaryFormatter();
		using (var stream = new MemoryStream())
		{
			formatter.Serialize(stream, new IxvoTran.Drawing.SolidBrush(Color.Teal));
			stream.Position = 0;
			Assert.Equal(Color.Teal.ToArgb(), ((IxvoTran.Drawing.SolidBrush)formatter.Deserialize(stream)).Color.ToArgb());
		}
	}
}
