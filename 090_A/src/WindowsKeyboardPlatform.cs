using System;
using System.Runtime.InteropServices;

/// <summary>
/// The platform on Windows: input goes to the focused WPF element as on any system, and the
/// active keyboard layout is the thread's Windows input locale (user32, Windows only).
/// </summary>
internal class WindowsKeyboardPlatform : GenericKeyboardPlatform
{
	[DllImport("user32.dll")]
	static extern IntPtr GetKeyboardLayout(uint threadId);

	internal override IntPtr GetWindowHandle()
	{
		return GetKeyboardLayout(0);
	}

	internal override bool IsAvailable()
	{
		return true;
	}
}
