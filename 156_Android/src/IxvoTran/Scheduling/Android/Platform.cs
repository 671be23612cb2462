/*
 * Marks the scheduling layer as initialized, runs the common Android setup, then registers
 * AndroidCalendarPlatformProvider so DependencyService lookups of ICalendarPlatformProvider
 * resolve to it.
 */
using IxvoTran.Common.Android;

namespace IxvoTran.Scheduling.Android
{
	public static class Platform
	{
		public static bool Initialized { get; private set; }
		public static void Init()
		{
			Initialized = true;
			IxvoTran.Common.Android.Platform.Init();
			Xamarin.Forms.DependencyService.Register<ICalendarPlatformProvider, AndroidCalendarPlatformProvider>();
		}
    }
}
