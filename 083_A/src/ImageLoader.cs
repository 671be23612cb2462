using System;
using System.Windows.Media.Imaging;


static class ImageLoader
{
	public static Uri GetImageUri(string imageName)
	{
		// Builds a relative pack-style component path; for "a.png" the result is the BasePath
		// string followed by "/a.png".
		return new Uri(String.Format(@"{0}/{1}", BasePath, imageName), UriKind.Relative);
	}

	public static BitmapImage LoadFrozenImage(string imageName)
	{
		var uri = GetImageUri(imageName);
		var bi = new BitmapImage(uri);
		// Freezing makes the bitmap read-only so it can be shared across threads and the cache
		// below.
		bi.Freeze();
		return bi;
	}

	public static readonly string BasePath = @"/IxvoTran.Scheduling.Wpf;component/Images";
}
