using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// Static helpers of the PDF objects: byte composition, number, color, matrix and dash
	/// syntax, brush analysis, image data, unit conversion and text encoding. Written from the
	/// calls of the IxvoTran.Pdf objects; the unit conversion, image clipping and hatch-image code
	/// follow the obfuscated copy's helpers in A/PdfHelpers.cs.
	/// </summary>
	internal static class Tools
	{
		/// <summary>
		/// Text parts are written one byte per character (ISO-8859-1), so the markup keeps every
		/// code below 256 unchanged.
		/// </summary>
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		#region Bytes and streams

		/// <summary>
		/// Joins strings (one byte per character), byte arrays and other values (their ToString)
		/// into one array; null parts are skipped.
		/// </summary>
		public static byte[] ComposeBytes(params object[] parts)
		{
			MemoryStream result = new MemoryStream();
			foreach (object part in parts)
			{
				if (part == null)
					continue;

				byte[] bytes = part as byte[];
				if (bytes == null)
					bytes = Latin1.GetBytes(part.ToString());
				result.Write(bytes, 0, bytes.Length);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Wraps content in a stream dictionary with its length.
		/// </summary>
		public static byte[] ComposeStream(byte[] content)
		{
			return ComposeBytes(
				string.Format(Globals.Helper, "{0:SH}", content),
				content,
				string.Format(Globals.Helper, "{0:SF}", content));
		}

		/// <summary>
		/// Returns the bytes of a stream from its start, leaving its position where it was.
		/// </summary>
		public static byte[] StreamToBytes(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			long position = stream.Position;
			byte[] data = new byte[stream.Length];
			stream.Position = 0;
			int read = 0;
			while (read < data.Length)
			{
				int count = stream.Read(data, read, data.Length - read);
				if (count <= 0)
					break;
				read += count;
			}
			stream.Position = position;
			return data;
		}

		/// <summary>
		/// Compresses data in the zlib format the FlateDecode filter reads: a two-byte header,
		/// the deflated data and the Adler-32 checksum of the input.
		/// </summary>
		public static byte[] FlateCompress(byte[] data)
		{
			MemoryStream result = new MemoryStream();
			result.WriteByte(0x78);
			result.WriteByte(0x9C);
			using (DeflateStream deflate = new DeflateStream(result, CompressionMode.Compress, true))
				deflate.Write(data, 0, data.Length);

			uint a = 1, b = 0;
			foreach (byte value in data)
			{
				a = (a + value) % 65521;
				b = (b + a) % 65521;
			}
			uint adler = (b << 16) | a;
			result.WriteByte((byte)(adler >> 24));
			result.WriteByte((byte)(adler >> 16));
			result.WriteByte((byte)(adler >> 8));
			result.WriteByte((byte)adler);
			return result.ToArray();
		}

		#endregion

		#region Numbers, colors, matrices

		/// <summary>
		/// Every primitive type except char counts as a number, and decimal too.
		/// </summary>
		public static bool IsNumber(object value)
		{
			if (value == null)
				return false;
			if (value is decimal)
				return true;
			return value.GetType().IsPrimitive && !(value is char) && !(value is bool);
		}

		/// <summary>
		/// True when a string holds a character that one byte cannot carry.
		/// </summary>
		public static bool IsUnicodeString(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			foreach (char c in text)
				if (c > 255)
					return true;
			return false;
		}

		/// <summary>
		/// The color operator of an RGB color: "r g b RG" for strokes, "r g b rg" for fills,
		/// each component between 0 and 1.
		/// </summary>
		public static string Color2String(Color color, bool stroke)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###} {3}",
				color.R / 255f, color.G / 255f, color.B / 255f, stroke ? "RG" : "rg");
		}

		/// <summary>
		/// The six elements of a matrix, written through the document's formatter.
		/// </summary>
		public static string Matrix2String(Matrix matrix, IFormatProvider provider)
		{
			float[] m = matrix.Elements;
			return string.Format(provider, "{0:U6} {1:U6} {2:U6} {3:U6} {4:U6} {5:U6}",
				m[0], m[1], m[2], m[3], m[4], m[5]);
		}

		/// <summary>
		/// Lists the page objects of one type as dictionary entries (itemFormat gets the object's
		/// name and ID) inside listFormat; a page without such objects gives an empty string.
		/// </summary>
		public static string Dictionary2String(PdfPage page, string itemFormat, string listFormat, PdfObjectTypeEnum type)
		{
			StringBuilder items = new StringBuilder();
			foreach (PdfObject item in page._objects)
			{
				if (item.PdfType == type)
					items.AppendFormat(itemFormat, item.Name, item.ID);
			}
			if (items.Length == 0)
				return "";
			return string.Format(listFormat, items.ToString().TrimEnd('\r', '\n'));
		}

		/// <summary>
		/// The dash operator of a pen: GDI+ dash lengths are multiples of the pen width.
		/// </summary>
		public static string DashStyle2String(DashStyle style, float[] pattern, float offset, float width)
		{
			float[] dashes;
			switch (style)
			{
				case DashStyle.Dash:
					dashes = new float[] { 3, 1 };
					break;
				case DashStyle.Dot:
					dashes = new float[] { 1, 1 };
					break;
				case DashStyle.DashDot:
					dashes = new float[] { 3, 1, 1, 1 };
					break;
				case DashStyle.DashDotDot:
					dashes = new float[] { 3, 1, 1, 1, 1, 1 };
					break;
				case DashStyle.Custom:
					dashes = pattern;
					break;
				default:
					dashes = null;
					break;
			}

			if (dashes == null || dashes.Length == 0)
				return "[] 0 d\r\n";

			StringBuilder result = new StringBuilder("[");
			for (int i = 0; i < dashes.Length; i++)
				result.AppendFormat(Globals.Helper, i == 0 ? "{0:U6}" : " {0:U6}", dashes[i] * width);
			result.AppendFormat(Globals.Helper, "] {0:U6} d\r\n", offset * width);
			return result.ToString();
		}

		/// <summary>
		/// Escapes the characters a literal string treats specially.
		/// </summary>
		public static string EscapeString(string text)
		{
			if (text == null)
				return "";
			return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "\\r");
		}

		#endregion

		#region Pens and brushes

		public static Color ColorFromPen(Pen pen)
		{
			if (pen == null)
				return Color.Empty;
			if (pen.PenType == PenType.SolidColor)
				return pen.Color;
			return ColorFromBrush(pen.Brush);
		}

		/// <summary>
		/// The single color a brush paints with: its color, the first gradient color, the hatch
		/// foreground; black for textures. No brush gives Color.Empty.
		/// </summary>
		public static Color ColorFromBrush(Brush brush)
		{
			if (brush == null)
				return Color.Empty;
			if (brush is SolidBrush)
				return (brush as SolidBrush).Color;
			if (brush is LinearGradientBrush)
				return (brush as LinearGradientBrush).LinearColors[0];
			if (brush is PathGradientBrush)
				return (brush as PathGradientBrush).CenterColor;
			if (brush is HatchBrush)
				return (brush as HatchBrush).ForegroundColor;
			return Color.Black;
		}

		public static BrushTypeEnum GetBrushType(Brush brush)
		{
			if (brush == null)
				return BrushTypeEnum.None;
			if (brush is LinearGradientBrush)
				return BrushTypeEnum.Gradient;
			if (brush is PathGradientBrush)
				return BrushTypeEnum.Gradient | BrushTypeEnum.RadialGradient;
			if (brush is HatchBrush)
				return BrushTypeEnum.Pattern;
			if (brush is TextureBrush)
				return BrushTypeEnum.Texture;
			return BrushTypeEnum.Solid;
		}

		/// <summary>
		/// A key that is equal for hatch brushes painting the same tile.
		/// </summary>
		public static string GetHatchName(Brush brush)
		{
			HatchBrush hatch = brush as HatchBrush;
			if (hatch == null)
				throw new ArgumentException("brush");
			return hatch.HatchStyle.ToString() + "_" + hatch.ForegroundColor.ToArgb().ToString("X8") + "_" + hatch.BackgroundColor.ToArgb().ToString("X8");
		}

		/// <summary>
		/// Paints one tile of a hatch brush on a bitmap of size by size pixels.
		/// </summary>
		public static Image ImageFromHatch(Brush brush, GraphicsPath path, float scale, int size)
		{
			Bitmap result = new Bitmap(Math.Max(size, 1), Math.Max(size, 1), PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(result))
				g.FillRectangle(brush, 0, 0, result.Width, result.Height);
			return result;
		}

		/// <summary>
		/// Vector content of one size by size tile of a hatch brush: the background, then the
		/// hatch lines in the foreground color. Horizontal, vertical and diagonal families are
		/// drawn; the other styles get both diagonals.
		/// </summary>
		public static string HatchStyle2String(HatchBrush brush, int size)
		{
			StringBuilder result = new StringBuilder();
			result.AppendFormat("{0}\r\n0 0 {1} {1} re f\r\n", Color2String(brush.BackgroundColor, false), size);
			result.AppendFormat("{0}\r\n1 w\r\n", Color2String(brush.ForegroundColor, true));

			string name = brush.HatchStyle.ToString();
			bool horizontal = name.Contains("Horizontal") || name.Contains("Cross") && !name.Contains("Diagonal");
			bool vertical = name.Contains("Vertical") || name.Contains("Cross") && !name.Contains("Diagonal");
			bool forward = name.Contains("ForwardDiagonal") || name.Contains("UpwardDiagonal");
			bool backward = name.Contains("BackwardDiagonal") || name.Contains("DownwardDiagonal");
			if (!horizontal && !vertical && !forward && !backward)
				forward = backward = true;

			float half = size / 2f;
			if (horizontal)
				result.AppendFormat(CultureInfo.InvariantCulture, "0 {0} m {1} {0} l S\r\n", half, size);
			if (vertical)
				result.AppendFormat(CultureInfo.InvariantCulture, "{0} 0 m {0} {1} l S\r\n", half, size);
			if (forward)
				result.AppendFormat(CultureInfo.InvariantCulture, "0 0 m {0} {0} l S\r\n", size);
			if (backward)
				result.AppendFormat(CultureInfo.InvariantCulture, "0 {0} m {0} 0 l S\r\n", size);
			return result.ToString();
		}

		#endregion

		#region Paths

		/// <summary>
		/// The points of a path, copied; a null path has none.
		/// </summary>
		public static PointF[] Path2Points(GraphicsPath path)
		{
			if (path == null || path.PointCount == 0)
				return new PointF[0];
			return path.PathPoints;
		}

		/// <summary>
		/// True when the last point of the path closes its figure.
		/// </summary>
		public static bool IsPathClosed(GraphicsPath path)
		{
			if (path == null || path.PointCount == 0)
				return false;
			byte[] types = path.PathTypes;
			return (types[types.Length - 1] & (byte)PathPointType.CloseSubpath) != 0;
		}

		#endregion

		#region Units

		/// <summary>
		/// Resolution of the Pixel unit: that of a bitmap's graphics, 96 where no screen is asked.
		/// </summary>
		public static float GetDpi()
		{
			if (dpi == 0)
			{
				using (Bitmap bitmap = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bitmap))
					dpi = g.DpiX > 0 ? g.DpiX : 96;
			}
			return dpi;
		}

		private static float dpi;

		/// <summary>
		/// Converts through inches: Display is 1/75 in, Document 1/300, Point 1/72, Millimeter
		/// 1/25.4 and Pixel 1/dpi; World stands for worldUnit. For example 72 points are 96 pixels
		/// at 96 dpi.
		/// </summary>
		public static double Unit2Unit(double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit worldUnit)
		{
			fromUnit = (fromUnit == GraphicsUnit.World) ? worldUnit : fromUnit;
			toUnit = (toUnit == GraphicsUnit.World) ? worldUnit : toUnit;
			if (fromUnit == toUnit)
				return value;

			double inches = value / UnitsPerInch(fromUnit);
			return inches * UnitsPerInch(toUnit);
		}

		private static double UnitsPerInch(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Display: return 75.0;
				case GraphicsUnit.Document: return 300.0;
				case GraphicsUnit.Inch: return 1.0;
				case GraphicsUnit.Millimeter: return 25.4;
				case GraphicsUnit.Point: return 72.0;
				default: return GetDpi();
			}
		}

		#endregion

		#region Images

		/// <summary>
		/// Fits an image in a rectangle: stretched over it, or scaled into it with its aspect
		/// ratio kept and centered on the free axis. A 200x100 image in 100x100 bounds becomes
		/// 100x50 at a Y offset of 25.
		/// </summary>
		public static RectangleF FitImageDim(Image image, RectangleF bounds, ImageAlign align)
		{
			if (align == ImageAlign.stretch || bounds.Width <= 0 || bounds.Height <= 0 ||
				image.Width == 0 || image.Height == 0)
				return bounds;

			float imageRatio = (float)image.Width / image.Height;
			float boundsRatio = bounds.Width / bounds.Height;
			if (boundsRatio > imageRatio)
			{
				float width = bounds.Height * imageRatio;
				return new RectangleF(bounds.Left + (bounds.Width - width) / 2, bounds.Top, width, bounds.Height);
			}
			float height = bounds.Width / imageRatio;
			return new RectangleF(bounds.Left, bounds.Top + (bounds.Height - height) / 2, bounds.Width, height);
		}

		/// <summary>
		/// Cuts an image to the clip region of graphics: the image is drawn over bounds, scaled to
		/// points, through the clip. Without a clip, or with empty bounds, a copy is returned, so
		/// the caller always owns the result.
		/// </summary>
		public static Image ClipImage(Image image, RectangleF bounds, Graphics graphics, float scale)
		{
			Region clip = graphics.Clip;
			if (clip == null || clip.IsInfinite(graphics) || bounds.IsEmpty)
				return image.Clone() as Image;

			RectangleF scaled = new RectangleF(bounds.X * scale, bounds.Y * scale, bounds.Width * scale, bounds.Height * scale);
			Bitmap result = new Bitmap(
				Math.Max(1, (int)Math.Ceiling(scaled.Width)), Math.Max(1, (int)Math.Ceiling(scaled.Height)), PixelFormat.Format32bppArgb);
			result.SetResolution(image.HorizontalResolution, image.VerticalResolution);

			using (Graphics target = Graphics.FromImage(result))
			{
				target.Clear(Color.Transparent);

				Matrix transform = new Matrix();
				transform.Scale(scale, scale);
				clip.Transform(transform);
				clip.Translate(-scaled.Left, -scaled.Top);
				target.SetClip(clip, CombineMode.Intersect);
				target.DrawImage(image, 0, 0, scaled.Width, scaled.Height);
			}
			return result;
		}

		/// <summary>
		/// The alpha channel of an image, one byte a pixel, for a soft mask. skipMask turns true
		/// when every pixel is opaque, and no mask is needed.
		/// </summary>
		public static byte[] toMask(Image image, ref bool skipMask)
		{
			byte[] argb = GetArgbBytes(image);
			byte[] result = new byte[argb.Length / 4];
			bool opaque = true;
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = argb[i * 4 + 3];
				if (result[i] != 255)
					opaque = false;
			}
			skipMask = opaque;
			return result;
		}

		/// <summary>
		/// The pixels of an image as uncompressed samples: RGB, or one gray byte a pixel for a
		/// mask.
		/// </summary>
		public static byte[] GetImageContentEx(Image image, bool isMask)
		{
			byte[] argb = GetArgbBytes(image);
			int count = argb.Length / 4;
			if (isMask)
			{
				bool skip = false;
				return toMask(image, ref skip);
			}

			byte[] result = new byte[count * 3];
			for (int i = 0; i < count; i++)
			{
				// LockBits gives B, G, R, A in memory.
				result[i * 3] = argb[i * 4 + 2];
				result[i * 3 + 1] = argb[i * 4 + 1];
				result[i * 3 + 2] = argb[i * 4];
			}
			return result;
		}

		/// <summary>
		/// The image encoded as JPEG at the document's image quality, for the DCTDecode filter.
		/// Transparent pixels are laid on white first.
		/// </summary>
		public static byte[] GetImageContent(Image image, bool isMask)
		{
			using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					g.DrawImage(image, 0, 0, image.Width, image.Height);
				}

				ImageCodecInfo jpegCodec = null;
				foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
					if (codec.FormatID == ImageFormat.Jpeg.Guid)
						jpegCodec = codec;

				using (MemoryStream stream = new MemoryStream())
				{
					if (jpegCodec == null)
					{
						bitmap.Save(stream, ImageFormat.Jpeg);
					}
					else
					{
						EncoderParameters parameters = new EncoderParameters(1);
						parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Globals.ImageQuality);
						bitmap.Save(stream, jpegCodec, parameters);
					}
					return stream.ToArray();
				}
			}
		}

		/// <summary>
		/// The pixels of an image in 32 bit ARGB, rows without padding.
		/// </summary>
		private static byte[] GetArgbBytes(Image image)
		{
			using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.Transparent);
					g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
				}

				Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					byte[] result = new byte[bitmap.Width * bitmap.Height * 4];
					for (int y = 0; y < bitmap.Height; y++)
						Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), result, y * bitmap.Width * 4, bitmap.Width * 4);
					return result;
				}
				finally
				{
					bitmap.UnlockBits(data);
				}
			}
		}

		#endregion

		#region Text

		/// <summary>
		/// The encoding text is written in. Without detection it is the default encoding. With it,
		/// the first Windows code page that holds every character wins, trying the font's own
		/// character set first; text none of them holds goes to the default encoding or UTF-16.
		/// </summary>
		public static Encoding GetStringEncoding(string text, Font font)
		{
			if (!Globals.AutoDetectEncoding && Globals.DefaultEncoding != null)
				return Globals.DefaultEncoding;

			Encoding result = null;
			int fontCodePage = CodePageOfCharSet(font.GdiCharSet);
			int[] candidates = { fontCodePage, 1252, 1250, 1251, 1253, 1254, 1257 };
			foreach (int codePage in candidates)
			{
				if (codePage != 0 && Holds(codePage, text))
				{
					result = Encoding.GetEncoding(codePage);
					break;
				}
			}

			if (result == null)
				result = Globals.DefaultEncoding ?? Encoding.Unicode;

			Globals.DetectedEncoding = result;
			return result;
		}

		private static bool Holds(int codePage, string text)
		{
			try
			{
				Encoding encoding = Encoding.GetEncoding(codePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
				encoding.GetBytes(text ?? "");
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The single-byte Windows code page of a GDI character set; 0 for the others.
		/// </summary>
		private static int CodePageOfCharSet(byte charSet)
		{
			switch (charSet)
			{
				case 238: return 1250;
				case 204: return 1251;
				case 0: return 1252;
				case 161: return 1253;
				case 162: return 1254;
				case 186: return 1257;
				default: return 0;
			}
		}

		#endregion
	}
}
