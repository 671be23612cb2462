using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
namespace IxvoTran.Pdf
{
	/// <summary>
	/// Holds PDF image definition object and provides some auxillary methods
	/// </summary>
	internal class PdfImageHolder : PdfObject
	{
		#region Fields
		// Represents a reference to the image to be rendered
		public readonly Image img;

		/// <summary>
		/// Returns an existing PdfImage object or creates the new one on this PdfPage
		/// </summary>
		/// <param name="Page">PdfPage on which the image object must be placed</param>
		/// <param name="image">Source image for the PdfImage</param>
		/// <param name="ImageRect">Precise location on the page</param>
		/// <returns></returns>
		public static PdfImage GetImage(PdfPage Page, Image image, RectangleF ImageRect)
		{
			ImageAlign PositionHint = ImageAlign.stretch;
			RectangleF FitRect = RectangleF.Empty;

			PdfImage res = null;

			// With an active clip the target area shrinks to the clip bounds and the aspect ratio
			// is kept.
			if (!Globals.Graphics.Clip.IsInfinite(Globals.Graphics.Graphics.Graphics))
			{
				ImageRect.Intersect(Globals.Graphics.ClipBounds);
				PositionHint = ImageAlign.keepAspectRatio;
			}

			FitRect = Tools.FitImageDim(image, ImageRect, PositionHint);

			// With reuse on, the same Image instance maps to one PdfImage through the page's
			// ImageHash, keyed by object ID.
			if (Globals.Graphics.ReuseImages)
			{
				if (Page.ImageHash.ContainsKey(image))
				{
					res = Page.Document._objects[(long)Page.ImageHash[image]] as PdfImage;
				}
				else
				{
					res = new PdfImage(image, FitRect, Page);

					// Added to the document's active page, which can differ from the Page
					// argument.
					Page.Document.ActivePage.AddObject(res);
					Page.ImageHash.Add(image, res.ID);
				}
			}
			else
			{
				res = new PdfImage(image, FitRect, Page);

				Page.Document.ActivePage.AddObject(res);
			}

			return res;
		}
		
		/// <summary>
		/// Reference to the PdfImage based object
		/// </summary>
		public readonly PdfImage PdImage = null;
		
		/// <summary>
		/// Precise location of the image holder
		/// </summary>
		public readonly RectangleF ImageRect = RectangleF.Empty;
		
		/// <summary>
		/// Precise location of the PdfImage object
		/// </summary>
		public readonly RectangleF FitRect = RectangleF.Empty;

		// Characteristic pattern
		public string imagecontent = "";
		#endregion Fields
		
		#region Constructor
		public PdfImageHolder(PdfPage _page, Image image, RectangleF rect) : base(PdfObjectTypeEnum.ImageHolder, _page) 
		{
			ImageAlign PositionHint = ImageAlign.stretch;

			this.img = image;
			this.ImageRect = rect;

			if (!Globals.Graphics.Clip.IsInfinite(Globals.Graphics.Graphics.Graphics))
			{
				PositionHint = ImageAlign.keepAspectRatio;
			}

			FitRect = Tools.FitImageDim(image, ImageRect, PositionHint);
			if (Globals.Graphics.ReuseImages)
			{
				if (Page.ImageHash.ContainsKey(image))
				{
					PdImage = Document._objects[(long)Page.ImageHash[image]] as PdfImage;
				}
				else
				{
					PdImage = new PdfImage(image, FitRect, _page);

					Document.ActivePage.AddObject(PdImage);
					Page.ImageHash.Add(image, PdImage.ID);
				}
			}
			else
			{
				PdImage = new PdfImage(image, FitRect, _page);

				Document.ActivePage.AddObject(PdImage);
			}
			Matrix TempMat = Globals.Graphics.Transform.Clone();
			// Image space is a unit square, so the matrix moves the origin to the bottom-left
			// corner and scales by width and a negated height to flip the Y axis.
			TempMat.Translate(FitRect.Left, FitRect.Bottom);
			TempMat.Scale(FitRect.Width, -1 * FitRect.Height);
			this.imagecontent = string.Format(Globals.Helper,
				Globals.ImageHolderPattern,
				Page.PageTransform, TempMat, PdImage.Name);
			TempMat.Dispose();
		}
		#endregion
		#region Methods
		public override byte[] GetContent()
		{
			// The page clip region comes first so the image drawing is clipped.
			byte[] res = Tools.ComposeBytes(Page.PageClipRegion, imagecontent);

			// The content is wrapped in stream header and footer patterns, with the header
			// carrying the length of res.
			return Tools.ComposeBytes(
				string.Format(Document._helper, "{0:SH}", res),
				res,
				string.Format(Document._helper, "{0:SF}", res));
		}
		#endregion
	}
}
