// Stand-in for Android.Content.Context, Android.Content.Res.Resources and Android.App.Application:
// a context gives the window service (a display of 160 dpi, density 1, unless set) and resources
// read from the folder Resources/drawable beside the program (a drawable's id is its place in
// that folder, from 1).
using System;
using System.IO;
using System.Linq;
using Android.Util;
using Android.Views;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string WindowService = "window";
		public const string InputMethodService = "input_method";

		public Context()
		{
			Resources = new Res.Resources(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"));
		}

		public string PackageName { get; set; } = "app";

		public Res.Resources Resources { get; }

		/// <summary>The display's metrics that the window service reports.</summary>
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { DensityDpi = DisplayMetricsDensity.Medium, Density = 1 };

		public Java.Lang.Object GetSystemService(string name)
		{
			if (name == InputMethodService)
				return inputMethodManager;
			return name == WindowService ? new WindowManager(new Display(DisplayMetrics)) : null;
		}

		readonly Android.Views.InputMethods.InputMethodManager inputMethodManager = new Android.Views.InputMethods.InputMethodManager();

		sealed class WindowManager : Java.Lang.Object, IWindowManager
		{
			public WindowManager(Display display)
			{
				DefaultDisplay = display;
			}

			public Display DefaultDisplay { get; }
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		readonly string folder;

		public Resources(string folder)
		{
			this.folder = folder;
		}

		string[] Files(string type)
		{
			var dir = System.IO.Path.Combine(folder, type);
			return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
		}

		/// <summary>The id of a resource by name (without extension), or 0.</summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			var files = Files(defType);
			int index = Array.FindIndex(files, f => System.IO.Path.GetFileNameWithoutExtension(f) == name);
			return index < 0 || defType != "drawable" ? 0 : 0x10000 + index + 1;
		}

		public Stream OpenRawResource(int id)
		{
			var files = Files("drawable");
			int index = (id & 0xFFFF) - 1;
			return id >> 16 == 1 && index >= 0 && index < files.Length ? File.OpenRead(files[index]) : null;
		}
	}
}

namespace Android.App
{
	public static class Application
	{
		/// <summary>The application's context; null until the host sets it.</summary>
		public static Android.Content.Context Context { get; set; }
	}
}
