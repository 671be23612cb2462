using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using IxvoTran.Swf;
using Xunit;

public class SwfGraphicsTests
{
	const int ShowFrame = 1, DefineText = 11, PlaceObject2 = 26, DefineShape3 = 32,
		DefineBitsJpeg3 = 35, DefineEditText = 37, DefineFont2 = 48;

	[Fact]
	public void MovieWithTextImageAndPathIsAValidSwf()
	{
		string file = Path.Combine(Path.GetTempPath(), "swftest-" + Guid.NewGuid() + ".swf");
		try
		{
			using (var g = new SwfGraphics(new RectangleF(0, 0, 200, 100), file))
			using (var font = new Font(FontFamily.GenericSansSerif, 12))
			using (var image = new Bitmap(4, 3))
			using (var path = new GraphicsPath())
			using (var pen = new Pen(Color.Red, 2))
			{
				image.SetPixel(0, 0, Color.FromArgb(128, Color.Blue));
				path.AddBezier(10, 10, 40, 0, 60, 50, 90, 40);
				path.AddLine(90, 40, 10, 60);
				path.CloseFigure();
				g.Transform = new Matrix(1, 0, 0, 1, 5, 5);
				g.DrawString("Hello", font, Brushes.Black, new PointF(20, 20));
				g.DrawImage(image, 100, 50);
				g.DrawPath(pen, path);
				g.FillPath(Brushes.Green, path);
			}

			byte[] swf = File.ReadAllBytes(file);
			Assert.Equal("FWS", System.Text.Encoding.ASCII.GetString(swf, 0, 3));
			Assert.Equal(6, swf[3]);
			Assert.Equal((uint)swf.Length, BitConverter.ToUInt32(swf, 4));
			int pos = 8;
			Assert.Equal(new[] { 0, 4000, 0, 2000 }, ReadRect(swf, ref pos));
			Assert.Equal(1, BitConverter.ToUInt16(swf, pos + 2));

			var tags = ReadTags(swf, pos + 4);
			var codes = tags.Select(t => t.Key).ToList();
			Assert.Equal(new[] { DefineFont2, DefineBitsJpeg3, DefineShape3, DefineShape3, DefineShape3,
				DefineEditText, PlaceObject2, PlaceObject2, PlaceObject2, PlaceObject2, ShowFrame }, codes);

			// The bitmap: JPEG data, then its alpha in zlib form, one byte a pixel.
			byte[] bits = tags[1].Value;
			int alphaAt = 6 + (int)BitConverter.ToUInt32(bits, 2);
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, bits.Skip(6).Take(2).ToArray());
			Assert.Equal(0x78, bits[alphaAt]);
			byte[] alpha = Inflate(bits, alphaAt + 2);
			Assert.Equal(12, alpha.Length);
			Assert.Equal(128, alpha[0]);

			// The stroked path's shape bounds are the path's, in twips.
			int at = 2;
			int[] bounds = ReadRect(tags[3].Value, ref at);
			RectangleF expected;
			using (var path = new GraphicsPath())
			{
				path.AddBezier(10, 10, 40, 0, 60, 50, 90, 40);
				path.AddLine(90, 40, 10, 60);
				expected = path.GetBounds();
			}
			Assert.Equal((int)Math.Round(expected.Left * 20), bounds[0]);
			Assert.Equal((int)Math.Round(expected.Bottom * 20), bounds[3]);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void RotatedTextIsWrittenAsABitmap()
	{
		string file = Path.Combine(Path.GetTempPath(), "swftest-" + Guid.NewGuid() + ".swf");
		try
		{
			using (var g = new SwfGraphics(new RectangleF(0, 0, 100, 100), file))
			using (var font = new Font(FontFamily.GenericSansSerif, 10))
			{
				var m = new Matrix();
				m.Rotate(30);
				g.Transform = m;
				g.DrawString("Turned", font, Brushes.Black, 10, 10);
			}

			byte[] swf = File.ReadAllBytes(file);
			int pos = 8;
			ReadRect(swf, ref pos);
			var codes = ReadTags(swf, pos + 4).Select(t => t.Key).ToList();
			Assert.Equal(new[] { DefineBitsJpeg3, DefineShape3, PlaceObject2, ShowFrame }, codes);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void BottomAlignedTextFieldStaysInsideItsRectangle()
	{
		string file = Path.Combine(Path.GetTempPath(), "swftest-" + Guid.NewGuid() + ".swf");
		try
		{
			using (var g = new SwfGraphics(new RectangleF(0, 0, 200, 100), file))
			using (var font = new Font(FontFamily.GenericSansSerif, 10))
			using (var format = new StringFormat { LineAlignment = StringAlignment.Far })
			{
				g.DrawString("Low", font, Brushes.Black, new RectangleF(0, 0, 200, 100), format);
			}

			byte[] swf = File.ReadAllBytes(file);
			int pos = 8;
			ReadRect(swf, ref pos);
			byte[] text = ReadTags(swf, pos + 4).First(t => t.Key == DefineEditText).Value;
			int at = 2;
			int[] bounds = ReadRect(text, ref at);
			Assert.InRange(bounds[3], 1999, 2001);
			Assert.True(bounds[2] > 0);
		}
		finally
		{
			File.Delete(file);
		}
	}

	/// <summary>Reads the tags up to the End tag, which must come before the file's end.</summary>
	static List<KeyValuePair<int, byte[]>> ReadTags(byte[] swf, int pos)
	{
		var tags = new List<KeyValuePair<int, byte[]>>();
		while (true)
		{
			Assert.True(pos + 2 <= swf.Length, "no End tag");
			int header = BitConverter.ToUInt16(swf, pos);
			int code = header >> 6, length = header & 0x3F;
			pos += 2;
			if (length == 0x3F)
			{
				length = BitConverter.ToInt32(swf, pos);
				pos += 4;
			}
			Assert.True(pos + length <= swf.Length, "tag " + code + " runs past the file");
			if (code == 0)
			{
				return tags;
			}
			tags.Add(new KeyValuePair<int, byte[]>(code, swf.Skip(pos).Take(length).ToArray()));
			pos += length;
		}
	}

	static int[] ReadRect(byte[] data, ref int pos)
	{
		int bit = pos * 8;
		Func<int, int> read = n =>
		{
			int v = 0;
			for (int i = 0; i < n; i++, bit++)
			{
				v = (v << 1) | ((data[bit / 8] >> (7 - bit % 8)) & 1);
			}
			return v;
		};
		int nbits = read(5);
		var values = new int[4];
		for (int i = 0; i < 4; i++)
		{
			int v = read(nbits);
			values[i] = (v << (32 - nbits)) >> (32 - nbits);
		}
		pos = (bit + 7) / 8;
		return values;
	}

	static byte[] Inflate(byte[] data, int start)
	{
		using (var output = new MemoryStream())
		using (var inflate = new DeflateStream(new MemoryStream(data, start, data.Length - start), CompressionMode.Decompress))
		{
			inflate.CopyTo(output);
			return output.ToArray();
		}
	}
}
