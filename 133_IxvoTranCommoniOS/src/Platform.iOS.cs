/*
 * Registers the iOS graphics factory and platform provider with the Xamarin.Forms dependency
 * service, then marks the platform as initialized.
 */
using Xamarin.Forms;

namespace IxvoTran.Common.iOS
{
	public static class Platform
	{
		public static void Init()
		{
			DependencyService.Register<IxvoTran.Drawing.IGraphicsFactory, IOSGraphicsFactory>();
			DependencyService.Register<IPlatformProvider, IOSPlatformProvider>();
			Initialized = true;
		}

		public static bool Initialized { get; private set; }
	}
}
