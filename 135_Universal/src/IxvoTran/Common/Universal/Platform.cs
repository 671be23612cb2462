using Xamarin.Forms;

namespace IxvoTran.Common.Universal
{
	/// <summary>
	/// Installs the UWP graphics and platform services that IxvoTran.Common resolves through
	/// DependencyService.
	/// </summary>
	public static class Platform
	{
		public static void Init()
		{
			DependencyService.Register<IxvoTran.Drawing.IGraphicsFactory, UniversalGraphicsFactory>();
			DependencyService.Register<IPlatformProvider, UniversalPlatformProvider>();
			Initialized = true;
		}

		public static bool Initialized { get; private set; }
	}
}
