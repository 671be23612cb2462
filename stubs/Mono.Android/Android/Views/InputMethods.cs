// Stand-in for Android.Views.InputMethods.InputMethodManager (the context's input method service)
// and Android.OS.IBinder: the manager keeps whether the soft keyboard is shown, and for which
// window.
namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public enum ShowFlags { Implicit = 1, Forced = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>The window the soft keyboard is shown for, or null while it is hidden.</summary>
		public Android.OS.IBinder ShownFor { get; private set; }

		public bool IsAcceptingText => ShownFor != null;

		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
		{
			if (windowToken == null || ShownFor != windowToken)
				return false;
			ShownFor = null;
			return true;
		}

		public void ShowSoftInputFromInputMethod(Android.OS.IBinder token, ShowFlags flags)
		{
			ShownFor = token;
		}
	}
}

namespace Android.OS
{
	public interface IBinder : Android.Runtime.IJavaObject
	{
	}

	public class Binder : Java.Lang.Object, IBinder
	{
	}
}
