using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace DorsaVel
{
    /// <summary>
    /// Window details that WPF doesn't offer, through user32 (Windows only).
    /// </summary>
    public static class WindowHelper
    {
        const int GWL_EXSTYLE = -20, WS_EX_DLGMODALFRAME = 0x0001;
        const int SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_FRAMECHANGED = 0x0020;

        [DllImport("user32.dll")] static extern int GetWindowLong(IntPtr hwnd, int index);
        [DllImport("user32.dll")] static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);
        [DllImport("user32.dll")] static extern bool SetWindowPos(IntPtr hwnd, IntPtr after, int x, int y, int width, int height, uint flags);

        /// <summary>
        /// Takes the icon off the window's title bar.
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            SetWindowLong(hwnd, GWL_EXSTYLE, GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }
    }
}
