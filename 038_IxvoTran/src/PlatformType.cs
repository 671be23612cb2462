namespace IxvoTran
{
	/// <summary>
	/// Identifies the platform the suite is running on.
	/// </summary>
	public enum PlatformType
	{
		Android,
		IOS,
		WindowsMobile,
		UWP,
		// Xamarin.Forms on WPF (099's RadialMenu adds its items as views there).
		WPF,
	}
}
