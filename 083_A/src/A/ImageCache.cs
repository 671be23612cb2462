/*
 * Returns frozen images by name, loading each through ImageLoader on the first request. A lock on
 * the type object serialises lookups, so each name is loaded at most once.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace A
{
	internal static class ImageCache
	{
		private static Dictionary<string, BitmapImage> cache;

		static ImageCache()
		{
			ImageCache.cache = new Dictionary<string, BitmapImage>();
		}

		public static BitmapImage GetCachedImage(string name)
		{
			lock (typeof(ImageCache))
			{
				BitmapImage bitmapImage = null;
				if (ImageCache.cache.TryGetValue(name, out bitmapImage))
				{
					return bitmapImage;
				}
				bitmapImage = ImageLoader.LoadFrozenImage(name);
				ImageCache.cache.Add(name, bitmapImage);
				return bitmapImage;
			}
		}
	}
}
