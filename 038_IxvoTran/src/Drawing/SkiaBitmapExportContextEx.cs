using System;
using System.IO;

using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;

namespace IxvoTran.Drawing
{
    /// <summary>
    /// Provides a way to export images of given size and 
    /// given display scale. The provided ICanvas object will be automatically scaled by the given factor.
    /// </summary>
    public class SkiaBitmapExportContextEx : BitmapExportContext
    {
        /// <summary>
        /// This flag decides whether Dispose also releases the decoded bitmap, so a caller can keep
        /// it afterwards.
        /// </summary>
        readonly bool disposeBitmap;
        private SKBitmap bitmap;
        private SKImage image;
        private SKSurface surface;
        private SKCanvas skCanvas;
        private ScalingCanvas canvas;

        /// <summary>
        ///  Initializes a new instance of the <see cref="SkiaBitmapExportContextEx"/> class
        /// with the specified dimensions, resolution, and scale factor.
        /// </summary>
        /// <param name="transparent">
        /// -  <i>True</i> to have an transparent canvas, which allows exporting to .png with transparent background.
        /// - <i>False</i> for an opaque canvas, .jpeg export is not possible with transparent background.
        /// </param>
        public SkiaBitmapExportContextEx (int width, int height, float displayScale,
            int dpi = 72, bool disposeBitmap = true, bool transparent = true) : base(width, height, dpi)
        {
            if (transparent)
            {
                // Premultiplied RGBA keeps an alpha channel, which a transparent PNG needs.
                var transparentImageInfo = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
                surface = SKSurface.Create(transparentImageInfo);
            }
            else
            {
                // Rgb565 has no alpha and only 16 bits per pixel, so colours are quantised in this
                // mode.
                var imageInfo = new SKImageInfo(width, height, SKColorType.Rgb565, SKAlphaType.Opaque);
                surface = SKSurface.Create(imageInfo);
            }
            // If Skia cannot create the surface, the constructor returns early; Canvas then stays
            // null and disposeBitmap keeps its default of false.
            if (surface == null)
                return;

            skCanvas = surface.Canvas;

            // Wrap the Skia canvas with our SkiaCanvas decorator
            var skiaCanvas = new SkiaCanvasEx { Canvas = skCanvas, DisplayScale = displayScale };
            // ScalingCanvas wraps the Skia canvas, and drawing goes through this wrapper.
            canvas = new ScalingCanvas(skiaCanvas);

            this.disposeBitmap = disposeBitmap;
        }

        /// <summary>
        /// Allows drawing into the resulting <see cref="Bitmap"/> using <see cref="ICanvas"/>.
        /// </summary>
        public override ICanvas Canvas
        {
            get { return canvas; }
        }
        /// <summary>
        /// The result <see cref="IImage"/> object.
        /// </summary>
        public override IImage Image
        {
            // Each call wraps the Bitmap in a new SkiaImage, and the bitmap is decoded once on
            // first use.
            get { return new SkiaImage(Bitmap); }
        }

        /// <summary>
        /// Returns the resulting SKImage.
        /// </summary>
        public SKImage SKImage
        {
            // The snapshot is taken once and cached, so anything drawn after the first read is
            // missing from it.
            get	{ return image ?? (image = surface.Snapshot());	}
        }
            
        /// <summary>
        /// Returns the resulting bitmap, will be valid after calling <see cref="IDisposable.Dispose"/>.
        /// </summary>
        public SKBitmap Bitmap
        {
            get
            {
                if (bitmap == null)
                {
                    // The bitmap comes from encoding the snapshot and then decoding it, and it is
                    // built only on first access.
                    using (var data = SKImage.Encode())
                        bitmap = SKBitmap.Decode(data);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Disposes of SKBitmap instance held by this object.
        /// </summary>
        public override void Dispose()
        {
            if (skCanvas != null)
            {
                // Resources are released canvas first, then surface, then image, and each field is
                // set to null so a second Dispose does nothing.
                skCanvas.Dispose();
                skCanvas = null;
            }

            if (surface != null)
            {
                surface.Dispose();
                surface = null;
            }

            if (image != null)
            {
                image.Dispose();
                image = null;
            }

            if (bitmap != null)
            {
                // When disposeBitmap is false the bitmap keeps its reference and stays usable
                // after Dispose.
                if (disposeBitmap)
                {
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
            canvas = null;
            base.Dispose();
        }

        public override void WriteToStream(Stream stream)
        {
            // Output is always PNG whatever transparency was chosen; the quality value of 100 does
            // not matter for this lossless format.
            using (var data = SKImage.Encode(SKEncodedImageFormat.Png, 100))
            {
                data.SaveTo(stream);
            }
        }
    }
}
