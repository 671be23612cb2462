/*
 * Builds the PDF pattern object for a filled PathGraphic. Hatch brushes become a tiled image or a
 * vector hatch stream, texture brushes become a tiled image, and gradient paths get a
 * GradientShading object registered on the page. The constructors store the stream body in
 * patternResource and an optional extended-state reference in catchResource. GetContent later
 * wraps them in a pattern dictionary whose layout depends on the owner's brush type. The owner
 * must be a PathGraphic, because every branch reads its brush type, bounds or gradient flag
 * through source.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Pdf;
using IxvoTran.Common;

class BrushPattern : PdfObject
{
	private readonly GradientShading PdfShading;

	ImageObject Imgage;

	/// <summary>
	/// Chains to the brush constructor with no brush, so the hatch branch there is skipped and only
	/// the shading check runs. The texture stream is then built here from the owner's path bounds.
	/// </summary>
	public BrushPattern(PdfObject owner, Image imageTexture, GraphicsPath path)
		:this(owner, (Brush)null, path)
	{
		if ((source as PathGraphic).bType == BrushTypeEnum.Texture )
		{
			patternResource = CreateTexture((source as PathGraphic).PathBounds, imageTexture);
			catchResource = PdfGlobals.State.HatchAsImage ? 
				string.Format("/fimg{0} gs", Imgage.Name, Imgage.ID ) : string.Empty;
		}
	}

	private string patternResource = string.Empty;
	private string catchResource = string.Empty;
	
	public BrushPattern(PdfObject owner, Brush fill, GraphicsPath path)
		:base(PdfObjectTypeEnum.Pattern, owner.Page)
	{
		if ( owner == null )
			throw new ArgumentException("PdfPdfPattern requires valid owner!" );

		source = owner;

		// IsGradient is also true for pattern and texture brushes, so those get a shading object
		// too. GetContent later replaces the shading output for them.
		if ((source as PathGraphic).IsGradient)
		{
			PdfShading = new GradientShading(this);
			owner.Page.AddObject(PdfShading);
		}

		HatchBrush hatch = fill as HatchBrush;
		if ( hatch != null )
		{
			// With HatchAsImage the hatch is rasterized and tiled as an image; otherwise PdfHelper
			// produces a vector hatch, passing a size of 10.
			patternResource = PdfGlobals.State.HatchAsImage ? 
				CreateHatchImage(path, hatch, PdfGlobals.State.HatchSize) :
				PdfHelper.GetHatchPattern(hatch, 10f);
			catchResource = PdfGlobals.State.HatchAsImage ? 
				string.Format("/fimg{0} gs", Imgage.Name, Imgage.ID ) : string.Empty;
		}

	}

	/// <summary>
	/// Registers or reuses the image on the page, then emits the texture drawing command with a
	/// matrix scaled to the image's pixel size times UserScale. For example, a 32 x 16 image at
	/// UserScale 0.5 gives a 16 x 8 scale.
	/// </summary>
	public string CreateTexture(RectangleF pathBounds, Image tImage)
	{
		Imgage = ImageHolderObject.GetOrCreateImage(this.Page, tImage, pathBounds);

		Matrix processed = new Matrix();
		processed.Scale(Imgage.image.Width * PdfGlobals.State.UserScale, Imgage.image.Height * PdfGlobals.State.UserScale);

		return string.Format((IFormatProvider)PdfGlobals.Graphics, PdfGlobals.TextureFormat, Imgage.Name, processed);
	}

	public string CreateHatchImage(GraphicsPath shape, Brush fill, int patternWidth)
	{
		string key = string.Empty;
		Image hatchImage = null;

		if ( ! ( fill is HatchBrush ))
			throw new ArgumentException("HatchBrush expected!");

		//check if the hatch is mapped to avoid image duplication
		key = PdfHelper.GetFillKey(fill);

		// Hatch images are cached per page by a key derived from the brush, so identical hatch
		// brushes on one page are rendered only once.
		if ( this.Page.HatchImageCache.ContainsKey(key) )
		{
			hatchImage = this.Page.HatchImageCache[key] as Image;
		}
		else
		{
			hatchImage = PdfHelper.RenderHatchImage(fill, shape, PdfGlobals.UnitScale, patternWidth);
			this.Page.HatchImageCache.Add(key, hatchImage);
		}

		this.Imgage = ImageHolderObject.GetOrCreateImage(this.Page, hatchImage, shape.GetBounds());

		Matrix processed = new Matrix();
		processed.Scale(hatchImage.Width * PdfGlobals.State.UserScale, hatchImage.Height * PdfGlobals.State.UserScale);

		return string.Format((IFormatProvider)PdfGlobals.Graphics, PdfGlobals.TextureFormat, Imgage.Name, processed);
	}
	
	public override byte[] GetContent()
	{
		byte[] pattern = null;
		string PatternInfo = "";

		PathGraphic path = source as PathGraphic;

		// The three branches run in order, and a later match replaces the earlier bytes; a path
		// that matches none returns null.
		if (path.IsGradient)
			pattern = PdfHelper.ToBytes(new object[] { string.Format(PdfGlobals.ShadingPatternFormat, 
						PdfShading.ID, this.Name, "10 1 0") }); 

		if ( path.bType == BrushTypeEnum.Pattern )
		{
			PatternInfo = string.Format(PdfGlobals.HatchPatternFormat, "10 1 0" ,
				PdfGlobals.State.HatchAsImage ? PdfGlobals.State.HatchSize * PdfGlobals.State.UserScale : 10,
				PdfGlobals.State.HatchAsImage ? PdfGlobals.State.HatchSize * PdfGlobals.State.UserScale : 10,
				this.patternResource.Length, this.catchResource,
				PdfGlobals.State.HatchAsImage ? PdfGlobals.State.HatchSize * PdfGlobals.State.UserScale : 10);

			pattern = PdfHelper.ToBytes(new object[] { PatternInfo, "\nstream\n", 
				this.patternResource, "\nendstream" });
		}

		if ( path.bType == BrushTypeEnum.Texture)
		{
			RectangleF bBox = path.PathBounds;

			// The tiling scale is the larger ratio of path bounds to image size, so the image
			// covers both dimensions. For example, 200 x 100 bounds over a 50 x 50 image give 4
			// and 2, so the scale is 4.
			float tWidth = bBox.Width / Imgage.image.Width;
			float tHeight = bBox.Height / Imgage.image.Height;
			float scale = Math.Max(tWidth, tHeight);

			PatternInfo = string.Format(PdfGlobals.TexturePatternFormat, "10 1 0",
				Imgage.image.Width,
				Imgage.image.Height, patternResource.Length, catchResource, 
				Imgage.image.Width, Imgage.image.Height,
				scale, scale, (int)(-bBox.Left), (int)bBox.Bottom);

			pattern = PdfHelper.ToBytes(new object[] { PatternInfo, "\nstream\n", 
				patternResource, "\nendstream" });
		}

		return pattern;
	}
}
