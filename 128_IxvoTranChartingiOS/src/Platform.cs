/*
 * Init marks charting initialized, initializes the common iOS platform, then registers
 * IOSChartPlatformProvider as the IChartPlatformProvider.
 */
using IxvoTran.Charting.Controls;
using IxvoTran.Common;
using IxvoTran.Common.iOS;
using Xamarin.Forms;

namespace IxvoTran.Charting.iOS
{
	public static class Platform
	{
		public static void Init()
		{
			Initialized = true;
			IxvoTran.Common.iOS.Platform.Init();
			DependencyService.Register<IChartPlatformProvider, IOSChartPlatformProvider>();
		}

		public static bool Initialized { get; private set; }
	}
}
