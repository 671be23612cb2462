/*
 * Returns one frozen bitmap per image name. It loads an image through ImageLoader on its first
 * request, then serves the stored instance, and a lock on the type serializes access.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

static class ImageCache
{
	static Dictionary<string, BitmapImage> images;

	static ImageCache()
	{
		images = new Dictionary<string, BitmapImage>();
	}

	public static BitmapImage GetCachedImage(string imageName)
	{
		lock (typeof(ImageCache))
		{
			BitmapImage tag = null;
			if (images.TryGetValue(imageName, out tag))
				return tag;

			tag = ImageLoader.LoadFrozenImage(imageName);
			images.Add(imageName, tag);
			return tag;
		}
	}
}
