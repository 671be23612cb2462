/*
 * Memoizes assembly images by URI under a lock, so each path is loaded once.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Resources;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Caches loaded image files
	/// </summary>
	internal static class ImageCache
	{
		static Dictionary<string, BitmapImage> cache;

		static ImageCache()
		{
			cache = new Dictionary<string, BitmapImage>();
		}

		public static BitmapImage Get(string uri)
		{
			BitmapImage image;

			lock (typeof(ImageCache))
			{
				if (cache.TryGetValue(uri, out image))
					return image;

				image = Global.LoadAssemblyImage(uri);
				// A missing resource yields null, which is stored too, so later calls return null
				// without retrying.
				cache.Add(uri, image);

				return image;
			}
		}
	}
}
