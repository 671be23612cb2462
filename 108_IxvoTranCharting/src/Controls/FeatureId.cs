namespace IxvoTran.Charting.Controls
{
	/// <summary>
	/// The products whose licence keys the Xamarin.Forms <see cref="Dashboard"/> accepts
	/// (LicenseManager.CheckLicense names products by string).
	/// </summary>
	internal static class FeatureId
	{
		public const string FullToolkit = "FullToolkit";
		public const string FullVersion = "FullVersion";
	}
}
