using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Pdf;

namespace A
{
	internal class CIA : ZIA
	{
		private readonly QSA shading;
		private DIA patternImage;
		private string content = string.Empty;
		private string resources = string.Empty;

		/// <summary>
		/// Initializes a new instance of PdfPattern class according to paramaters
		/// </summary>
		/// <param name="pattern">The source object of the pattern</param>
		/// <param name="image">The image used for texture brushes</param>
		/// <param name="hatchPath">A corresponding path for the pattern</param>
		public CIA(ZIA pattern, Image image, GraphicsPath hatchPath)
			: this(pattern, (Brush)null, hatchPath)
		{
			// The texture branch runs after the chained constructor, so J and shading are already
			// set; the hatch branch there is skipped because the brush passed on is null.
			if ((J as MIA).bType == BrushTypeEnum.Texture)
			{
				content = AF((J as MIA).PathBounds, image);

				// patternImage was assigned by AF just above, so its name and ID are ready for the
				// resource entry.
				resources = String.Format(QHA.U(16472), patternImage.Name, patternImage.ID);
			}
		}

		/// <summary>
		/// Initializes a new instance of PdfPattern class according to paramaters
		/// </summary>
		/// <param name="pattern">The source object of the pattern</param>
		/// <param name="brush">The brush the pattern is built from</param>
		/// <param name="hatchPath">A corresponding path for the pattern</param>
		public CIA(ZIA pattern, Brush brush, GraphicsPath hatchPath)
			: base(PdfObjectTypeEnum.Pattern, pattern.Page)
		{
			// The base constructor has already read pattern.Page, so a null pattern throws there
			// before this check can run.
			if (pattern == null)
				throw new ArgumentException(QHA.U(16525));

			this.J = pattern;

			// A gradient pattern needs its own shading object, registered with the page so that it
			// is written out and gets an ID that CG can refer to.
			if ((J as MIA).IsGradient)
			{
				shading = new QSA(this);
				pattern.Page.PO(shading);
			}

			HatchBrush hatchBrush = brush as HatchBrush;
			if (hatchBrush != null)
			{
				// With HatchAsImage the hatch is drawn as a bitmap of HatchSize cells, otherwise
				// as vector content on a cell of 10.
				content = QIA.QX.HatchAsImage ? ZF(hatchPath, hatchBrush, QIA.QX.HatchSize) : WSA.ZG(hatchBrush, 10f);
				// patternImage is only set on the image path, so the resource string is only built
				// when HatchAsImage is on.
				resources = QIA.QX.HatchAsImage ? String.Format(QHA.U(16472), patternImage.Name, patternImage.ID) : String.Empty;
			}
		}

		/// <summary>
		/// Builds a PDF pattern from a given image.
		/// </summary>
		/// <param name="bounds">The bounds of the image</param>
		/// <param name="image">The source image</param>
		/// <returns>Returns string represts the newly builded image</returns>
		public string AF(RectangleF bounds, Image image)
		{
			string result = string.Empty;
			patternImage = VIA.EO(Page, image, bounds);
			Matrix matrix = new Matrix();
			// The image is drawn into a unit square, so the matrix scales it up to its pixel size
			// times UserScale.
			matrix.Scale(patternImage.VZ.Width * QIA.QX.UserScale, patternImage.VZ.Height * QIA.QX.UserScale);
			result = String.Format(QIA.LZ, QIA.GZ, patternImage.Name, matrix);
			matrix.Dispose();
			return result;
		}

		/// <summary>
		/// Builds a PDF pattern using a given image.
		/// </summary>
		/// <param name="hatchPath">A corresponding path for the pattern</param>
		/// <param name="brush">A given hatch brush </param>
		/// <param name="hatchSize">The resulting look size of the hatch brush</param>
		/// <returns>Returns string represts the newly builded image</returns>
		public string ZF(GraphicsPath hatchPath, Brush brush, int hatchSize)
		{
			string result = string.Empty;
			string key = string.Empty;
			// create pattern image
			Image image = null;

			if (!(brush is HatchBrush))
				throw new ArgumentException(QHA.U(16364));

			// The key lets pages reuse one rendered bitmap for hatch brushes that share the same
			// key.
			key = WSA.IG(brush);

			if (Page.OX.ContainsKey(key))
			{
				image = Page.OX[key] as Image;
			}
			else
			{
				image = WSA.JG(brush, hatchPath, QIA.UnitScale, hatchSize);
				Page.OX.Add(key, image);
			}
			// This registers the cached or newly rendered image as an image object on the page.
			patternImage = VIA.EO(Page, image, hatchPath.GetBounds());
			Matrix matrix = new Matrix(); matrix.Scale(image.Width * QIA.QX.UserScale, image.Height * QIA.QX.UserScale);
			result = String.Format(QIA.LZ, QIA.GZ, patternImage.Name, matrix);
			matrix.Dispose();
			return result;
		}

		/// <summary>
		/// Gets the bytes of the pattern object.
		/// </summary>
		/// <returns>Returns a byte array representing the pattern</returns>
		public override byte[] CG()
		{
			byte[] result = null; string dictionary = "";
			MIA brush = (MIA)J;
			if (brush.IsGradient)
			{
				result = WSA.AZ((object)string.Format(QIA.JA, shading.ID, Name, QHA.U(8615)));
			}
			if (brush.bType == BrushTypeEnum.Pattern)
			{
				// The tile step must match the cell size the content was drawn with: HatchSize
				// times UserScale for images, 10 for vector hatches.
				dictionary = String.Format(QIA.IA, QHA.U(8615), QIA.QX.HatchAsImage ? QIA.QX.HatchSize * QIA.QX.UserScale : 10f, QIA.QX.HatchAsImage ? QIA.QX.HatchSize * QIA.QX.UserScale : 10f, content.Length, resources, QIA.QX.HatchAsImage ? QIA.QX.HatchSize * QIA.QX.UserScale : 10f);
				result = WSA.AZ(dictionary, QHA.U(15720), content, QHA.U(16449));
			}
			if (brush.bType == BrushTypeEnum.Texture)
			{
				RectangleF bounds = brush.PathBounds;
				// The texture is scaled by the larger of the two ratios so it covers the path
				// bounds on both axes; for a 200x100 area and a 50x50 image, scale = max(4, 2) =
				// 4.
				float scaleX = (float)(bounds.Width / patternImage.VZ.Width);
				float scaleY = (float)(bounds.Height / patternImage.VZ.Height);
				float scale = (float)Math.Max(scaleX, scaleY);
				// The offset moves the tile origin to the left edge and bottom of the path bounds.
				dictionary = String.Format(QIA.SA, QHA.U(8615), patternImage.VZ.Width, patternImage.VZ.Height, content.Length, resources, patternImage.VZ.Width, patternImage.VZ.Height, scale, scale, (int)-bounds.Left, (int)bounds.Bottom);
				result = WSA.AZ(dictionary, QHA.U(15720), content, QHA.U(16449));
			}
			return result;
		}
	}
}
