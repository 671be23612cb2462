/*
 * Builds PDF image objects. A main image can create a mask image from the same bitmap and register
 * it on the document's current page. Both GetContent methods format a shared header from the
 * bounds' width and height, the object's name and the byte count, and then append the raw image
 * bytes.
 */
using System.Windows.Media.Imaging;
using System.Windows;
using IxvoTran.Pdf.Silverlight;

namespace App.Pdf
{
	class ImageObject : PdfObject
	{
		public readonly byte[] imageContent;
		public readonly BitmapSource imageSource;

		public readonly ImageMaskObject ImageMask;

		public readonly Rect ImageRect = Rect.Empty;

		/// <summary>
		/// Masking is on by default.
		/// </summary>
		public ImageObject(PdfPage _page, BitmapSource image, byte[] ImageContent, Rect bounds) : this(_page, image, ImageContent, bounds, true) { }

		public ImageObject(PdfPage _page, BitmapSource image, byte[] ImageContent, Rect bounds, bool DoMask)
			: base(PdfObjectTypeEnum.Image, _page)
		{
			imageContent = ImageContent;

			ImageRect = bounds;

			imageSource = image;

			if (DoMask)
			{
				// The mask passes false for masking, so it never creates a mask of its own.
				ImageMask = new ImageMaskObject(this);
				// The mask is registered on the document's current page rather than on _page.
				Document.CurrentPage.AddObject(ImageMask);
			}

		}

		public override byte[] GetContent()
		{
			// With no JpegEncode handler attached, the header refers to the mask by its ID, so a
			// mask object has to exist in that case.
			return Extensions.ComposeBytes(
				string.Format(Const.ImagePattern,
					ImageRect.Width,
					ImageRect.Height,
					Name,
					imageContent.Length,
					StringPool.ReadString(3487),
					Document.UseJpegEncoding ? StringPool.ReadString(3539) : string.Format(StringPool.ReadString(3506), ImageMask.ID),
					Document.UseJpegEncoding ? StringPool.ReadString(3582) : string.Empty),
				StringPool.ReadString(3627),
				imageContent,
				StringPool.ReadString(2762));
		}
	}

	class ImageMaskObject : ImageObject
	{
		/// <summary>
		/// The mask bytes come from ToPdf called with true, using the parent's bitmap and bounds.
		/// </summary>
		public ImageMaskObject(ImageObject parent) : base(parent.Page, parent.imageSource, Extensions.ToPdf(parent.imageSource, true), parent.ImageRect, false) { }

		public override byte[] GetContent()
		{
			return Extensions.ComposeBytes(
				string.Format(Const.ImagePattern,
					ImageRect.Width,
					ImageRect.Height,
					Name,
					imageContent.Length,
					StringPool.ReadString(3644),
					string.Empty,
					string.Empty),
				StringPool.ReadString(3627),
				imageContent,
				StringPool.ReadString(2762));
		}
	}
}
