namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Where <see cref="KeyImageConverter"/> looks for a key image: in the application's resources,
	/// on disk, or first in the resources and then on disk.
	/// </summary>
	public enum ImageSourceLocation
	{
		Resource,
		File,
		Probe
	}
}
