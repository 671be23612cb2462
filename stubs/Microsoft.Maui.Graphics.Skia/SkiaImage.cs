// Stand-in for Microsoft.Maui.Graphics.Skia (not served here): an IImage over an SKBitmap.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Microsoft.Maui.Graphics.Skia
{
	public class SkiaImage : IImage
	{
		private SKBitmap image;

		public SkiaImage(SKBitmap image)
		{
			this.image = image;
		}

		public SKBitmap PlatformRepresentation => image;

		public float Width => image == null ? 0 : image.Width;

		public float Height => image == null ? 0 : image.Height;

		public static IImage FromStream(Stream stream, ImageFormat format = ImageFormat.Png)
		{
			return new SkiaImage(SKBitmap.Decode(stream));
		}

		public IImage Downsize(float maxWidthOrHeight, bool disposeOriginal = false)
		{
			float factor = Math.Min(1, maxWidthOrHeight / Math.Max(Width, Height));
			return Resize(Width * factor, Height * factor, ResizeMode.Fit, disposeOriginal);
		}

		public IImage Downsize(float maxWidth, float maxHeight, bool disposeOriginal = false)
		{
			float factor = Math.Min(1, Math.Min(maxWidth / Width, maxHeight / Height));
			return Resize(Width * factor, Height * factor, ResizeMode.Fit, disposeOriginal);
		}

		public IImage Resize(float width, float height, ResizeMode resizeMode = ResizeMode.Fit, bool disposeOriginal = false)
		{
			var resized = image.Resize(new SKImageInfo((int)width, (int)height), new SKSamplingOptions(SKFilterMode.Linear));
			if (disposeOriginal)
				Dispose();
			return new SkiaImage(resized);
		}

		public void Save(Stream stream, ImageFormat format = ImageFormat.Png, float quality = 1)
		{
			var skFormat = format == ImageFormat.Jpeg ? SKEncodedImageFormat.Jpeg :
				format == ImageFormat.Gif ? SKEncodedImageFormat.Gif :
				format == ImageFormat.Bmp ? SKEncodedImageFormat.Bmp : SKEncodedImageFormat.Png;
			using (var data = image.Encode(skFormat, (int)(quality * 100)))
				data.SaveTo(stream);
		}

		public Task SaveAsync(Stream stream, ImageFormat format = ImageFormat.Png, float quality = 1)
		{
			Save(stream, format, quality);
			return Task.CompletedTask;
		}

		public IImage ToPlatformImage()
		{
			return this;
		}

		public void Draw(ICanvas canvas, RectF dirtyRect)
		{
			canvas.DrawImage(this, dirtyRect.X, dirtyRect.Y, dirtyRect.Width, dirtyRect.Height);
		}

		public void Dispose()
		{
			image?.Dispose();
			image = null;
		}
	}
}
