using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace A
{
	internal static class ImageLoader
	{
        public static readonly string I = "pack://application:,,,/IxvoTran.Scheduling.Wpf;Component/Images/";
		/// <summary>
		/// Builds a pack URI for an image embedded in this assembly's Images folder.
		/// </summary>
		public static Uri J(string name)
		{
			return new Uri(string.Format("{0}{1}", ImageLoader.I, name));
		}

		public static BitmapImage V(string name)
		{
			BitmapImage bitmapImage = new BitmapImage(ImageLoader.J(name));
			// Freezing makes the image read-only, so other threads can use it.
			bitmapImage.Freeze();
			return bitmapImage;
		}
	}
}
