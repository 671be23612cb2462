/*
 * Gathers static helpers that turn GDI+ drawing state (units, colours, brushes, paths, images,
 * fonts and raw bytes) into numbers, strings and byte arrays, and calls Win32 GDI for font metrics
 * and screen resolution. Image pixels flow from PX, which picks a reader by pixel format, through
 * GX, which writes three RGB bytes or one gray byte per pixel. AG classifies brushes, LZ reduces
 * them to one colour, and KZ, HG and YG probe them for gradient details. WG measures font data, PG
 * saves it as XML, and KG reads it back into the thread-static P through EG. QO and LG form a
 * matching compress and decompress pair, both reached through AO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace A
{
	internal class WSA
	{
		public const byte O = 1;

		public const byte U = 2;

		public const byte J = 8;

		public const byte I = 4;

		public const uint V = 1u;

		/// <summary>
		/// Maps a font's GdiCharSet value to a Windows code page. The static constructor fills it
		/// once, and only VG reads it, to prefer the candidate encoding whose code page matches the
		/// font.
		/// </summary>
		public static readonly Dictionary<int, int> W;

		/// <summary>
		/// Holds the font records loaded by EG. Because the field is thread-static, each thread
		/// starts with null here and sees only what EG loaded on that same thread.
		/// </summary>
		[ThreadStatic]
		public static IxvoTran.Pdf.FontRecords P = null;

		/// <summary>
		/// Sequential, Unicode-marshalled header that QG writes into an unmanaged buffer and reads
		/// back around the SA call. Its first field carries the structure's size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct RENVITEC
		{
			internal int O;

			internal int U;

			internal int J;

			internal int I;

			/// <summary>
			/// Stores the given size in O and zeros the rest, so the buffer written by QG begins
			/// with the header's own byte size.
			/// </summary>
			internal RENVITEC(int size)
			{
				O = size;
				U = 0;
				J = 0;
				I = 0;
			}
		}

		/// <summary>
		/// Pairs the RENVITEC header with an array of DSA entries. QG fills only the header and
		/// leaves U null.
		/// </summary>
		internal sealed class ESA
		{
			internal RENVITEC O;

			internal DSA[] U;
		}

		/// <summary>
		/// Integer point that converts implicitly to and from Point and to PointF, so it can sit
		/// inside native structures yet still be used with System.Drawing.
		/// </summary>
		internal struct YSA
		{
			public int O;

			public int U;

			public static implicit operator Point(YSA value)
			{
				return new Point(value.O, value.U);
			}

			public static implicit operator PointF(YSA value)
			{
				return new PointF(value.O, value.U);
			}

			public static implicit operator YSA(Point point)
			{
				YSA result = default(YSA);
				result.O = point.X;
				result.U = point.Y;
				return result;
			}

			public YSA(int x, int y)
			{
				O = x;
				U = y;
			}

			/// <summary>
			/// Unpacks a 32-bit value: the low 16 bits become O and the arithmetically shifted high
			/// 16 bits become U. For 0x00050003 this gives (3, 5). A set top bit makes U negative,
			/// while O always lands in 0 to 65535.
			/// </summary>
			public YSA(int packed)
			{
				O = (packed & 0xFFFF);
				U = packed >> 16;
			}
		}

		internal struct BSA
		{
			public byte O;

			public byte U;

			public byte J;

			public byte I;

			public byte V;

			public byte W;

			public byte P;

			public byte K;

			public byte QA;

			public byte AA;
		}

		internal struct HSA
		{
			public int O;

			public int U;

			public int J;

			public int I;

			public int Width => J - O;

			public int Height => I - U;

			public Point TopLeft => new Point(O, U);

			public Size Size => new Size(Width, Height);

			public override string ToString()
			{
				return string.Format(QHA.U(19308), TopLeft, Size);
			}

			public static implicit operator Rectangle(HSA value)
			{
				return Rectangle.FromLTRB(value.O, value.U, value.J, value.I);
			}

			public static implicit operator RectangleF(HSA value)
			{
				return RectangleF.FromLTRB(value.O, value.U, value.J, value.I);
			}

			public static implicit operator Size(HSA value)
			{
				return new Size(value.J - value.O, value.I - value.U);
			}

			public static implicit operator HSA(Rectangle rectangle)
			{
				HSA result = default(HSA);
				result.O = rectangle.Left;
				result.J = rectangle.Right;
				result.U = rectangle.Top;
				result.I = rectangle.Bottom;
				return result;
			}

			public HSA(int left, int top, int right, int bottom)
			{
				O = left;
				U = top;
				J = right;
				I = bottom;
			}
		}

		/// <summary>
		/// Three integer widths returned per character by RA. TSA below is the floating-point
		/// counterpart used by UA.
		/// </summary>
		internal struct NSA
		{
			public int O;

			public int U;

			public int J;
		}

		internal struct TSA
		{
			public float O;

			public float U;

			public float J;
		}

		/// <summary>
		/// Text metrics filled by AA and embedded in RSA. WG passes XA and GA to BA as the first
		/// and last character codes of a width range, and copies W and P into each font record.
		/// </summary>
		internal struct USA
		{
			public int O;

			public int U;

			public int J;

			public int I;

			public int V;

			public int W;

			public int P;

			public int K;

			public int QA;

			public int AA;

			public int ZA;

			public byte XA;

			public byte GA;

			public byte OA;

			public byte FA;

			public byte UA;

			public byte RA;

			public byte BA;

			public byte JA;

			public byte IA;
		}

		/// <summary>
		/// Outline metrics buffer passed by reference to GA. Field O must hold the same byte count
		/// the caller passes as size; WG sets both to 212 before the call.
		/// </summary>
		internal struct RSA
		{
			public uint O;

			public USA U;

			public byte J;

			public BSA I;

			public uint V;

			public uint W;

			public int P;

			public int K;

			public int QA;

			public uint AA;

			public int ZA;

			public int XA;

			public uint GA;

			public uint OA;

			public uint FA;

			public HSA UA;

			public int RA;

			public int BA;

			public uint JA;

			public uint IA;

			public YSA SA;

			public YSA HA;

			public YSA YA;

			public YSA TA;

			public uint DA;

			public int VA;

			public int EA;

			public int WA;

			public IntPtr PA;

			public IntPtr KA;

			public IntPtr MA;

			public IntPtr LA;
		}

		/// <summary>
		/// Unicode-marshalled char and short pair, the element type of ESA.U.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct DSA
		{
			internal char O;

			internal short U;
		}

		/// <summary>
		/// Pair of 16-bit values; ISA is made of four of them.
		/// </summary>
		public struct SSA
		{
			public short O;

			public short U;
		}

		/// <summary>
		/// Glyph metrics filled by NG. The MarshalAs attribute keeps J, a YSA point, as a nested
		/// struct in the native layout.
		/// </summary>
		public struct JSA
		{
			public int O;

			public int U;

			[MarshalAs(UnmanagedType.Struct)]
			public YSA J;

			public short I;

			public short V;
		}

		/// <summary>
		/// Four SSA pairs passed by reference to NG as its transformation matrix.
		/// </summary>
		public struct ISA
		{
			[MarshalAs(UnmanagedType.Struct)]
			public SSA O;

			[MarshalAs(UnmanagedType.Struct)]
			public SSA U;

			[MarshalAs(UnmanagedType.Struct)]
			public SSA J;

			[MarshalAs(UnmanagedType.Struct)]
			public SSA I;
		}

		/// <summary>
		/// One pixel of a 48-bit image, read from locked bitmap memory as three 16-bit channels in
		/// memory order. OX also uses it for 64-bit pixels by skipping two extra bytes per pixel.
		/// </summary>
		internal struct OSA
		{
			public short O;

			public short U;

			public short J;
		}

		/// <summary>
		/// The three bytes of one 24-bit pixel in memory order. GX treats O as blue, U as green and
		/// J as red.
		/// </summary>
		internal struct FSA
		{
			public byte O;

			public byte U;

			public byte J;
		}

		/// <summary>
		/// The four bytes of one 32-bit pixel in memory order. GX reads the first three as blue,
		/// green and red and ignores I.
		/// </summary>
		internal struct GSA
		{
			public byte O;

			public byte U;

			public byte J;

			public byte I;
		}

		/// <summary>
		/// Fills W before any member of WSA runs, so VG can read it without further set-up.
		/// </summary>
		static WSA()
		{
			W = new Dictionary<int, int>();
			W.Add(136, 950);
			W.Add(128, 932);
			W.Add(129, 949);
			W.Add(134, 936);
		}

		/// <summary>
		/// Wraps GDI GetDeviceCaps. EA queries it on the active window's device context and treats
		/// the result as dots per inch.
		/// </summary>
		[DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true, EntryPoint = "GetDeviceCaps")]
		public static extern int K(IntPtr hdc, int index);

		[DllImport("User32.DLL", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true, EntryPoint = "GetActiveWindow")]
		public static extern IntPtr QA();

		/// <summary>
		/// Private wrapper for GetTextMetrics, which writes into a USA.
		/// </summary>
		[DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true, EntryPoint = "GetTextMetrics")]
		private static extern bool AA(IntPtr hdc, out USA metrics);

		[DllImport("User32.DLL", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true, EntryPoint = "GetDC")]
		public static extern IntPtr ZA(IntPtr window);

		[DllImport("user32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true, EntryPoint = "ReleaseDC")]
		internal static extern int XA(IntPtr window, IntPtr hdc);

		/// <summary>
		/// Wraps GetOutlineTextMetrics. A zero return means no metrics were written, which WG
		/// checks before reading the character range.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetOutlineTextMetrics")]
		internal static extern int GA(IntPtr hdc, int size, ref RSA metrics);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		internal static extern IntPtr OA(IntPtr hdc, IntPtr gdiObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		internal static extern int FA(IntPtr gdiObject);

		/// <summary>
		/// These two wrap the ABC width calls and fill one TSA or NSA per character, from firstChar
		/// to lastChar inclusive.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "GetCharABCWidthsFloat")]
		internal static extern bool UA(IntPtr hdc, uint firstChar, uint lastChar, [Out] TSA[] widths);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "GetCharABCWidths")]
		internal static extern bool RA(IntPtr hdc, uint firstChar, uint lastChar, [Out] NSA[] widths);

		/// <summary>
		/// Wraps GetCharWidth32. The widths array must hold lastChar - firstChar + 1 entries, which
		/// is how WG allocates it.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetCharWidth32")]
		internal static extern bool BA(IntPtr hdc, int firstChar, int lastChar, int[] widths);

		/// <summary>
		/// Wraps GetGlyphIndicesW, marshalling the text as a native string and filling one glyph
		/// index per character.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetGlyphIndicesW")]
		internal static extern uint JA([In] IntPtr hdc, [In][MarshalAs(UnmanagedType.LPTStr)] string text, int count, [Out] ushort[] indices, uint flags);

		[DllImport("gdi32.dll", EntryPoint = "GetCharWidthI")]
		internal static extern bool IA(IntPtr hdc, uint firstGlyph, uint count, ushort[] glyphs, [Out] int[] widths);

		/// <summary>
		/// Wraps GetFontUnicodeRanges. Called with a null buffer it returns the byte size needed,
		/// and QG uses that size to allocate before a second call.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetFontUnicodeRanges")]
		internal static extern int SA(IntPtr hdc, IntPtr glyphSet);

		[DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
		private static extern void HA(out DSA[] destination, IntPtr source, int length);

		/// <summary>
		/// Wraps GetGlyphOutline, with JSA receiving the metrics and ISA supplying the
		/// transformation.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetGlyphOutline")]
		public static extern uint NG(IntPtr hdc, uint character, uint format, out JSA metrics, uint bufferSize, IntPtr buffer, ref ISA matrix);

		/// <summary>
		/// Converts using the current resolution from DA as the pixel density; the overload below
		/// holds the unit factors.
		/// </summary>
		public static double YA(double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit defaultUnit)
		{
			return YA(value, fromUnit, toUnit, defaultUnit, DA());
		}

		/// <summary>
		/// Converts a length between GraphicsUnit values by going through inches: Document is 300
		/// per inch, Point 72, Display 75, Millimeter 25.4 and Pixel the given dpi. For example, 12
		/// points to pixels at 96 dpi is 12 / 72 = 0.1667 inch, times 96 = 16. Any exception is
		/// written to the trace output and the method then returns 0.
		/// </summary>
		public static double YA(double value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit defaultUnit, float dpi)
		{
			double result = 0.0;
			double inches = 0.0;
			try
			{
				// GraphicsUnit value 0 is World, which has no physical size here, so defaultUnit
				// replaces it on either side. If a unit still has no case below, inches or result
				// stays 0 and the method returns 0.
				fromUnit = ((fromUnit != 0) ? fromUnit : defaultUnit);
				toUnit = ((toUnit != 0) ? toUnit : defaultUnit);
				if (toUnit != fromUnit)
				{
					GraphicsUnit sourceUnit = fromUnit;
					switch (sourceUnit)
					{
					case GraphicsUnit.Document:
						inches = value / 300.0;
						break;
					case GraphicsUnit.Inch:
						inches = value;
						break;
					case GraphicsUnit.Millimeter:
						inches = value / 25.4;
						break;
					case GraphicsUnit.Pixel:
						inches = value / (double)dpi;
						break;
					case GraphicsUnit.Point:
						inches = value / 72.0;
						break;
					case GraphicsUnit.Display:
						inches = value / 75.0;
						break;
					}
					GraphicsUnit targetUnit = toUnit;
					switch (targetUnit)
					{
					case GraphicsUnit.Document:
						result = inches * 300.0;
						break;
					case GraphicsUnit.Inch:
						result = inches;
						break;
					case GraphicsUnit.Millimeter:
						result = inches * 25.4;
						break;
					case GraphicsUnit.Pixel:
						result = inches * (double)dpi;
						break;
					case GraphicsUnit.Point:
						result = inches * 72.0;
						break;
					case GraphicsUnit.Display:
						result = inches * 75.0;
						break;
					}
				}
				else
				{
					// Equal units return the value unchanged, so this path never divides by the
					// dpi.
					result = value;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Gives the multiplier for one unit of fromUnit expressed in toUnit, using Pixel in place
		/// of World and the current DA resolution. Points to pixels at 96 dpi gives 1.3333. Equal
		/// units give exactly 1 without calling YA.
		/// </summary>
		public static float TA(GraphicsUnit fromUnit, GraphicsUnit toUnit)
		{
			if (fromUnit != toUnit)
			{
				return (float)YA(1.0, fromUnit, toUnit, GraphicsUnit.Pixel, DA());
			}
			return 1f;
		}

		/// <summary>
		/// Chooses the resolution used throughout the class: a fixed 96 from VA when QIA.XX is set,
		/// otherwise the value EA reads from the display.
		/// </summary>
		[SecuritySafeCritical]
		public static float DA()
		{
			if (QIA.XX)
			{
				return VA();
			}
			return EA();
		}

		public static float VA()
		{
			return 96f;
		}

		/// <summary>
		/// Gets the active window with QA, takes its device context with ZA, reads one capability
		/// with K, and releases the context with XA before returning. The K result always
		/// overwrites the starting value of 90.
		/// </summary>
		public static float EA()
		{
			float result = 90f;
			IntPtr window = IntPtr.Zero;
			IntPtr hdc = IntPtr.Zero;
			window = QA();
			hdc = ZA(window);
			result = (float)K(hdc, 88);
			XA(window, hdc);
			return result;
		}

		/// <summary>
		/// Same as the two-argument overload with wholeStream false. The null check is repeated so
		/// the exception comes from this entry point.
		/// </summary>
		public static byte[] WA(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(QHA.U(7870));
			}
			return WA(stream, false);
		}

		/// <summary>
		/// Reads bytes from the start of the stream and restores the original position afterwards.
		/// With wholeStream false and the position not at 0, only the bytes before the current
		/// position are returned. At position 0, or with wholeStream true, the whole length is
		/// read. For a 10-byte stream at position 4 this returns 4 bytes and leaves the position at
		/// 4.
		/// </summary>
		public static byte[] WA(Stream stream, bool wholeStream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(QHA.U(7870));
			}
			long position = stream.Position;
			long length = (stream.Position != 0L ? stream.Position : stream.Length);
			length = (wholeStream ? stream.Length : length);
			byte[] buffer = new byte[length];
			stream.Position = 0L;
			stream.Read(buffer, 0, (int)length);
			stream.Position = position;
			return buffer;
		}

		/// <summary>
		/// Decodes the bytes that WA(stream) returns, so when the stream is not at its start only
		/// the text before the current position is decoded.
		/// </summary>
		public static string PA(Stream stream, Encoding encoding)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(QHA.U(7870));
			}
			return new string(encoding.GetChars(WA(stream)));
		}

		/// <summary>
		/// True for any primitive value except char, so bool, IntPtr and all numeric primitives
		/// count. Decimal and string are not primitive and give false. A null value throws when
		/// GetType is called.
		/// </summary>
		public static bool KA(object value)
		{
			if (value.GetType().IsPrimitive)
			{
				return value.GetType() != typeof(char);
			}
			return false;
		}

		/// <summary>
		/// UTF-8 needs more bytes than characters exactly when the text holds a character above
		/// 0x7F, so this reports whether the text goes beyond plain ASCII. "abc" gives 3 bytes for
		/// 3 characters and returns false; "é" gives 2 bytes for 1 character and returns true.
		/// </summary>
		public static bool MA(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(QHA.U(17032));
			}
			if (Encoding.UTF8.GetByteCount(text) != text.Length)
			{
				return true;
			}
			return false;
		}

		public static byte[] LA(string text)
		{
			return LA(text, true);
		}

		/// <summary>
		/// Encodes as big-endian UTF-16, optionally prefixed by its two-byte preamble FE FF. "AB"
		/// with the preamble becomes FE FF 00 41 00 42, six bytes. The preamble length is added to
		/// the array size, and encoding starts at that offset.
		/// </summary>
		public static byte[] LA(string text, bool withPreamble)
		{
			if (text == null)
			{
				throw new ArgumentNullException(QHA.U(17127));
			}
			int length = Encoding.BigEndianUnicode.GetByteCount(text);
			byte[] preamble = null;
			int offset = 0;
			if (withPreamble)
			{
				preamble = Encoding.BigEndianUnicode.GetPreamble();
				offset = preamble.Length;
				length += offset;
			}
			byte[] result = new byte[length];
			if (withPreamble)
			{
				preamble.CopyTo(result, 0);
			}
			Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, offset);
			return result;
		}

		/// <summary>
		/// Uses one-byte ASCII when every character is ASCII and big-endian UTF-16 with its
		/// preamble otherwise. So "Az" gives two bytes and "é" gives FE FF 00 E9.
		/// </summary>
		public static byte[] QZ(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(QHA.U(17232));
			}
			if (!MA(text))
			{
				return Encoding.ASCII.GetBytes(text);
			}
			return LA(text);
		}

		/// <summary>
		/// Concatenates the parts in order: strings through QZ, byte arrays as they are, and single
		/// bytes. Parts of any other type, including null entries, add nothing. A null array throws
		/// before the loop starts.
		/// </summary>
		public static byte[] AZ(object[] parts)
		{
			ArrayList bytes = new ArrayList();
			if (parts == null)
			{
				throw new ArgumentNullException(QHA.U(17323));
			}
			foreach (object part in parts)
			{
				if (part is string)
				{
					bytes.AddRange(QZ(part as string));
				}
				if (part is byte[])
				{
					bytes.AddRange(part as byte[]);
				}
				if (part is byte)
				{
					bytes.Add((byte)part);
				}
			}
			return bytes.ToArray(typeof(byte)) as byte[];
		}

		/// <summary>
		/// Formats every item of document.XX whose P equals objectType with itemFormat, passing
		/// Name as argument 0 and ID as argument 1, and appends the results. Trailing CR and LF are
		/// trimmed, and the whole is wrapped once in listFormat. When no item matches it returns an
		/// empty string without applying listFormat.
		/// </summary>
		public static string ZZ(PIA document, string itemFormat, string listFormat, IxvoTran.Pdf.PdfObjectTypeEnum objectType)
		{
			string formattedItems = "";
			foreach (ZIA item in document.XX)
			{
				if (item.P == objectType)
				{
					formattedItems += string.Format(itemFormat, item.Name, item.ID);
				}
			}
			if (formattedItems != "")
			{
				formattedItems = string.Format(listFormat, formattedItems.TrimEnd('\r', '\n'));
			}
			return formattedItems;
		}

		/// <summary>
		/// Builds one byte array from a formatted prefix, the raw data and a formatted suffix,
		/// passing data as the format argument to both strings and joining everything through AZ.
		/// </summary>
		public static byte[] XZ(byte[] data)
		{
			return AZ(new object[3]
			{
				string.Format(QIA.LZ, QHA.U(12943), data),
				data,
				string.Format(QIA.LZ, QHA.U(12956), data)
			});
		}

		/// <summary>
		/// Tests the 0x80 close-subpath flag on the type of the path's last point, so it reports
		/// whether the final figure is closed. An empty path has no last point and throws.
		/// </summary>
		public static bool GZ(GraphicsPath path)
		{
			return (path.PathTypes[path.PathTypes.Length - 1] & 0x80) != 0;
		}

		/// <summary>
		/// Lets GraphicsPath produce the rectangle's four corner points in drawing order, and
		/// copies them before the temporary path is disposed.
		/// </summary>
		public static PointF[] OZ(RectangleF rectangle)
		{
			PointF[] result = null;
			GraphicsPath graphicsPath = new GraphicsPath();
			try
			{
				graphicsPath.AddRectangle(rectangle);
				result = (graphicsPath.PathPoints.Clone() as PointF[]);
			}
			finally
			{
				graphicsPath?.Dispose();
			}
			return result;
		}

		/// <summary>
		/// This and the following path builders each create a new GraphicsPath holding one shape,
		/// and the caller owns and must dispose the result. Point-count rules, such as 3n+1 points
		/// for AddBeziers, are those of GraphicsPath itself.
		/// </summary>
		public static GraphicsPath FZ(PointF[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddCurve(points);
			return graphicsPath;
		}

		public static GraphicsPath FZ(Point[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddCurve(points);
			return graphicsPath;
		}

		public static GraphicsPath UZ(Point[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddClosedCurve(points);
			return graphicsPath;
		}

		public static GraphicsPath UZ(PointF[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddClosedCurve(points);
			return graphicsPath;
		}

		public static GraphicsPath RZ(Point[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddBeziers(points);
			return graphicsPath;
		}

		public static GraphicsPath RZ(PointF[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddBeziers(points);
			return graphicsPath;
		}

		public static GraphicsPath BZ(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddBezier(x1, y1, x2, y2, x3, y3, x4, y4);
			return graphicsPath;
		}

		public static GraphicsPath BZ(Point start, Point control1, Point control2, Point end)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddBezier(start, control1, control2, end);
			return graphicsPath;
		}

		public static GraphicsPath BZ(PointF start, PointF control1, PointF control2, PointF end)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddBezier(start, control1, control2, end);
			return graphicsPath;
		}

		public static GraphicsPath JZ(int x, int y, int width, int height, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddArc(x, y, width, height, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath JZ(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddArc(x, y, width, height, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath JZ(Rectangle rectangle, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddArc(rectangle, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath JZ(RectangleF rectangle, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddArc(rectangle, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath IZ(RectangleF rectangle, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPie(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath IZ(Rectangle rectangle, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPie(rectangle, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath IZ(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPie(x, y, width, height, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath IZ(int x, int y, int width, int height, float startAngle, float sweepAngle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPie(x, y, width, height, startAngle, sweepAngle);
			return graphicsPath;
		}

		public static GraphicsPath SZ(int x, int y, int width, int height)
		{
			return SZ((float)x, (float)y, (float)width, (float)height);
		}

		public static GraphicsPath SZ(float x, float y, float width, float height)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(x, y, width, height);
			return graphicsPath;
		}

		public static GraphicsPath SZ(Rectangle rectangle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(rectangle);
			return graphicsPath;
		}

		public static GraphicsPath SZ(RectangleF rectangle)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(rectangle);
			return graphicsPath;
		}

		public static GraphicsPath HZ(PointF[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLines(points);
			return graphicsPath;
		}

		public static GraphicsPath HZ(Point[] points)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLines(points);
			return graphicsPath;
		}

		public static GraphicsPath YZ(float x1, float y1, float x2, float y2)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(x1, y1, x2, y2);
			return graphicsPath;
		}

		public static GraphicsPath YZ(int x1, int y1, int x2, int y2)
		{
			return YZ((float)x1, (float)y1, (float)x2, (float)y2);
		}

		public static GraphicsPath YZ(PointF start, PointF end)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(start, end);
			return graphicsPath;
		}

		public static GraphicsPath YZ(Point start, Point end)
		{
			return YZ(new PointF(start.X, start.Y), new PointF(end.X, end.Y));
		}

		/// <summary>
		/// Builds a path from a boxed rectangle or a point array. Two points give a single line,
		/// and three or more give a closed polygon. Fewer than two points, or any other object
		/// type, throw ArgumentException.
		/// </summary>
		public static GraphicsPath NZ(object shape)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			if (shape is RectangleF)
			{
				graphicsPath.AddRectangle((RectangleF)shape);
			}
			else if (shape is Rectangle)
			{
				graphicsPath.AddRectangle((Rectangle)shape);
			}
			else if (shape is PointF[])
			{
				if (((PointF[])shape).Length < 2)
				{
					throw new ArgumentException(QHA.U(17408));
				}
				if (((PointF[])shape).Length == 2)
				{
					graphicsPath.AddLine(((PointF[])shape)[0], ((PointF[])shape)[1]);
				}
				else
				{
					graphicsPath.AddPolygon(shape as PointF[]);
				}
			}
			else
			{
				if (!(shape is Point[]))
				{
					throw new ArgumentException(QHA.U(17499));
				}
				if (((Point[])shape).Length < 2)
				{
					throw new ArgumentException(QHA.U(17408));
				}
				if (((Point[])shape).Length == 2)
				{
					graphicsPath.AddLine(((Point[])shape)[0], ((Point[])shape)[1]);
				}
				else
				{
					graphicsPath.AddPolygon(shape as Point[]);
				}
			}
			return graphicsPath;
		}

		/// <summary>
		/// Mirrors each point on every axis where the origin component is nonzero: the new value is
		/// the origin minus the point, and a zero component leaves that axis unchanged. With origin
		/// (0, 100), the point (5, 30) becomes (5, 70). The input array is not modified.
		/// </summary>
		public static PointF[] TZ(PointF[] points, PointF origin)
		{
			PointF[] result = points.Clone() as PointF[];
			for (int i = 0; i < points.Length; i++)
			{
				result[i].X = ((origin.X == 0f) ? points[i].X : (origin.X - points[i].X));
				result[i].Y = ((origin.Y != 0f) ? (origin.Y - points[i].Y) : points[i].Y);
			}
			return result;
		}

		/// <summary>
		/// Flattens a clone so curves become line segments and returns those points, leaving the
		/// caller's path unchanged.
		/// </summary>
		public static PointF[] VZ(GraphicsPath path)
		{
			PointF[] result = null;
			GraphicsPath graphicsPath = path.Clone() as GraphicsPath;
			try
			{
				graphicsPath.Flatten();
				result = (graphicsPath.PathPoints.Clone() as PointF[]);
			}
			finally
			{
				graphicsPath?.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Appends each of the matrix's six elements through one format string with the given
		/// provider. A null matrix gives an empty string.
		/// </summary>
		public static string EZ(Matrix matrix, IFormatProvider provider)
		{
			StringBuilder stringBuilder = new StringBuilder(200);
			if (matrix != null)
			{
				float[] elements = matrix.Elements;
				for (int i = 0; i < elements.Length; i++)
				{
					float element = elements[i];
					stringBuilder.AppendFormat(provider, QHA.U(17552), element);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Scales each RGB channel from 0–255 into 0–1 and formats the three values with an
		/// operator string chosen by stroke; alpha is dropped. Red 255, green 128 and blue 0 become
		/// 1, 0.50196 and 0.
		/// </summary>
		public static string WZ(Color color, bool stroke)
		{
			NumberFormatInfo numberFormatInfo = QIA.LZ.NumberFi;
			string format = QHA.U(17567);
			object[] args = new object[4]
			{
				(float)color.R / 255f,
				(float)color.G / 255f,
				(float)color.B / 255f,
				null
			};
			int operatorIndex = 3;
			string colorOperator;
			if (!stroke)
			{
				colorOperator = QHA.U(17598);
			}
			else
			{
				colorOperator = QHA.U(17603);
			}
			args[operatorIndex] = colorOperator;
			return string.Format(numberFormatInfo, format, args);
		}

		/// <summary>
		/// Prefers the representative colour of the pen's brush from LZ and falls back to
		/// pen.Color. A null pen, or any exception such as LZ rejecting an unknown brush type,
		/// yields Transparent.
		/// </summary>
		public static Color PZ(Pen pen)
		{
			Color result = Color.Transparent;
			try
			{
				if (pen != null)
				{
					Color color;
					if (pen.Brush != null)
					{
						color = LZ(pen.Brush);
					}
					else
					{
						color = pen.Color;
					}
					result = color;
				}
			}
			catch (Exception)
			{
				result = Color.Transparent;
			}
			return result;
		}

		/// <summary>
		/// Extracts gradient stops and, for linear gradients, a start and end point fitted to
		/// bounds. Null and non-gradient brushes return false and leave the ref arguments
		/// untouched; gradients return true. Path gradients give two colours, the first surround
		/// colour then the centre colour, both at position 0, and leave start and end as they were.
		/// </summary>
		public static bool KZ(Brush brush, RectangleF bounds, ref Color[] colors, ref float[] positions, ref PointF start, ref PointF end)
		{
			bool hasInterpolation = false;
			Matrix matrix = null;
			Color firstColor = Color.Empty;
			Color lastColor = Color.Empty;
			if (brush == null)
			{
				return false;
			}
			if (brush is LinearGradientBrush)
			{
				try
				{
					// Any exception while reading InterpolationColors counts as having none, so
					// the two-colour branch runs instead.
					hasInterpolation = (((LinearGradientBrush)brush).InterpolationColors != null);
				}
				catch (Exception)
				{
					hasInterpolation = false;
				}
				if (hasInterpolation)
				{
					firstColor = ((brush as LinearGradientBrush).InterpolationColors.Colors)[0];
					lastColor = ((brush as LinearGradientBrush).InterpolationColors.Colors)[(brush as LinearGradientBrush).InterpolationColors.Colors.Length - 1];
					colors = (brush as LinearGradientBrush).InterpolationColors.Colors;
					positions = (brush as LinearGradientBrush).InterpolationColors.Positions;
				}
				else
				{
					firstColor = (brush as LinearGradientBrush).LinearColors[0];
					lastColor = (brush as LinearGradientBrush).LinearColors[(brush as LinearGradientBrush).LinearColors.Length - 1];
					colors = new Color[2]
					{
						(brush as LinearGradientBrush).LinearColors[0],
						(brush as LinearGradientBrush).LinearColors[(brush as LinearGradientBrush).LinearColors.Length - 1]
					};
					// Without interpolation colours, only the first and last linear colours are
					// kept, placed at 5 and 95 percent rather than at the ends.
					positions = new float[2]
					{
						0.05f,
						0.95f
					};
				}
				// start and end are set only inside this block; with a null transform they keep
				// the caller's values.
				matrix = (brush as LinearGradientBrush).Transform;
				if (matrix != null)
				{
					RectangleF rectangle = (brush as LinearGradientBrush).Rectangle;
					PointF center = new PointF(rectangle.X + rectangle.Width / 2f, rectangle.Y + rectangle.Height / 2f);
					PointF edge = new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height / 2f);
					PointF[] vectors = new PointF[2]
					{
						center,
						edge
					};
					float angle = 0f;
					float radius = 0f;
					float remainder = 0f;
					float baseAngle = 0f;
					bool fromTopLeft = false;
					// Both points are transformed as vectors, so the transform's translation has
					// no effect on what is passed to CartesianToPolar; only rotation, scale and
					// shear do.
					matrix.TransformVectors(vectors);
					IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(vectors[0], vectors[1], ref angle, ref radius);
					// A negative angle is moved into range by subtracting its magnitude from 360,
					// so -30 becomes 330.
					angle = ((angle < 0f) ? (360f - Math.Abs(angle)) : angle);
					remainder = angle % 90f;
					baseAngle = angle - remainder;
					// Angles within one degree of a multiple of 90 snap to it: 90.6 becomes 90,
					// and 179.4, with remainder 89.4, becomes 180. All other angles are kept as
					// they are.
					if (remainder != 0f)
					{
						if (Math.Abs(remainder) <= 1f)
						{
							angle = baseAngle;
						}
						else if (Math.Abs(remainder) >= 89f)
						{
							angle = baseAngle + 90f;
						}
					}
					// For a non-negative angle the quadrant is floor(angle / 90): 45 gives 0, 180
					// gives 2, 300 gives 3 and exactly 360 gives 4. Quadrants 0, 3 and 4 start at
					// the top-left of bounds; quadrants 1 and 2 start at the bottom-right.
					int quadrant = (!(angle > 0f)) ? ((int)Math.Ceiling(angle / 90f)) : ((int)Math.Floor(angle / 90f));
					if (quadrant == 0 || quadrant == 3 || quadrant == 4)
					{
						fromTopLeft = true;
					}
					start = (fromTopLeft ? new PointF(bounds.Left, bounds.Top) : new PointF(bounds.Right, bounds.Bottom));
					// PolarToCartesian receives start, the angle and a length equal to the last
					// stop position times the bounds height when starting top-left, or times the
					// width otherwise. For bounds 200 by 100 and a last position of 0.95, that
					// length is 95 or 190.
					IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian(start, angle, fromTopLeft ? (bounds.Height * positions[positions.Length - 1]) : (bounds.Width * positions[positions.Length - 1]), ref end);
				}
			}
			else
			{
				if (!(brush is PathGradientBrush))
				{
					return false;
				}
				lastColor = (brush as PathGradientBrush).CenterColor;
				firstColor = (brush as PathGradientBrush).SurroundColors[0];
				colors = new Color[2]
				{
					firstColor,
					lastColor
				};
				positions = new float[2];
			}
			return true;
		}

		/// <summary>
		/// Formats the RGB channels of each colour with one format string, concatenates them, and
		/// trims surrounding whitespace. Null gives an empty string.
		/// </summary>
		public static string MZ(Color[] colors)
		{
			string text = "";
			if (colors == null)
			{
				return text;
			}
			foreach (Color color in colors)
			{
				text += string.Format(QHA.U(17608), color.R, color.G, color.B);
			}
			text = text.Trim();
			return text;
		}

		/// <summary>
		/// Flattens the colours into three bytes each in R, G, B order, dropping alpha, so two
		/// colours give six bytes. Null gives an empty array.
		/// </summary>
		public static byte[] CZ(Color[] colors)
		{
			ArrayList bytes = new ArrayList();
			if (colors != null)
			{
				for (int i = 0; i < colors.Length; i++)
				{
					bytes.Add(colors[i].R);
					bytes.Add(colors[i].G);
					bytes.Add(colors[i].B);
				}
			}
			return bytes.ToArray(typeof(byte)) as byte[];
		}

		/// <summary>
		/// Reduces a brush to one colour: the solid colour, the first linear or interpolation
		/// colour of a linear gradient, a hatch's background, a path gradient's centre, and white
		/// for a texture. Null gives Color.Empty, and any other brush type throws
		/// ArgumentException.
		/// </summary>
		public static Color LZ(Brush brush)
		{
			Color result = Color.Empty;
			if (brush == null)
			{
				return result;
			}
			if (brush is SolidBrush)
			{
				result = (brush as SolidBrush).Color;
			}
			else if (brush is LinearGradientBrush)
			{
				bool hasInterpolation = false;
				try
				{
					hasInterpolation = (((LinearGradientBrush)brush).InterpolationColors != null);
				}
				catch (Exception)
				{
					hasInterpolation = false;
				}
				if (hasInterpolation)
				{
					result = (brush as LinearGradientBrush).InterpolationColors.Colors[0];
				}
				else
				{
					result = (brush as LinearGradientBrush).LinearColors[0];
				}
			}
			else if (brush is HatchBrush)
			{
				result = (brush as HatchBrush).BackgroundColor;
			}
			else if (brush is PathGradientBrush)
			{
				result = (brush as PathGradientBrush).CenterColor;
			}
			else
			{
				if (!(brush is TextureBrush))
				{
					throw new ArgumentException(QHA.U(17651));
				}
				result = Color.White;
			}
			return result;
		}

		public static byte[] QX(Image image)
		{
			return QX(image, false);
		}

		/// <summary>
		/// Encodes the image with the encoder found by MIME type, using quality and colour depth
		/// taken from QIA, and returns the encoded bytes. With grayscale set it first draws a gray
		/// copy. That copy is disposed afterwards, while the caller's image is never disposed here.
		/// </summary>
		public static byte[] QX(Image image, bool grayscale)
		{
			byte[] result = null;
			Image source = image;
			if (grayscale)
			{
				using (Bitmap bitmap = new Bitmap(image.Width, image.Height))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						ImageAttributes imageAttributes = new ImageAttributes();
						// With this matrix, each output red, green and blue channel becomes 0.3086
						// R + 0.6094 G + 0.082 B of the source, so all three are equal and the
						// pixel is gray. Alpha passes through unchanged. A white pixel stays at
						// about 255 because the weights sum to 1.
						imageAttributes.SetColorMatrix(new ColorMatrix(new float[6][]
						{
							new float[6]
							{
								0.3086f,
								0.3086f,
								0.3086f,
								0f,
								0f,
								0f
							},
							new float[6]
							{
								0.6094f,
								0.6094f,
								0.6094f,
								0f,
								0f,
								0f
							},
							new float[6]
							{
								0.082f,
								0.082f,
								0.082f,
								0f,
								0f,
								0f
							},
							new float[6]
							{
								0f,
								0f,
								0f,
								1f,
								0f,
								0f
							},
							new float[6]
							{
								0f,
								0f,
								0f,
								0f,
								1f,
								0f
							},
							new float[6]
							{
								0f,
								0f,
								0f,
								0f,
								0f,
								1f
							}
						}));
						graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
						imageAttributes.Dispose();
						// The bitmap is cloned because the using block disposes it before the
						// encoding below reads source.
						source = (bitmap.Clone() as Image);
					}
				}
			}
			else
			{
				source = image;
			}
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				EncoderParameters encoderParameters = new EncoderParameters(2);
				encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)QIA.EZ);
				encoderParameters.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.ColorDepth, QIA.WZ);
				ImageCodecInfo imageCodecInfo = AX(QHA.U(17712));
				(source as Bitmap).Save(memoryStream, imageCodecInfo, encoderParameters);
				memoryStream.Position = 0L;
				result = memoryStream.ToArray();
			}
			finally
			{
				memoryStream?.Dispose();
				if (source != image)
				{
					source.Dispose();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first installed encoder whose MIME type matches exactly, or null when none
		/// does.
		/// </summary>
		private static ImageCodecInfo AX(string mimeType)
		{
			ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
			for (int i = 0; i < imageEncoders.Length; i++)
			{
				if (imageEncoders[i].MimeType == mimeType)
				{
					return imageEncoders[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Transforms the four corners from world to device space but builds the result only from
		/// the transformed top-left and bottom-right, so the result follows the scaling and
		/// translation of the graphics transform.
		/// </summary>
		public static RectangleF ZX(Graphics graphics, RectangleF rectangle)
		{
			PointF[] corners = new PointF[4];
			corners[0].X = rectangle.Left;
			corners[0].Y = rectangle.Top;
			corners[1].X = rectangle.Right;
			corners[1].Y = rectangle.Top;
			corners[2].X = rectangle.Right;
			corners[2].Y = rectangle.Bottom;
			corners[3].X = rectangle.Left;
			corners[3].Y = rectangle.Bottom;
			graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, corners);
			return RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[2].X, corners[2].Y);
		}

		/// <summary>
		/// Places the image inside bounds according to align and returns the image's rectangle. The
		/// image's natural size is its pixel size divided by its resolution, scaled for a screen
		/// Graphics and taken to device units by ZX. Empty bounds, an unlisted alignment or any
		/// exception return bounds unchanged.
		/// </summary>
		public static RectangleF XX(Image image, RectangleF bounds, IxvoTran.Drawing.ImageAlign align)
		{
			float width = 0f;
			float height = 0f;
			float left = 0f;
			float top = 0f;
			RectangleF result = bounds;
			try
			{
				if (bounds.Equals(RectangleF.Empty))
				{
					return result;
				}
				Graphics graphics = Graphics.FromHwnd(QIA.XX ? Process.GetCurrentProcess().MainWindowHandle : QA());
				// An image 300 pixels wide at 150 dpi is 2 inches, so on a 96 dpi screen with page
				// scale 1 it is 192 wide.
				RectangleF imageRect = RectangleF.FromLTRB(0f, 0f, image.Size.Width / image.HorizontalResolution * graphics.DpiX * graphics.PageScale, image.Size.Height / image.VerticalResolution * graphics.DpiY * graphics.PageScale);
				RectangleF deviceRect = ZX(graphics, imageRect);
				graphics.Dispose();
				width = deviceRect.Width;
				height = deviceRect.Height;
				switch (align)
				{
				case IxvoTran.Drawing.ImageAlign.TopLeft:
					left = bounds.Left;
					top = bounds.Top;
					break;
				case IxvoTran.Drawing.ImageAlign.BottomLeft:
					left = bounds.Left;
					top = bounds.Bottom - height;
					break;
				case IxvoTran.Drawing.ImageAlign.TopRight:
					left = bounds.Right - width;
					top = bounds.Top;
					break;
				case IxvoTran.Drawing.ImageAlign.BottomRight:
					left = bounds.Right - width;
					top = bounds.Bottom - height;
					break;
				case IxvoTran.Drawing.ImageAlign.Center:
					left = (bounds.Right + bounds.Left - width) / 2f;
					top = (bounds.Bottom + bounds.Top - height) / 2f;
					break;
				case IxvoTran.Drawing.ImageAlign.TopCenter:
					left = bounds.X + bounds.Width / 2f - width / 2f;
					top = bounds.Y;
					break;
				case IxvoTran.Drawing.ImageAlign.BottomCenter:
					left = bounds.X + bounds.Width / 2f - width / 2f;
					top = bounds.Bottom - height;
					break;
				case IxvoTran.Drawing.ImageAlign.MiddleLeft:
					left = bounds.X;
					top = bounds.Y + bounds.Height / 2f - height / 2f;
					break;
				case IxvoTran.Drawing.ImageAlign.MiddleRight:
					left = bounds.Right - width;
					top = bounds.Y + bounds.Height / 2f - height / 2f;
					break;
				// Fit keeps the image's aspect ratio, fills one side of bounds and centres along
				// the other. For bounds 200 by 100 (ratio 2) and a 50 by 50 image (ratio 1),
				// height becomes 100, width 100, and left is bounds.Left plus 50. Zero-height
				// bounds leave width and height as measured and left and top at 0.
				case IxvoTran.Drawing.ImageAlign.Fit:
				{
					float boundsHeight = bounds.Bottom - bounds.Top;
					float boundsWidth = bounds.Right - bounds.Left;
					if (boundsHeight != 0f)
					{
						float boundsRatio = boundsWidth / boundsHeight;
						float imageRatio = width / height;
						if (boundsRatio > imageRatio)
						{
							height = boundsHeight;
							width = imageRatio * height;
							width = ((width == 0f) ? bounds.Width : width);
							height = ((height == 0f) ? bounds.Height : height);
							top = bounds.Top;
							left = (bounds.Right + bounds.Left - width) / 2f;
						}
						else
						{
							width = boundsWidth;
							if (imageRatio != 0f)
							{
								height = width / imageRatio;
								width = ((width == 0f) ? bounds.Width : width);
								height = ((height == 0f) ? bounds.Height : height);
								left = bounds.Left;
								top = (bounds.Bottom + bounds.Top - height) / 2f;
							}
						}
					}
					break;
				}
				case IxvoTran.Drawing.ImageAlign.Stretch:
					width = bounds.Right - bounds.Left;
					height = bounds.Bottom - bounds.Top;
					left = bounds.Left;
					top = bounds.Top;
					break;
				// Tile puts the image at the top-left corner and clips its size to bounds, never
				// enlarging it.
				case IxvoTran.Drawing.ImageAlign.Tile:
					left = bounds.Left;
					top = bounds.Top;
					width = ((width > bounds.Width) ? bounds.Width : width);
					height = ((height > bounds.Height) ? bounds.Height : height);
					break;
				default:
					return result;
				}
				return RectangleF.FromLTRB(left, top, left + width, top + height);
			}
			catch (Exception)
			{
			}
			return bounds;
		}

		/// <summary>
		/// O is read as blue and J as red because 24-bit pixels are stored as B, G, R in memory.
		/// </summary>
		private static void GX(MemoryStream stream, FSA pixel, bool grayscale)
		{
			Color color = Color.FromArgb(pixel.J, pixel.U, pixel.O);
			GX(stream, color, grayscale);
		}

		private static void GX(MemoryStream stream, GSA pixel, bool grayscale)
		{
			Color color = Color.FromArgb(pixel.J, pixel.U, pixel.O);
			GX(stream, color, grayscale);
		}

		/// <summary>
		/// Writes one byte of average brightness from LX when grayscale is set, otherwise three
		/// bytes in R, G, B order; alpha never reaches the stream. The indexed, 16-bit, 24-bit and
		/// 32-bit readers below all produce output through this method, so those formats take 1 or
		/// 3 bytes per pixel.
		/// </summary>
		private static void GX(MemoryStream stream, Color color, bool grayscale)
		{
			if (grayscale)
			{
				stream.WriteByte((byte)(LX(color) * 255f));
				return;
			}
			stream.WriteByte(color.R);
			stream.WriteByte(color.G);
			stream.WriteByte(color.B);
		}

		/// <summary>
		/// Reads 48-bit and 64-bit pixels as three 16-bit channels. It writes them two bytes each
		/// in the order J, U, O, or one 16-bit average per pixel in grayscale. Each row starts at
		/// Scan0 plus y times Stride, so row padding is skipped. Other pixel formats return null.
		/// </summary>
		private static byte[] OX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format48bppRgb || bitmap.PixelFormat == PixelFormat.Format64bppArgb || bitmap.PixelFormat == PixelFormat.Format64bppPArgb)
				{
					Type pixelType = typeof(OSA);
					Rectangle rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					int stride = bitmapData.Stride;
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					int pixelSize;
					if (bitmap.PixelFormat == PixelFormat.Format48bppRgb)
					{
						pixelSize = Marshal.SizeOf(pixelType);
					}
					else
					{
						// 64-bit pixels carry an extra 16-bit channel after the three read through
						// OSA, so the step is 8 bytes instead of 6.
						pixelSize = Marshal.SizeOf(pixelType) + 2;
					}
					long address = scan;
					for (int y = 0; y < bitmap.Height; y++)
					{
						ptr = new IntPtr(scan + y * stride);
						address = ptr.ToInt64();
						for (int x = 0; x < bitmap.Width; x++)
						{
							OSA pixel = (OSA)Marshal.PtrToStructure(ptr, pixelType);
							if (grayscale)
							{
								// The three channels are summed as int before dividing, so three
								// values of 30000 average to 30000 instead of wrapping in a 16-bit
								// sum.
								byte[] bytes = BitConverter.GetBytes((short)((int)(pixel.J + pixel.U + pixel.O) / 3));
								memoryStream.Write(bytes, 0, 2);
							}
							else
							{
								memoryStream.Write(BitConverter.GetBytes(pixel.J), 0, 2);
								memoryStream.Write(BitConverter.GetBytes(pixel.U), 0, 2);
								memoryStream.Write(BitConverter.GetBytes(pixel.O), 0, 2);
							}
							address += pixelSize;
							ptr = new IntPtr(address);
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a copy of the image with the graphics clip applied, drawn into a transparent
		/// 32-bit bitmap the size of bounds times scale. A null or infinite clip, or empty bounds,
		/// returns an unclipped clone, so the caller always gets a new image to dispose.
		/// </summary>
		public static Image UX(Image image, RectangleF bounds, Graphics graphics, float scale)
		{
			Region clip = graphics.Clip;
			if (clip == null)
			{
				return image.Clone() as Image;
			}
			if (clip.IsInfinite(graphics))
			{
				return image.Clone() as Image;
			}
			if (bounds.IsEmpty)
			{
				return image.Clone() as Image;
			}
			RectangleF scaledBounds = BG(scale, bounds);
			Bitmap result = new Bitmap((int)Math.Ceiling(scaledBounds.Width), (int)Math.Ceiling(scaledBounds.Height), PixelFormat.Format32bppArgb);
			result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			using (Graphics resultGraphics = Graphics.FromImage(result))
			{
				resultGraphics.Clear(Color.Transparent);
				Matrix matrix = new Matrix();
				matrix.Scale(scale, scale);
				// Scaling the clip and then shifting it by the scaled top-left corner puts it in
				// the new bitmap's coordinates. For bounds starting at (10, 20) and scale 2, clip
				// coordinates are doubled and moved by (-20, -40).
				clip.Transform(matrix);
				clip.Translate(0f - scaledBounds.Left, 0f - scaledBounds.Top);
				resultGraphics.SetClip(clip, CombineMode.Intersect);
				resultGraphics.DrawImage(image, 0f, 0f, scaledBounds.Width, scaledBounds.Height);
			}
			return result;
		}

		/// <summary>
		/// Works like the overload above against the clip and Graphics held by QIA.QX, but in image
		/// pixels: bounds are converted from the QIA.QX resolution and page scale to the image's
		/// resolution. Unlike the overload above, it returns the original image itself, not a
		/// clone, when there is no clip, the clip is infinite, bounds are empty, or no part of the
		/// area lies outside the clip.
		/// </summary>
		public static Image UX(Image image, RectangleF bounds)
		{
			Bitmap result = null;
			Region clip = QIA.QX.Clip;
			Rectangle area = Rectangle.Empty;
			if (clip == null)
			{
				return image;
			}
			if (clip.IsInfinite(QIA.QX.Graphics.Graphics))
			{
				return image;
			}
			if (bounds.IsEmpty)
			{
				return image;
			}
			// A bound of 192 at 96 dpi and page scale 1 on a 300 dpi image becomes pixel 600.
			area = Rectangle.FromLTRB((int)(bounds.Left * image.HorizontalResolution / (QIA.QX.DpiX * QIA.QX.PageScale)), (int)(bounds.Top * image.VerticalResolution / (QIA.QX.DpiY * QIA.QX.PageScale)), (int)(bounds.Right * image.HorizontalResolution / (QIA.QX.DpiX * QIA.QX.PageScale)), (int)(bounds.Bottom * image.VerticalResolution / (QIA.QX.DpiY * QIA.QX.PageScale)));
			// If removing the clip from the pixel area leaves nothing, the whole area is visible,
			// and the original image is returned without copying.
			using (Region outside = new Region(area))
			{
				outside.Exclude(QIA.QX.Clip);
				if (outside.IsEmpty(QIA.QX.Graphics.Graphics))
				{
					return image;
				}
			}
			using (Bitmap source = new Bitmap(image))
			{
				result = new Bitmap(area.Width, area.Height, image.PixelFormat);
				result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
				using (Graphics graphics = Graphics.FromImage(result))
				{
					Matrix matrix = new Matrix();
					matrix.Scale(image.HorizontalResolution / (QIA.QX.DpiX * QIA.QX.PageScale), image.VerticalResolution / (QIA.QX.DpiY * QIA.QX.PageScale));
					clip.Transform(matrix);
					clip.Translate(-area.Left, -area.Top);
					graphics.SetClip(clip, CombineMode.Intersect);
					graphics.DrawImage(source, 0, 0, area.Width, area.Height);
				}
			}
			// Pixels left black and not fully opaque by the clipped drawing are cleared to fully
			// transparent by BX.
			BX(ref result);
			return result;
		}

		/// <summary>
		/// Visits every pixel with GetPixel and replaces any that is black in RGB and not fully
		/// opaque with Color.Transparent. Opaque black and every coloured pixel stay as they are.
		/// </summary>
		public static void BX(ref Bitmap bitmap)
		{
			Color pixel = Color.Empty;
			Color transparent = Color.Empty;
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = 0; y < bitmap.Height; y++)
				{
					pixel = bitmap.GetPixel(x, y);
					if (pixel.A < byte.MaxValue && pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
					{
						transparent = Color.Transparent;
						bitmap.SetPixel(x, y, transparent);
					}
				}
			}
		}

		/// <summary>
		/// Treats the pixel data as four bytes per pixel with no row padding. That holds for 32-bit
		/// formats, whose stride is always width times 4.
		/// </summary>
		public static void JX(ref Bitmap bitmap)
		{
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			IntPtr scan = bitmapData.Scan0;
			int length = bitmap.Width * bitmap.Height * 4;
			byte[] pixels = new byte[length];
			Marshal.Copy(scan, pixels, 0, length);
			for (int i = 0; i < pixels.Length; i += 4)
			{
				// The fourth byte is alpha in BGRA order. Any pixel with zero alpha is cleared to
				// fully transparent black.
				if (pixels[i + 3] == 0)
				{
					pixels[i + 3] = (pixels[i + 2] = (pixels[i + 1] = (pixels[i] = 0)));
				}
			}
			Marshal.Copy(pixels, 0, scan, length);
			bitmap.UnlockBits(bitmapData);
		}

		/// <summary>
		/// Builds a two-level mask on a new Bitmap copy: pixels whose four bytes are all zero stay
		/// zero, and every other pixel becomes all 255, opaque white. opaque stays true only if no
		/// all-zero pixel was found. Like JX, it assumes four bytes per pixel.
		/// </summary>
		public static Image IX(Image image, ref bool opaque, RectangleF bounds)
		{
			opaque = true;
			Bitmap bitmap = new Bitmap(image);
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
			IntPtr scan = bitmapData.Scan0;
			int length = bitmap.Width * bitmap.Height * 4;
			byte[] pixels = new byte[length];
			Marshal.Copy(scan, pixels, 0, length);
			for (int i = 0; i < pixels.Length; i += 4)
			{
				if (pixels[i] == 0 && pixels[i + 1] == 0 && pixels[i + 2] == 0 && pixels[i + 3] == 0)
				{
					pixels[i + 3] = (pixels[i + 2] = (pixels[i + 1] = (pixels[i] = 0)));
					opaque = false;
				}
				else
				{
					pixels[i + 3] = (pixels[i + 2] = (pixels[i + 1] = (pixels[i] = byte.MaxValue)));
				}
			}
			Marshal.Copy(pixels, 0, scan, length);
			bitmap.UnlockBits(bitmapData);
			return bitmap;
		}

		/// <summary>
		/// Returns the fourth byte of every 4-byte pixel, which is alpha in BGRA order, as one byte
		/// per pixel, so a 2 by 2 image gives 4 bytes. opaque becomes false as soon as any alpha is
		/// below 255.
		/// </summary>
		public static byte[] SX(Image image, ref bool opaque)
		{
			opaque = true;
			Bitmap bitmap = new Bitmap(image);
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
			IntPtr scan = bitmapData.Scan0;
			int length = bitmap.Width * bitmap.Height * 4;
			byte[] pixels = new byte[length];
			ArrayList alpha = new ArrayList(bitmap.Width * bitmap.Height);
			Marshal.Copy(scan, pixels, 0, length);
			for (int i = 0; i < pixels.Length; i += 4)
			{
				alpha.Add(pixels[i + 3]);
				if (pixels[i + 3] != byte.MaxValue)
				{
					opaque = false;
				}
			}
			bitmap.UnlockBits(bitmapData);
			bitmap.Dispose();
			return alpha.ToArray(typeof(byte)) as byte[];
		}

		private static byte[] HX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format1bppIndexed)
				{
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					ColorPalette palette = bitmap.Palette;
					int stride = bitmapData.Stride;
					long address = scan;
					for (int y = 0; y < bitmap.Height; y++)
					{
						ptr = new IntPtr(scan + y * stride);
						address = ptr.ToInt64();
						// Every byte holding pixels of the row is expanded into up to 8 pixels, most
						// significant bit first. A clear bit maps to palette entry 0 and a set bit to
						// entry 1. Padding bits are skipped, so each output row is bitmap.Width pixels long.
						for (int x = 0; x < (bitmap.Width + 7) / 8; x++)
						{
							byte[] destination = new byte[1];
							Marshal.Copy(ptr, destination, 0, destination.Length);
							BitArray bits = new BitArray(destination);
							for (int bit = 7; bit >= 0 && x * 8 + (7 - bit) < bitmap.Width; bit--)
							{
								Color color = (!bits[bit]) ? palette.Entries[0] : palette.Entries[1];
								GX(memoryStream, color, grayscale);
							}
							address++;
							ptr = new IntPtr(address);
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Reads 16-bit 555 pixels two bytes at a time. EX advances the pointer past the first byte
		/// and leaves the second to the increment below. Other formats return null.
		/// </summary>
		private static byte[] YX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format16bppRgb555)
				{
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					int stride = bitmapData.Stride;
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					long address = scan;
					for (int y = 0; y < bitmap.Height; y++)
					{
						ptr = new IntPtr(scan + y * stride);
						address = ptr.ToInt64();
						for (int x = 0; x < bitmap.Width; x++)
						{
							FSA color = EX(ref ptr);
							GX(memoryStream, color, grayscale);
							address = ptr.ToInt64();
							address++;
							ptr = new IntPtr(address);
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Reads 4-bit indexed pixels, two per byte, high nibble first. For an odd width, the last
		/// byte of each row supplies only its high nibble. Palette indices past the end of the
		/// palette are painted with the first fully transparent palette colour seen so far, made
		/// opaque, or white if none has been seen yet.
		/// </summary>
		private static byte[] NX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			Color transparentColor = Color.Empty;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format4bppIndexed)
				{
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					int stride = bitmapData.Stride;
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					ColorPalette palette = bitmap.Palette;
					long address = scan;
					for (int y = 0; y < rect.Height; y++)
					{
						ptr = new IntPtr(scan + y * stride);
						address = ptr.ToInt64();
						for (int x = 0; x < rect.Width; x += 2)
						{
							ptr = new IntPtr(address);
							byte value = Marshal.ReadByte(ptr);
							int count = (x + 1 != rect.Width) ? 2 : 1;
							for (int k = 0; k < count; k++)
							{
								int index = (k == 0) ? (value >> 4 & 0xF) : (value & 0xF);
								Color color;
								if (index < palette.Entries.Length)
								{
									color = palette.Entries[index];
									if (color.A == 0 && transparentColor == Color.Empty)
									{
										transparentColor = color;
									}
								}
								else
								{
									color = ((transparentColor != Color.Empty) ? Color.FromArgb(transparentColor.R, transparentColor.G, transparentColor.B) : Color.White);
								}
								GX(memoryStream, color, grayscale);
							}
							address++;
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Reads 8-bit indexed pixels, one palette index per byte, with the same out-of-range
		/// fallback as NX.
		/// </summary>
		private static byte[] TX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			Color transparentColor = Color.Empty;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format8bppIndexed)
				{
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					int stride = bitmapData.Stride;
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					ColorPalette palette = bitmap.Palette;
					long address = scan;
					for (int y = 0; y < rect.Height; y++)
					{
						ptr = new IntPtr(scan + y * stride);
						address = ptr.ToInt64();
						for (int x = 0; x < rect.Width; x++)
						{
							ptr = new IntPtr(address);
							byte index = Marshal.ReadByte(ptr);
							Color color;
							if (index < palette.Entries.Length)
							{
								color = palette.Entries[index];
								if (color.A == 0 && transparentColor == Color.Empty)
								{
									transparentColor = color;
								}
							}
							else
							{
								color = ((transparentColor != Color.Empty) ? Color.FromArgb(transparentColor.R, transparentColor.G, transparentColor.B) : Color.White);
							}
							GX(memoryStream, color, grayscale);
							address++;
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Reads 24-bit pixels as three-byte FSA values starting from each row's start, so padding
		/// at the end of a row is never read as a pixel.
		/// </summary>
		private static byte[] VX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format24bppRgb)
				{
					Type pixelType = typeof(FSA);
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					int stride = bitmapData.Stride;
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					int pixelSize = Marshal.SizeOf(pixelType);
					long address = scan;
					for (int y = 0; y < bitmap.Height; y++)
					{
						ptr = new IntPtr(scan + y * stride);
						address = ptr.ToInt64();
						for (int x = 0; x < bitmap.Width; x++)
						{
							FSA pixel = (FSA)Marshal.PtrToStructure(ptr, pixelType);
							GX(memoryStream, pixel, grayscale);
							address += pixelSize;
							ptr = new IntPtr(address);
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Expands one little-endian 16-bit 555 pixel into three bytes. The loop copies source bits
		/// 0 to 14 and skips three target bits before bits 0, 5 and 10, so each 5-bit field lands
		/// in the top five bits of its byte. 0x7FFF gives 248 in all three channels, and 0x001F
		/// gives 248, 0, 0 in O, U, J. Bit 15 is never read, and ptr is left on the second byte.
		/// </summary>
		private static FSA EX(ref IntPtr ptr)
		{
			byte low = Marshal.ReadByte(ptr);
			long address = ptr.ToInt64();
			address++;
			ptr = new IntPtr(address);
			byte high = Marshal.ReadByte(ptr);
			byte[] packed = new byte[2]
			{
				low,
				high
			};
			BitArray sourceBits = new BitArray(packed);
			BitArray targetBits = new BitArray(24);
			int target = 0;
			int source = 0;
			for (int last = sourceBits.Length - 1; source < last; source++)
			{
				if (source == 0 || source == 5 || source == 10)
				{
					target += 3;
				}
				targetBits[target] = sourceBits[source];
				target++;
			}
			byte[] channels = new byte[3];
			targetBits.CopyTo(channels, 0);
			FSA result = default(FSA);
			result.O = channels[0];
			result.U = channels[1];
			result.J = channels[2];
			return result;
		}

		/// <summary>
		/// Reads 32-bit pixels four bytes at a time as GSA, and GX skips the fourth byte. For
		/// 32bppPArgb, the stored premultiplied values are written as they are.
		/// </summary>
		private static byte[] WX(Bitmap bitmap, bool grayscale)
		{
			byte[] result = null;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (bitmap.PixelFormat == PixelFormat.Format32bppArgb || bitmap.PixelFormat == PixelFormat.Format32bppPArgb || bitmap.PixelFormat == PixelFormat.Format32bppRgb)
				{
					Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
					BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
					long scan = bitmapData.Scan0.ToInt64();
					IntPtr ptr = new IntPtr(scan);
					int pixelSize = Marshal.SizeOf(typeof(GSA));
					long address = scan;
					for (int y = 0; y < bitmap.Height; y++)
					{
						ptr = new IntPtr(scan + y * bitmapData.Stride);
						address = ptr.ToInt64();
						for (int x = 0; x < bitmap.Width; x++)
						{
							GSA pixel = (GSA)Marshal.PtrToStructure(ptr, typeof(GSA));
							GX(memoryStream, pixel, grayscale);
							address += pixelSize;
							ptr = new IntPtr(address);
						}
					}
					bitmap.UnlockBits(bitmapData);
					bitmapData = null;
					memoryStream.Position = 0L;
					result = memoryStream.ToArray();
				}
			}
			return result;
		}

		/// <summary>
		/// Turns a metafile into a bitmap through KX, then dispatches on the pixel format. The
		/// output is a flat byte stream of three bytes per pixel, six for 48-bit and 64-bit, or one
		/// and two in grayscale. Unlisted formats throw ArgumentException naming the format.
		/// </summary>
		public static byte[] PX(Image image, bool grayscale)
		{
			Bitmap bitmap = (!(image is Metafile)) ? (image as Bitmap) : KX(image as Metafile);
			switch (bitmap.PixelFormat)
			{
			case PixelFormat.Format8bppIndexed:
				return TX(bitmap, grayscale);
			case PixelFormat.Format4bppIndexed:
				return NX(bitmap, grayscale);
			case PixelFormat.Format1bppIndexed:
				return HX(bitmap, grayscale);
			case PixelFormat.Format32bppRgb:
			case PixelFormat.Format32bppPArgb:
			case PixelFormat.Format32bppArgb:
				return WX(bitmap, grayscale);
			case PixelFormat.Format24bppRgb:
				return VX(bitmap, grayscale);
			case PixelFormat.Format48bppRgb:
			case PixelFormat.Format64bppPArgb:
			case PixelFormat.Format64bppArgb:
				return OX(bitmap, grayscale);
			default:
				throw new ArgumentException(string.Format(QHA.U(17733), bitmap.PixelFormat.ToString()));
			}
		}

		public static Bitmap KX(Metafile metafile)
		{
			Bitmap result = null;
			if (metafile == null)
			{
				throw new Exception(QHA.U(17796));
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Saving as BMP rasterises the metafile. The returned bitmap is a copy, so it does
				// not depend on the stream disposed at the end of this block.
				metafile.Save(memoryStream, ImageFormat.Bmp);
				using (Image streamImage = Image.FromStream(memoryStream))
				{
					result = new Bitmap(streamImage);
				}
			}
			return result;
		}

		/// <summary>
		/// Rasterises the metafile at the resolution of QIA.QX.Graphics. A metafile 960 units wide
		/// at a horizontal resolution of 96, drawn at 144 dpi, becomes 1440 pixels wide. The bitmap
		/// is 32bppRgb, so it has no alpha channel.
		/// </summary>
		public static Bitmap MX(Metafile metafile)
		{
			int width = (int)((float)QIA.QX.Graphics.DpiX * (float)metafile.Width / metafile.HorizontalResolution);
			int height = (int)((float)QIA.QX.Graphics.DpiY * (float)metafile.Height / metafile.VerticalResolution);
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.DrawImage(metafile, 0, 0, width, height);
			}
			return bitmap;
		}

		/// <summary>
		/// Averages the three channels into the range 0 to 1: white gives 765 / 765 = 1, black 0,
		/// and pure red 255 / 765 = 0.333.
		/// </summary>
		public static float LX(Color color)
		{
			return (float)(color.R + color.G + color.B) / 765f;
		}

		/// <summary>
		/// Asks SA for the needed buffer size with a null buffer, allocates that much, and writes a
		/// RENVITEC header carrying its own size. It then calls SA again and reads the header back
		/// into an ESA. The unmanaged buffer is freed in the finally block.
		/// </summary>
		internal static ESA QG(IntPtr hdc)
		{
			IntPtr buffer = IntPtr.Zero;
			int structSize = 0;
			int bufferSize = 0;
			ESA glyphSet = null;
			try
			{
				// The unmanaged-code permission is asserted only around the native calls and
				// reverted after them.
				new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
				IntPtr zero = IntPtr.Zero;
				bufferSize = SA(hdc, zero);
				structSize = Marshal.SizeOf(typeof(RENVITEC));
				buffer = Marshal.AllocHGlobal(bufferSize);
				if (buffer != IntPtr.Zero)
				{
					glyphSet = new ESA();
					glyphSet.O = new RENVITEC(structSize);
					Marshal.StructureToPtr(glyphSet.O, buffer, false);
					SA(hdc, buffer);
					glyphSet.O = (RENVITEC)Marshal.PtrToStructure(buffer, typeof(RENVITEC));
				}
				CodeAccessPermission.RevertAssert();
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			return glyphSet;
		}

		/// <summary>
		/// Null gives None. A path gradient gets both the RadialGradient and Gradient flags, and
		/// any brush not matched, including SolidBrush, gives Solid.
		/// </summary>
		public static IxvoTran.Pdf.BrushTypeEnum AG(Brush brush)
		{
			IxvoTran.Pdf.BrushTypeEnum result = IxvoTran.Pdf.BrushTypeEnum.None;
			if (brush != null)
			{
				if (brush is LinearGradientBrush)
				{
					result = IxvoTran.Pdf.BrushTypeEnum.Gradient;
				}
				else if (brush is PathGradientBrush)
				{
					result = (IxvoTran.Pdf.BrushTypeEnum.RadialGradient | IxvoTran.Pdf.BrushTypeEnum.Gradient);
				}
				else if (brush is HatchBrush)
				{
					result = IxvoTran.Pdf.BrushTypeEnum.Pattern;
				}
				else if (brush is TextureBrush)
				{
					result = IxvoTran.Pdf.BrushTypeEnum.Texture;
				}
				else
				{
					result = IxvoTran.Pdf.BrushTypeEnum.Solid;
				}
			}
			return result;
		}

		/// <summary>
		/// Assembles the text for one hatch tile of the given size, in this order: a fixed prefix,
		/// a scale of 1 / QIA.PZ, an optional dash setting, and the colours from WZ (background as
		/// fill, foreground as stroke). These are followed by a box for the tile, the lines for the
		/// style and a fixed suffix. A null brush throws ArgumentException.
		/// </summary>
		public static string ZG(HatchBrush brush, float size)
		{
			if (brush == null)
			{
				throw new ArgumentException(QHA.U(16364));
			}
			string drawing = string.Format(QHA.U(17841), size);
			string scale = string.Format(QHA.U(17880), 1f / QIA.PZ);
			string dash = "";
			string colors = string.Format(QHA.U(17915), WZ(LZ(brush), false), WZ(brush.ForegroundColor, true));
			string box = string.Format(QHA.U(17936), size);
			switch (brush.HatchStyle)
			{
			case HatchStyle.Cross:
				drawing = string.Format(QHA.U(17975), size, size / 2f);
				break;
			case HatchStyle.DashedHorizontal:
				dash = QHA.U(18064);
				drawing = string.Format(QHA.U(18087), size, size / 2f);
				break;
			case HatchStyle.Horizontal:
			case HatchStyle.LightHorizontal:
			case HatchStyle.DarkHorizontal:
				drawing = string.Format(QHA.U(18087), size, size / 2f);
				break;
			case HatchStyle.HorizontalBrick:
				drawing = string.Format(QHA.U(18134), size, size / 2f, size - 3f, 3);
				break;
			case HatchStyle.DashedVertical:
				dash = QHA.U(18064);
				drawing = string.Format(QHA.U(18338), size, size / 2f);
				break;
			case HatchStyle.Vertical:
			case HatchStyle.LightVertical:
			case HatchStyle.DarkVertical:
				drawing = string.Format(QHA.U(18338), size, size / 2f);
				break;
			case HatchStyle.LightUpwardDiagonal:
			case HatchStyle.DarkUpwardDiagonal:
				drawing = string.Format(QHA.U(18385), size, size / 2f);
				break;
			case HatchStyle.DashedUpwardDiagonal:
				dash = QHA.U(18064);
				drawing = string.Format(QHA.U(18385), size, size / 2f);
				break;
			case HatchStyle.DashedDownwardDiagonal:
				dash = QHA.U(18064);
				drawing = string.Format(QHA.U(18428), size, size / 2f);
				break;
			case HatchStyle.LightDownwardDiagonal:
			case HatchStyle.DarkDownwardDiagonal:
				drawing = string.Format(QHA.U(18469), size, size / 2f);
				break;
			case HatchStyle.BackwardDiagonal:
				drawing = string.Format(QHA.U(18512), size, size / 2f);
				break;
			case HatchStyle.ForwardDiagonal:
				drawing = string.Format(QHA.U(18469), size, size / 2f);
				break;
			case HatchStyle.DottedGrid:
				drawing = string.Format(QHA.U(17975), size, size / 2f);
				dash = QHA.U(18555);
				break;
			case HatchStyle.DiagonalCross:
				drawing = string.Format(QHA.U(18578), size, size / 2f);
				break;
			case HatchStyle.Percent05:
				// Percent05 passes 0.4, 0.5, 0.6 and 0.5 of the tile size, so a size of 10 gives
				// 4, 5, 6 and 5.
				drawing = string.Format(QHA.U(18657), size * 0.4f, size / 2f, size * 0.6f, size / 2f);
				break;
			// Styles without their own case share the same drawing format as Cross and DottedGrid.
			default:
				drawing = string.Format(QHA.U(17975), size, size / 2f);
				break;
			}
			return QHA.U(16152) + scale + dash + colors + box + drawing + QHA.U(16357);
		}

		/// <summary>
		/// Returns a copy of the path points, so later edits to the path don't change the array. A
		/// null path or any exception gives null.
		/// </summary>
		public static PointF[] XG(GraphicsPath path)
		{
			PointF[] result = null;
			if (path == null)
			{
				return null;
			}
			try
			{
				result = (path.PathPoints.Clone() as PointF[]);
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns a flattened clone of the path, which the caller owns and disposes, or null for a
		/// null path or any failure.
		/// </summary>
		public static GraphicsPath GG(GraphicsPath path)
		{
			GraphicsPath graphicsPath = null;
			if (path == null)
			{
				return null;
			}
			try
			{
				graphicsPath = (path.Clone() as GraphicsPath);
				graphicsPath.Flatten();
			}
			catch (Exception)
			{
				graphicsPath = null;
			}
			return graphicsPath;
		}

		/// <summary>
		/// Maps a dash style to one of five strings; Solid, Custom and any other value share the
		/// solid string.
		/// </summary>
		public static string OG(DashStyle dashStyle)
		{
			string result = QHA.U(18708);
			switch (dashStyle)
			{
			case DashStyle.Dash:
				result = QHA.U(18727);
				break;
			case DashStyle.Dot:
				result = QHA.U(18746);
				break;
			case DashStyle.DashDot:
				result = QHA.U(18765);
				break;
			case DashStyle.DashDotDot:
				result = QHA.U(18792);
				break;
			case DashStyle.Solid:
			case DashStyle.Custom:
				result = QHA.U(18708);
				break;
			default:
				result = QHA.U(18708);
				break;
			}
			return result;
		}

		/// <summary>
		/// Both overloads return the points' bounding box. (3, 7) and (-1, 2) give left -1, top 2,
		/// right 3 and bottom 7. A single point gives a zero-size box at that point, and null or
		/// empty arrays give RectangleF.Empty.
		/// </summary>
		public static RectangleF FG(Point[] points)
		{
			RectangleF result = RectangleF.Empty;
			float minX = 0f;
			float minY = 0f;
			float maxX = 0f;
			float maxY = 0f;
			if (points == null)
			{
				return result;
			}
			if (points.Length == 0)
			{
				return result;
			}
			try
			{
				minX = (maxX = points[0].X);
				minY = (maxY = points[0].Y);
				foreach (Point point in points)
				{
					minX = ((float)point.X < minX) ? ((float)point.X) : minX;
					minY = ((float)point.Y < minY) ? ((float)point.Y) : minY;
					maxX = ((float)point.X > maxX) ? ((float)point.X) : maxX;
					maxY = ((float)point.Y > maxY) ? ((float)point.Y) : maxY;
				}
				result = RectangleF.FromLTRB(minX, minY, maxX, maxY);
			}
			catch (Exception)
			{
				result = RectangleF.Empty;
			}
			return result;
		}

		public static RectangleF FG(PointF[] points)
		{
			RectangleF result = RectangleF.Empty;
			float minX = 0f;
			float minY = 0f;
			float maxX = 0f;
			float maxY = 0f;
			if (points == null)
			{
				return result;
			}
			if (points.Length == 0)
			{
				return result;
			}
			try
			{
				minX = (maxX = points[0].X);
				minY = (maxY = points[0].Y);
				foreach (PointF point in points)
				{
					minX = ((point.X < minX) ? point.X : minX);
					minY = ((point.Y < minY) ? point.Y : minY);
					maxX = ((point.X > maxX) ? point.X : maxX);
					maxY = ((point.Y > maxY) ? point.Y : maxY);
				}
				result = RectangleF.FromLTRB(minX, minY, maxX, maxY);
			}
			catch (Exception)
			{
				result = RectangleF.Empty;
			}
			return result;
		}

		/// <summary>
		/// Keeps only the low byte of each UTF-16 code unit, one byte per char: 'A' gives 0x41, 'é'
		/// gives 0xE9, and U+0100 becomes 0x00.
		/// </summary>
		public static byte[] UG(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException(QHA.U(16141));
			}
			byte[] result = new byte[text.Length];
			int i = 0;
			for (int length = text.Length; i < length; i++)
			{
				result[i] = (byte)text[i];
			}
			return result;
		}

		/// <summary>
		/// Puts a backslash before each '(', ')' and '\', so a(b)\c becomes a\(b\)\\c. Null and
		/// empty input are returned as they are.
		/// </summary>
		public static string RG(string text)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (text == null)
			{
				return text;
			}
			if (text == string.Empty)
			{
				return text;
			}
			foreach (char c in text)
			{
				switch (c)
				{
				default:
					stringBuilder.Append(c);
					break;
				case '(':
				case ')':
				case '\\':
					stringBuilder.Append('\\').Append(c);
					break;
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Scales the top-left and bottom-right corners by the same factor, so scale 2 turns left
		/// 1, top 2, right 3, bottom 4 into 2, 4, 6, 8. The matrix is disposed in finally.
		/// </summary>
		public static RectangleF BG(float scale, RectangleF rectangle)
		{
			PointF[] corners = null;
			Matrix matrix = new Matrix();
			try
			{
				matrix.Scale(scale, scale);
				corners = new PointF[2]
				{
					new PointF(rectangle.Left, rectangle.Top),
					new PointF(rectangle.Right, rectangle.Bottom)
				};
				matrix.TransformPoints(corners);
			}
			finally
			{
				matrix?.Dispose();
			}
			return RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
		}

		/// <summary>
		/// Rescales a rectangle from one unit to another using the factor from TA.
		/// </summary>
		public static RectangleF BG(GraphicsUnit fromUnit, GraphicsUnit toUnit, RectangleF rectangle)
		{
			return BG(TA(fromUnit, toUnit), rectangle);
		}

		public static Image JG(Brush brush, GraphicsPath path, float scale)
		{
			return JG(brush, path, scale, 0f);
		}

		/// <summary>
		/// Renders a hatch brush into a new bitmap, or returns null for other brushes. With a tile
		/// size, the shape is a square of side tileSize / scale and the bitmap is tileSize pixels
		/// square. Otherwise the shape is a clone of path, and the bitmap matches its bounds times
		/// scale. At the end, every pure black pixel becomes transparent, whether painted or not.
		/// </summary>
		public static Image JG(Brush brush, GraphicsPath path, float scale, float tileSize)
		{
			Image result = null;
			RectangleF bounds = RectangleF.Empty;
			RectangleF scaledBounds = RectangleF.Empty;
			Region region = null;
			if (!(brush is HatchBrush))
			{
				return result;
			}
			GraphicsPath graphicsPath = null;
			if (tileSize != 0f)
			{
				scaledBounds = new RectangleF(0f, 0f, tileSize, tileSize);
				bounds = BG(1f / scale, scaledBounds);
				graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(bounds);
			}
			else
			{
				graphicsPath = (path.Clone() as GraphicsPath);
			}
			using (Matrix matrix = new Matrix())
			{
				bounds = graphicsPath.GetBounds();
				scaledBounds = BG(scale, bounds);
				region = new Region(graphicsPath);
				result = new Bitmap((tileSize == 0f) ? ((int)scaledBounds.Width) : ((int)tileSize), (tileSize == 0f) ? ((int)scaledBounds.Height) : ((int)tileSize));
				using (Graphics graphics = Graphics.FromImage(result))
				{
					matrix.Scale(scale, scale);
					// Translate is prepended to the earlier Scale, so points are first shifted by
					// the bounds' top-left and then scaled. This maps that corner to pixel (0, 0).
					matrix.Translate(0f - bounds.Left, 0f - bounds.Top);
					region.Transform(matrix);
					graphicsPath.Transform(matrix);
					graphics.FillPath(brush, graphicsPath);
				}
			}
			graphicsPath?.Dispose();
			(result as Bitmap).MakeTransparent(Color.Black);
			return result;
		}

		/// <summary>
		/// Builds a key string from the hatch foreground and background colours as ARGB integers
		/// and the style name in upper case. Null and non-hatch brushes give an empty string.
		/// </summary>
		public static string IG(Brush brush)
		{
			string text = "";
			HatchBrush hatchBrush = null;
			if (brush == null)
			{
				return text;
			}
			if (!(brush is HatchBrush))
			{
				return text;
			}
			hatchBrush = (brush as HatchBrush);
			return string.Format(QHA.U(18827), hatchBrush.ForegroundColor.ToArgb(), hatchBrush.BackgroundColor.ToArgb(), hatchBrush.HatchStyle.ToString().ToUpper());
		}

		/// <summary>
		/// Makes a new brush with the same settings as the given one. A linear gradient is rebuilt
		/// from its rectangle, wrap mode, a clone of its transform and its linear colours;
		/// interpolation colours are copied only when at most two exist. Any exception returns the
		/// original brush itself, so a null brush ends up returned as null.
		/// </summary>
		public static Brush SG(Brush brush)
		{
			Brush result = null;
			try
			{
				if (brush == null)
				{
					throw new NullReferenceException(QHA.U(18858));
				}
				if (brush is SolidBrush)
				{
					result = new SolidBrush((brush as SolidBrush).Color);
				}
				else if (brush is LinearGradientBrush)
				{
					result = new LinearGradientBrush((brush as LinearGradientBrush).Rectangle, Color.Black, Color.White, 0f);
					(result as LinearGradientBrush).WrapMode = (brush as LinearGradientBrush).WrapMode;
					(result as LinearGradientBrush).Transform = (brush as LinearGradientBrush).Transform.Clone();
					(result as LinearGradientBrush).LinearColors = (brush as LinearGradientBrush).LinearColors;
					if (HG(brush) && (brush as LinearGradientBrush).InterpolationColors.Colors.Length <= 2)
					{
						(result as LinearGradientBrush).InterpolationColors = (brush as LinearGradientBrush).InterpolationColors;
					}
				}
				else if (brush is HatchBrush)
				{
					result = new HatchBrush((brush as HatchBrush).HatchStyle, (brush as HatchBrush).ForegroundColor, (brush as HatchBrush).BackgroundColor);
				}
				else if (brush is PathGradientBrush)
				{
					result = (brush as PathGradientBrush).Clone() as Brush;
				}
				else
				{
					if (!(brush is TextureBrush))
					{
						throw new ArgumentException(QHA.U(18913));
					}
					result = new TextureBrush((brush as TextureBrush).Image, (brush as TextureBrush).WrapMode);
				}
			}
			catch (Exception)
			{
				result = brush;
			}
			return result;
		}

		/// <summary>
		/// True only for a linear gradient whose InterpolationColors can be read and is not null;
		/// any exception while reading counts as false.
		/// </summary>
		public static bool HG(Brush brush)
		{
			bool result = false;
			try
			{
				if (brush is LinearGradientBrush)
				{
					result = (((LinearGradientBrush)brush).InterpolationColors != null);
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns the angle in degrees, mapped into 0 to 360, that the brush transform gives the
		/// centre-to-right-edge direction, as KZ does but without snapping. Non-linear brushes and
		/// failures give 0.
		/// </summary>
		public static float YG(Brush brush)
		{
			float result = 0f;
			float radius = 0f;
			Matrix matrix = null;
			System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = null;
			RectangleF rectangle = RectangleF.Empty;
			PointF center = PointF.Empty;
			PointF edge = PointF.Empty;
			PointF[] vectors = null;
			if (!(brush is System.Drawing.Drawing2D.LinearGradientBrush))
			{
				return result;
			}
			try
			{
				linearGradientBrush = (brush as System.Drawing.Drawing2D.LinearGradientBrush);
				matrix = ((linearGradientBrush.Transform == null) ? null : linearGradientBrush.Transform.Clone());
				if (matrix != null)
				{
					rectangle = linearGradientBrush.Rectangle;
					center = new PointF(rectangle.X + rectangle.Width / 2f, rectangle.Y + rectangle.Height / 2f);
					edge = new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height / 2f);
					vectors = new PointF[2]
					{
						center,
						edge
					};
					matrix.TransformVectors(vectors);
					IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(vectors[0], vectors[1], ref result, ref radius);
					result = ((result < 0f) ? (360f - Math.Abs(result)) : result);
				}
			}
			catch (Exception)
			{
				result = 0f;
			}
			return result;
		}

		/// <summary>
		/// Approximates a region with one outline path in the graphics' coordinates. A region made
		/// of a single scan rectangle becomes that rectangle, and bounds under 1 in either size
		/// become the bounds rectangle. Otherwise it samples rows spaced by steps: the first pass
		/// takes the leftmost visible point of each row from top to bottom, the second the
		/// rightmost from bottom to top. The points are then joined into one closed polygon.
		/// </summary>
		public static GraphicsPath TG(Region region, Graphics graphics, float steps)
		{
			RectangleF[] regionScans = region.GetRegionScans(graphics.Transform);
			GraphicsPath graphicsPath;
			if (regionScans.Length == 1)
			{
				graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(regionScans[0]);
				return graphicsPath;
			}
			RectangleF bounds = region.GetBounds(graphics);
			GraphicsPath boundsPath;
			if (bounds.Width < 1f || bounds.Height < 1f)
			{
				boundsPath = new GraphicsPath();
				boundsPath.AddRectangle(bounds);
				return boundsPath;
			}
			PointF point = PointF.Empty;
			ArrayList points = new ArrayList();
			float offsetX = 0f;
			float offsetY = 0f;
			using (GraphicsPath outline = new GraphicsPath())
			{
				// With bounds 100 by 50 and steps 10, rows are 5 apart and each row is probed
				// every 10 units. Rows where no probe hits add no point.
				while (offsetY < bounds.Height)
				{
					while (offsetX < bounds.Width)
					{
						point = bounds.Location;
						point.X += offsetX;
						point.Y += offsetY;
						if (region.IsVisible(point))
						{
							points.Add(point);
							break;
						}
						offsetX += bounds.Width / steps;
					}
					offsetX = 0f;
					offsetY += bounds.Height / steps;
				}
				offsetX = bounds.Width;
				offsetY = bounds.Height;
				// Starts at the bottom-right corner. The loops stop before the offsets reach 0, so
				// this pass never probes the top row or the left column.
				while (offsetY > 0f)
				{
					while (offsetX > 0f)
					{
						point = bounds.Location;
						point.X += offsetX;
						point.Y += offsetY;
						if (region.IsVisible(point))
						{
							points.Add(point);
							break;
						}
						offsetX -= bounds.Width / steps;
					}
					offsetX = bounds.Width;
					offsetY -= bounds.Height / steps;
				}
				outline.StartFigure();
				outline.AddLines(points.ToArray(typeof(PointF)) as PointF[]);
				outline.CloseFigure();
				// The outline is built in region coordinates and then moved by graphics.Transform.
				// A clone is returned because the using block disposes the original.
				outline.Transform(graphics.Transform);
				return outline.Clone() as GraphicsPath;
			}
		}

		/// <summary>
		/// Returns QIA.AX unless QIA.ZX is set and QIA.XX is not. In that case it detects an
		/// encoding for the text and font with VG and also stores it in QIA.VZ.
		/// </summary>
		public static Encoding DG(string text, Font font)
		{
			if (!QIA.ZX)
			{
				return QIA.AX;
			}
			if (QIA.XX)
			{
				return QIA.AX;
			}
			QIA.VZ = VG(text, font);
			return QIA.VZ;
		}

		/// <summary>
		/// Starts from the first candidate from DetectOutgoingEncodings, replaces it with a
		/// candidate on the code page W assigns to the font's GdiCharSet if one exists, and falls
		/// back to ASCII when there are no candidates. Single-byte encodings and the listed
		/// multibyte code pages are accepted. Otherwise QIA.AX is returned if set, and if not, an
		/// ArgumentException naming the code page is thrown.
		/// </summary>
		public static Encoding VG(string text, Font font)
		{
			bool supported = false;
			Encoding encoding = null;
			Encoding[] candidates = null;
			candidates = IxvoTran.Pdf.MultilangTools.DetectOutgoingEncodings(text);
			encoding = ((candidates.Length == 0) ? null : candidates[0]);
			if (W.ContainsKey(font.GdiCharSet))
			{
				foreach (Encoding candidate in candidates)
				{
					if (candidate.CodePage == W[font.GdiCharSet])
					{
						encoding = candidate;
						break;
					}
				}
			}
			encoding = ((encoding != null) ? encoding : Encoding.ASCII);
			switch (encoding.CodePage)
			{
			case 932:
			case 10001:
			case 20932:
			case 50220:
			case 50221:
			case 50222:
			case 51932:
				supported = true;
				break;
			case 936:
			case 10008:
			case 20936:
			case 50227:
				supported = true;
				break;
			case 949:
			case 1361:
			case 10003:
			case 20833:
				supported = true;
				break;
			case 950:
			case 10002:
			case 20000:
			case 20002:
				supported = true;
				break;
			default:
				if (encoding.IsSingleByte)
				{
					supported = true;
				}
				break;
			}
			if (!supported)
			{
				if (QIA.AX != null)
				{
					encoding = QIA.AX;
					return encoding;
				}
				throw new ArgumentException(string.Format(QHA.U(8729), encoding.CodePage));
			}
			return encoding;
		}

		/// <summary>
		/// When QIA.XX is set, loads the font records from the file at QIA.GX into P and reindexes
		/// them, throwing FileNotFoundException if the file is missing. P is thread-static, so each
		/// thread that reads P must call this itself.
		/// </summary>
		public static void EG()
		{
			if (QIA.XX)
			{
				if (!File.Exists(QIA.GX))
				{
					throw new FileNotFoundException(QHA.U(18988));
				}
				P = KG();
				P.ReIndex();
			}
		}

		/// <summary>
		/// Measures every installed font family. Each family is created at 72000 / DpiX points,
		/// selected into the device context of QIA.QX.Graphics, and queried with GA and BA for its
		/// character range and widths. The previous font is restored, the handle deleted and the
		/// context released before the next family. A family that throws is skipped and leaves no
		/// record.
		/// </summary>
		public static IxvoTran.Pdf.FontRecords WG()
		{
			IxvoTran.Pdf.FontRecords fontRecords = new IxvoTran.Pdf.FontRecords();
			InstalledFontCollection installedFontCollection = new InstalledFontCollection();
			RSA metrics = default(RSA);
			foreach (FontFamily fontFamily in installedFontCollection.Families)
			{
				IntPtr hdc = IntPtr.Zero;
				IntPtr hFont = IntPtr.Zero;
				IntPtr previousFont = IntPtr.Zero;
				int[] widths = null;
				metrics = default(RSA);
				metrics.O = 212u;
				try
				{
					// At 96 dpi this size is 750 points, which is 1000 pixels.
					using (Font font = new Font(fontFamily.GetName(0), 72000f / QIA.QX.Graphics.DpiX, FontStyle.Regular, GraphicsUnit.Point))
					{
						hdc = QIA.QX.Graphics.GetHdc();
						hFont = font.ToHfont();
						previousFont = OA(hdc, hFont);
						if (GA(hdc, 212, ref metrics) != 0)
						{
							// Widths cover every code from first to last inclusive, so a range of
							// 32 to 255 gives 224 entries.
							widths = new int[metrics.U.GA - metrics.U.XA + 1];
							BA(hdc, metrics.U.XA, metrics.U.GA, widths);
						}
						OA(hdc, previousFont);
						FA(hFont);
						QIA.QX.ReleaseHdc(hdc);
					}
				}
				catch (Exception)
				{
					continue;
				}
				// When GA returns 0, widths stays null and the character range and metrics are
				// zero.
				fontRecords.AddItem(new IxvoTran.Pdf.FontRecord(fontFamily.GetName(0), metrics.U.XA, metrics.U.GA, widths, metrics.U.W, metrics.U.P));
			}
			return fontRecords;
		}

		/// <summary>
		/// Measures all fonts with WG and writes them to fileName as XML in the form KG reads back.
		/// </summary>
		public static void PG(string fileName)
		{
			IxvoTran.Pdf.FontRecords fontRecords = WG();
			using (TextWriter textWriter = new StreamWriter(fileName))
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(IxvoTran.Pdf.FontRecords));
				xmlSerializer.Serialize(textWriter, fontRecords);
				textWriter.Close();
			}
		}

		/// <summary>
		/// Deserialises font records from the file at QIA.GX.
		/// </summary>
		public static IxvoTran.Pdf.FontRecords KG()
		{
			IxvoTran.Pdf.FontRecords result = null;
			using (TextReader textReader = new StreamReader(QIA.GX))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// With DTD processing prohibited and no resolver set, a file containing a DTD is
				// rejected with an exception, and no external references are loaded.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(IxvoTran.Pdf.FontRecords));
					result = (IxvoTran.Pdf.FontRecords)xmlSerializer.Deserialize(xmlReader);
				}
				textReader.Close();
			}
			return result;
		}

		/// <summary>
		/// Reads into buffer in chunks of 100 bytes at a growing offset until Read returns 0, and
		/// returns the total. Every call, including the last one that returns 0, needs offset + 100
		/// within the buffer, so the buffer must be at least 100 bytes longer than the data.
		/// </summary>
		public static int MG(Stream stream, byte[] buffer)
		{
			int offset = 0;
			int result = 0;
			while (true)
			{
				int read = stream.Read(buffer, offset, 100);
				if (read == 0)
				{
					break;
				}
				offset += read;
				result += read;
			}
			return result;
		}

		/// <summary>
		/// Copies everything from the source's current position to its end in 32 KB blocks. Neither
		/// stream is flushed, rewound or closed.
		/// </summary>
		public static void CG(Stream source, Stream destination)
		{
			byte[] buffer = new byte[32768];
			int read;
			while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
			{
				destination.Write(buffer, 0, read);
			}
		}

		/// <summary>
		/// Skips the two-byte header written by QO and inflates the rest, so the data must start
		/// with those two bytes.
		/// </summary>
		public static byte[] LG(byte[] data)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (MemoryStream stream = new MemoryStream(data))
				{
					stream.ReadByte();
					stream.ReadByte();
					using (DeflateStream source = new DeflateStream(stream, CompressionMode.Decompress))
					{
						CG(source, memoryStream);
						return memoryStream.ToArray();
					}
				}
			}
		}

		/// <summary>
		/// Compresses data into a new array made of the two-byte header and the deflate output.
		/// </summary>
		public static byte[] QO(byte[] data)
		{
			MemoryStream memoryStream = new MemoryStream();
			try
			{
				// Writes a two-byte zlib header followed by raw deflate data with no checksum,
				// matching the two-byte header that LG skips.
				memoryStream.WriteByte(0x78);
				memoryStream.WriteByte(0x9C);
				using (DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress))
				{
					deflateStream.Write(data, 0, data.Length);
				}
				// Disposing the DeflateStream first writes its final block and closes the
				// MemoryStream. ToArray still works on a closed MemoryStream.
				return memoryStream.ToArray();
			}
			finally
			{
				memoryStream?.Dispose();
			}
		}

		public static byte[] AO(byte[] data)
		{
			return AO(data, true);
		}

		/// <summary>
		/// True compresses with QO and false decompresses with LG, so AO(AO(data), false) returns
		/// the original bytes.
		/// </summary>
		public static byte[] AO(byte[] data, bool compress)
		{
			if (compress)
			{
				return QO(data);
			}
			return LG(data);
		}
	}
}
