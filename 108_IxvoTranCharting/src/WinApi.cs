using System;
using System.Drawing;
using System.Runtime.InteropServices;


namespace IxvoTran.Charting
{
	/// <summary>
	/// Contains public static methods and constants that wrap native Windows API functions.
	/// </summary>
	internal class WinApi
	{
		/// <summary>
		/// CharSet.Auto resolves to the wide-character entry point on NT-based Windows, so cbString
		/// counts UTF-16 characters, not bytes.
		/// </summary>
		[DllImport("Gdi32.dll",
			CharSet = CharSet.Auto)]
		public static extern bool GetTextExtentPoint32(
			IntPtr hdc,         // handle to DC
			string lpString,    // Unicode (ANSI) string
			int cbString,       // string length
			ref Size lpSize     // string size
		);

		[DllImport("Gdi32.dll",
			CharSet = CharSet.Auto)]
		public static extern IntPtr SelectObject(
			IntPtr hdc,         // Device context handle
			IntPtr hObject      // Object handle
		);

		[DllImport("Gdi32.dll",
			CharSet = CharSet.Auto)]
		public static extern IntPtr DeleteObject(
			IntPtr hObject      // Object handle
		);

		[DllImport("Kernel32.dll",
			CharSet = CharSet.Auto)]
		public static extern IntPtr GetLastError();

		/// <summary>
		/// partWidths must be null or hold at least cbString elements, because the native call
		/// writes one cumulative width per character it fits.
		/// </summary>
		[DllImport("Gdi32.dll",
			EntryPoint = "GetTextExtentExPoint",
			CharSet = CharSet.Auto)]
		public static extern IntPtr GetTextExtentExPointI(
			IntPtr hdc,         // Device context handle.
			string lpString,    // Unicode (ANSI) string.
			int cbString,       // String length.
			int maxWidth,       // Maximum width to format the string.
			ref int maxCharsCount, // Max string size can fit into the width.
			int[] partWidths,   // Array of actual chars partial widths.
			ref Size lpSize     // LPSIZE to receive the returned dimensions.
		);

		/// <summary>
		/// The returned DC must be released with ReleaseDC. It is not declared here.
		/// </summary>
		[DllImport("User32.dll",
			CharSet = CharSet.Auto)]
		public static extern IntPtr GetDC(
			IntPtr hWnd
		);
	}
}
