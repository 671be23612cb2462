using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Win32 (gdi32, user32, uxtheme) functions, structures and constants used by the device
	/// context renderer, the off-screen buffer, the formula text box and the annotation tooltip.
	/// </summary>
	/// <remarks>
	/// These are Windows-only: on other platforms the calls throw DllNotFoundException or
	/// EntryPointNotFoundException, and the callers take the System.Drawing path (see
	/// <see cref="IsAvailable"/>).
	/// </remarks>
	internal static class Interop
	{
		/// <summary>
		/// Gets whether the Win32 API can be called (the process runs on Windows).
		/// </summary>
		internal static readonly bool IsAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT;

		#region Enumerations

		internal enum BackgroundMode
		{
			Transparent = 1,
			Opaque = 2
		}

		[Flags]
		internal enum TextAligns : uint
		{
			Left = 0,
			Top = 0,
			NoUpdateCP = 0,
			UpdateCP = 1,
			Right = 2,
			Center = 6,
			Bottom = 8,
			Baseline = 24
		}

		[Flags]
		internal enum PenStyle : uint
		{
			Solid = 0,
			Dash = 1,
			Dot = 2,
			DashDot = 3,
			DashDotDot = 4,
			Null = 5,
			InsideFrame = 6,
			UserStyle = 7,
			Alternate = 8,
			EndCapRound = 0,
			EndCapSquare = 0x100,
			EndCapFlat = 0x200,
			JoinRound = 0,
			JoinBevel = 0x1000,
			JoinMiter = 0x2000,
			Cosmetic = 0,
			Geometric = 0x10000
		}

		internal enum BrushStyle : uint
		{
			Solid = 0,
			Null = 1,
			Hatched = 2
		}

		internal enum StockObjects
		{
			WhiteBrush = 0,
			LightGrayBrush = 1,
			GrayBrush = 2,
			DarkGrayBrush = 3,
			BlackBrush = 4,
			NullBrush = 5,
			WhitePen = 6,
			BlackPen = 7,
			NullPen = 8
		}

		internal enum DeviceCap
		{
			LogicalPixelsX = 88,
			LogicalPixelsY = 90
		}

		[Flags]
		internal enum TextOutOptions : uint
		{
			None = 0,
			Opaque = 2,
			Clipped = 4
		}

		internal enum RasterOperations : uint
		{
			SRCCOPY = 0x00CC0020
		}

		#endregion

		#region Structures

		[StructLayout(LayoutKind.Sequential)]
		internal struct SIZE
		{
			public int cx;
			public int cy;

			public SIZE(int cx, int cy)
			{
				this.cx = cx;
				this.cy = cy;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct POINT
		{
			public int X;
			public int Y;

			public POINT(int x, int y)
			{
				X = x;
				Y = y;
			}

			public static implicit operator POINT(Point p)
			{
				return new POINT(p.X, p.Y);
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public RECT(int left, int top, int right, int bottom)
			{
				Left = left;
				Top = top;
				Right = right;
				Bottom = bottom;
			}

			public RECT(Rectangle r)
				: this(r.Left, r.Top, r.Right, r.Bottom)
			{
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct ABCFloat
		{
			public float abcfA;
			public float abcfB;
			public float abcfC;

			public ABCFloat(float a, float b, float c)
			{
				abcfA = a;
				abcfB = b;
				abcfC = c;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct LOGBRUSH
		{
			public BrushStyle lbStyle;
			public uint lbColor;
			public IntPtr lbHatch;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct BITMAP
		{
			public int bmType;
			public int bmWidth;
			public int bmHeight;
			public int bmWidthBytes;
			public ushort bmPlanes;
			public ushort bmBitsPixel;
			public IntPtr bmBits;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct CHARFORMAT2
		{
			public int cbSize;
			public uint dwMask;
			public uint dwEffects;
			public int yHeight;
			public int yOffset;
			public int crTextColor;
			public byte bCharSet;
			public byte bPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string szFaceName;
			public short wWeight;
			public short sSpacing;
			public int crBackColor;
			public int lcid;
			public int dwReserved;
			public short sStyle;
			public short wKerning;
			public byte bUnderlineType;
			public byte bAnimation;
			public byte bRevAuthor;
			public byte bReserved1;
		}

		/// <summary>
		/// A tool of a tooltip window; a class so that it is passed to SendMessage by reference.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal class TOOLINFO
		{
			public int cbSize;
			public int uFlags;
			public IntPtr hwnd;
			public IntPtr uId;
			public RECT rect;
			public IntPtr hinst;
			public string lpszText;
			public IntPtr lParam;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Converts a color to a Win32 COLORREF (0x00BBGGRR).
		/// </summary>
		internal static int ToRgb(Color color)
		{
			return color.R | (color.G << 8) | (color.B << 16);
		}

		/// <summary>
		/// Packs two 16-bit values into one, the low word first.
		/// </summary>
		internal static int MAKELONG(int low, int high)
		{
			return (high << 16) | (low & 0xFFFF);
		}

		internal static int SizeOf(BITMAP bitmap)
		{
			return Marshal.SizeOf(bitmap);
		}

		#endregion

		#region gdi32

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "GetObject")]
		internal static extern int GetObjectBitmap(IntPtr hObject, int size, ref BITMAP bitmap);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr GetStockObject(StockObjects obj);

		[DllImport("gdi32.dll")]
		internal static extern BackgroundMode SetBkMode(IntPtr hdc, BackgroundMode mode);

		[DllImport("gdi32.dll")]
		internal static extern uint SetBkColor(IntPtr hdc, int color);

		[DllImport("gdi32.dll")]
		internal static extern uint SetTextColor(IntPtr hdc, int color);

		[DllImport("gdi32.dll")]
		internal static extern TextAligns GetTextAlign(IntPtr hdc);

		[DllImport("gdi32.dll")]
		internal static extern TextAligns SetTextAlign(IntPtr hdc, TextAligns align);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetTextExtentPoint32W")]
		internal static extern bool GetTextExtentPoint32(IntPtr hdc, string text, int length, out SIZE size);

		[DllImport("gdi32.dll", EntryPoint = "GetCharABCWidthsFloatW")]
		internal static extern bool GetCharABCWidthsFloat(IntPtr hdc, uint firstChar, uint lastChar, [Out] ABCFloat[] widths);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "ExtTextOutW")]
		internal static extern bool ExtTextOut(IntPtr hdc, int x, int y, TextOutOptions options, ref RECT clip,
			string text, int length, int[] dx);

		[DllImport("gdi32.dll")]
		internal static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr oldPoint);

		[DllImport("gdi32.dll")]
		internal static extern bool LineTo(IntPtr hdc, int x, int y);

		[DllImport("gdi32.dll")]
		internal static extern bool Rectangle(IntPtr hdc, int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		internal static extern bool Polygon(IntPtr hdc, POINT[] points, int count);

		[DllImport("gdi32.dll")]
		internal static extern int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		internal static extern int ExcludeClipRect(IntPtr hdc, int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		internal static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

		[DllImport("gdi32.dll")]
		internal static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);

		[DllImport("gdi32.dll")]
		internal static extern int GetClipBox(IntPtr hdc, out RECT rect);

		[DllImport("gdi32.dll")]
		internal static extern int GetDeviceCaps(IntPtr hdc, DeviceCap index);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreatePen(PenStyle style, int width, uint color);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr ExtCreatePen(PenStyle style, int width, ref LOGBRUSH brush, int styleCount, uint[] styles);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateSolidBrush(uint color);

		[DllImport("gdi32.dll")]
		internal static extern bool BitBlt(IntPtr hdc, int x, int y, int width, int height,
			IntPtr hdcSource, int sourceX, int sourceY, RasterOperations rop);

		[DllImport("gdi32.dll")]
		internal static extern bool StretchBlt(IntPtr hdc, int x, int y, int width, int height,
			IntPtr hdcSource, int sourceX, int sourceY, int sourceWidth, int sourceHeight, RasterOperations rop);

		#endregion

		#region user32, uxtheme

		[DllImport("user32.dll")]
		internal static extern bool GetClientRect(IntPtr hwnd, ref RECT rect);

		[DllImport("user32.dll")]
		internal static extern bool ClientToScreen(IntPtr hwnd, ref POINT point);

		/// <summary>
		/// Converts the top-left corner of the rectangle (its first POINT) to screen coordinates.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool ClientToScreen(IntPtr hwnd, ref RECT rect);

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		internal static extern int SetWindowTheme(IntPtr hwnd, string subAppName, string subIdList);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SendMessage(IntPtr hwnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SendMessage(IntPtr hwnd, int msg, int wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SendMessage(IntPtr hwnd, int msg, int wParam, ref CHARFORMAT2 lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int SendMessage(IntPtr hwnd, int msg, int wParam, [In, Out] TOOLINFO lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessage")]
		private static extern int SendMessageRect(IntPtr hwnd, int msg, int wParam, ref RECT lParam);

		/// <summary>
		/// Sends a message whose lParam points to a rectangle.
		/// </summary>
		internal static int SendMessage(IntPtr hwnd, int msg, int wParam, RECT lParam)
		{
			return SendMessageRect(hwnd, msg, wParam, ref lParam);
		}

		#endregion
	}
}
