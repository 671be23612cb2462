using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Text;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// A simple TrueType font resource of a page, written from the calls of PdfPage, PdfText,
	/// OrientalFont and PdfDocument. Widths and metrics come from GDI+ (the font family's design
	/// metrics and measured advances), so no gdi32 call is needed; the font is referred to by
	/// name, and embedded only where gdi32 can hand its file over (Windows, see EmbeddedFile).
	/// </summary>
	internal class PdfFont : PdfObject
	{
		#region Construction

		public PdfFont(Font font, PdfPage page, Encoding enc)
			: base(PdfObjectTypeEnum.Font, page)
		{
			if (font == null)
				throw new ArgumentNullException("font");

			systemFont = font;
			encoding = enc ?? Encoding.GetEncoding(1252);
			overrideFontFamily = PdfGraphics.OverrideFontFamily;

			// Text space is set up in points; a World-unit font is measured in page units.
			size = font.Unit == GraphicsUnit.World ?
				font.Size * Globals.UnitScale : font.SizeInPoints;

			faceName = GetFontNameEx(font, "");
			fontName = SGetFontNameEx(font, encoding, true, overrideFontFamily);
			SetMetrics();

			// Composite fonts write their own descriptors (only the descendant has one).
			if (!(this is OrientalFont))
			{
				if (PdfGraphics.EmbedFont != null && PdfGraphics.EmbedFont(font.Name))
				{
					byte[] data = GetFontData(font);
					if (data != null)
					{
						EmbeddedFile = new PdfEmbeddedFile(data, Document);
						Page.AddObject(EmbeddedFile);
					}
				}

				FontDesc = new PdfFontDescription(this);
				Page.AddObject(FontDesc);
			}
		}

		#endregion

		#region Static helpers

		/// <summary>
		/// The name a page caches a font under: family (or the override family), style, the size
		/// when asked, and the code page, so that the same font in two encodings gets two
		/// resources.
		/// </summary>
		public static string SGetFontNameEx(Font font, Encoding enc, bool size, string overrideFamily)
		{
			if (font == null)
				throw new ArgumentNullException("font");

			string family = string.IsNullOrEmpty(overrideFamily) ? font.Name : overrideFamily;
			StringBuilder name = new StringBuilder(family);
			name.Append(',').Append((int)font.Style);
			if (size)
				name.Append(',').Append(font.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (enc != null)
				name.Append(',').Append(enc.CodePage);
			return name.ToString();
		}

		/// <summary>
		/// The base font name: the family without spaces, a style suffix in the form PDF readers
		/// map to the system font (",Bold", ",Italic", ",BoldItalic"), and an encoding suffix
		/// for CID fonts ("Name-Encoding").
		/// </summary>
		public string GetFontNameEx(Font font, string fontEncoding)
		{
			string family = string.IsNullOrEmpty(overrideFontFamily) ? font.Name : overrideFontFamily;
			string name = family.Replace(" ", "");
			if (font.Bold && font.Italic)
				name += ",BoldItalic";
			else if (font.Bold)
				name += ",Bold";
			else if (font.Italic)
				name += ",Italic";
			if (!string.IsNullOrEmpty(fontEncoding))
				name += "-" + fontEncoding;
			return name;
		}

		/// <summary>
		/// Chinese, Japanese and Korean code pages, and UTF-16, need a CID (Type0) font.
		/// </summary>
		public static bool IsFontOriental(Encoding enc)
		{
			if (enc == null)
				return false;
			switch (enc.CodePage)
			{
				case 932: case 936: case 949: case 950: case 1361:
				case 10001: case 10002: case 10003: case 10008:
				case 20000: case 20002: case 20833: case 20936:
				case 50220: case 50221: case 50222: case 50227: case 51932: case 54936:
				case 1200: case 1201:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Code pages listed in Globals.CodepagesAsCompositesList are written as glyph indices
		/// through an Identity-H composite font with a ToUnicode CMap.
		/// </summary>
		public static bool TreatAsComposite(Encoding enc)
		{
			return enc != null && Globals.CodepagesAsCompositesList != null &&
				Globals.CodepagesAsCompositesList.Contains(enc.CodePage);
		}

		/// <summary>
		/// The glyph index of each character of text in font: from gdi32 on Windows; elsewhere,
		/// or with unmanaged code suppressed, the character codes stand for them.
		/// </summary>
		public static ushort[] GetGlyphs(string text, Font font)
		{
			ushort[] result = new ushort[text.Length];
			for (int i = 0; i < text.Length; i++)
				result[i] = text[i];

			if (!CanCallGdi())
				return result;

			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				IntPtr hdc = g.GetHdc();
				IntPtr hfont = font.ToHfont();
				IntPtr old = SelectObject(hdc, hfont);
				try
				{
					GetGlyphIndices(hdc, text, text.Length, result, 1);
				}
				finally
				{
					SelectObject(hdc, old);
					DeleteObject(hfont);
					g.ReleaseHdc(hdc);
				}
			}
			return result;
		}

		/// <summary>
		/// The CMap, CID ordering, supplement, glyph widths and default width of a CID font for
		/// an encoding. Composite encodings use Identity-H; Chinese ones take the CMap of
		/// ChineseEncoder.
		/// </summary>
		public static void GetEncodingInfo(Encoding enc, Font font, ref string fontEncoding, ref string glyphWidth,
			ref string ordering, ref string supplement, ref int defaultWidth)
		{
			defaultWidth = 1000;
			glyphWidth = "";
			if (TreatAsComposite(enc))
			{
				fontEncoding = "Identity-H";
				ordering = "Identity";
				supplement = "0";
				return;
			}

			switch (enc.CodePage)
			{
				case 932: case 10001: case 50220: case 50221: case 50222: case 51932:
					fontEncoding = font.GdiVerticalFont ? "90ms-RKSJ-V" : "90ms-RKSJ-H";
					ordering = "Japan1";
					supplement = "2";
					break;
				case 949: case 1361: case 10003: case 20833:
					fontEncoding = font.GdiVerticalFont ? "KSCms-UHC-V" : "KSCms-UHC-H";
					ordering = "Korea1";
					supplement = "1";
					break;
				default:
					int codePage = enc.CodePage == 1201 ? 1201 :
						(enc.CodePage == 950 || enc.CodePage == 10002 || enc.CodePage == 20000 || enc.CodePage == 20002) ? 950 :
						(enc.CodePage == 54936) ? 54936 :
						(enc.CodePage == 1200) ? 1200 : 936;
					ChineseEncoder chinese = new ChineseEncoder(codePage, font.GdiVerticalFont);
					fontEncoding = chinese.NameOfAdobeEncoding;
					ordering = chinese.Ordering;
					supplement = chinese.Suppliment;
					break;
			}
		}

		#endregion

		#region Metrics

		/// <summary>
		/// Reads the design metrics of the font family and the widths of the codes 32 to 255 in
		/// the font's encoding, in thousandths of the em. Widths are measured once for each family,
		/// style and code page.
		/// </summary>
		private void SetMetrics()
		{
			FontFamily family = systemFont.FontFamily;
			FontStyle style = systemFont.Style;
			if (!family.IsStyleAvailable(style))
				style = FontStyle.Regular;

			float em = family.GetEmHeight(style);
			if (em <= 0)
				em = 1;
			ascent = (int)Math.Round(family.GetCellAscent(style) * 1000f / em);
			descent = -(int)Math.Round(family.GetCellDescent(style) * 1000f / em);
			leading = (int)Math.Round(family.GetLineSpacing(style) * 1000f / em);
			capHeight = ascent;
			xHeight = ascent / 2;

			firstChar = 32;
			lastChar = 255;
			string key = family.Name + "|" + (int)style + "|" + encoding.CodePage;
			lock (widthCache)
			{
				if (!widthCache.TryGetValue(key, out widths))
				{
					widths = MeasureWidths(family, style, encoding, firstChar, lastChar);
					widthCache[key] = widths;
				}
			}

			int sum = 0, count = 0;
			foreach (int width in widths)
			{
				maxWidth = Math.Max(maxWidth, width);
				if (width > 0)
				{
					sum += width;
					count++;
				}
			}
			avgWidth = count > 0 ? sum / count : 500;
			fontBBox = new RectangleF(0, descent, maxWidth, ascent);
		}

		private static int[] MeasureWidths(FontFamily family, FontStyle style, Encoding encoding, int first, int last)
		{
			int[] result = new int[last - first + 1];
			Encoding decoder = encoding.IsSingleByte ? encoding : Encoding.GetEncoding(1252);
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Font font = new Font(family, 1000f, style, GraphicsUnit.Pixel))
			using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
			{
				g.PageUnit = GraphicsUnit.Pixel;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				for (int code = first; code <= last; code++)
				{
					string text = decoder.GetString(new byte[] { (byte)code });
					if (text.Length == 0 || char.IsControl(text[0]))
						continue;
					result[code - first] = (int)Math.Round(g.MeasureString(text, font, PointF.Empty, format).Width);
				}
			}
			return result;
		}

		private static readonly Dictionary<string, int[]> widthCache = new Dictionary<string, int[]>();

		#endregion

		#region Font file

		/// <summary>
		/// The TrueType file of a font, from gdi32 GetFontData; null where that call cannot be
		/// made (other systems than Windows, unmanaged code suppressed) or gives no data.
		/// </summary>
		private static byte[] GetFontData(Font font)
		{
			if (!CanCallGdi())
				return null;

			try
			{
				using (Bitmap bitmap = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					IntPtr hdc = g.GetHdc();
					IntPtr hfont = font.ToHfont();
					IntPtr old = SelectObject(hdc, hfont);
					try
					{
						uint length = GetFontData(hdc, 0, 0, null, 0);
						if (length == 0 || length == uint.MaxValue)
							return null;
						byte[] data = new byte[length];
						if (GetFontData(hdc, 0, 0, data, length) != length)
							return null;
						return data;
					}
					finally
					{
						SelectObject(hdc, old);
						DeleteObject(hfont);
						g.ReleaseHdc(hdc);
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static bool CanCallGdi()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT && !Globals.SuppressUnmanagedCode;
		}

		[DllImport("gdi32.dll")]
		private static extern uint GetFontData(IntPtr hdc, uint table, uint offset, byte[] buffer, uint length);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		private static extern uint GetGlyphIndices(IntPtr hdc, string text, int count, [Out] ushort[] indices, uint flags);

		[DllImport("gdi32.dll")]
		private static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr obj);

		#endregion

		public override byte[] GetContent()
		{
			string fontEncoding = encoding.IsSingleByte ? SingleByteEncoding(encoding) : "/StandardEncoding";
			string content = string.Format(Globals.Helper, Globals.FontPattern,
				FirstChar, LastChar, BriefFontName, Widths, Name, FontDesc.ID, fontEncoding,
				HasCMap ? string.Format("/ToUnicode {0} 0 R\r\n", CMap.ID) : "");
			return Tools.ComposeBytes(content);
		}

		/// <summary>
		/// WinAnsiEncoding, with the codes where another single-byte code page holds another
		/// character renamed to that character ("/uni0416"), so the reader shows what the text's
		/// bytes mean in its code page.
		/// </summary>
		private static string SingleByteEncoding(Encoding encoding)
		{
			if (encoding.CodePage == 1252)
				return "/WinAnsiEncoding";

			Encoding winAnsi = Encoding.GetEncoding(1252);
			StringBuilder differences = new StringBuilder();
			int last = -2;
			for (int code = 128; code <= 255; code++)
			{
				byte[] bytes = new byte[] { (byte)code };
				string own = encoding.GetString(bytes);
				if (own.Length != 1 || own == winAnsi.GetString(bytes) || char.IsControl(own[0]))
					continue;
				if (code != last + 1)
					differences.Append(' ').Append(code);
				differences.AppendFormat(" /uni{0:X4}", (int)own[0]);
				last = code;
			}
			if (differences.Length == 0)
				return "/WinAnsiEncoding";
			return "<< /Type /Encoding /BaseEncoding /WinAnsiEncoding /Differences [" + differences + " ] >>";
		}

		#region Properties

		public Encoding Enc { get { return encoding; } }

		public Font SystemFont { get { return systemFont; } }

		/// <summary>
		/// Font size in points.
		/// </summary>
		public float Size { get { return size; } }

		/// <summary>
		/// The name the page caches the font under.
		/// </summary>
		public string FontName { get { return fontName; } set { fontName = value; } }

		/// <summary>
		/// The base font name, family and style only.
		/// </summary>
		public string BriefFontName { get { return faceName; } }

		public int FirstChar { get { return firstChar; } }

		public int LastChar { get { return lastChar; } }

		public int[] Widths { get { return widths; } }

		/// <summary>
		/// Glyph box as left, bottom, right, top (the PDFRECT format writes the four values in
		/// that order).
		/// </summary>
		public RectangleF FontBBox { get { return fontBBox; } }

		public int Ascent { get { return ascent; } }

		public int Descent { get { return descent; } }

		public int CapHeight { get { return capHeight; } }

		public int XHeight { get { return xHeight; } }

		public int AvgWidth { get { return avgWidth; } }

		public int MaxWidth { get { return maxWidth; } }

		public int Leading { get { return leading; } }

		public int ItalicAngle { get { return systemFont.Italic ? -12 : 0; } }

		public bool IsBold { get { return systemFont.Bold; } }

		/// <summary>
		/// Descriptor flags: Nonsymbolic (32), and Italic (64) for italic fonts.
		/// </summary>
		public int Flags { get { return 32 | (systemFont.Italic ? 64 : 0); } }

		public PdfCMap CMap { get { return cmap; } set { cmap = value; } }

		public bool HasCMap { get { return cmap != null; } }

		#endregion

		#region Members

		public PdfFontDescription FontDesc;
		public PdfEmbeddedFile EmbeddedFile;

		private readonly Font systemFont;
		private readonly Encoding encoding;
		private readonly string overrideFontFamily;
		private readonly float size;
		private string fontName = "";
		private readonly string faceName = "";
		private int[] widths;
		private int firstChar;
		private int lastChar;
		private int ascent;
		private int descent;
		private int capHeight;
		private int xHeight;
		private int avgWidth;
		private int maxWidth;
		private int leading;
		private RectangleF fontBBox = RectangleF.Empty;
		private PdfCMap cmap;

		#endregion
	}
}
