using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Wpf.Export
{
	/// <summary>
	/// This class is used to provide the Dpi information for the hdc.
	/// </summary>
	internal class DeviceContext
	{
		/// <summary>
		/// This api using to get the device caps information.
		/// </summary>
		/// <param name="hdc">the handler of the 'Device Context'</param>
		/// <param name="nIndex">The capabiliy you want to get</param>
		/// <returns>int</returns>
		[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
		/// <summary>
		/// This api using to get the active window of the application and returns its pointer.
		/// </summary>
		/// <returns>IntPtr</returns>
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern IntPtr GetActiveWindow();
		/// <summary>
		/// This api using to get the Graphic device context.
		/// </summary>
		/// <param name="hWnd">the handle to the window whose DC is to be retrieved</param>
		/// <returns>IntPtr</returns>
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern IntPtr GetDC(IntPtr hWnd);
		/// <summary>
		/// This api using to release/delete the device context from the memory .
		/// </summary>
		/// <param name="hWnd">the handle to the window</param>
		/// <param name="hDC">the handle to Dc</param>
		/// <returns>int</returns>
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
	}
}
