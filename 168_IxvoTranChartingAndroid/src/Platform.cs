using IxvoTran.Common.Android;

namespace IxvoTran.Charting.Android
{
    /// <summary>
    /// Provides Android specific initialization of IxvoTran.Charting for
	/// Xamarin.Forms applications.
    /// </summary>
    public static class Platform
        {
			/// <summary>
			/// Initializes the IxvoTran.Charting for execution on the Android platform.
			/// </summary>
			/// <remarks>
			/// This method should be called at the startup of each Xamarin.Forms project using
			/// the IxvoTran.Charting components on the respective platform.
			/// Without this call, the components will not function correctly.
			/// </remarks>
			public static void Init()
			{
				// Set before the common init runs, so it stays true even if that call throws.
				Initialized = true;
				// Also initializes the shared Android drawing support the renderers rely on.
				IxvoTran.Common.Android.Platform.Init();
				Xamarin.Forms.DependencyService.Register<IChartPlatformProvider, AndroidChartPlatformProvider>();
			}

        /// <summary>
        /// Determines whether the IxvoTran.Charting has been initialized for execution on the
        /// Android platform.
        /// </summary>
        /// <value>
        /// True on Android if the <see cref="IxvoTran.Charting.Android.Platform.Init()"/> method
        /// has been called; otherwise false.
        /// </value>
        public static bool Initialized { get; private set; }

        }
}
