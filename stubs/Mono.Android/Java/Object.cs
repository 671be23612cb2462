// Stand-in for Java.Lang.Object and Android.Runtime (Xamarin.Android's bridge to Java objects):
// here every "Java" object is a plain .NET object, and JavaCast (of both) is a cast.
using System;

namespace Java.Lang
{
	public class Object : Android.Runtime.IJavaObject, IDisposable
	{
		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			Dispose(true);
			IsDisposed = true;
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

namespace Android.Runtime
{
	public interface IJavaObject
	{
	}

	public static class Extensions
	{
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
		{
			return (TResult)instance;
		}
	}
}

namespace Java.Interop
{
	public static class JavaObjectExtensions
	{
		public static TResult JavaCast<TResult>(this Android.Runtime.IJavaObject instance) where TResult : class, Android.Runtime.IJavaObject
		{
			return (TResult)instance;
		}
	}
}

namespace Android.OS
{
	/// <summary>A token naming a window.</summary>
	public interface IBinder : Android.Runtime.IJavaObject
	{
	}

	/// <summary>The platform version: the API level this stand-in stands for.</summary>
	public static class Build
	{
		public static class VERSION
		{
			public static int SdkInt => 29;
		}
	}
}
