/*
 * Builds a PDF pattern object for a filled shape. It can be a gradient that refers to a shading
 * object, a hatch drawn as operators or as a cached bitmap, or a texture image. The owner, which
 * is cast to JUY, decides the kind. The constructors fill patternData and patternResources, and RD
 * later wraps them in the pattern dictionary. Several constructor paths read page-level settings
 * on MLY.QN.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Pdf;

namespace A
{
	internal class RUY : YUY
	{
		/// <summary>
		/// Chains to the brush constructor with no brush, so hatch handling is skipped. Then, if
		/// the owner is a texture fill, the image is placed over the path bounds.
		/// </summary>
		public RUY(YUY owner, Image image, GraphicsPath path) : this(owner, (Brush)null, path)
		{
			if ((this.V as JUY).bType == BrushTypeEnum.Texture)
			{
				this.patternData = this.YV((this.V as JUY).PathBounds, image);
				this.patternResources = string.Format(MFY.I(16472), this.patternImage.Name, this.patternImage.ID);
			}
		}

		public RUY(YUY owner, Brush brush, GraphicsPath path) : base(PdfObjectTypeEnum.Pattern, owner.Page)
		{
			if (owner == null)
			{
				throw new ArgumentException(MFY.I(16525));
			}
			this.V = owner;
			// A gradient creates its own shading object and registers it with the page, so RD can
			// refer to the shading's ID.
			if ((this.V as JUY).IsGradient)
			{
				this.shading = new MUY(this);
				owner.Page.TI(this.shading);
			}
			HatchBrush hatchBrush = brush as HatchBrush;
			if (hatchBrush != null)
			{
				// HatchAsImage decides whether the hatch is drawn as a bitmap tile of HatchSize or
				// as operators over a fixed 10-unit cell. Only the bitmap form needs an image
				// entry in patternResources.
				this.patternData = (MLY.QN.HatchAsImage ? this.QV(path, hatchBrush, (int)MLY.QN.HatchSize) : CFY.PD(hatchBrush, 10f));
				this.patternResources = (MLY.QN.HatchAsImage ? string.Format(MFY.I(16472), this.patternImage.Name, this.patternImage.ID) : string.Empty);
			}
		}

		/// <summary>
		/// Creates the image object for the texture and returns drawing text that scales it to its
		/// pixel size times UserScale. The matrix is disposed only after it has been formatted into
		/// the text.
		/// </summary>
		public string YV(RectangleF bounds, Image image)
		{
			string result = string.Empty;
			this.patternImage = XUY.CI(this.Page, image, bounds);
			Matrix matrix = new Matrix();
			matrix.Scale(this.patternImage.AQ.Width * MLY.QN.UserScale, this.patternImage.AQ.Height * MLY.QN.UserScale);
			result = string.Format(MLY.YN, MLY.HQ, new object[]
			{
				this.patternImage.Name,
				matrix
			});
			matrix.Dispose();
			return result;
		}

		public string QV(GraphicsPath path, Brush brush, int size)
		{
			string result = string.Empty;
			string key = string.Empty;
			Image image = null;
			if (!(brush is HatchBrush))
			{
				throw new ArgumentException(MFY.I(16364));
			}
			// Rendered hatch bitmaps are cached in the page's HN table under a key taken from the
			// brush. Brushes that produce the same key reuse one bitmap on that page.
			key = CFY.LD(brush);
			if (this.Page.HN.ContainsKey(key))
			{
				image = (this.Page.HN[key] as Image);
			}
			else
			{
				image = CFY.GD(brush, path, MLY.UnitScale, (float)size);
				this.Page.HN.Add(key, image);
			}
			this.patternImage = XUY.CI(this.Page, image, path.GetBounds());
			Matrix matrix = new Matrix();
			matrix.Scale(image.Width * MLY.QN.UserScale, image.Height * MLY.QN.UserScale);
			result = string.Format(MLY.YN, MLY.HQ, new object[]
			{
				this.patternImage.Name,
				matrix
			});
			matrix.Dispose();
			return result;
		}

		/// <summary>
		/// Kind checks run one after another. If more than one matches, the last one's bytes are
		/// returned, and if none match the result is null.
		/// </summary>
		public override byte[] RD()
		{
			byte[] array = null;
			string text = "";
			JUY juy = (JUY)this.V;
			if (juy.IsGradient)
			{
				array = CFY.DQ(new object[]
				{
					string.Format(MLY.UY, this.shading.ID, base.Name, "PGr")
				});
			}
			if (juy.bType == BrushTypeEnum.Pattern)
			{
				text = string.Format(MLY.WY, new object[]
				{
					"PGr",
					MLY.QN.HatchAsImage ? (MLY.QN.HatchSize * MLY.QN.UserScale) : 10f,
					MLY.QN.HatchAsImage ? (MLY.QN.HatchSize * MLY.QN.UserScale) : 10f,
					this.patternData.Length,
					this.patternResources,
					MLY.QN.HatchAsImage ? (MLY.QN.HatchSize * MLY.QN.UserScale) : 10f
				});
				array = CFY.DQ(new object[]
				{
					text,
					"\r\n",
					this.patternData,
					"\r\nÿ"
				});
			}
			if (juy.bType == BrushTypeEnum.Texture)
			{
				RectangleF pathBounds = juy.PathBounds;
				// The texture is scaled by the larger of the width and height ratios so it covers
				// the whole bounds. For example, bounds of 200×100 with a 100×100 image give
				// ratios 2 and 1, so the scale is 2. The offset uses -Left and Bottom, cut to
				// whole numbers.
				float scaleX = pathBounds.Width / (float)this.patternImage.AQ.Width;
				float scaleY = pathBounds.Height / (float)this.patternImage.AQ.Height;
				float scale = Math.Max(scaleX, scaleY);
				text = string.Format(MLY.EY, new object[]
				{
					"PGr",
					this.patternImage.AQ.Width,
					this.patternImage.AQ.Height,
					this.patternData.Length,
					this.patternResources,
					this.patternImage.AQ.Width,
					this.patternImage.AQ.Height,
					scale,
					scale,
					(int)(-pathBounds.Left),
					(int)pathBounds.Bottom
				});
				array = CFY.DQ(new object[]
				{
					text,
					"\r\n",
					this.patternData,
					"\r\nÿ"
				});
			}
			return array;
		}

		private readonly MUY shading;

		private KUY patternImage;

		private string patternData = string.Empty;

		private string patternResources = string.Empty;
	}
}
