/*
 * Places a bitmap on a PDF page. The constructor registers the pixel data as an image object on
 * the document's current page and precomputes the content-stream text that draws it. GetContent
 * later wraps that text with the page clip inside a saved graphics state.
 */
using System;
using IxvoTran.Pdf.Silverlight;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Media.Imaging;

namespace App.Pdf  {
    class PdfImageHolder:PdfObject  
    {
        public readonly Rect ImageRect = Rect.Empty;
        public readonly Rect FitRect = Rect.Empty;
        public readonly ImageSource imageSource;
        public readonly App.Pdf.ImageObject PdImage;
        public readonly string imageHolderContent = string.Empty;

        public PdfImageHolder(PdfPage _page, BitmapSource image, bool doMask, Byte[] ImageContent, Rect bounds, Stretch stretch, double rotationAngle) :
            base(PdfObjectTypeEnum.ImageHolder, _page)
        {
            imageSource = image;
            FitRect = ImageRect = bounds;
            if (image is BitmapImage)
            {
                if (stretch == Stretch.None)
                {
                    // With no stretch, the box keeps its top-left corner but takes the bitmap's
                    // pixel size converted from 96 to 72 per inch in integer arithmetic, so 100 px
                    // gives 7200 / 96 = 75.
                    FitRect = new Rect(bounds.Left, bounds.Top, image.PixelWidth * 72 / 96, image.PixelHeight * 72 / 96);
                }
            }
            PdImage = new ImageObject(_page, image, ImageContent, new Rect(0, 0, image.PixelWidth, image.PixelHeight), doMask);
            Document.CurrentPage.AddObject(PdImage);
            // The pattern receives the page transform and the document transform stack, scaled by
            // the box width and negated height and moved to its left and bottom. It also receives
            // the image name and, for a non-zero angle, a "cm" rotation by 360 minus the angle, so
            // 90 becomes 270.
            imageHolderContent = string.Format
                (
                    PdfDocument.formatter, Const.ImageHolderPattern,
                    Page.PageTransform.Value,
                    Extensions.Translate(Extensions.Scale(
                       new TransformGroup() { Children = new TransformCollection() { Document.transformStack } }
                       .Value, FitRect.Width, -1 * FitRect.Height),
                       FitRect.Left, FitRect.Bottom),
                       PdImage.Name,
                       rotationAngle != 0 ?
                       string.Format(PdfDocument.formatter, "{0} cm",
                        new TransformGroup() { Children = new TransformCollection { new RotateTransform() { Angle = 360 - rotationAngle } } }
                        .Value) : string.Empty
                )
            ;
        }
        public override byte[] GetContent()
        {
            // "q" and "Q" save and restore the PDF graphics state, so the clip and matrices affect
            // only this image.
            return Extensions.ComposeBytes(new object[]{
                "q\n",
                this.Page.PageClipRegion,
                imageHolderContent,
                "\nQ"
                });

        }
    }

}
