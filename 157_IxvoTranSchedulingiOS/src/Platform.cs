using IxvoTran.Common.iOS;

namespace IxvoTran.Scheduling.iOS
{
    /// <summary>
    /// Initializes the Platform API
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Initializes the Platform API
        /// </summary>
        public static void Init()
        {
            // The flag is set before the common Init call, so Initialized is already true while
            // that call runs.
            Initialized = true;

            // Make sure this assembly is actually loaded in the app
            // That will ensure that global renderer registrations from this assembly
            // get picked up by Forms
            IxvoTran.Common.iOS.Platform.Init();
            Xamarin.Forms.DependencyService.Register<ICalendarPlatformProvider, IOSCalendarPlatformProvider>();
        }

        /// <summary>
        /// Returns whether the Platform Init method was already called
        /// </summary>
        public static bool Initialized { get; private set; }
    }
}
