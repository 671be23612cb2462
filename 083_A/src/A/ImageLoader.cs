/*
 * Builds pack URIs by appending a name to a fixed resource folder path, and loads frozen bitmaps
 * from them. Frozen images can be shared across threads.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace A
{
	internal static class ImageLoader
	{
        public static readonly string BasePath = "pack://application:,,,/IxvoTran.Scheduling.Wpf;Component/Images/";
		public static Uri GetImageUri(string name)
		{
			return new Uri(string.Format("{0}{1}", ImageLoader.BasePath, name));
		}

		public static BitmapImage LoadFrozenImage(string name)
		{
			BitmapImage bitmapImage = new BitmapImage(ImageLoader.GetImageUri(name));
			bitmapImage.Freeze();
			return bitmapImage;
		}
	}
}
