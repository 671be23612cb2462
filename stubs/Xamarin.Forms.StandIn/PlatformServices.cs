// Stand-in for the Xamarin.Forms platform services that Forms.Init installs on a device (Android,
// iOS, UWP), which are not here: timers, main-thread dispatch, named font sizes, assemblies and
// hashes, done on plain .NET. Native views are not measured (no native controls exist).
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.StandIn
{
	public class PlatformServices : IPlatformServices
	{
		public bool IsInvokeRequired => false;

		public string RuntimePlatform => Device.Android;

		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		// There is no UI thread loop: the action runs at once on the calling thread.
		public void BeginInvokeOnMainThread(Action action) => action();

		public Ticker CreateTicker() => new TimerTicker();

		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
			{
				var sb = new StringBuilder();
				foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
					sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small:
				case NamedSize.Caption: return 12;
				case NamedSize.Medium:
				case NamedSize.Body: return 17;
				case NamedSize.Large:
				case NamedSize.Title: return 22;
				case NamedSize.Subtitle: return 20;
				default: return 14;
			}
		}

		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
			new SizeRequest(Size.Zero);

		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
			new HttpClient().GetStreamAsync(uri);

		public IIsolatedStorageFile GetUserStoreForApplication() =>
			throw new NotSupportedException("No application store on the stand-in platform.");

		public void OpenUriAction(Uri uri) { }

		public void QuitApplication() { }

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
		}

		sealed class TimerTicker : Ticker
		{
			Timer timer;

			protected override void EnableTimer() =>
				timer = new Timer(_ => SendSignals(), null, 16, 16);

			protected override void DisableTimer()
			{
				timer?.Dispose();
				timer = null;
			}
		}
	}

	/// <summary>
	/// The system styles a platform hands to Application: none here.
	/// </summary>
	public class SystemResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}
}
