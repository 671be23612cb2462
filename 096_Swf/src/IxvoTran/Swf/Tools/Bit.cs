namespace IxvoTran.Swf.Tools;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

/// <summary>
///    Encodes values as the bytes and bit fields of the SWF format: numbers low byte first, bit
///    fields high bit first and padded to whole bytes.
/// </summary>
internal static class Bit
{
	/// <summary>
	///    Joins the encodings of the given values: byte, ushort, uint, byte arrays, rectangles,
	///    colors, strings and bit values. Null items are left out.
	/// </summary>
	public static byte[] toBytes(params object[] objs)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			foreach (object obj in objs)
			{
				byte[] bytes;

				if (obj == null)
				{
					continue;
				}
				else if (obj is byte[])
				{
					bytes = (byte[])obj;
				}
				else if (obj is byte)
				{
					bytes = new byte[] { (byte)obj };
				}
				else if (obj is ushort)
				{
					bytes = BitConverter.GetBytes((ushort)obj);
				}
				else if (obj is uint)
				{
					bytes = BitConverter.GetBytes((uint)obj);
				}
				else if (obj is BitValue)
				{
					bytes = toBytes((BitValue)obj);
				}
				else if (obj is RectangleF)
				{
					bytes = toBytes((RectangleF)obj);
				}
				else if (obj is Color)
				{
					bytes = toBytes((Color)obj);
				}
				else if (obj is string)
				{
					bytes = toBytes((string)obj);
				}
				else
				{
					throw new ArgumentException("No SWF encoding for " + obj.GetType().FullName);
				}

				stream.Write(bytes, 0, bytes.Length);
			}

