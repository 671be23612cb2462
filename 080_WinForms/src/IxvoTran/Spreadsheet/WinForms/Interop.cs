using System;
using System.Runtime.InteropServices;

namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// The user32 call the dialogs make: SendMessage with a text parameter (EM_SETCUEBANNER sets
	/// the grey hint of a text box). Windows-only; elsewhere the call does nothing.
	/// </summary>
	internal static class Interop
	{
		static readonly bool IsAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT;

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SendMessageW")]
		static extern IntPtr SendMessageW(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam)
		{
			if (!IsAvailable)
				return IntPtr.Zero;
			return SendMessageW(hWnd, msg, (IntPtr)wParam, lParam);
		}
	}
}
