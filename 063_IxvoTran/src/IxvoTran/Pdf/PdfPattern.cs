/*
 * Builds the pattern resource that a filled PdfPath names in its content. For a path whose
 * IsGradient is true, a PdfShading child is created and added to the page; GetContent then emits a
 * shading pattern that references it. A hatch brush becomes a tiling pattern: either vector hatch
 * lines with a cell size of 10, or a hatch image cached per page in HatchHash. A texture brush
 * tiles the brush's image. GetContent chooses the output from the parent path's bType.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Pdf
{
	internal class PdfPattern : PdfObject {
		private readonly PdfShading Shading;

		public PdfPattern(PdfObject _parent, Image image, GraphicsPath path)
			: this(_parent, (Brush)null, path) {
			if ((Parent as PdfPath).bType == BrushTypeEnum.Texture) {
				tiling_pattern = Texture2String((Parent as PdfPath).PathBounds, image);
				// The tiling stream paints the image through this XObject resource, giving its
				// name and object ID.
				pattern_resource = string.Format("/XObject<</{0} {1} 0 R>>\r\n", TilingImage.Name, TilingImage.ID);
			}
		}

		string tiling_pattern = string.Empty;
		string pattern_resource = string.Empty;

		PdfImage TilingImage;
		public PdfPattern(PdfObject _parent, Brush brush, GraphicsPath path)
			: base(PdfObjectTypeEnum.Pattern, _parent.Page) {
			if (_parent == null)
				throw new ArgumentException("Can't create pattern for null parent object");

			Parent = _parent;

			if ((Parent as PdfPath).IsGradient) {
				Shading = new PdfShading(this);
				_parent.Page.AddObject(Shading);
			}

			HatchBrush hbrush = brush as HatchBrush;
			if (hbrush != null) {
				// The vector hatch uses a cell size of 10, the same fallback size used in
				// GetContent.
				tiling_pattern = Globals.Graphics.HatchAsImage ? HatchAsImage2String(path, hbrush, Globals.Graphics.HatchSize) : Tools.HatchStyle2String(hbrush, 10);
				pattern_resource = Globals.Graphics.HatchAsImage ? string.Format("/XObject<</{0} {1} 0 R>>\r\n", TilingImage.Name, TilingImage.ID) : string.Empty;
			}
		}

		public string Texture2String(RectangleF pathBounds, Image image) {
			TilingImage = PdfImageHolder.GetImage(Page, image, pathBounds);
			Matrix transform = new();
			// Scales the unit square to the image's pixel size times UserScale, so the image fills
			// one tile.
			transform.Scale(TilingImage.img.Width * Globals.Graphics.UserScale, TilingImage.img.Height * Globals.Graphics.UserScale);
			return string.Format(Globals.Helper, Globals.HatchImageTilingPattern, TilingImage.Name, transform);
		}

		public string HatchAsImage2String(GraphicsPath path, Brush brush, int HatchSize) {
			string HatchName = string.Empty;
			Image HatchImage = null;
			if (!(brush is HatchBrush))
				throw new ArgumentException("Can't process non-hatch brush as hatch one");
			HatchName = Tools.GetHatchName(brush);
			// A hatch image is built once per hatch name per page and reused for later paths with
			// that name.
			if (Page.HatchHash.ContainsKey(HatchName))
				HatchImage = Page.HatchHash[HatchName] as Image;
			else {
				HatchImage = Tools.ImageFromHatch(brush, path, Globals.UnitScale, HatchSize);
				Page.HatchHash.Add(HatchName, HatchImage);
			}
			TilingImage = PdfImageHolder.GetImage(Page, HatchImage, path.GetBounds());
			Matrix transform = new();
			transform.Scale(HatchImage.Width * Globals.Graphics.UserScale, HatchImage.Height * Globals.Graphics.UserScale);
			return string.Format(Globals.Helper, Globals.HatchImageTilingPattern, TilingImage.Name, transform);
		}

		public override byte[] GetContent() {
			byte[] res = null;
			string tmp = "";

			PdfPath pdfPath = (PdfPath)Parent;
			// Pattern and texture parents also satisfy IsGradient, so for them this result is
			// replaced below.
			if (pdfPath.IsGradient)
				res = Tools.ComposeBytes(
					string.Format(Globals.PatternPattern,
						Shading.ID, Name, "2")
						);

			if (pdfPath.bType == BrushTypeEnum.Pattern) {
				// In image mode the tile box and step are HatchSize times UserScale; otherwise
				// they are 10. The stream length is taken from the tiling string.
				tmp = string.Format(
					Globals.TilingPattern,
					"2",
					Globals.Graphics.HatchAsImage ? Globals.Graphics.HatchSize * Globals.Graphics.UserScale : 10,
					Globals.Graphics.HatchAsImage ? Globals.Graphics.HatchSize * Globals.Graphics.UserScale : 10,
					tiling_pattern.Length,
					pattern_resource,
					Globals.Graphics.HatchAsImage ? Globals.Graphics.HatchSize * Globals.Graphics.UserScale : 10
					);
				res = Tools.ComposeBytes(tmp, "stream\r\n", tiling_pattern, "endstream\r\n");
			}

			if (pdfPath.bType == BrushTypeEnum.Texture) {
				RectangleF pathBounds = pdfPath.PathBounds;
				float hscale = pathBounds.Width / TilingImage.img.Width;
				float vscale = pathBounds.Height / TilingImage.img.Height;
				// The larger ratio scales the image to cover the path. For example, bounds 200x50
				// with a 100x100 image give hscale 2 and vscale 0.5, so scale 2.
				float scale = Math.Max(hscale, vscale);
				tmp = string.Format(
					Globals.TilingPatternMtx,
					"2",
					TilingImage.img.Width,
					TilingImage.img.Height,
					tiling_pattern.Length,
					pattern_resource,
					TilingImage.img.Width,
					TilingImage.img.Height,
					scale,
					scale,
					(int)(-pathBounds.Left),
					(int)(pathBounds.Bottom)
					);
				res = Tools.ComposeBytes(tmp, "stream\r\n", tiling_pattern, "endstream\r\n");
			}

			// This stays null when the parent is none of the three handled kinds.
			return res;
		}
	}
}
