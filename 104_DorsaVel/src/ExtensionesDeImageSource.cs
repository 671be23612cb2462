/*
 * Turns WPF images into encoded bytes, files and GDI+ bitmaps, and draws overlays onto square
 * icons. Encoder picks a WPF encoder from a FileExtensions value, ToByteArray saves one frame with
 * it, and ToImageBytes and SaveInto build on ToByteArray. AddAnotation and AddImageAtCorner paint
 * the source plus a bottom-right overlay into a DrawingVisual and return a DrawingImage. Both size
 * their overlay with CalculateRelativeSize against a 32-unit base.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using ValmeZo;
using Sydadex.Sql;
using Microsoft.VisualBasic.CompilerServices;

namespace DorsaVel
{
    public static class ExtensionesDeImageSource
    {
        /// <summary>
        /// Values other than bmp, jpeg, png and tiff throw NotSupportedException before anything is
        /// encoded. A new encoder is built on every call because a WPF encoder can be saved only
        /// once.
        /// </summary>
        private static BitmapEncoder Encoder(FileExtensions ext)
        {
            switch (ext)
            {
                case FileExtensions.bmp:
                    {
                        return new BmpBitmapEncoder();
                    }

                case FileExtensions.jpeg:
                    {
                        return new JpegBitmapEncoder();
                    }

                case FileExtensions.png:
                    {
                        return new PngBitmapEncoder();
                    }

                case FileExtensions.tiff:
                    {
                        return new TiffBitmapEncoder();
                    }

                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }

        public static byte[] ToByteArray(this BitmapSource img, FileExtensions ext)
        {
            var encoder = Encoder(ext);
            // Only one frame is added, so even TIFF output holds a single image.
            encoder.Frames.Add(BitmapFrame.Create(img));

            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                // ToArray copies the written bytes, so the array stays valid after the stream is
                // disposed.
                return ms.ToArray();
            }
        }

        public static IImageBytes ToImageBytes(this BitmapImage img)
        {
            return new ImageBytes(img.ToByteArray(FileExtensions.png));
        }

        /// <summary>
        /// The element drawn as it is shown, at its size.
        /// </summary>
        public static RenderTargetBitmap ObtenerImagen(this FrameworkElement element)
        {
            // Ceiling rounds fractional layout sizes up, so 100.4 by 20.6 becomes 101 by 21 and no
            // edge is clipped. At 96 DPI, one pixel matches one device-independent unit. The sizes
            // are those of the last layout pass.
            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(element.ActualWidth), (int)Math.Ceiling(element.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            return bitmap;
        }

        public static void SaveInto(this BitmapSource img, FileInfo file)
        {
            // An extension with no encoder throws inside ToByteArray, before WriteBytes is called.
            byte[] bytes = img.ToByteArray(file.FileExtension());
            file.WriteBytes(bytes);
        }

        public static System.Drawing.Bitmap ToBitmap(this ImageSource img)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                // The cast throws InvalidCastException for an ImageSource that is not a
                // BitmapSource. The PNG round trip carries the pixels from WPF into GDI+.
                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)img));
                encoder.Save(stream);
                stream.Flush();

                using (var loaded = System.Drawing.Image.FromStream(stream))
                {
                    // GDI+ needs a loaded image's stream to stay open, so the pixels are copied
                    // into a new Bitmap that survives both using blocks.
                    var bmp = new System.Drawing.Bitmap(loaded);
                    return bmp;
                }
            }
        }

        public static ImageSource AddAnotation(this ImageSource img, string text)
        {
            // A null image, empty text or the text "0" returns the input unchanged, with no badge.
            if (img is not null && !text.IsNullOrEmpty() && text != "0")
            {
                DrawingVisual visual = new DrawingVisual();
                double originalImageSize = img.Width;

                using (DrawingContext ctx = visual.RenderOpen())
                {
                    double baseSize = 32;
                    double relativeSize = 11;
                    double relativeMargin = 2;
                    double relativeMarginLeft = 5;
                    double relativeFontSize = 8;
                    // At width 32 these values stay 11, 2, 5 and 8. At width 16 the factor is 1.5,
                    // which gives badge height 8.25, margin 1.5 and font size 6.
                    relativeSize = CalculateRelativeSize(originalImageSize, baseSize, relativeSize);
                    relativeMargin = CalculateRelativeSize(originalImageSize, baseSize, relativeMargin);
                    relativeMarginLeft = CalculateRelativeSize(originalImageSize, baseSize, relativeMarginLeft);
                    relativeFontSize = CalculateRelativeSize(originalImageSize, baseSize, relativeFontSize);
                    ctx.DrawImage(img, new Rect(new System.Windows.Size(originalImageSize, originalImageSize)));
                    var formattedText = new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), relativeFontSize, Brushes.White, SydadexApplication.PixelsPerDip);
                    int borderWidth = 1;
                    var borderPen = new Pen(Brushes.Black, borderWidth);
                    double finalRectWidth = formattedText.Width + 2 * relativeMargin;
                    var rectangleSize = new System.Windows.Size(finalRectWidth, relativeSize);
                    // The badge's bottom edge sits on img.Height and its right edge on the
                    // square's right side, so longer text widens it leftward.
                    double offset = img.Height - relativeSize;
                    Point rectTopLeft = new Point(originalImageSize - finalRectWidth, offset);
                    ctx.DrawRoundedRectangle(Brushes.IndianRed, borderPen, new Rect(rectTopLeft, rectangleSize), 2, 2);
                    double offsetLeft = originalImageSize - finalRectWidth + relativeMargin;
                    Point finalTextPoint = new Point(offsetLeft, offset);
                    ctx.DrawText(formattedText, finalTextPoint);
                }
                // A DrawingImage is not a BitmapSource, so ToBitmap throws for this result.
                return new DrawingImage(visual.Drawing);
            }
            else
            {
                return img;
            }
        }

        public static ImageSource AddImageAtCorner(this ImageSource img, ImageSource img2)
        {
            if (img is not null && img2 is not null)
            {
                DrawingVisual visual = new DrawingVisual();
                double originalImageSize = img.Width;

                using (DrawingContext ctx = visual.RenderOpen())
                {
                    double baseSize = 32;
                    // The overlay is 14 at width 32; at width 16 it is 14/32 × 16 × 1.5 = 10.5.
                    double imgSize = CalculateRelativeSize(originalImageSize, baseSize, 14);

                    ctx.DrawImage(img, new Rect(new System.Windows.Size(originalImageSize, originalImageSize)));
                    var rectangleSize = new System.Windows.Size(imgSize, imgSize);

                    double offset = img.Height - imgSize;
                    Point rectTopLeft = new Point(originalImageSize - imgSize, offset);
                    ctx.DrawImage(img2, new Rect(rectTopLeft, rectangleSize));
                }

                return new DrawingImage(visual.Drawing);
            }
            else
            {
                return img;
            }
        }

        private static double CalculateRelativeSize(double imageWidth, double imageBaseWidthForCalc, double relativeNumber)
        {
            double result;
            // Width 32 keeps the number as given. Other widths scale it proportionally and
            // multiply by 2 − width/32, rounded to two places. Width 48 gives a factor of 0.5,
            // width 64 gives 0, and wider images get a negative factor.
            if (imageWidth != imageBaseWidthForCalc)
            {
                double reductionFactor = Math.Round(2 - (imageWidth / imageBaseWidthForCalc), 2);
                result = (relativeNumber / imageBaseWidthForCalc) * imageWidth * reductionFactor;
            }
            else
            {
                result = relativeNumber;
            }
            return result;
        }
    }
}
