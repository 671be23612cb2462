/*
 * Declares the Desktop Window Manager call that extends a window's frame into its client area,
 * with the margins it takes.
 */
using System;
using System.Runtime.InteropServices;

internal class NativeMethods
{
    /// <summary>
    /// Field order must match the native MARGINS layout of left, right, top and bottom widths.
    /// </summary>
    public struct Margins
    {
        public int LeftMargin;
        public int RightMargin;
        public int TopMargin;
        public int BottomMargin;
    }

    /// <summary>
    /// Returns an HRESULT, where zero means success.
    /// </summary>
    [DllImport("DwmApi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")]
    public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref Margins pMarInset);
}
