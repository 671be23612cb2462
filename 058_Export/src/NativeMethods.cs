/*
 * Declares Win32 P/Invoke calls to get a window's device context, query its capabilities and
 * release it. GetDC has to be paired with ReleaseDC. SetLastError lets callers read
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

internal class NativeMethods
{
	[DllImport("gdi32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
	internal static extern int GetDeviceCaps(IntPtr hDC, int index);
	[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
	internal static extern IntPtr GetActiveWindow();

	[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
	internal static extern IntPtr GetDC(IntPtr hWnd);

	[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
	internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
}
