/*
 * Supplies one process-wide keyboard platform object, chosen by operating system the first time
 * CurrentPlatform is read and reused after that. The base class gives every operation a do-nothing
 * or default body, so callers can invoke any member on whichever subclass was created without
 * checking which one it is. State is shared through that single instance: label tables keyed by
 * culture, a default culture, the StateFlag booleans and the Culture value. Events are raised only
 * through the protected On methods, so only this class and its subclasses can fire them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Interop;

internal abstract class KeyboardPlatform
{
	/// <summary>
	/// Stays null until CurrentPlatform is first read; no shown code resets it afterwards.
	/// </summary>
	static private KeyboardPlatform current = null;

	internal bool StateFlagD;
	internal bool StateFlagE;
	internal bool StateFlagF;
	internal bool StateFlagG;
	internal bool StateFlagH;
	internal bool StateFlagI;
	internal bool StateFlagJ;
	internal bool StateFlagK;

	private System.Globalization.CultureInfo culture;

	static public KeyboardPlatform CurrentPlatform
	{
		get
		{
			// The operating system check runs only on the first read; every later read returns the
			// same instance.
			if(current == null)
			{
				if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					current = new WindowsKeyboardPlatform();
				}
				else
				{
					current = new GenericKeyboardPlatform();
				}
			}
			return current;
		}
	}

	public virtual event EventHandler CultureChanged;
	protected virtual void OnCultureChanged(object sender, EventArgs e)
	{
		// The null-conditional call makes raising with no subscribers a no-op.
		CultureChanged?.Invoke(sender, e);
	}

	public virtual System.Globalization.CultureInfo Culture
	{
		get { return culture; }
		// Setting Culture only stores the value and does not raise CultureChanged.
		set { culture = value; }
	}

	internal virtual bool IsAvailable()
	{ return true; }

	internal virtual void SaveWinLanguages(System.Globalization.CultureInfo ci)
	{ }

	internal virtual IntPtr GetWindowHandle()
	{ return IntPtr.Zero; }

	internal virtual void UpdateKeyLabel(long keyboard, string kbDesc)
	{ }

	internal virtual void UpdateKeyLabel(System.Globalization.CultureInfo keyboard)
	{ }

	internal virtual void UpdateKeyLabel(uint keyboard)
	{ }
	
	internal virtual void UpdateKeyLabel(string kbName)
	{ }

	internal virtual void SaveMacLocale(bool isShift, bool isOption, bool isCapsLock, bool isControl, byte dead)
	{ }

	internal virtual void ProcessKeyCode(byte state)
	{ }

	internal virtual void SaveXState(byte state)
	{ }

	internal virtual void SaveMacLocale(byte dead)
	{ }

	internal virtual void SaveMacLocale(string name)
	{ }

	internal virtual void SetCulture(System.Globalization.CultureInfo culture)
	{ }

	internal virtual void SendToVirtualKeyboard(bool isShift, bool isCaps, bool isAlt, bool isCtrl, byte key)
	{ }

	internal virtual void SendKeyPress(byte key)
	{ }

	internal virtual void SendKeyUp(byte key)
	{ }

	internal virtual void SendString(string text)
	{ }

	internal virtual void Clear()
	{ }

	public virtual void SendChar(char key)
	{ }

	public virtual void SendText(string key)
	{ }

	internal virtual void SaveMacLayoutHints()
	{ }

	internal virtual void Initialize()
	{ }

	/// <summary>
	/// Returns the default KeyInfo value unless a subclass overrides this.
	/// </summary>
	internal virtual KeyInfo GetKeyInfo(byte i)
	{ return default(KeyInfo); }

	internal virtual void SetStickyState(bool val)
	{ }

	internal virtual void AttachWindow(HwndSource source)
	{ }

	internal virtual bool IsKeyDown(byte i)
	{
		return false;
	}

	internal virtual void ClearState()
	{ }

	internal virtual void HandleWindowMessage(IntPtr handle)
	{ }

	internal virtual void ProcessHandle(IntPtr handle)
	{ }

	internal virtual string GetLayoutName()
	{
		return "";
	}

	internal virtual void Activate()
	{ }

	internal virtual void Deactivate()
	{ }

	internal virtual bool IsHwndAttached(HwndSource source)
	{
		return false;
	}

	internal virtual void SetHwndAttached(HwndSource source, bool cancel)
	{ }

	public virtual event EventHandler LayoutChanged;
	protected virtual void OnLayoutChanged(IntPtr handle)
	{
		// Handlers receive the window handle, boxed, as the sender, with empty event arguments.
		LayoutChanged?.Invoke(handle, EventArgs.Empty);
	}

	public virtual event EventHandler RequestUpdateKeys;
	protected virtual void OnRequestUpdateKeys()
	{
		// The sender passed to handlers is always null here.
		RequestUpdateKeys?.Invoke(null, EventArgs.Empty);
	}

	public Dictionary<System.Globalization.CultureInfo, IxvoTran.UI.Wpf.KeyLabels[]> KeyLabelsByCulture = new Dictionary<System.Globalization.CultureInfo, IxvoTran.UI.Wpf.KeyLabels[]>();
	/// <summary>
	/// The initializer runs when the instance is built, so it captures the calling thread's current
	/// culture at the first read of CurrentPlatform.
	/// </summary>
	public System.Globalization.CultureInfo DefaultCulture = System.Globalization.CultureInfo.CurrentCulture;

	protected KeyboardPlatform()
	{
	}
}
