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
	}
}
