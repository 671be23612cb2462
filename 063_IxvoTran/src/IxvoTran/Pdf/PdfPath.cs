/*
 * Turns a GraphicsPath plus either a brush (fill) or a pen (stroke) into a content-stream fragment
 * for its page. InitObject copies the path, optionally flattens it, records bounds, brush type and
 * fill colour, and adds a PdfGraphicsState when alpha applies. For gradient, hatch and texture
 * brushes, InitBrush computes colours and gradient endpoints, then a PdfPattern is created and
 * added to the page. InitContent runs last because it reads the pattern and graphics-state names;
 * it builds the bytes once, so later global changes do not affect GetContent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Xml.Serialization;
using IxvoTran.Geometry.Geometry2D;

namespace IxvoTran.Pdf
{
	internal class PdfPath : PdfObject {
		public readonly PdfHref Hypelink;
		private GraphicsPath originalPath = null;

		private byte[] pathcontent;

		private PointF[] m_TranslatedPoints;
		public PointF[] TranslatedPoints { get { return m_TranslatedPoints; } }

		public PointF GradientPtStart = PointF.Empty;
		public PointF GradientPtEnd = PointF.Empty;

		public float[] Positions;
		public Color[] Colors;

		private PdfPattern m_Pattern;
		private PdfGraphicsState m_GraphicsState;

		private FillMode m_FillMode = FillMode.Winding;
		public FillMode fillMode { get { return m_FillMode; } }

		float m_PenWidth = 1.0f;
		Color fillColor = Color.Empty;
		Color penColor = Color.Empty;
		public bool IsFill { get { return this.fillColor != Color.Empty; } }
		public bool IsRadial { get { return (bType & BrushTypeEnum.RadialGradient) > 0; } }
		public bool IsGradient { get { return ((bType & BrushTypeEnum.Gradient) > 0) || bType == BrushTypeEnum.Pattern || bType == BrushTypeEnum.Texture; } }
		public bool IsSolid { get { return bType == BrushTypeEnum.Solid; } }
		public bool IsPattern { get { return bType == BrushTypeEnum.Pattern || bType == BrushTypeEnum.Texture; } }

		public float PenWidth { get { return m_PenWidth; } }
		public PdfPattern Pattern { get { return m_Pattern; } }
		public Color PenColor { get { return this.penColor; } }
		public Color BrushColor { get { return this.fillColor; } }

		/// <summary>
		/// Any fill, or a translucent pen, gets its own graphics state object.
		/// </summary>
		public bool IsAlphaApplicable { get { return (IsFill || PenColor.A < 255); } }

		public PdfGraphicsState GraphicsState { get { return this.m_GraphicsState; } }
		private bool m_CreatedDirectly = false;
		public bool DirectltyFromPath { get { return m_CreatedDirectly; } }
		private BrushTypeEnum m_bType;
		public BrushTypeEnum bType { get { return m_bType; } }
		private DashStyle penStyle;
		private float[] dashPattern;
		private float dashOffset;

		private bool pathClosed;

		private RectangleF pathBounds;

		public PdfPath(GraphicsPath path, Brush brush, PdfPage page) : this(path, brush, page, false) { }

		public void InitBrush(Brush brush) {
			bool InterpolationColorsDefined = false;
			Matrix transform = null;
			Brush _brush = brush;
			if (_brush is LinearGradientBrush) {
				LinearGradientBrush brush1 = (_brush as LinearGradientBrush);
				try {
					// A throwing getter is treated as "no interpolation colours defined".
					InterpolationColorsDefined = brush1.InterpolationColors != null;
				} catch (Exception) {
					InterpolationColorsDefined = false;
				}
				if (InterpolationColorsDefined) {
					Colors = (_brush as LinearGradientBrush).InterpolationColors.Colors;
					Positions = (_brush as LinearGradientBrush).InterpolationColors.Positions;
				} else {
					Colors = new Color[] { brush1.LinearColors[0], brush1.LinearColors[brush1.LinearColors.Length - 1] };
					// Without interpolation colours, a two-stop gradient is built from the first
					// and last linear colours at positions 0.05 and 0.95.
					Positions = new float[] { 0.05f, 0.95f };
				}
				//calc points
				transform = brush1.Transform;
				if (transform != null) {
					var brushrect = brush1.Rectangle;
					PointF centerPoint = new(brushrect.X + brushrect.Width / 2, brushrect.Y + brushrect.Height / 2);
					PointF borderPt = new(brushrect.X + brushrect.Width, brushrect.Y + brushrect.Height / 2);
					PointF[] pts = new PointF[] { centerPoint, borderPt };
					float theta = 0, rho = 0, iPart = 0, fPart = 0;
					bool reverse = false;
					// TransformVectors applies only the linear part of the brush matrix, so only
					// the direction from the centre to the right edge matters.
					transform.TransformVectors(pts);
					IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(pts[0], pts[1], ref theta, ref rho);
					// Theta is taken in degrees and normalised to 0..360, then snapped to the
					// nearest multiple of 90 when within 1 degree. For example, 359.5 has fPart
					// 89.5 and becomes 360, while 30 stays 30.
					theta = theta < 0 ? 360 - Math.Abs(theta) : theta;
					fPart = theta % 90F;
					iPart = theta - fPart;
					if (fPart != 0) {
						if (Math.Abs(fPart) <= 1) theta = iPart;
						else if (Math.Abs(fPart) >= 89) theta = iPart + 90;
					}

					// For example, 45 gives quadrant 0, 135 gives 1 and 330 gives 3, and a snapped
					// 360 gives 4. Quadrants 0, 3 and 4 start at the top-left corner; quadrants 1
					// and 2 start at the bottom-right.
					int Quadrant = theta > 0 ? (int)Math.Floor(theta / 90) : (int)Math.Ceiling(theta / 90);
					switch (Quadrant) {
						case 0:
						case 3:
							reverse = true;
							break;
						case 4:
							reverse = true;
							break;
					}
					GradientPtStart = (reverse) ? new PointF(brushrect.Left, brushrect.Top) : new PointF(brushrect.Right, brushrect.Bottom);
					// The gradient length is the rectangle's height (reversed) or width times the
					// last stop position, measured from the start point along theta.
					IxvoTran.Geometry.Geometry2D.Convert.PolarToCartesian(GradientPtStart, theta, reverse ? brushrect.Height * Positions[Positions.Length - 1] : brushrect.Width * Positions[Positions.Length - 1], ref GradientPtEnd);
				}
			}
			if (_brush is PathGradientBrush) {
				PathGradientBrush brush1 = (_brush as PathGradientBrush);
				// Only the centre colour and the first surround colour are used.
				Colors = new Color[] { brush1.CenterColor, brush1.SurroundColors[0] };
				Positions = new float[] { 0F, 1F };
				GradientPtStart = brush1.CenterPoint;
				var maxdim = Math.Max(PathBounds.Width, PathBounds.Height);
				// GradientPtEnd.Y carries the radial radius for PdfShading, namely the larger path
				// dimension: bounds 40x100 give 100.
				GradientPtEnd = new PointF(0, (float)maxdim);
			}
		}

		public PdfPath(GraphicsPath path, Brush brush, PdfPage page, bool CreatedDirectly) : base(PdfObjectTypeEnum.Path, page) {
			m_CreatedDirectly = CreatedDirectly;
			InitObject(path, brush);
			// Only these exact brush types build a pattern; a solid brush falls through and is
			// filled with a plain colour.
			switch (bType) {
				case BrushTypeEnum.Gradient:
				case BrushTypeEnum.Pattern:
				case BrushTypeEnum.RadialGradient:
				case BrushTypeEnum.Gradient | BrushTypeEnum.RadialGradient:
					InitBrush(brush);
					m_Pattern = new PdfPattern(this, brush, path);
					Page.AddObject(Pattern);
					break;
				case BrushTypeEnum.Texture:
					InitBrush(brush);
					// Textures pass the brush's image to the pattern rather than the brush.
					m_Pattern = new PdfPattern(this, (brush as TextureBrush).Image, path);
					Page.AddObject(Pattern);
					break;
			}

			// The hyperlink comes from the global graphics state at construction; only filled
			// paths create one.
			if (Globals.Graphics.HasHyperlink) {
				Hypelink = new PdfHref(this, Globals.Graphics.Url);
				page.AddObject(Hypelink);
			}
			InitContent();
		}

		public PdfPath(GraphicsPath path, Pen pen, PdfPage page) : this(path, pen, page, false) { }

		public PdfPath(GraphicsPath path, Pen pen, PdfPage page, bool CreatedDirectly) : base(PdfObjectTypeEnum.Path, page) {
			m_CreatedDirectly = CreatedDirectly;
			// A zero pen width is written as 1; the page matrix scales the width like the path.
			m_PenWidth = pen.Width == 0 ? 1 : pen.Width;
			penColor = Tools.ColorFromPen(pen);
			penStyle = pen.DashStyle;
			// Dash data is kept only for custom styles; other styles pass null and 0 to
			// DashStyle2String.
			if (penStyle == DashStyle.Custom) {
				dashPattern = pen.DashPattern;
				dashOffset = pen.DashOffset;
			}
			InitObject(path, null);
			InitContent();
		}

		void InitContent() {
			try {
				// The operators appear in this order: q; page clip; page matrix; current clip;
				// current transform; optional gs; width (0 for fills); dash; stroke colour; fill
				// colour or pattern; path data; paint operator; Q. Closed fills use f or f*, and
				// open fills use F or f*. Strokes use s when closed and S when open.
				this.pathcontent = Tools.ComposeBytes(
					"q\r\n",
					Page.PageClipRegion,
					String.Format(Globals.Helper, "{0:MTX} cm\r\n", Page.PageTransform),
					Globals.Graphics.GetClipPathString(false),
					string.Format(Globals.Helper, "{0:MTX} cm\r\n", Globals.Graphics.Transform),
					GraphicsState == null ? "" : String.Format("/{0} gs\r\n", GraphicsState.Name),
					IsFill ? "0 w\r\n" : String.Format(Globals.Helper, "{0:U} w\r\n", PenWidth),
					IsFill ? "" : Tools.DashStyle2String(penStyle, dashPattern, dashOffset, PenWidth),
					IsFill ? "" : String.Format(Globals.Helper, "{0:SCLR}\r\n", this.penColor),
					IsFill ? (IsGradient) ? String.Format("/Pattern cs\r\n/{0} scn\r\n", Pattern.Name) : string.Format(Globals.Helper, "{0:CLR}\r\n", this.fillColor) : "",
					Globals.PerformPathFlattening ? Globals.Helper.Polygon2String(TranslatedPoints) : Globals.Helper.Path2String(originalPath),
					IsFill ? pathClosed ? string.Format("f{0}\r\n", (fillMode == FillMode.Winding) ? "" : "*") : ((fillMode == FillMode.Winding) ? "F\r\n" : "f*\r\n") : pathClosed ? "s\r\n" : "S\r\n",
					"Q\r\n");
			} catch (Exception e) {
				throw e;
			}
		}

		void InitObject(GraphicsPath path, Brush brush) {
			if (path != null) {
				this.m_FillMode = path.FillMode;
				// One copy is kept unflattened for Path2String, and a second is flattened, so the
				// caller's path is never modified.
				this.originalPath = path.Clone() as GraphicsPath;
				path = path.Clone() as GraphicsPath;

				if (Globals.PerformPathFlattening)
					path.Flatten();
			}

			m_TranslatedPoints = Tools.Path2Points(path);
			pathClosed = Tools.IsPathClosed(path);
			pathBounds = path.GetBounds();
			// For the pen constructor the brush is null, so the fill colour and brush type come
			// from Tools applied to null.
			m_bType = Tools.GetBrushType(brush);
			fillColor = Tools.ColorFromBrush(brush);
			if (IsAlphaApplicable)
			{
				m_GraphicsState = new PdfGraphicsState(this);
				Page.AddObject(GraphicsState);
			}
			// Only the working copy is disposed; originalPath stays alive for InitContent.
			if (path != null) path.Dispose();
		}

		public override byte[] GetContent() {
			return Tools.ComposeStream(pathcontent);
		}

		public RectangleF PathBounds {
			get { return pathBounds; }
		}
	}
}
