// Stand-in for Xamarin.Forms.Platform.Android's image source handlers: a file image is read
// from disk, a stream image from its stream, a URI image only from a file: URI (no network
// here), each through the Mono.Android stand-in's BitmapFactory.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android
{
	public interface IImageSourceHandler : IRegisterable
	{
		Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default);
	}

	public sealed class FileImageSourceHandler : IImageSourceHandler
	{
		public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default) =>
			Task.FromResult(imagesource is FileImageSource file ? BitmapFactory.DecodeFile(file.File) : null);
	}

	public sealed class StreamImagesourceHandler : IImageSourceHandler
	{
		public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default)
		{
			if (!(imagesource is StreamImageSource source) || source.Stream == null)
				return null;
			using (var stream = await source.Stream(cancelationToken).ConfigureAwait(false))
				return stream == null ? null : BitmapFactory.DecodeStream(stream);
		}
	}

	public sealed class ImageLoaderSourceHandler : IImageSourceHandler
	{
		public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default) =>
			Task.FromResult(imagesource is UriImageSource uri && uri.Uri != null && uri.Uri.IsFile ? BitmapFactory.DecodeFile(uri.Uri.LocalPath) : null);
	}

	static class ImageSourceHandlers
	{
		public static Task<Bitmap> LoadAsync(ImageSource source, Context context)
		{
			IImageSourceHandler handler = source is FileImageSource ? new FileImageSourceHandler()
				: source is StreamImageSource ? new StreamImagesourceHandler()
				: source is UriImageSource ? (IImageSourceHandler)new ImageLoaderSourceHandler() : null;
			return handler == null ? Task.FromResult<Bitmap>(null) : handler.LoadImageAsync(source, context);
		}
	}
}
