/*
 * Turns one GDI+ path fill or stroke into a PDF path object whose content stream is built once at
 * construction. PreparePath copies the path and captures the fill mode, points, bounds, brush type
 * and color. For non-solid brushes, ComputeGradient then derives the gradient geometry and a
 * BrushPattern that refers back to this object is created. CreateData runs last, because it needs
 * the pattern name and graphics state. Transforms and clips are read from PdfGlobals.State at that
 * moment, so later state changes do not affect an object already created.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Pdf;
using IxvoTran.Common;
using IxvoTran.Geometry.Geometry2D;

using Convert = IxvoTran.Geometry.Geometry2D.Convert;

class PathGraphic : PdfObject
{
	public readonly HyperlinkObject Hyperlink;
	private GraphicsPath path;
	private byte[] buffer;
	private PointF[] translatedPoints;

	public System.Drawing.PointF GradientStart = System.Drawing.PointF.Empty;
	public System.Drawing.PointF GradientEnd = System.Drawing.PointF.Empty;


	public float[] Positions;
	public System.Drawing.Color[] GradientColors;

	private BrushPattern pattern;
	
	private GraphicsStateObject state;
	
	private bool directPath;
	private BrushTypeEnum type;
	private DashStyle dStyle;
	private float[] dArray;
	private float dPhase;
	
	private bool endsClosed;
	private RectangleF pathBounds;

	public System.Drawing.PointF[] TranslatedPoints
	{ get { return this.translatedPoints;}	}

	public System.Drawing.Drawing2D.FillMode fillMode
	{ get { return this.pathFill;} }

	
	public bool IsFill
	{
		get { return this.brushColor != System.Drawing.Color.Empty; }
	}

	
	public bool IsRadial
	{
		get { return (type & BrushTypeEnum.RadialGradient) > 0; }
	}

	
	/// <summary>
	/// Pattern and texture brushes count as gradients here. This makes CreateData select them by
	/// the pattern name with scn.
	/// </summary>
	public bool IsGradient
	{
		get { return ((type & BrushTypeEnum.Gradient) > 0) || type == BrushTypeEnum.Pattern
					|| type == BrushTypeEnum.Texture; }
	}

	public bool IsSolid
	{
		get { return type == BrushTypeEnum.Solid; }
	}

	public bool IsPattern
	{
		get { return type == BrushTypeEnum.Pattern || type == BrushTypeEnum.Texture; }
	}

	public float PenWidth
	{
		get { return this.penWidth; }
	}

	
	public BrushPattern Pattern
	{ get { return pattern; } }


	public System.Drawing.Color PenColor
	{
		get { return penColor; }
	}


	public System.Drawing.Color BrushColor
	{
		get { return brushColor; }
	}


	
	/// <summary>
	/// Fills always get a graphics state object; strokes get one only when the pen color is
	/// translucent.
	/// </summary>
	public bool IsAlphaApplicable
	{
		get { return this.IsFill ? true : this.PenColor.A < 255; }
	}


	public GraphicsStateObject GraphicsState
	{ get { return state; } }

	public bool DirectltyFromPath
	{ get {return directPath;} }

	public BrushTypeEnum bType
	{ get { return type; } }

	public PathGraphic(GraphicsPath path, Brush brush, PdfPage page)
		: this(path, brush, page, false) { }

	
	/// <summary>
	/// Must run after PreparePath, because the radial branch reads PathBounds. If reading a linear
	/// brush's interpolation blend throws, that counts as no blend, and the first and last linear
	/// colors are used at positions 0.05 and 0.95.
	/// </summary>
	public void ComputeGradient(Brush brush)
	{
		bool twoColors = false;
		Matrix transformationMatrix = null;
		Brush pattern = brush;

		RectangleF bBox;

		if ( pattern is LinearGradientBrush)
		{
			LinearGradientBrush linearG = pattern as LinearGradientBrush;

			try { twoColors = linearG.InterpolationColors != null; }
			catch (Exception) { twoColors = false; }

			if (twoColors)
			{
				GradientColors = linearG.InterpolationColors.Colors;
				Positions = linearG.InterpolationColors.Positions;
			}
			else
			{
				GradientColors = new Color[] { linearG.LinearColors[0], linearG.LinearColors[linearG.LinearColors.Length - 1] };
				Positions = new float[] { 0.05f, 0.95f };
			}

			transformationMatrix = linearG.Transform;

			//if defined we should transform the main axis of gradient
			if (transformationMatrix != null)
			{
				bBox = linearG.Rectangle;

				PointF c = new PointF(bBox.X + bBox.Width / 2, bBox.Y + bBox.Height / 2);
				PointF h = new PointF(bBox.X + bBox.Width, bBox.Y + bBox.Height / 2);
				PointF[] axis = new PointF[] { c, h };

				float a = 0, r = 0, m= 0, n = 0;
				bool checkBBox = false;

				// TransformVectors applies only the linear part of the brush matrix, so the axis
				// follows rotation and scaling but not translation. Negative angles are then moved
				// into the 0 to 360 range.
				transformationMatrix.TransformVectors(axis);
				Convert.CartesianToPolar(axis[0], axis[1], ref a, ref r);
				a = a < 0 ? 360 - Math.Abs(a) : a;

				// Angles within 1 degree of a multiple of 90 snap to it. For example, 89.5 gives m
				// 89.5 and n 0 and snaps to 90, 180.7 snaps to 180, and 45.5 stays as it is.
				m = a % 90;
				n = a - m;
				if (m != 0)
				{
					if (Math.Abs(m) <= 1 )
						a = n;
					else if (Math.Abs(m) >= 89)
						a = n + 90;
				}

				var numangles = a > 0 ? (int)Math.Floor(a / 90) : (int)Math.Ceiling(a / 90);
				checkBBox = numangles == 0 || numangles == 3 || Math.Abs(numangles) == 4;

				// Quadrants 0, 3 and 4 start at the top-left and measure along the height; the
				// others start at the bottom-right and use the width. The end lies along angle a
				// at that length times the last position, e.g. height 100 at 0.95 gives 95.
				GradientStart = checkBBox ?new PointF(bBox.Left, bBox.Top) : new PointF(bBox.Right, bBox.Bottom);

				//our ending point should lie along the main axis of the gradient transformation
				Convert.PolarToCartesian(GradientStart, a, (checkBBox ? bBox.Height : bBox.Width) * Positions[Positions.Length - 1], ref GradientEnd);
			}
		}
		if ( pattern is PathGradientBrush)
		{
			PathGradientBrush radialG = pattern as PathGradientBrush;
			
			// Only the center color and the first surround color are used. GradientEnd carries the
			// radius in its Y, which GradientShading reads.
			GradientColors = new System.Drawing.Color[] { radialG.CenterColor, radialG.SurroundColors[0] };
			Positions = new float[] { 0f, 1f };

			GradientStart = radialG.CenterPoint;
			float max = (float)Math.Max(this.PathBounds.Width, this.PathBounds.Height);
			GradientEnd = new PointF(0, max);
		}

	}

	private System.Drawing.Drawing2D.FillMode pathFill = System.Drawing.Drawing2D.FillMode.Winding;
	private float penWidth = 1f;
	private System.Drawing.Color brushColor = System.Drawing.Color.Empty;
	private System.Drawing.Color penColor = System.Drawing.Color.Empty;
	public PathGraphic(GraphicsPath path, Brush brush, PdfPage page, bool directPath)
		: base(PdfObjectTypeEnum.Path, page)
	{
		this.directPath = directPath;

		PreparePath(path, brush);

		// Solid and other brush types get no pattern. The texture case passes the brush image, so
		// BrushPattern tiles it instead of hatching.
		switch ( type )
		{
			case BrushTypeEnum.Gradient:
			case BrushTypeEnum.Pattern:
			case BrushTypeEnum.RadialGradient:
			case BrushTypeEnum.Gradient | BrushTypeEnum.RadialGradient:
				ComputeGradient(brush);
				pattern = new BrushPattern(this, brush, path);
				this.Page.AddObject(this.Pattern);
				break;
			case BrushTypeEnum.Texture:
				ComputeGradient(brush);
				pattern = new BrushPattern(this, (brush as TextureBrush).Image, path);
				this.Page.AddObject(this.Pattern);
				break;
		}

		if (PdfGlobals.State.HasHyperlink)
		{
			Hyperlink = new HyperlinkObject(this, PdfGlobals.State.Url);
			page.AddObject(Hyperlink);
		}
		
		CreateData();
	}

	public PathGraphic(GraphicsPath path, Pen pen, PdfPage page)
		: this(path, pen, page, false) { }
	
	public PathGraphic(GraphicsPath path, Pen pen, PdfPage page, bool directPath)
		: base(PdfObjectTypeEnum.Path, page)
	{
		this.directPath  = directPath;

		// The width is divided by UserUnit here and multiplied by UserScale when the line-width
		// operator is written.
		penWidth = pen.Width;
		penWidth /= PdfGlobals.UserUnit;

		penColor = PdfHelper.GetPenColor(pen);
		dStyle = pen.DashStyle;

		// Only custom dash styles keep their array and offset; other styles reach GetDashString by
		// style alone.
		if ( dStyle == DashStyle.Custom)
		{
			dArray = pen.DashPattern;
			dPhase = pen.DashOffset;
		}

		PreparePath(path, null);
	

		CreateData();
	}

	private void CreateData()
	{
		try
		{
			// Parts are joined in order: prefix, page clip, page transform, current clip, current
			// transform, graphics state, width and dash or fill setup, colors, geometry (flattened
			// points under FlattenPaths), paint operator, closing Q Q. Strokes end with s when
			// closed and S when open; open fills end with f*, closed ones with b* plus F* unless
			// winding.
			buffer = PdfHelper.ToBytes(new object[]
				{
					StringDecoder.Decode(19250),
					Page.PageClipRegion,
					string.Format((IFormatProvider)PdfGlobals.Graphics, StringDecoder.Decode(19254), Page.PageTransform),
					PdfGlobals.State.GetClipPathString(false),
					string.Format((IFormatProvider)PdfGlobals.Graphics, StringDecoder.Decode(19254), PdfGlobals.State.Transform),
					GraphicsState == null ? "" : string.Format(StringDecoder.Decode(19267), GraphicsState.Name),
					IsFill ? StringDecoder.Decode(19287) : string.Format((IFormatProvider)PdfGlobals.Graphics, "{0} w ", PenWidth * PdfGlobals.State.UserScale),
					IsFill ? "" : PdfHelper.GetDashString(dStyle, dArray, dPhase, PenWidth),
					IsFill ? "" : string.Format((IFormatProvider)PdfGlobals.Graphics, "{0} RG", penColor),
					IsFill ? IsGradient ?
					string.Format("{0} scn ", Pattern.Name) : string.Format((IFormatProvider)PdfGlobals.Graphics, "{0} rg ", brushColor)
					: "",
					PdfGlobals.FlattenPaths ? PdfGlobals.Graphics.GetPointsString(TranslatedPoints) : PdfGlobals.Graphics.GetPathString(path),
					IsFill ? endsClosed ? string.Format("b* {0}", fillMode == FillMode.Winding ? "" : "F*") :
					"f* " : endsClosed ?  "s " : "S ",
					"Q Q"
				});
		}

		catch ( Exception ex)
		{throw ex; }
	}

	/// <summary>
	/// One clone is kept for GetPathString, and a second clone is flattened when FlattenPaths is
	/// set. Points, the closed flag and bounds come from that working copy, which is disposed at
	/// the end, so the caller's path is not modified.
	/// </summary>
	private void PreparePath(GraphicsPath path, Brush brush)
	{
		if ( path != null )
		{
			pathFill = path.FillMode;
			this.path = path.Clone() as GraphicsPath;
			path = path.Clone() as GraphicsPath;
			
			if (PdfGlobals.FlattenPaths) path.Flatten();
		}

		//points of the transformed path
		translatedPoints = PdfHelper.GetPathPoints(path);
		endsClosed = PdfHelper.IsClosed(path);

		pathBounds = path.GetBounds();

		type = PdfHelper.GetBrushType(brush);
		brushColor = PdfHelper.GetBrushColor(brush);

		if( IsAlphaApplicable )
		{
			state = new GraphicsStateObject(this);
			Page.AddObject(GraphicsState);
		}
		
		if ( path != null )
			path.Dispose();
	}

	public override byte[] GetContent()
	{
		return PdfHelper.EncodeData(buffer);
	}

	public RectangleF PathBounds
	{
		get { return pathBounds; }
	}

}
