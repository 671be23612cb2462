using Xamarin.Forms;

namespace IxvoTran.Common.Android
{
	/// <summary>
	/// Installs the Android graphics and platform services that IxvoTran.Common resolves through
	/// DependencyService.
	/// </summary>
	public static class Platform
	{
		public static void Init()
		{
			DependencyService.Register<IxvoTran.Drawing.IGraphicsFactory, AndroidGraphicsFactory>();
			DependencyService.Register<IPlatformProvider, AndroidPlatformProvider>();
			Initialized = true;
		}

		public static bool Initialized { get; private set; }
	}
}