			return stream.ToArray();
		}
	}

	/// <summary>
	///    Encodes a color as RGBA.
	/// </summary>
	public static byte[] toBytes(Color color)
	{
		return new byte[] { color.R, color.G, color.B, color.A };
	}

	/// <summary>
	///    Encodes a string as UTF-8 with a closing zero.
	/// </summary>
	public static byte[] toBytes(string str)
	{
		byte[] text = Encoding.UTF8.GetBytes(str);
		byte[] bytes = new byte[text.Length + 1];
		Array.Copy(text, bytes, text.Length);
		return bytes;
	}

	/// <summary>
	///    Encodes a rectangle given in twips as a RECT record.
	/// </summary>
	public static byte[] toBytes(RectangleF rect)
	{
		int[] values = { Round(rect.Left), Round(rect.Right), Round(rect.Top), Round(rect.Bottom) };
		int bits = 1;
		foreach (int value in values)
		{
			bits = Math.Max(bits, SignedBits(value));
		}

		StringBuilder s = new StringBuilder();
		Append(s, bits, 5);
		foreach (int value in values)
		{
			Append(s, value, bits);
		}
		return fromBinStr(s.ToString());
	}

	/// <summary>
	///    Encodes a placement matrix whose offsets are pixels.
	/// </summary>
	public static byte[] toBytes(Matrix matrix)
	{
		return toBytes(matrix, false);
	}

	/// <summary>
	///    Encodes a MATRIX record.
	/// </summary>
	/// <param name="matrix">The matrix.</param>
	/// <param name="transparent">
	///    True to write the matrix as it is (its offsets already in twips); false to take its
	///    offsets as pixels and write them in twips.
	/// </param>
	public static byte[] toBytes(Matrix matrix, bool transparent)
	{
		float[] e = matrix.Elements;
		float unit = transparent ? 1 : 20;
		StringBuilder s = new StringBuilder();

		// GDI+ maps x' = x*M11 + y*M21 + dx and y' = x*M12 + y*M22 + dy; SWF names M11 and M22
		// the scale, M12 and M21 the two skews.
		AppendPair(s, e[0] != 1 || e[3] != 1, Fixed(e[0]), Fixed(e[3]));
		AppendPair(s, e[1] != 0 || e[2] != 0, Fixed(e[1]), Fixed(e[2]));

		int tx = Round(e[4] * unit);
		int ty = Round(e[5] * unit);
		int bits = tx == 0 && ty == 0 ? 0 : Math.Max(SignedBits(tx), SignedBits(ty));
		Append(s, bits, 5);
		if (bits > 0)
		{
			Append(s, tx, bits);
			Append(s, ty, bits);
		}
		return fromBinStr(s.ToString());
	}

	/// <summary>
	///    Encodes an image as JPEG data.
	/// </summary>
	public static byte[] toBytes(Image image)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			image.Save(stream, ImageFormat.Jpeg);
			return stream.ToArray();
		}
	}

	/// <summary>
	///    Encodes the fill style array of a shape: none for no brush, else one solid fill.
	/// </summary>
	public static byte[] toBytes(Brush brush)
	{
		if (brush == null)
		{
			return new byte[] { 0 };
		}
		return toBytes((byte)1, (byte)0x00, Drawing.toColor(brush));
	}

	/// <summary>
	///    Encodes the line style array of a shape: none for no pen, else one line style.
	/// </summary>
	public static byte[] toBytes(Pen pen)
	{
		if (pen == null)
		{
			return new byte[] { 0 };
		}
		Color color = pen.PenType == PenType.SolidColor ? pen.Color : Drawing.toColor(pen.Brush);
		return toBytes((byte)1, (ushort)Math.Max(1, Round(pen.Width * 20)), color);
	}

	/// <summary>
	///    Gets the text alignment code of a text field: left, right or center.
	/// </summary>
	public static byte toByte(StringAlignment alignment)
	{
		switch (alignment)
		{
			case StringAlignment.Center:
				return 2;
			case StringAlignment.Far:
				return 1;
			default:
				return 0;
		}
	}

	/// <summary>
	///    Packs a string of bits, high bit first, into bytes; the last byte is filled up with zeros.
	///    Each '1' is a set bit, any other character a clear one.
	/// </summary>
	public static byte[] fromBinStr(string bits)
	{
		byte[] bytes = new byte[(bits.Length + 7) / 8];
		for (int i = 0; i < bits.Length; i++)
		{
			if (bits[i] == '1')
			{
				bytes[i / 8] |= (byte)(0x80 >> (i % 8));
			}
		}
		return bytes;
	}

	/// <summary>
	///    Gets the shape records of a path given in twips, as bits: each figure starts with a
	///    move, its curves are flattened to straight edges, and an end record closes the list.
	///    The first move picks fill style 1 for a filled path, else line style 1.
	/// </summary>
	public static string toBinStr(GraphicsPath path, bool filled)
	{
		StringBuilder s = new StringBuilder();

		using (GraphicsPath flat = (GraphicsPath)path.Clone())
		{
			flat.Flatten();
			if (flat.PointCount > 0)
			{
				PointF[] points = flat.PathPoints;
				byte[] types = flat.PathTypes;
				bool first = true;
				int x = 0, y = 0, startX = 0, startY = 0;

				for (int i = 0; i < points.Length; i++)
				{
					int px = Round(points[i].X);
					int py = Round(points[i].Y);

					if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
					{
						// Style change: no new styles, line style, fill style 1, fill style 0, move.
						s.Append("00");
						s.Append(first && !filled ? '1' : '0');
						s.Append('0');
						s.Append(first && filled ? '1' : '0');
						s.Append('1');
						int bits = Math.Max(SignedBits(px), SignedBits(py));
						Append(s, bits, 5);
						Append(s, px, bits);
						Append(s, py, bits);
						if (first)
						{
							s.Append('1');
						}
						first = false;
						startX = px;
						startY = py;
					}
					else
					{
						AppendLine(s, px - x, py - y);
					}
					x = px;
					y = py;

					if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
					{
						AppendLine(s, startX - x, startY - y);
						x = startX;
						y = startY;
					}
				}
			}
		}

		// The end of the shape records.
		s.Append("000000");
		return s.ToString();
	}

	/* helpers */

	private static byte[] toBytes(BitValue value)
	{
		byte[] bytes = new byte[(value.Bits + 7) / 8];
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = (byte)(value.Value >> (8 * i));
		}
		return bytes;
	}

	/// <summary>
	///    Appends a straight edge; one longer than the 17 bits allow is split in two.
	/// </summary>
	private static void AppendLine(StringBuilder s, int dx, int dy)
	{
		if (dx == 0 && dy == 0)
		{
			return;
		}

		int bits = Math.Max(2, Math.Max(SignedBits(dx), SignedBits(dy)));
		if (bits > 17)
		{
			AppendLine(s, dx / 2, dy / 2);
			AppendLine(s, dx - dx / 2, dy - dy / 2);
			return;
		}

		// Edge, straight, bit count less two, general line, then both deltas.
		s.Append("11");
		Append(s, bits - 2, 4);
		s.Append('1');
		Append(s, dx, bits);
		Append(s, dy, bits);
	}

	private static void AppendPair(StringBuilder s, bool present, int a, int b)
	{
		s.Append(present ? '1' : '0');
		if (present)
		{
			int bits = Math.Max(SignedBits(a), SignedBits(b));
			Append(s, bits, 5);
			Append(s, a, bits);
			Append(s, b, bits);
		}
	}

	/// <summary>
	///    Appends the low bits of a value, high bit first.
	/// </summary>
	private static void Append(StringBuilder s, int value, int bits)
	{
		for (int i = bits - 1; i >= 0; i--)
		{
			s.Append(((value >> i) & 1) != 0 ? '1' : '0');
		}
	}

	/// <summary>
	///    Gets the count of bits a signed value needs, sign bit included.
	/// </summary>
	private static int SignedBits(int value)
	{
		int bits = 1;
		while (bits < 32 && (value < -(1 << (bits - 1)) || value >= (1 << (bits - 1))))
		{
			bits++;
		}
		return bits;
	}

	/// <summary>
	///    Gets a 16.16 fixed-point value.
	/// </summary>
	private static int Fixed(float value)
	{
		return Round(value * 65536);
	}

	private static int Round(float value)
	{
		return (int)Math.Round(value);
	}
}
