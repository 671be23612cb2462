using System.Drawing;
using System.Drawing.Imaging;
namespace IxvoTran.Pdf
{
	/// <summary>
	/// Represents PDF image object
	/// </summary>
	internal class PdfImage : PdfObject
	{
		#region Members
		/// <summary>
		/// GDI+ image object containing an actual presentation
		/// </summary>
		public readonly Image img = null;
		private readonly byte[] maskbytes = null;
		public readonly PdfImage ImageMask = null;
		/// <summary>
		/// Image location
		/// </summary>
		public readonly RectangleF ImageRect = RectangleF.Empty;
		/// <summary>
		/// Returns bytes attached to the mask object
		/// </summary>
		public byte[] MaskBytes
		{
			get{ return maskbytes;}
		}
		#endregion
		#region Contructor...
		public PdfImage(Image image, RectangleF rect, PdfPage _page) : this(image, rect, _page, false) { }
		public PdfImage(Image image, RectangleF rect, PdfPage _page, bool Mask) : base(PdfObjectTypeEnum.Image, _page) 
		{
			// The clone is replaced below by the clipped image for non-mask images; masks keep the
			// clone.
			img = image.Clone() as Image;
			ImageRect = rect;

			if (!Mask)
			{
				img.Dispose();
				img = Tools.ClipImage(
					image, ImageRect, 
					Globals.Graphics.Graphics.Graphics, Globals.Graphics.UnitScale);

				if (!Globals.EncodeImagesAsJPEG)
				{
					// toMask sets SkipMask when no separate mask is needed, in which case no soft
					// mask object is created.
					maskbytes = Tools.toMask(img, ref SkipMask);
					if (!SkipMask)
					{
						// The mask is its own image object on the same page and is referenced by
						// ID through /SMask in GetContent.
						ImageMask = new PdfImage(img, rect, _page, true);
						_page.AddObject(ImageMask);
					}
				}
			}
			else
			{
				IsMask = Mask;
				maskbytes = Tools.toMask(img, ref SkipMask); 
			}
		}
		#endregion
		#region Content specific support... 
		/// <summary>
		/// Initialised before the constructor body runs, so the ref argument above starts out
		/// false.
		/// </summary>
		private bool SkipMask = false;
		public override byte[] GetContent()
		{
			// Mask images write their precomputed bytes; with JPEG encoding a fixed /Mask entry is
			// written and no soft mask is referenced.
			byte[] op = 
				(Globals.EncodeImagesAsJPEG) ? 
				(Tools.GetImageContent(img, IsMask)) :
					(IsMask ? maskbytes : Tools.GetImageContentEx(img, IsMask));

			string header = Globals.ImagePattern;
			string pattern = string.Format(header, 
				img.Width,
				img.Height,
				Name,
				op.Length,
				(IsMask) ? "DeviceGray" : "DeviceRGB",
				Globals.EncodeImagesAsJPEG ? "/Mask [0 0 0 0 0 0]\r\n" : IsMasked ? $"/SMask {ImageMask.ID} 0 R\r\n" : "",
				Globals.EncodeImagesAsJPEG ? "/Filter [/DCTDecode]\r\n" : "" );

			return Tools.ComposeBytes(pattern, "stream\r\n", op, "\r\nendstream\r\n");
		}
		#endregion
		#region Class support
		private bool m_IsMask = false;
		/// <summary>
		/// Determines whether an image represents mask for another
		/// </summary>
		public bool IsMask
		{
			get{ return m_IsMask;}
			set{m_IsMask = value;}
		}
		/// <summary>
		/// Determines whether image is masked or not
		/// </summary>
		public bool IsMasked
		{
			get{ return this.ImageMask != null;}
		}
		#endregion
	}
}
