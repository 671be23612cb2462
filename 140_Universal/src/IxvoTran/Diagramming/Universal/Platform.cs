namespace IxvoTran.Diagramming.Universal
{
	public static class Platform
	{
		/// <summary>
		/// Initializes platform specific implementation facilites.
		/// </summary>
		public static void Init()
		{
			// The flag is set before the common platform init, so it reads true even if that call
			// throws.
			Initialized = true;
			IxvoTran.Common.Universal.Platform.Init();
			Xamarin.Forms.DependencyService.Register<IDiagramPlatformProvider, global::DiagramPlatformProvider>();
		}

		/// <summary>
		/// Gets value indicating whether the Init method was called.
		/// </summary>
		public static bool Initialized { get; private set; }
	}
}
